// Stand-in for the WPF Toolkit charting library: the side of the plot an axis is drawn on.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisLocation
    {
        Auto,
        Left,
        Top,
        Right,
        Bottom
    }
}
