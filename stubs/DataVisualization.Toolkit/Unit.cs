// Stand-in for the WPF Toolkit charting library: the units of a position on an axis.
namespace System.Windows.Controls.DataVisualization
{
    public enum Unit
    {
        Pixels,
        Degrees
    }
}
