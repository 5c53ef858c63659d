using System.ComponentModel;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The view model of the meter settings of a child window: the connected meters, the one its hardware
    /// uses, removing it and looking for its calibration tables (through the application's meter settings).
    /// </summary>
    public class MeterSettingsVM : HardwareVMBase
    {
        private UI_MeterSettingsVM appMeterSettings;

        public MeterSettingsVM(ChildWindowBaseVM appContext)
            : base(appContext)
        {
            // Whichever target is current is subscribed; HardwareTargetSwitch moves the handler
            // and Dispose removes it.
            if (HardwareTarget != null)
                HardwareTarget.PropertyChanged += HardwareTarget_PropertyChanged;
        }

        public MeterHardwareResponse[] ConnectedMeters
        {
            get { return childWindowContext.TheContextManager.ConnectedMeterResponses; }
        }

        public MeterHardwareResponse SelectedMeter
        {
            get { return HardwareTarget == null ? null : HardwareTarget.MeterResponse; }
            set
            {
                // Notifies only on a real change, so a two-way binding writing back the same value
                // raises nothing.
                if (HardwareTarget != null && HardwareTarget.MeterResponse != value)
                {
                    HardwareTarget.MeterResponse = value;
                    OnPropertyChange("SelectedMeter");
                }
            }
        }

        public void RemoverCurrentMeter()
        {
            if (HardwareTarget != null && HardwareTarget.MeterResponse != null)
            {
                childWindowContext.TheContextManager.RemoveMeter(HardwareTarget.MeterResponse);
                // The list is read fresh from the context manager, so the view rereads it after a
                // removal.
                OnPropertyChange("ConnectedMeters");
            }
        }

        public void SearchForCalTable()
        {
            // Created on first search only, then reused; Dispose releases it.
            if (appMeterSettings == null)
                appMeterSettings = new UI_MeterSettingsVM(childWindowContext.TheAppContext);
            appMeterSettings.SearchForCalTable();
        }

        protected override void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            if (oldHardwareTarget != null)
                oldHardwareTarget.PropertyChanged -= HardwareTarget_PropertyChanged;
            if (newHardwareTarget != null)
                newHardwareTarget.PropertyChanged += HardwareTarget_PropertyChanged;
            // SelectedMeter is raised last, after the base has done its switch.
            base.HardwareTargetSwitch(oldHardwareTarget, newHardwareTarget);
            OnPropertyChange("SelectedMeter");
        }

        private void HardwareTarget_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A meter change made elsewhere can also change the connected list, so both properties
            // are raised.
            if (e.PropertyName == "MeterResponse")
            {
                OnPropertyChange("SelectedMeter");
                OnPropertyChange("ConnectedMeters");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue && disposing)
            {
                if (HardwareTarget != null)
                    HardwareTarget.PropertyChanged -= HardwareTarget_PropertyChanged;
                if (appMeterSettings != null)
                    appMeterSettings.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
