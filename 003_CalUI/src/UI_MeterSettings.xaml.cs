/*
 * Code-behind for the meter settings panel, which connects button clicks to the UI_MeterSettingsVM
 * in DataContext. Finding a meter and the profiler window go through the view model's
 * MainAppContext as a Window1VM. Opening the meter init panel is queued as a named application
 * action instead of being called directly. Calibration skips the view model and initialises the
 * meter picked in MeterListCB.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UI_MeterSettings.xaml
    /// </summary>
    public partial class UI_MeterSettings : UserControl, INotifyPropertyChanged
    {
       
        public UI_MeterSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the view model is present and its MainAppContext is a Window1VM.
        /// </summary>
        private void FindMeter_Click(object sender, RoutedEventArgs e)
        {
            UI_MeterSettingsVM vm = this.DataContext as UI_MeterSettingsVM;
            if (vm != null)
            {
                Window1VM appContext = vm.MainAppContext as Window1VM;
                if (appContext != null)
                {
                    appContext.ShowFindMeter();
                }
            }
        }

        /// <summary>
        /// Uses the combo box's selected item directly, so calibration applies to whichever meter
        /// is selected there.
        /// </summary>
        private void Calibrate_Click(object sender, RoutedEventArgs e)
        {
            MeterHardwareResponse selected = this.MeterListCB.SelectedItem as MeterHardwareResponse;
            if (selected != null)
            {
                selected.Meter.Initialize(true, true);
            }
        }

        protected void OnPropertyChange(String propertyName)
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private void RemoveMeter(object sender, RoutedEventArgs e)
        {
            UI_MeterSettingsVM vm = this.DataContext as UI_MeterSettingsVM;
            if (vm != null)
            {
                vm.RemoverCurrentMeter();
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Here MainAppContext is converted with as and then used without a type check.
        /// </summary>
        private void ShowMeterProfileWindow(object sender, RoutedEventArgs e)
        {
            UI_MeterSettingsVM vm = this.DataContext as UI_MeterSettingsVM;
            if (vm != null)
            {
                Window1VM appContext = vm.MainAppContext as Window1VM;
                appContext.ShowMeterProfiler();
            }
        }

        private void SearchForCalTable(object sender, RoutedEventArgs e)
        {
            UI_MeterSettingsVM vm = this.DataContext as UI_MeterSettingsVM;
            if (vm != null)
            {
                vm.SearchForCalTable();
            }
        }

        private void ShowMeterInit(object sender, RoutedEventArgs e)
        {
            UI_MeterSettingsVM vm = this.DataContext as UI_MeterSettingsVM;
            if (vm != null)
            {
                // Queues the "APPLICATION_SHELL.OpenMeterInitPanel" action on the shared
                // AppActionQueue, passing the app context and the IO context. The explicit cast
                // requires CurrentIOContext to be a CalContext.
                CalMAN_Workflow.AppActionQueue.Instance.EnqueueSyncCommand(new CalMAN_Workflow.DecodedAppAction("APPLICATION_SHELL.OpenMeterInitPanel", vm.MainAppContext, (CalContext)vm.CurrentIOContext, null));
            }
        }
    }
}
