// Stand-in for the WPF Toolkit charting library: the direction an axis runs in.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation
    {
        None,
        X,
        Y
    }
}
