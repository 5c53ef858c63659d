/*
 * Declares WPF attached properties that XAML styles and templates can set on any element and read
 * back through static Get/Set pairs. AttachedImage carries an image source (default null) and its
 * visibility (default Visible). ActionStatus carries an in-action flag (default false).
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace CalUI
{
    public class AttachedImage
    {
        /// <summary>
        /// Registered under the name Image, so XAML refers to it as AttachedImage.Image.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.RegisterAttached(
            "Image"
            , typeof(ImageSource)
            , typeof(AttachedImage)
            , new FrameworkPropertyMetadata(null)
        );

        public static ImageSource GetImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageProperty);
        }

        public static void SetImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageProperty, value);
        }

        /// <summary>
        /// Defaults to Visible, so an image shows unless this is set to Hidden or Collapsed.
        /// </summary>
        public static readonly DependencyProperty ImageVisibilityProperty = DependencyProperty.RegisterAttached(
            "ImageVisibility"
            , typeof(Visibility)
            , typeof(AttachedImage)
            , new FrameworkPropertyMetadata(Visibility.Visible)
        );

        public static Visibility GetImageVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(ImageVisibilityProperty);
        }

        public static void SetImageVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(ImageVisibilityProperty, value);
        }
      
    }

    public class ActionStatus
    {
        /// <summary>
        /// Stored per element. The metadata has no change callback, so setting it triggers nothing
        /// here.
        /// </summary>
        public static readonly DependencyProperty InActionProperty = DependencyProperty.RegisterAttached(
            "InAction"
            , typeof(bool)
            , typeof(ActionStatus)
            , new FrameworkPropertyMetadata(false)
            );
        public bool GetInAction(DependencyObject obj)
        {
            return (bool)obj.GetValue(InActionProperty);
        }

        public static void SetInAction(DependencyObject obj, bool value)
        {
            obj.SetValue(InActionProperty, value);
        }
    }
}
