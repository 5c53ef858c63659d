using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace CalUI
{
    /// <summary>
    /// A slider with a text box beside it, both showing TheValue (between Minimum and Maximum, in steps
    /// of Increment); either one changes it.
    /// </summary>
    public class SliderTextBox : UserControl
    {
        /// <summary>
        /// BindsTwoWayByDefault means a binding set on TheValue writes back without naming the
        /// mode.
        /// </summary>
        public static readonly DependencyProperty TheValueProperty = DependencyProperty.Register("TheValue", typeof(double), typeof(SliderTextBox),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(SliderTextBox),
            new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(SliderTextBox),
            new PropertyMetadata(100.0));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(double), typeof(SliderTextBox),
            new PropertyMetadata(1.0));

        public SliderTextBox()
        {
            // Snapping to ticks every Increment keeps slider values on steps counted from Minimum.
            // For example, Minimum 0 with Increment 5 gives 0, 5, 10.
            Slider slider = new Slider { MinWidth = 120, IsSnapToTickEnabled = true, VerticalAlignment = VerticalAlignment.Center };
            slider.SetBinding(RangeBase.ValueProperty, new Binding("TheValue") { Source = this, Mode = BindingMode.TwoWay });
            slider.SetBinding(RangeBase.MinimumProperty, new Binding("Minimum") { Source = this });
            slider.SetBinding(RangeBase.MaximumProperty, new Binding("Maximum") { Source = this });
            slider.SetBinding(Slider.TickFrequencyProperty, new Binding("Increment") { Source = this });
            slider.SetBinding(RangeBase.SmallChangeProperty, new Binding("Increment") { Source = this });

            TextBox text = new TextBox { MinWidth = 50, Margin = new Thickness(4, 0, 0, 0) };
            // The text box does not snap. It writes TheValue when it loses focus, and text that
            // does not parse as a double is not written back.
            text.SetBinding(TextBox.TextProperty, new Binding("TheValue") { Source = this, Mode = BindingMode.TwoWay });

            DockPanel panel = new DockPanel();
            // The text box is docked right and added first, so the slider, as the last child,
            // fills the width that is left.
            DockPanel.SetDock(text, Dock.Right);
            panel.Children.Add(text);
            panel.Children.Add(slider);
            Content = panel;
        }

        public double TheValue
        {
            get { return (double)GetValue(TheValueProperty); }
            set { SetValue(TheValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }
    }
}
