// Stand-in for the WPF Toolkit charting library: an axis of a chart.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public interface IAxis
    {
        AxisOrientation Orientation { get; set; }
    }
}
