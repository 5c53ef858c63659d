// Stand-in for the WPF Toolkit charting library: a chart's legend, its header over its items.
namespace System.Windows.Controls.DataVisualization
{
    public class Legend : HeaderedItemsControl
    {
        static Legend()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            panel.AppendChild(header);
            panel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            TemplateProperty.OverrideMetadata(typeof(Legend), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Legend)) { VisualTree = panel }));
        }
    }
}
