/*
 * Provides WPF binding converters for data grids. TextAlignmentConverter maps the workflow
 * alignment enum to the WPF one and back, falling back to Left when the cast fails.
 * DataGridHeaderVisiblityConverter takes the grid's current header setting as the value and a
 * header kind as the converter parameter, and answers whether that kind is shown with Visible or
 * Collapsed. It converts one way only.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace CalUI
{
    /// <summary>
    /// Two-way converter; both directions cast the incoming value and use Left for anything that
    /// fails the cast or matches no listed member.
    /// </summary>
    [ValueConversion(typeof(CalMAN_Workflow.TextAlignment), typeof(System.Windows.TextAlignment))]
    public class TextAlignmentConverter : IValueConverter
        {
            public object Convert(object value, Type targetType,object parameter, System.Globalization.CultureInfo culture)
            {
                CalMAN_Workflow.TextAlignment val;
                // A null or boxed value of another type throws on the unboxing cast; the catch
                // turns that into Left rather than failing the binding.
                try
                {
                    val = (CalMAN_Workflow.TextAlignment)value;
                }
                catch
                {
                    val = CalMAN_Workflow.TextAlignment.Left;
                }
                switch (val)
                {
                    case CalMAN_Workflow.TextAlignment.Right:
                        return System.Windows.TextAlignment.Right;
                    case CalMAN_Workflow.TextAlignment.Center:
                        return System.Windows.TextAlignment.Center;
                    case CalMAN_Workflow.TextAlignment.Justify:
                        return System.Windows.TextAlignment.Justify;
                    // Left and any value outside the named members both map to Left.
                    default:
                        return System.Windows.TextAlignment.Left;
                }
            }

            /// <summary>
            /// Mirror of Convert, so a round trip of Right, Center, Justify or Left returns the
            /// same member.
            /// </summary>
            public object ConvertBack(object value, Type targetType,object parameter, System.Globalization.CultureInfo culture)
            {
                System.Windows.TextAlignment val;
                try
                {
                    val = (System.Windows.TextAlignment)value;
                }
                catch
                {
                    val = System.Windows.TextAlignment.Left;
                }
                switch (val)
                {
                    case System.Windows.TextAlignment.Right:
                        return CalMAN_Workflow.TextAlignment.Right;
                    case System.Windows.TextAlignment.Center:
                        return CalMAN_Workflow.TextAlignment.Center;
                    case System.Windows.TextAlignment.Justify:
                        return CalMAN_Workflow.TextAlignment.Justify;
                    default:
                        return CalMAN_Workflow.TextAlignment.Left;
                }
            }
        }


    /// <summary>
    /// One-way converter: the bound value is the grid's HeadersVisibility and the parameter names
    /// the header kind being asked about.
    /// </summary>
    [ValueConversion(typeof(System.Windows.Controls.DataGridHeadersVisibility), typeof(System.Windows.Visibility))]
    public class DataGridHeaderVisiblityConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If either the value or the parameter is not a DataGridHeadersVisibility, the result
            // falls through to Visible.
            if (value is System.Windows.Controls.DataGridHeadersVisibility)
            {
                if (parameter is System.Windows.Controls.DataGridHeadersVisibility)
                {
                    System.Windows.Controls.DataGridHeadersVisibility valuePar = (System.Windows.Controls.DataGridHeadersVisibility)value;
                    System.Windows.Controls.DataGridHeadersVisibility par = (System.Windows.Controls.DataGridHeadersVisibility)parameter;
                    // Example: parameter Row with value Column gives Collapsed; with value All it
                    // gives Visible, since All includes row headers.
                    switch (par)
                    {
                        // Parameter All counts as shown only when the grid shows every header.
                        case System.Windows.Controls.DataGridHeadersVisibility.All:
                            if (valuePar == System.Windows.Controls.DataGridHeadersVisibility.All)
                            {
                                return System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                return System.Windows.Visibility.Collapsed;
                            }
                        case System.Windows.Controls.DataGridHeadersVisibility.Row:
                            if (valuePar == System.Windows.Controls.DataGridHeadersVisibility.All || valuePar == System.Windows.Controls.DataGridHeadersVisibility.Row)
                            {
                                return System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                return System.Windows.Visibility.Collapsed;
                            }
                        case System.Windows.Controls.DataGridHeadersVisibility.Column:
                            if (valuePar == System.Windows.Controls.DataGridHeadersVisibility.All || valuePar == System.Windows.Controls.DataGridHeadersVisibility.Column)
                            {
                                return System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                return System.Windows.Visibility.Collapsed;
                            }
                        // Asking about None always collapses, whatever the grid's setting.
                        case System.Windows.Controls.DataGridHeadersVisibility.None:
                            return System.Windows.Visibility.Collapsed;
                        default:
                            break;
                    }
                }
            }
            // Reached for non-matching types or an unnamed parameter value.
            return System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Binding back is unsupported; a two-way binding will throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
