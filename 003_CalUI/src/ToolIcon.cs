/*
 * Declares WPF attached properties that describe a tool icon on any element: the child window type
 * it stands for, an icon name, an image source and how that image stretches. Each property has a
 * static Get/Set pair for XAML and code. The defaults are ChildWindowTypes.Info, null, null and
 * Stretch.Uniform.
 */
using System;
using System.Windows;
using System.Windows.Media;
using CalMAN_Workflow;

namespace CalUI
{
    public class ToolIcon
    {
        /// <summary>
        /// An element with no explicit Action reports Info, so GetAction then returns Info's name
        /// rather than null.
        /// </summary>
        public static readonly DependencyProperty ActionProperty = DependencyProperty.RegisterAttached(
            "Action"
            , typeof(ChildWindowTypes)
            , typeof(ToolIcon)
            , new FrameworkPropertyMetadata(ChildWindowTypes.Info)
        );

        /// <summary>
        /// IconName and Image are independent, and setting one does not fill the other.
        /// </summary>
        public static readonly DependencyProperty IconNameProperty = DependencyProperty.RegisterAttached(
             "IconName"
             , typeof(string)
             , typeof(ToolIcon)
             , new FrameworkPropertyMetadata(null)
        );
        public static readonly DependencyProperty ImageProperty = DependencyProperty.RegisterAttached(
         "Image"
         , typeof(ImageSource)
         , typeof(ToolIcon)
         , new FrameworkPropertyMetadata(null)
        );
        /// <summary>
        /// Uniform scales the image to fit while keeping its aspect ratio.
        /// </summary>
        public static readonly DependencyProperty ImageStretchProperty = DependencyProperty.RegisterAttached(
            "ImageStretch"
            , typeof(Stretch)
            , typeof(ToolIcon)
            , new FrameworkPropertyMetadata(Stretch.Uniform)
        );
        /// <summary>
        /// The property holds a ChildWindowTypes value, which this getter returns as its name.
        /// </summary>
        public static string GetAction(DependencyObject obj)
        {
            return Convert.ToString(obj.GetValue(ActionProperty));
        }

        public static void SetAction(DependencyObject obj, ChildWindowTypes value)
        {
            obj.SetValue(ActionProperty, value);
        }
        /// <summary>
        /// Returns null when no icon name was set.
        /// </summary>
        public static string GetIconName(DependencyObject obj)
        {
            return (string)obj.GetValue(IconNameProperty);
        }

        public static void SetIconName(DependencyObject obj, string value)
        {
            obj.SetValue(IconNameProperty, value);
        }

        public static ImageSource GetImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageProperty);
        }

        public static void SetImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageProperty, value);
        }
        public static Stretch GetImageStretch(DependencyObject obj)
        {
            return (Stretch)obj.GetValue(ImageStretchProperty);
        }

        public static void SetImageStretch(DependencyObject obj, Stretch value)
        {
            obj.SetValue(ImageStretchProperty, value);
        }

    }
}
