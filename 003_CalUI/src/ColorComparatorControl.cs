using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Shows each read point of the window's run type as two swatches, the colour measured beside the
    /// colour targeted (both from their linear RGB, sRGB-encoded), optionally with the difference in 8-bit
    /// RGB and on a dark background. Maximising the difference stretches it four times about the target.
    /// </summary>
    public class ColorComparatorControl : UserControl
    {
        private readonly WrapPanel Swatches = new WrapPanel();
        private ColorComparatorWindow ComparatorWindow;
        private CalDataSet WatchedSet;

        public ColorComparatorControl()
        {
            Content = new ScrollViewer { Content = Swatches, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            DataContextChanged += ColorComparatorControl_DataContextChanged;
        }

        /// <summary>
        /// The handler moves from the old window to the new one, so a window no longer shown cannot
        /// refresh this control.
        /// </summary>
        private void ColorComparatorControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ComparatorWindow != null)
                ComparatorWindow.PropertyChanged -= Window_Changed;
            ComparatorWindow = e.NewValue as ColorComparatorWindow;
            if (ComparatorWindow != null)
                ComparatorWindow.PropertyChanged += Window_Changed;
            Refresh();
        }

        private void Window_Changed(object sender, EventArgs e)
        {
            // Both window changes and data set changes land here. The rebuild is posted so it runs
            // on the control's dispatcher thread.
            Dispatcher.BeginInvoke(new Action(Refresh));
        }

        private CalDataSet CurrentSet
        {
            get
            {
                if (ComparatorWindow == null || ComparatorWindow.CurrentChartVM == null)
                    return null;
                IContextInfo context = ComparatorWindow.CurrentChartVM.ChildWindowContext.ChildCalContext;
                if (context == null || context.Data == null)
                    return null;
                return CalData.GetDataSets(context.Data, ComparatorWindow.RunTypeProp.CurrentRunType);
            }
        }

        private void Refresh()
        {
            Swatches.Children.Clear();
            CalDataSet set = CurrentSet;
            // The data set is subscribed to only when it changes; otherwise every refresh would
            // add one more DataChanged handler.
            if (WatchedSet != set)
            {
                if (WatchedSet != null)
                    WatchedSet.DataChanged -= Window_Changed;
                WatchedSet = set;
                if (WatchedSet != null)
                    WatchedSet.DataChanged += Window_Changed;
            }
            if (set == null)
                return;

            bool dark = ComparatorWindow.UseDarkBackground.EffectiveCheck;
            bool numbers = ComparatorWindow.ShowDifferenceNumbers.EffectiveCheck;
            // Example: target 100, measured 110, stretch 4 gives 100 + 4 × 10 = 140, clamped to
            // 0..255 by ToByte.
            double stretch = ComparatorWindow.MaximizeDifference.EffectiveCheck ? 4.0 : 1.0;
            Background = dark ? Brushes.Black : Brushes.Gray;

            foreach (MeasureDataPoint point in set.Measurements.Where(p => p.IsSet))
            {
                byte[] target = Encode(point.Target_Linear_Red, point.Target_Linear_Green, point.Target_Linear_Blue);
                byte[] measured = Encode(point.Linear_Red, point.Linear_Green, point.Linear_Blue);
                // Only the measured swatch is stretched; the difference numbers below use the
                // unstretched values.
                byte[] shown = measured.Select((v, i) => ToByte(target[i] + stretch * (v - target[i]))).ToArray();

                StackPanel swatch = new StackPanel { Margin = new Thickness(4) };
                StackPanel pair = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
                pair.Children.Add(new Border { Width = 40, Height = 40, Background = new SolidColorBrush(Color.FromRgb(shown[0], shown[1], shown[2])) });
                pair.Children.Add(new Border { Width = 40, Height = 40, Background = new SolidColorBrush(Color.FromRgb(target[0], target[1], target[2])) });
                swatch.Children.Add(pair);
                Brush textBrush = dark ? Brushes.White : Brushes.Black;
                swatch.Children.Add(new TextBlock { Text = point.Label, Foreground = textBrush, HorizontalAlignment = HorizontalAlignment.Center });
                if (numbers)
                    swatch.Children.Add(new TextBlock
                    {
                        Text = string.Format("{0:+0;-0;0} {1:+0;-0;0} {2:+0;-0;0}", measured[0] - target[0], measured[1] - target[1], measured[2] - target[2]),
                        Foreground = textBrush,
                        HorizontalAlignment = HorizontalAlignment.Center
                    });
                Swatches.Children.Add(swatch);
            }
        }

        // Linear RGB (1 = white) to 8-bit sRGB.
        private static byte[] Encode(double red, double green, double blue)
        {
            return new[] { red, green, blue }.Select(v =>
            {
                // Linear values below 0 or above white are clamped first, so they show as 0 or
                // 255.
                v = Math.Max(0, Math.Min(1, v));
                // Example: linear 0.5 gives 1.055 × 0.5^(1/2.4) − 0.055 ≈ 0.7354, and × 255 ≈
                // 187.5, which rounds to 188.
                double encoded = v <= 0.0031308 ? 12.92 * v : 1.055 * Math.Pow(v, 1 / 2.4) - 0.055;
                return ToByte(encoded * 255);
            }).ToArray();
        }

        private static byte ToByte(double value)
        {
            // Math.Round rounds halves to even (186.5 gives 186). The clamp keeps the cast from
            // wrapping.
            return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
        }
    }
}
