/*
 * Shows one of several pre-built pattern controls, picked by the PatternWindowType of its data
 * context, and lays an image over it. When the data context is an IPatternControlContainer, the
 * control subscribes to it. A "CurrentPattern" change pushes the pattern into the active control,
 * flushes pending drawing and refreshes the overlay image. If the host window is visible and the
 * container enables ICC, the active control is rendered to a bitmap, color-converted between two
 * ICC profiles, and shown in the overlay above the live control; otherwise the overlay is cleared.
 * The overlay Image exists only after UpdateSeletedItem has switched controls at least once, so
 * UpdatePatternImage depends on that having run first.
 */
using CalMAN_Workflow;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalUI
{
    /// <summary>
    /// Hosts the pattern control matching the current pattern window type
    /// </summary>
    public class PatternWindowControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged for the given name; when there are no subscribers it does
        /// nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        
        /// <summary>
        /// PatternClass object to mirror onto window
        /// </summary>
        FieldPatternControl thePatterns = new FieldPatternControl();
        BrightnessContrastPatternControl brightPattern = new BrightnessContrastPatternControl();
        GrayscaleRampPatternControl rampsPattern = new GrayscaleRampPatternControl();
        ColorTintControl tintPattern = new ColorTintControl();
        ImagePattern imagePattern = new ImagePattern();
        /// <summary>
        /// A second, separate brightness/contrast instance used for BrightnessRamp; unlike
        /// brightPattern, it is given no CurrentPattern binding here.
        /// </summary>
        BrightnessContrastPatternControl brightnessRampPattern = new BrightnessContrastPatternControl();

        /// <summary>
        /// The control's only content; it holds the active pattern control plus the border that
        /// wraps the ICC overlay image.
        /// </summary>
        Grid containerGrid = new Grid();

        /// <summary>
        /// Overlay that displays PatternImage at z-index 10, above the pattern control at 1; a new
        /// one is created on every control switch.
        /// </summary>
        Image iccImage;
        /// <summary>
        /// Constructor
        /// </summary>
        public PatternWindowControl()
        {
            // Binding through this control's own DataContext means a PatternWindowType change on
            // the view model reaches UpdateSelectedItemCallback.
            Binding b = new Binding("DataContext.PatternWindowType") { Source = this };
            this.SetBinding(PatternWindowControl.CurrentPatternTypeProperty, b);

            // Only brightPattern and imagePattern get CurrentPattern by binding; the other
            // controls receive it only through the direct assignment in UpdatePattern.
            b = new Binding("DataContext.CurrentPattern") { Source = this };
            this.brightPattern.SetBinding(BrightnessContrastPatternControl.CurrentPatternProperty, b);

            b = new Binding("DataContext.CurrentPattern") { Source = this };
            this.imagePattern.SetBinding(ImagePattern.CurrentPatternProperty, b);

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(PatternWindowControl_DataContextChanged);

            this.Content = containerGrid;
        }

        /// <summary>
        /// Handles when the datacontext changes and hooks into the property changes of the new pattern container
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        void PatternWindowControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribes from the previous container so it no longer drives this control.
            if (lastVM != null)
            {
                lastVM.PropertyChanged -= lastVM_PropertyChanged;
            }

            if (this.DataContext is IPatternControlContainer)
            {
                lastVM = this.DataContext as IPatternControlContainer;
                lastVM.PropertyChanged += lastVM_PropertyChanged;

                // Synthetic args going from null to the container's current type select the
                // matching control at once; forceUpdate is false, so draw events are flushed only
                // if the control actually changes.
                UpdateSeletedItem(new DependencyPropertyChangedEventArgs(CurrentPatternTypeProperty, null, (this.DataContext as IPatternControlContainer).PatternWindowType), false);
            }

        }

        /// <summary>
        /// The container currently subscribed to, kept so the handler can be removed on the next
        /// DataContext change.
        /// </summary>
        IPatternControlContainer lastVM = null;


        /// <summary>
        /// Only "CurrentPattern" is handled here; type changes arrive through the binding on
        /// CurrentPatternTypeProperty instead.
        /// </summary>
        void lastVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPattern")
            {
                UpdatePattern();
            }
        }


        /// <summary>
        /// The steps go through the dispatcher because the view model may raise its change on
        /// another thread. The order is: assign the pattern, flush drawing, capture and convert the
        /// image, then flush again so the converted image is painted.
        /// </summary>
        private void UpdatePattern()
        {
            this.Dispatcher.Invoke(new Action(
                () =>
                {
                    CurrentPatternControl.CurrentPattern = lastVM.CurrentPattern;
                }));

            // Flushing before the capture lets RenderTargetBitmap in UpdatePatternImage see the
            // newly drawn pattern rather than the previous one.
            CalUI.Util.DoAllDrawEvents(((UserControl)CurrentPatternControl).Dispatcher);

            this.Dispatcher.Invoke(new Action(
                () =>
                {
                    UpdatePatternImage();
                }));

            CalUI.Util.DoAllDrawEvents(((UserControl)CurrentPatternControl).Dispatcher);
            
        }

        private bool _IsFullScreen;


        /// <summary>
        /// Getter/setter for whether or not the window should be fullscreen
        /// </summary>
        public bool IsFullScreen
        {
            get { return _IsFullScreen; }
            set
            {
                // Only a real change goes further; the flag is forwarded to thePatterns alone,
                // then the pattern and overlay are refreshed.
                if (value != _IsFullScreen)
                {
                    _IsFullScreen = value;
                    thePatterns.IsFullScreen = value;
                    UpdatePattern();
                    OnPropertyChanged("IsFullScreen");
                }
            }
        }

        private IPatternControl _currentPatternControl;

        public IPatternControl CurrentPatternControl
        {
            get
            {
                return _currentPatternControl;
            }
            set
            {
                if (value != _currentPatternControl)
                {
                    _currentPatternControl = value;
                    OnPropertyChanged("CurrentPatternControl");
                }
            }
        }


        /// <summary>
        /// Color-converted snapshot of the active control; null when ICC is off or the window is
        /// not visible.
        /// </summary>
        private ColorConvertedBitmap _PatternImage;
        public ColorConvertedBitmap PatternImage
        {
            get
            {
                return _PatternImage;
            }
            set
            {
                if (value != _PatternImage)
                {                    
                    _PatternImage = value;
                    OnPropertyChanged("PatternImage");
                }
            }
        }
        public CalMAN_Workflow.PatternWindowTypes CurrentPatternType
        {
            get { return (CalMAN_Workflow.PatternWindowTypes)GetValue(CurrentPatternTypeProperty); }
            set { SetValue(CurrentPatternTypeProperty, value); }
        }


        // Using a DependencyProperty as the backing store for CurrentPatternType.  This enables animation, styling, binding, etc...
        public static DependencyProperty CurrentPatternTypeProperty =
            DependencyProperty.Register("CurrentPatternTypeProperty",
            typeof(CalMAN_Workflow.PatternWindowTypes), typeof(PatternWindowControl), new PropertyMetadata(CalMAN_Workflow.PatternWindowTypes.RGB, UpdateSelectedItemCallback));
         


        /// <summary>
        /// Passes forceUpdate as true, so draw events are flushed both before and after the image
        /// update.
        /// </summary>
        static void UpdateSelectedItemCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {


            PatternWindowControl csc = d as PatternWindowControl;
            csc.UpdateSeletedItem(e, true);
        }

        private void UpdateSeletedItem(DependencyPropertyChangedEventArgs e, bool forceUpdate)
        {
            // If NewValue is null or not a PatternWindowTypes, the cast throws and is swallowed,
            // leaving RGB, so thePatterns is shown.
            CalMAN_Workflow.PatternWindowTypes newType = CalMAN_Workflow.PatternWindowTypes.RGB;
            try
            {
                newType = (CalMAN_Workflow.PatternWindowTypes)e.NewValue;
            }
            catch { }


            IPatternControl lastControl = CurrentPatternControl;
            Binding b;
            switch (newType)
            {
                case CalMAN_Workflow.PatternWindowTypes.Brightness:
                    CurrentPatternControl = brightPattern;

                    // The CurrentPattern binding is re-applied each time Brightness is selected.
                    b = new Binding("DataContext.CurrentPattern") { Source = this };
                    this.brightPattern.SetBinding(BrightnessContrastPatternControl.CurrentPatternProperty, b);


                    break;
                case CalMAN_Workflow.PatternWindowTypes.Gradient:
                    CurrentPatternControl = rampsPattern;
                    break;
                case CalMAN_Workflow.PatternWindowTypes.Tint:
                    CurrentPatternControl = tintPattern;
                    break;
                case CalMAN_Workflow.PatternWindowTypes.Image:
                    CurrentPatternControl = imagePattern;
                    break;
                case PatternWindowTypes.BrightnessRamp:
                    CurrentPatternControl = brightnessRampPattern;
                    break;
                default:
                    CurrentPatternControl = thePatterns;
                    break;
            }
            // The visual tree is rebuilt only on an actual switch. For example, going from Tint to
            // Image clears both children, then adds imagePattern at z-index 1 and a fresh border
            // and image at z-index 10.
            if (lastControl != CurrentPatternControl)
            {
                containerGrid.Children.Clear();

                containerGrid.Children.Add(CurrentPatternControl as UserControl);
                Border iccBorder = new Border();

                // Starts with the existing PatternImage, which may still show the previous control
                // until UpdatePatternImage below replaces it.
                iccImage = new Image() { Source = PatternImage, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Stretch };
                iccBorder.Child = iccImage;
                containerGrid.Children.Add(iccBorder);

                Grid.SetZIndex(CurrentPatternControl as UserControl, 1);
                Grid.SetZIndex(iccBorder, 10);
             }

            if (forceUpdate || lastControl != CurrentPatternControl)
            {
                CalUI.Util.DoAllDrawEvents(((UserControl)CurrentPatternControl).Dispatcher);
            }

            // Runs on every call, so the overlay matches the control just selected.
            UpdatePatternImage();

            if (forceUpdate)
            {
                CalUI.Util.DoAllDrawEvents(((UserControl)CurrentPatternControl).Dispatcher);
            }
        }

        /// <summary>
        /// If this window has ICC's configured it grabs the image from the pattern and applies the ICCs, storing the resulting image in a local container so the ICC pipeline is automatically applied
        /// in the pattern rendering.
        /// </summary>
        public void UpdatePatternImage()
        {

            // GetWindow yields null while the control is not attached to a window, and that case
            // clears the overlay.
            Window parentWindow = Window.GetWindow(this);
            var patternContainer = this.DataContext as IPatternControlContainer;
            if (parentWindow != null && parentWindow.IsVisible)
            {
                if (patternContainer != null && patternContainer.UseICC && CurrentPatternControl is UserControl)
                {

                    Uri deviceICC;
                    Uri sourceICC;
                    // Obtains the device and source profile URIs for this window and the
                    // container's gamut options.
                    iccManager.GetICCs(parentWindow, patternContainer.GamutOptions, out deviceICC, out sourceICC);

                    UserControl patternControl = CurrentPatternControl as UserControl;
                    patternControl.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            // Size is rounded from the actual layout size, so 1919.6 x 1080.4
                            // becomes 1920 x 1080. At 96 DPI, one bitmap pixel equals one
                            // device-independent unit.
                            System.Windows.Media.Imaging.RenderTargetBitmap targetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)Math.Round(patternControl.ActualWidth), (int)Math.Round(patternControl.ActualHeight), 96, 96, PixelFormats.Pbgra32);
                            targetBitmap.Render(CurrentPatternControl as UserControl);
                            PatternImage = GenerateICC_Image(targetBitmap, deviceICC, sourceICC);
                        }));
                    
                        
                }
                else
                {
                    PatternImage = null;
                }
            }
            else

            {
                PatternImage = null;
            }


            // A null source leaves the overlay empty, so the live pattern control underneath shows
            // through.
            iccImage.Source = PatternImage;

        }

        /// <summary>
        /// Builds a Pbgra32 bitmap whose pixels are converted from the content (source) profile to
        /// the display (device) profile; only the profile-based contexts reach the conversion.
        /// </summary>
        private ColorConvertedBitmap GenerateICC_Image(System.Windows.Media.Imaging.RenderTargetBitmap imageSource, Uri displayICC, Uri contentICC)
        {
            ColorContext displayCC = new ColorContext(imageSource.Format);
            ColorContext contentCC = new ColorContext(imageSource.Format);

            contentCC = new ColorContext(contentICC);
            displayCC = new ColorContext(displayICC);

            ColorConvertedBitmap CCBitmap = new ColorConvertedBitmap(imageSource, contentCC, displayCC, PixelFormats.Pbgra32);
            return CCBitmap;
        }


        /// <summary>
        /// One manager per control, used by UpdatePatternImage to look up profiles.
        /// </summary>
        ICC_Manager iccManager = new ICC_Manager();
    }
}
