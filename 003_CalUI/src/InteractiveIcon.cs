/*
 * Builds a small image pinned to the top left and shows it only while the EffectiveCheck property
 * of the given CheckBoxProperty is true.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using System;

using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Handles displaying status icons "INTERACTIVE"
    /// </summary>
    public static class InteractiveIcon
    {
        /// <summary>
        /// Static function to get an tightly bound "Interactive"  image  ("run Interactive")
        /// </summary>
        /// <param name="CheckBoxForBinding"></param>
        /// <returns></returns>
        public static Image GetIcon(CheckBoxProperty CheckBoxForBinding)
        {
            Image image = new Image();
            image.Source = new BitmapImage(new Uri("../images/interactive.png", UriKind.Relative));
            image.VerticalAlignment = VerticalAlignment.Top;
            image.HorizontalAlignment = HorizontalAlignment.Left;
            // Caps the icon at 40 units high, whatever the pixel size of the bitmap.
            image.MaxHeight = 40;
            image.Margin = new Thickness(1);
            // The binding reads EffectiveCheck from the passed object, and
            // BooleanToVisibilityConverter turns true into Visible and false into Collapsed. The
            // icon therefore disappears without leaving space and reappears whenever that property
            // changes.
            Binding statusBinding = new Binding("EffectiveCheck");
            statusBinding.Source = CheckBoxForBinding;
            statusBinding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            image.SetBinding(UIElement.VisibilityProperty, statusBinding);
            return image;
        }
    }
}
