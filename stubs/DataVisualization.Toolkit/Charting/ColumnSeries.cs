// Stand-in for the WPF Toolkit charting library: upright bars from the dependent axis' zero to each value.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class ColumnSeries : DataPointSeries
    {
        protected override DataPoint CreateDataPoint()
        {
            return new ColumnDataPoint();
        }
    }
}
