// Stand-in for the WPF Toolkit charting library: an axis over a range of values, which turns a position back into a value.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public interface IRangeAxis : IAxis
    {
        IComparable GetValueAtPosition(UnitValue value);
    }
}
