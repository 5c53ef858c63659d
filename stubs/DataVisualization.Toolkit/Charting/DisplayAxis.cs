// Stand-in for the WPF Toolkit charting library: an axis that shows labels, styled by its label style.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DisplayAxis : Axis
    {
        public static readonly DependencyProperty AxisLabelStyleProperty = DependencyProperty.Register("AxisLabelStyle", typeof(Style), typeof(DisplayAxis));

        public Style AxisLabelStyle
        {
            get { return (Style)GetValue(AxisLabelStyleProperty); }
            set { SetValue(AxisLabelStyleProperty, value); }
        }
    }
}
