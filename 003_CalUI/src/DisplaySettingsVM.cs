/*
 * Keeps the supported display list and the chosen entry in step with the hardware target's current
 * display response. The constructor builds the shared supported list once, then selects the entry
 * matching the current response, and later DisplayResponse changes on the hardware target repeat
 * that selection. Choosing an entry defaults its COM port, looks up an existing hardware response
 * for it and, if that response is connected, makes it the target's display. Re-initialising a
 * connected display runs on a background worker while IsCalibrationResetting is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;
using System.IO.Ports;

namespace CalUI
{
    #region View Models

    public class DisplaySettingsVM : HardwareVMBase
    {
        private DisplayInitObjectWrapper _selectedDeviceInfo = null;
        private Boolean _IsCalibrationResetting = false;

        public DisplaySettingsVM(ChildWindowBaseVM appContext)
            : base(appContext)
        {
            // Getting the suported sources for the current license
            this.InitSupportedDisplays();
            // SelectCurrentHardware reads SupportedDisplays, so it has to run after the list is
            // built.
            this.SelectCurrentHardware();
        }

        private void InitSupportedDisplays()
        {
            // The first non-auto COM port becomes the default port, or 0 when no port exists.
            int comport = 0;
            if (this.CommPortsNoAuto.Count > 0)
            {
                comport = this.CommPortsNoAuto.First().Value;
            }
            // The list is static, so it is built once and every later view model shares it.
            if (DisplayInitObjectWrapper.SupportedDisplays == null)
            {
                DisplayInitObjectWrapper.InitSupportedSources(childWindowContext.TheConfigurationManager,childWindowContext.TheContextManager, comport);
            }
        }

        public ConfigurationManager ConfigManager
        {
            get { return childWindowContext.TheConfigurationManager; }
        }

        public ContextManager ContextManager
        {
            get { return childWindowContext.TheContextManager; }
        }

        public AppContext CurrentAppContext
        {
            get { return childWindowContext.TheAppContext; }
        }

        public ApplicationLicensing CurrentLicense
        {
            get { return childWindowContext.AppLicensing; }
        }

        public List<DisplayInitObjectWrapper> SupportedDisplays
        {
            get
            {
                return DisplayInitObjectWrapper.SupportedDisplays;
            }
        }

        public DisplayInitObjectWrapper SelectedDeviceInfo
        {
            get { return _selectedDeviceInfo; }
            set
            {
                // Reassigning the same entry skips the lookup and the change notification.
                if (_selectedDeviceInfo != value)
                {
                    _selectedDeviceInfo = value;
                    if (_selectedDeviceInfo != null)
                    {
                        // A port of 0 counts as unset and is replaced by the first non-auto COM
                        // port; with no ports it stays 0.
                        if (_selectedDeviceInfo.CommPort == 0 && this.CommPortsNoAuto.Count > 0)
                        {
                            _selectedDeviceInfo.CommPort = (int)this.CommPortsNoAuto.First().Value;
                        }
                        // Each selection asks the context manager for an existing response for
                        // this device, so an already connected display is picked up.
                        _selectedDeviceInfo.CurrentHardwareResponse = childWindowContext.TheContextManager.FindDisplay(_selectedDeviceInfo.DisplayInitObject);
                        if (_selectedDeviceInfo.IsHardwareConnected)
                        {
                            // Only a connected response replaces the hardware target's display.
                            HardwareTarget.DisplayResponse = _selectedDeviceInfo.CurrentHardwareResponse;
                        }
                    }
                    OnPropertyChange("SelectedDeviceInfo");
                }
            }
        }

        public void DisconnectCurrent()
        {
            // The current response is matched to its supported entry by display key; First throws
            // when no entry has that key.
            DisplayHardwareResponse tempResponse = childWindowContext.TheAppContext.TheContextManager.DisplayResponse;
            DisplayInitObjectWrapper tempDevice = SupportedDisplays.First(dev => dev.DisplayInitObject.DisplayKey == tempResponse.XMLInit.DisplayKey);
            tempDevice.CurrentHardwareResponse = null;

            childWindowContext.TheAppContext.TheContextManager.RemoveDisplay(tempResponse);

        }

        public void ReInitDisplay()
        {
            if (this.SelectedDeviceInfo.IsHardwareConnected)
            {
                // Set before the worker starts; the worker clears it in a finally block, so it
                // resets even when InitDisplay throws.
                IsCalibrationResetting = true;
                using (BackgroundWorker resetCalWorker = new BackgroundWorker())
                {
                    resetCalWorker.DoWork += new DoWorkEventHandler(resetCalWorker_DoWork); 
                    resetCalWorker.RunWorkerAsync();
                }
                
            }
        }

        void resetCalWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread, so the IsCalibrationResetting change notification is
                // raised from that thread.
                this.SelectedDeviceInfo.CurrentHardwareResponse.InitDisplay();
            }
            finally
            {
                IsCalibrationResetting = false;
            }
        }
        protected override void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            // Moves the DisplayResponse listener from the old target to the new one; removal with
            // a new delegate works because delegates with the same target and method compare
            // equal.
            if (oldHardwareTarget != null)
            {
                oldHardwareTarget.PropertyChanged -= new PropertyChangedEventHandler(HardwareTarget_PropertyChanged);
            }

            if (newHardwareTarget != null)
            {
                newHardwareTarget.PropertyChanged += new PropertyChangedEventHandler(HardwareTarget_PropertyChanged);
            }

            base.HardwareTargetSwitch(oldHardwareTarget, newHardwareTarget);
        }

        protected void HardwareTarget_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayResponse")
            {
                SelectCurrentHardware();
            }
        }

        protected void SelectCurrentHardware()
        {
            // Picks the first supported entry the current response is based on; with no match the
            // first entry is chosen, and First throws if the list is empty.
            DisplayInitObjectWrapper selectedDisplay = SupportedDisplays.FirstOrDefault(DisplayInitObjectWrapper => HardwareTarget.DisplayResponse.BasedOnDeviceInfo(DisplayInitObjectWrapper.DisplayInitObject.DisplayInfo));
            if (selectedDisplay != null)
            {
                SelectedDeviceInfo = selectedDisplay;
            }
            else
            {
                SelectedDeviceInfo = SupportedDisplays.First();
            }
        }

        public Boolean IsCalibrationResetting
        {
            get { return _IsCalibrationResetting; }
            set { _IsCalibrationResetting = value; OnPropertyChange("IsCalibrationResetting"); }
        }


        #region IDisposable Pattern

        protected override void Dispose(Boolean disposing)
        {
            // The listener is detached before base disposal, and the flag makes later calls do
            // nothing.
            if (!this.disposedValue)
            {
                if (this.HardwareTarget != null)
                {
                    this.HardwareTarget.PropertyChanged -= new PropertyChangedEventHandler(HardwareTarget_PropertyChanged);
                }

                base.Dispose(disposing);

                this.disposedValue = true;
            }
        }
        #endregion

    }

   
    #endregion
}
