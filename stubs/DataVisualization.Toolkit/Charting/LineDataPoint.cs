// Stand-in for the WPF Toolkit charting library: a point of a line series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineDataPoint : DataPoint
    {
        static LineDataPoint()
        {
            UseDot(typeof(LineDataPoint));
        }
    }
}
