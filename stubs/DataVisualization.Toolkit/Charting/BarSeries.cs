// Stand-in for the WPF Toolkit charting library: bars from the dependent axis' zero to each value (sideways when the independent axis runs up).
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class BarSeries : DataPointSeries
    {
        protected override DataPoint CreateDataPoint()
        {
            return new BarDataPoint();
        }
    }
}
