// Stand-in for the WPF Toolkit charting library: a bar of a column series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class ColumnDataPoint : DataPoint
    {
        static ColumnDataPoint()
        {
            UseBar(typeof(ColumnDataPoint));
        }
    }
}
