// Stand-in for the WPF Toolkit charting library: a chart's title, shown as plain content.
namespace System.Windows.Controls.DataVisualization
{
    public class Title : ContentControl
    {
        static Title()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Title), new FrameworkPropertyMetadata(typeof(ContentControl)));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(Title), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
        }
    }
}
