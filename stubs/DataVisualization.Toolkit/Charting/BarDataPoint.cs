// Stand-in for the WPF Toolkit charting library: a bar of a bar series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class BarDataPoint : DataPoint
    {
        static BarDataPoint()
        {
            UseBar(typeof(BarDataPoint));
        }
    }
}
