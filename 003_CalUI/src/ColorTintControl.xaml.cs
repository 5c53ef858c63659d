/*
 * A colour-tint pattern view that fills its grid with one solid colour for the pattern it is
 * given. Assigning CurrentPattern stores the pattern and redraws at once. For an
 * RGB_SourcePattern, each channel's percentage is converted to a byte by
 * Utility.PercentToPCLevelByte, using the pattern's own 8-bit and video-level flags. Any other
 * pattern, or null, gives black. PatternTitle is looked up through Util.LOC rather than stored.
 */
using System.ComponentModel;
using System.Windows.Media;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ColorTintControl.xaml
    /// </summary>
    public partial class ColorTintControl : System.Windows.Controls.UserControl, IPatternControl, INotifyPropertyChanged
    {
        #region Private Variables
        private ISourcePattern _CurrentPattern;
        #endregion
        #region Construction
        public ColorTintControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Public Properties
        public string PatternTitle
        {
            get
            {
                return Util.LOC("PATTERN_COLOR_TINT");
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region CurrentPattern
        public ISourcePattern CurrentPattern
        {
            get
            {
                return _CurrentPattern;
            }
            set
            {
                _CurrentPattern = value;
                // The redraw runs on every assignment, including a repeat of the same pattern or
                // null, so the fill always matches the stored pattern.
                DrawPattern();
            }
        }

        /// <summary>
        /// Fills the field with the pattern's colour; a pattern without levels (a command the
        /// source draws itself) leaves the field black.
        /// </summary>
        private void DrawPattern()
        {
            Color tint = Colors.Black;
            RGB_SourcePattern rgbPattern = _CurrentPattern as RGB_SourcePattern;
            if (rgbPattern != null)
            {
                // Color.FromRgb takes one byte per channel, so each percentage is converted
                // separately with the same flags.
                tint = Color.FromRgb(Utility.PercentToPCLevelByte(rgbPattern.Red, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel, false),
                    Utility.PercentToPCLevelByte(rgbPattern.Green, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel, false),
                    Utility.PercentToPCLevelByte(rgbPattern.Blue, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel, false));
            }
            // A new brush replaces the grid background on each draw.
            TintGrid.Background = new SolidColorBrush(tint);
        }
        #endregion
    }
}
