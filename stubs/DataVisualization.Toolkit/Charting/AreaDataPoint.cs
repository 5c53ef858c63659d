// Stand-in for the WPF Toolkit charting library: a point of a area series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class AreaDataPoint : DataPoint
    {
        static AreaDataPoint()
        {
            UseDot(typeof(AreaDataPoint));
        }
    }
}
