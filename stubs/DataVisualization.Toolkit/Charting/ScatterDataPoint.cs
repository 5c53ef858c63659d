// Stand-in for the WPF Toolkit charting library: a point of a scatter series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class ScatterDataPoint : DataPoint
    {
        static ScatterDataPoint()
        {
            UseDot(typeof(ScatterDataPoint));
        }
    }
}
