using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Shows an image as the pattern: the image file the current pattern names (its meta command), on
    /// black, scaled to fit.
    /// </summary>
    public class ImagePattern : UserControl, IPatternControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty CurrentPatternProperty = DependencyProperty.Register("CurrentPattern", typeof(ISourcePattern), typeof(ImagePattern),
            new PropertyMetadata(null, CurrentPatternChanged));

        private readonly Image PatternImage = new Image { Stretch = Stretch.Uniform };

        public ImagePattern()
        {
            Background = Brushes.Black;
            Content = PatternImage;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string PatternTitle
        {
            get
            {
                string path = ImagePath;
                // The title is the file name only, or empty when there is no readable file.
                return path == null ? "" : Path.GetFileName(path);
            }
        }

        public ISourcePattern CurrentPattern
        {
            get { return (ISourcePattern)GetValue(CurrentPatternProperty); }
            set { SetValue(CurrentPatternProperty, value); }
        }

        private string ImagePath
        {
            get
            {
                string path = CurrentPattern == null ? null : CurrentPattern.MetaCommand;
                // The meta command is taken as a path. An empty value or a missing file gives no
                // image, so the pattern shows plain black.
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
        }

        private static void CurrentPatternChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImagePattern pattern = (ImagePattern)d;
            string path = pattern.ImagePath;
            // The path is made full first because a Uri cannot be built from a relative path; a
            // relative one resolves against the current directory.
            pattern.PatternImage.Source = path == null ? null : new BitmapImage(new Uri(Path.GetFullPath(path)));
            // PatternTitle is derived from the pattern, so it is announced on every pattern
            // change.
            pattern.OnPropertyChanged("PatternTitle");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so a handler removed between the check and the call
            // cannot cause a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
