using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.XPath;
using Cal.CalIO;
using CalMAN_Workflow;
using DialogResult = System.Windows.Forms.DialogResult;

namespace CalUI
{
    /// <summary>
    /// The application's text, brand and error files as the start-up loads them, and the small
    /// conversions between the workflow library's drawing types and WPF.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// These are set by start-up. EvaluateBrand and GetBrandKey treat a missing brand file as
        /// empty.
        /// </summary>
        public static XPathNavigator navLocalization;

        public static XPathNavigator navBrandInfo;

        public static XPathNavigator navError;

        public static XPathNavigator navDataNames;

        public static ContextManager contextmanager;

        public static string LOC(string key)
        {
            return Localizer.LOC(key);
        }

        /// <summary>
        /// An attribute of the brand file's Config element; the key itself when there is none.
        /// </summary>
        public static string GetBrandKey(string key)
        {
            // boolean() tests whether the attribute exists, so a missing key returns the key
            // itself, not an empty string.
            if (navBrandInfo == null || !(bool)navBrandInfo.Evaluate("boolean(//Config/@" + key + ")"))
            {
                return key;
            }
            return EvaluateBrand("Config", key);
        }

        /// <summary>
        /// Full path of the brand image the Images element names under this key.
        /// </summary>
        public static string GetBrandImage(string key)
        {
            // Combined with the current directory, which can differ from the program's folder.
            return Path.Combine(Directory.GetCurrentDirectory(), EvaluateBrand("Images", key));
        }

        public static Color GetBrandColor(string key)
        {
            // ConvertFromString throws when the value is not a color it can parse.
            return (Color)ColorConverter.ConvertFromString(EvaluateBrand("Colors", key));
        }

        /// <summary>
        /// The window icon, relative to the program's folder.
        /// </summary>
        public static string GetIconPath()
        {
            return EvaluateBrand("Images", "Icon");
        }

        private static string EvaluateBrand(string element, string key)
        {
            if (navBrandInfo == null)
            {
                return string.Empty;
            }
            // string() yields an empty string when the attribute is absent.
            return (string)navBrandInfo.Evaluate("string(//" + element + "/@" + key + ")");
        }

        public static string GetErrorDescription(int errorValue)
        {
            return Localizer.GetErrorDescription(errorValue);
        }

        public static Localizer GetLocalizerObj()
        {
            return new Localizer(navLocalization, navBrandInfo, navError, navDataNames);
        }

        /// <summary>
        /// Reads the data-name file, then renews the localizer with every file read so far.
        /// </summary>
        public static void LoadDataNameFile(string dataNameXml, Bootstrapper loader)
        {
            using (StringReader reader = new StringReader(CalXML_Writer.GetXmlString(dataNameXml)))
            {
                navDataNames = new XPathDocument(reader).CreateNavigator();
            }
            // The localizer is rebuilt so that it holds the new data names alongside the other
            // files.
            Localizer.LocalizerObj = GetLocalizerObj();
        }

        /// <summary>
        /// Lets the dispatcher draw what is pending before the caller goes on.
        /// </summary>
        public static void DoAllDrawEvents(Dispatcher dispatcher)
        {
            // Invoke blocks until the queue reaches Background priority, so pending layout and
            // render work, which has higher priority, runs first.
            dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate { });
        }

        public static Binding GetBinding(SeriesBindingInfo info)
        {
            Binding binding = new Binding(info.DataPath);
            binding.Source = info.DataBinding.Source;
            return binding;
        }

        public static DialogResult Convert_WPF_ShowDiaglog(bool? result)
        {
            if (result == true)
            {
                return DialogResult.OK;
            }
            return result == false ? DialogResult.Cancel : DialogResult.None;
        }

        public static Color GetWPF_Color(System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Brush GetBrush(IBrushInfo info)
        {
            LinearGradientBrushInfo gradientInfo = info as LinearGradientBrushInfo;
            if (gradientInfo == null)
            {
                // Anything that is not a gradient must be a SolidBrushInfo; any other type fails
                // the cast.
                return new SolidColorBrush(GetWPF_Color(((SolidBrushInfo)info).Color));
            }
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(gradientInfo.StartPoint.X, gradientInfo.StartPoint.Y);
            brush.EndPoint = new Point(gradientInfo.EndPoint.X, gradientInfo.EndPoint.Y);
            foreach (GradientStopInfo stop in gradientInfo.GradientStopInfos)
            {
                brush.GradientStops.Add(new GradientStop(GetWPF_Color(stop.Color), stop.Offset));
            }
            return brush;
        }

        public static BitmapSource GetBitmapSource(byte[] imageData)
        {
            // Null or empty data gives null rather than decoding nothing.
            if (imageData == null || imageData.Length == 0)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the image does not depend on the
            // stream afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(imageData);
            image.EndInit();
            return image;
        }

        public static BitmapSource BitmapSource(System.Drawing.Bitmap image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG keeps the alpha channel. ToArray copies the bytes before the stream is
                // disposed.
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return GetBitmapSource(stream.ToArray());
            }
        }
    }
}
