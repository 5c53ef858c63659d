// Stand-in for the WPF Toolkit charting library: the edge of an EdgePanel a child is placed on.
namespace System.Windows.Controls.DataVisualization.Charting.Primitives
{
    public enum Edge
    {
        Center,
        Left,
        Top,
        Right,
        Bottom
    }
}
