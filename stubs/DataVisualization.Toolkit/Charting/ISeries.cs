// Stand-in for the WPF Toolkit charting library: a series that a chart hosts.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public interface ISeries
    {
        Chart SeriesHost { get; set; }
    }
}
