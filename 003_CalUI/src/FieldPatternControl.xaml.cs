/*
 * Draws a preview of the current source pattern as three grids: a background grid, a black gutter
 * grid and a swatch grid in the pattern's colour. Margins size them so the swatch covers a chosen
 * percentage of the control's area. CurrentPattern and ExpandLevels are bound to the data context,
 * and changing either, or IsFullScreen, reruns UpdatePattern, which sets sizes, colours, grid
 * lines and the title. In full screen with an RGB pattern, the background colour is solved so the
 * whole area averages to the pattern's Apl level. The static redraw event subscribed in the
 * constructor is released only by Dispose.
 */
using Cal.CalIO;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for FieldPatternControl.xaml
    /// </summary>
    public partial class FieldPatternControl : UserControl, IPatternControl, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region patternSizes
        const int aplWindowAreaDefault = 6;//%
        /// <summary>
        /// Percentage of the control's area added around the window for the black gutter. It is
        /// used both by SetPatternSizes and by the background-area sum.
        /// </summary>
        const int aplGutterAreaDefault = 4;
        const int aplBorderAreaDefault = 90;//%
        #endregion
        #region constructor
        public FieldPatternControl()
        {
            InitializeComponent();
            // Neither binding names a source, so both read from the DataContext; ExpandLevels
            // follows the EffectiveCheck flag of ExpandLevelsProp.
            BindingOperations.SetBinding(this, CurrentPatternProperty, new Binding("CurrentPattern"));
            BindingOperations.SetBinding(this, ExpandLevelsProperty, new Binding("ExpandLevelsProp.EffectiveCheck"));
            // A static event keeps a reference to this instance, so each control stays subscribed
            // until Dispose is called.
            Cal.CalIO.CalPatternSource.PatternRedrawRequest += new EventHandler(CalPatternSource_PatternRedrawRequest);
        }

        void CalPatternSource_PatternRedrawRequest(object sender, EventArgs e)
        {
            if (this.IsVisible)
                Util.DoAllDrawEvents(this.Dispatcher);
        }
        #endregion
        #region dependencyProperties
        /// <summary>
        /// Both properties share one change callback, so a new pattern or a new expand setting
        /// redraws the whole preview.
        /// </summary>
        public static readonly DependencyProperty CurrentPatternProperty = DependencyProperty.Register("CurrentPattern", typeof(ISourcePattern), typeof(FieldPatternControl), new FrameworkPropertyMetadata(UpdateTitleFromPattern));
        public static readonly DependencyProperty ExpandLevelsProperty = DependencyProperty.Register("ExpandLevels", typeof(bool), typeof(FieldPatternControl), new FrameworkPropertyMetadata(UpdateTitleFromPattern));
        public ISourcePattern CurrentPattern
        {
            get { return (ISourcePattern)GetValue(CurrentPatternProperty); }
            set { SetValue(CurrentPatternProperty, value); }
        }
        public bool ExpandLevels
        {
            get { return (bool)GetValue(ExpandLevelsProperty); }
            set { SetValue(ExpandLevelsProperty, value); }
        }
        #endregion
        #region static functions
        static void UpdateTitleFromPattern(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is CalUI.FieldPatternControl)
            {
                CalUI.FieldPatternControl patternControl = obj as CalUI.FieldPatternControl;
                System.Action a = () =>
                {
                    patternControl.UpdatePattern();
                };
                // Invoke is synchronous, so UpdatePattern has finished before the property change
                // returns.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(a, null);
            }
        }
        #endregion
        #region instance functions
        private void UpdatePattern()
        {
            string title = Util.LOC("PATTERN_RGB_TRIPLET");
            // The swatch colour is computed in every mode, and the background stays black unless
            // the full-screen RGB branch replaces it.
            System.Windows.Media.SolidColorBrush brush = GetSwatchColor(this.CurrentPattern, this.ExpandLevels);
            System.Windows.Media.SolidColorBrush brush2 = new SolidColorBrush(System.Windows.Media.Colors.Black);

            if (IsFullScreen)
            {
                if (this.CurrentPattern is RGB_SourcePattern)
                {
                    #region backgroundpattern
                    RGB_SourcePattern pattern = this.CurrentPattern as RGB_SourcePattern;
                    this.SetPatternSizes(pattern.ActualWindowSize);
                    double pSize = pattern.ActualWindowSize;
                    // Background share of the area. With a 10% window, the gutter takes 4% more
                    // and the background gets 100 - 14 = 86%.
                    double aplSize = 100 - (pSize + aplGutterAreaDefault);
                    double aplPercent = pattern.Apl;
                    // The arguments are target level, background share and window share, in that
                    // order, matching GetAPL_Color's aplLevel, aplPercent and patternPercent.
                    brush2 = GetAPL_Color(pattern, aplPercent, aplSize, pSize, this.ExpandLevels);
                    #endregion
                }
                else
                {
                    #region window calls
                    this.SetPatternSizes(this.CurrentPattern.CommandWindowSize);
                    #endregion
                }
            }
            else
            {
                // Outside full screen the swatch fills the whole control with no margins.
                SetPatternSizes(100);
            }
            this.BackgroundGrid.Background = brush2;
            this.GutterGrid.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
            this.SwatchGrid.Background = brush;

            #region custom gridlines
            Int32 gridCols = 1;
            Int32 gridRows = 1;
            if (this.CurrentPattern is RGB_SourcePattern)
            {
                // Row and column counts are clamped to at least 1, so zero or negative counts act
                // as a single cell.
                gridRows = Math.Max((this.CurrentPattern as RGB_SourcePattern).Rows, 1);
                gridCols = Math.Max((this.CurrentPattern as RGB_SourcePattern).Cols, 1);
            }
            // The definitions are cleared on every update, so repeated calls do not pile up rows
            // and columns.
            this.SwatchGrid.ColumnDefinitions.Clear();
            this.SwatchGrid.RowDefinitions.Clear();
            if (gridRows > 1 || gridCols > 1)
            {
                for (int i = 0; i < gridRows; i++)
                {
                    this.SwatchGrid.RowDefinitions.Add(new RowDefinition());
                }
                for (int i = 0; i < gridCols; i++)
                {
                    this.SwatchGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }
                // The lines contrast with the swatch: black on bright colours, white otherwise.
                var gridLineColor = GetLineColor(this.CurrentPattern);
                this.SwatchGrid.GridLineBrush = gridLineColor;
                this.SwatchGrid.GridLineThickness = 1;
                this.SwatchGrid.ShowCustomGridLines = true;
            }
            else
            {
                this.SwatchGrid.ShowCustomGridLines = (true);
                this.SwatchGrid.GridLineThickness = (0);
            }
            #endregion

            // The title ends with the swatch's byte values, for example " - 255,128,0".
            patternControl.PatternTitle = title + string.Format(" - {0},{1},{2}", brush.Color.R, brush.Color.G, brush.Color.B);
        }
        /// <summary>
        /// windowSize is a percentage of the control's area. At 100 there is no gutter and no
        /// inset; any other value sizes the gutter for windowSize + 4 percent and the swatch for
        /// windowSize percent. For example, a 1000 by 500 control at 10% gives swatch margins of
        /// 341 and 170 and gutter margins of 312 and 156, so SwatchGrid gets 29 and 14. The result
        /// uses ActualWidth and ActualHeight as they are at the time of the call.
        /// </summary>
        void SetPatternSizes(double windowSize)
        {
            int gutterMargin = 0;
            if (windowSize == 100)
            {
                this.GutterGrid.Margin = new Thickness(0, 0, 0, 0);
                this.SwatchGrid.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                gutterMargin = aplGutterAreaDefault;
                double widthRatio = this.ActualWidth / this.ActualHeight;
                double totalArea = this.ActualWidth * this.ActualHeight;

                int widthMargin;
                int heightMargin;
                GetRectangeSize(windowSize, widthRatio, totalArea, out widthMargin, out heightMargin);

                int gWidthMargin;
                int gHeightMargin;
                GetRectangeSize(windowSize + gutterMargin, widthRatio, totalArea, out gWidthMargin, out gHeightMargin);

                this.GutterGrid.Margin = new Thickness(gWidthMargin, gHeightMargin, gWidthMargin, gHeightMargin);
                this.SwatchGrid.Margin = new Thickness(widthMargin - gWidthMargin, heightMargin - gHeightMargin, widthMargin - gWidthMargin, heightMargin - gHeightMargin);
            }
        }
        /// <summary>
        /// Finds a rectangle with the control's aspect ratio and targetArea percent of its area,
        /// then returns the margins that centre it, truncated to whole pixels. Because area = w × h
        /// and w = ratio × h, the height is h = √(area / ratio).
        /// </summary>
        void GetRectangeSize(double targetArea, double widthRatio, double totalArea, out int widthMargin, out int heightMargin)
        {
            double finalArea = targetArea / 100 * totalArea;
            double finalH = Math.Sqrt(finalArea / widthRatio);
            double finalW = finalH * widthRatio;
            widthMargin = (int)((this.ActualWidth - finalW) / 2);
            heightMargin = (int)((this.ActualHeight - finalH) / 2);
        }
        /// <summary>
        /// Converts each channel to an actual percent, solves the background percent with
        /// BalanceColor and turns it back into an 8-bit value. Video levels apply on output only
        /// when levels are not expanded.
        /// </summary>
        static SolidColorBrush GetAPL_Color(RGB_SourcePattern pattern, double aplLevel, double aplPercent, double patternPercent, bool expand)
        {
            double rP = Cal.CalIO.Utility.GetPercentActualFromBit(pattern.Red, pattern.Is8Bit, pattern.IsVideoLevel);
            double gP = Cal.CalIO.Utility.GetPercentActualFromBit(pattern.Green, pattern.Is8Bit, pattern.IsVideoLevel);
            double bP = Cal.CalIO.Utility.GetPercentActualFromBit(pattern.Blue, pattern.Is8Bit, pattern.IsVideoLevel);
            double r2 = BalanceColor(rP, patternPercent, aplPercent, aplLevel);
            double g2 = BalanceColor(gP, patternPercent, aplPercent, aplLevel);
            double b2 = BalanceColor(bP, patternPercent, aplPercent, aplLevel);
            var videolevel = !expand && pattern.IsVideoLevel;
            byte r3 = (byte)Cal.CalIO.Utility.GetBitFromPercent(r2, true, videolevel);
            byte g3 = (byte)Cal.CalIO.Utility.GetBitFromPercent(g2, true, videolevel);
            byte b3 = (byte)Cal.CalIO.Utility.GetBitFromPercent(b2, true, videolevel);
            return new SolidColorBrush(Color.FromRgb(r3, g3, b3));
        }
        /// <summary>
        /// Solves patternStim × window share + result × background share = aplTarget, with the
        /// black gutter adding nothing. For example, stimulus 100, window 10, background 86 and
        /// target 20 give (20 - 10) / 0.86 ≈ 11.6. Nothing here clamps the result, so a target
        /// below the window's own share, such as 5, comes out negative.
        /// </summary>
        static double BalanceColor(double patternStim, double patternSize, double aplArea, double aplTarget)
        {
            double pArea = patternSize / 100;
            double bArea = aplArea / 100;
            double newColor = (aplTarget - (patternStim * pArea)) / bArea;
            return newColor;
        }
        /// <summary>
        /// Non-RGB patterns, including null, give black. RGB channels go through
        /// PercentToPCLevelByte with the pattern's bit depth, its video-level flag and the expand
        /// setting.
        /// </summary>
        static SolidColorBrush GetSwatchColor(ISourcePattern pattern, bool expand)
        {
            System.Windows.Media.Color brushColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
            if (pattern is RGB_SourcePattern)
            {
                RGB_SourcePattern rgbPattern = pattern as RGB_SourcePattern;
                var videoLevel = pattern.IsVideoLevel;
                var is8Bit = rgbPattern.Is8Bit;
                brushColor =
                System.Windows.Media.Color.FromRgb(Cal.CalIO.Utility.PercentToPCLevelByte(rgbPattern.Red, is8Bit, videoLevel, expand),
                    Cal.CalIO.Utility.PercentToPCLevelByte(rgbPattern.Green, is8Bit, videoLevel, expand),
                    Cal.CalIO.Utility.PercentToPCLevelByte(rgbPattern.Blue, is8Bit, videoLevel, expand));
            }
            return new SolidColorBrush(brushColor);
        }
        /// <summary>
        /// Estimates luminance by raising each 0–1 channel to the power 2.2 and weighting red 0.22,
        /// green 0.7 and blue 0.08; above 0.35 the lines are black, otherwise white. Full green
        /// gives 0.7 and black lines, while full red and 50% grey both give about 0.22 and white
        /// lines.
        /// </summary>
        static SolidColorBrush GetLineColor(ISourcePattern pattern)
        {
            System.Windows.Media.Color brushColor = System.Windows.Media.Colors.White;
            if (pattern is RGB_SourcePattern)
            {
                RGB_SourcePattern rgbPattern = pattern as RGB_SourcePattern;
                var red = Cal.CalIO.Utility.GetPercentActualFromBit(rgbPattern.Red, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel) / 100;
                var green = Cal.CalIO.Utility.GetPercentActualFromBit(rgbPattern.Green, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel) / 100;
                var blue = Cal.CalIO.Utility.GetPercentActualFromBit(rgbPattern.Blue, rgbPattern.Is8Bit, rgbPattern.IsVideoLevel) / 100;
                double redPart = Math.Pow(red, 2.2) * 0.22;
                double greenPart = Math.Pow(green, 2.2) * 0.7;
                double bluePart = Math.Pow(blue, 2.2) * 0.08;
                double luminance = redPart + bluePart + greenPart;
               if (luminance > .35)
               {
                   brushColor = System.Windows.Media.Colors.Black;
               }
            }
            return new SolidColorBrush(brushColor);
        }
        #endregion
        #region instance properties

        private bool _IsFullScreen;
        public bool IsFullScreen
        {
            get
            {
                return _IsFullScreen;
            }
            set
            {
                // Redraws only on a real change, and does so before notifying listeners.
                if (value != _IsFullScreen)
                {
                    _IsFullScreen = value;
                    UpdatePattern();
                    OnPropertyChanged("IsFullScreen");
                }
            }
        }


        private string _PatternTitle;
        public string PatternTitle
        {
            get
            {
                return _PatternTitle;
            }
            set
            {
                if (value != this._PatternTitle)
                {
                    _PatternTitle = value;
                    OnPropertyChanged("PatternTitle");
                }
            }
        }
        #endregion
        #region Implemented Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region IDisposable

        private bool _disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose unsubscribes from the static event. The finalizer path passes
        /// false and skips it, and _disposed makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Removing a newly created delegate works because delegates with the same
                    // target and method compare equal.
                    Cal.CalIO.CalPatternSource.PatternRedrawRequest -= new EventHandler(CalPatternSource_PatternRedrawRequest);
                }
                _disposed = true;
            }
        }
        ~FieldPatternControl()
        {
            Dispose(false);
        }
        #endregion
    }
}
