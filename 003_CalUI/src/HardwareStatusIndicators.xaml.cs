/*
 * Status indicator strip for the connected hardware, with one settings flyout whose content and
 * visibility live in a HardwareStatusIndicatorsVM. Binding CurrentAppContext creates that view
 * model and makes it the DataContext. Indicator clicks go through SetFlyOut, which shows the
 * flyout, switches it to another type or hides it. While the flyout is open, a WindowClickTracker
 * registration lets a click outside the control close it. Disposing the control disposes the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Cal.CalIO;
using System.Windows.Threading;
using System.ServiceModel;
using System.Windows.Interop;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for HardwareStatusIndicators.xaml
    /// </summary>
    public partial class HardwareStatusIndicators : UserControl, INotifyPropertyChanged, IHardwaresStatusUI, IDisposable
    {
        /// <summary>
        /// Stays null until a non-null AppContext is assigned to CurrentAppContext.
        /// </summary>
        private HardwareStatusIndicatorsVM indicatorVM;

        public HardwareStatusIndicators()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A change to this property runs SetupAppContext, so setting or binding it is how the
        /// control gets its view model.
        /// </summary>
        public static DependencyProperty CurrentAppContextProperty = DependencyProperty.Register("CurrentAppContext",
                                                                      typeof(AppContext),
                                                                      typeof(HardwareStatusIndicators),
                                                                      new PropertyMetadata(SetupAppContext));

        public AppContext CurrentAppContext
        {
            get { return (AppContext)GetValue(CurrentAppContextProperty); }
            set { SetValue(CurrentAppContextProperty, value); }
        }

        /// <summary>
        /// Each non-null AppContext builds a new view model and makes it the DataContext. A null
        /// value leaves the previous view model and DataContext in place.
        /// </summary>
        private static void SetupAppContext(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            HardwareStatusIndicators indicatorUI = (obj as HardwareStatusIndicators);
            if (indicatorUI != null) {
                AppContext myAppContext = e.NewValue as AppContext;
                if (myAppContext != null) {
                    indicatorUI.indicatorVM = new HardwareStatusIndicatorsVM(myAppContext);
                    indicatorUI.DataContext = indicatorUI.indicatorVM;
                }
            }
        }

        /// <summary>
        /// Defaults to 450 device-independent pixels when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty DropDownMaxHeightProperty =
        DependencyProperty.Register("DropDownMaxHeight",
                                    typeof(double),
                                    typeof(HardwareStatusIndicators),
                                    new PropertyMetadata((double)450));

        public double DropDownMaxHeight
        {
            get { return (double)GetValue(DropDownMaxHeightProperty); }
            set { SetValue(DropDownMaxHeightProperty, value); }
        }

        /// <summary>
        /// Goes through SetFlyOut, so clicking while the meter calibration flyout is already open
        /// closes it.
        /// </summary>
        private void MeterCalibratePieTimer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
                SetFlyOut(HardwareFlyoutType.MeterCal);
        }

        private void Show_DDC(object sender, RoutedEventArgs e)
        {
            SetFlyOut(HardwareFlyoutType.DDC);
        }

        /// <summary>
        /// Does nothing until both an AppContext and its IO context are present.
        /// </summary>
        private void RefreshSource_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentAppContext != null && CurrentAppContext.CurrentIOContext != null)
            {
                CurrentAppContext.CurrentIOContext.SyncSource();
            }
        }


        /// <summary>
        /// Only hides the flyout; CurrentFlyOut keeps its value, so the next SetFlyOut reopens the
        /// same kind.
        /// </summary>
        private void IndicatorControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if(indicatorVM!=null)
            {
                indicatorVM.SettingsFlyoutVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Marks the event handled so the mouse-up does not bubble further. The destination starts
        /// as the current flyout and is then parsed from the sender's Tag, which holds a
        /// HardwareFlyoutType member name.
        /// </summary>
        private void Grid_MouseUP(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            FrameworkElement fe = sender as FrameworkElement;

            HardwareFlyoutType destflyoutType = indicatorVM != null ? indicatorVM.CurrentFlyOut : default(HardwareFlyoutType);

           
            if (fe != null) {
                string flyoutTarget = fe.Tag.ToString();
                
                if (flyoutTarget != null)
                {
                    Cal.CalIO.Utility.EnumTryParse(flyoutTarget, out destflyoutType);
                }
            }

            SetFlyOut(destflyoutType);
        }

        /// <summary>
        /// If the flyout is hidden, it is shown with the new type. If it is open with the same
        /// type, it closes. If it is open with another type, it stays open and switches. For
        /// example, DDC open and DDC requested hides it, while MeterCal requested shows MeterCal
        /// instead.
        /// </summary>
        public void SetFlyOut(HardwareFlyoutType newFlyOutType)
        {
            if (indicatorVM != null)
            {
                if (indicatorVM.SettingsFlyoutVisibility == Visibility.Collapsed)
                {
                    indicatorVM.SettingsFlyoutVisibility = Visibility.Visible;
                    // Registers for clicks outside this control, so a click elsewhere in the
                    // window can dismiss the flyout.
                    WindowClickTracker.RegisterForOutOfElementClick(this, new MouseButtonEventHandler(IndicatorControl_PreviewMouseDown));
                }
                else if (indicatorVM.CurrentFlyOut == newFlyOutType)
                {
                    indicatorVM.SettingsFlyoutVisibility = Visibility.Collapsed;
                    // The new delegate matches the registered one because delegates with the same
                    // target and method compare equal.
                    WindowClickTracker.DeregisterForOutOfElementClick(this, new MouseButtonEventHandler(IndicatorControl_PreviewMouseDown));
                }

                indicatorVM.CurrentFlyOut = newFlyOutType;
            }
        }


        /// <summary>
        /// Called for clicks outside the control. It closes the flyout unless this control contains
        /// the sender, and it leaves e.Handled false so the click still reaches its own target.
        /// </summary>
        private void IndicatorControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            UIElement clickSource = sender as UIElement;

            if (!this.IsAncestorOf(clickSource))
            {
                this.indicatorVM.SettingsFlyoutVisibility = Visibility.Collapsed;
                WindowClickTracker.DeregisterForOutOfElementClick(this, new MouseButtonEventHandler(IndicatorControl_PreviewMouseDown));
            }
            e.Handled = false;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChaged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDisposable Members
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The view model is disposed only on an explicit Dispose call. The finalizer passes false
        /// because other managed objects may already be finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.indicatorVM.Dispose();
                }
            }
            this.disposedValue = true;
        }

        #region IDisposable Support
        /// <summary>
        /// Suppresses finalization because the managed cleanup has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion

        ~HardwareStatusIndicators()
        {
            Dispose(false);
        }
    }
}
