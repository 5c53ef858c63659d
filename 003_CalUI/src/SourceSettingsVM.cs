/*
 * Drives the source settings view. It makes sure the shared list of supported-source wrappers
 * exists, filters it to those the current license enables, and keeps SelectedDeviceInfo aligned
 * with the SourceResponse of the current hardware target. Selecting a wrapper refreshes its
 * response from the context manager and, when connected, publishes that response to the target. A
 * SourceResponse change on the target in turn re-runs the selection. The view model listens to the
 * target's PropertyChanged and to a static ResolutionChanged event, and drops both subscriptions
 * on Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// VM for the Source Settings UI, which handles a bunch of UI logic that would otherwise be in the UI
    /// </summary>
    public class SourceSettingsVM : HardwareVMBase
    {

        public SourceSettingsVM(ChildWindowBaseVM appContext)
            : base(appContext)
        {
            // Order matters: SelectCurrentHardware and GetLicensedSources both read
            // SupportedSources, which must be built first.
            InitSupportedSources();
            SelectCurrentHardware();
            ResolutionChanged += StaticResolutionChanged;
            LicensedSources = GetLicensedSources();
        }

        private List<SourceInitObjectWrapper> GetLicensedSources()
        {
            List<SourceInitObjectWrapper> licensedSources = new List<SourceInitObjectWrapper>();
            SourceLicenses licensedResolutions = CurrentLicense.CurrentPermissions.Sources;
            
            foreach (SourceInitObjectWrapper tempSource in SupportedSources)
            {
              // A source counts as licensed only if a license with its SourceKey exists and is
              // Enabled; the first key match decides.
              SourceLicense tempLicense =   licensedResolutions.LicensedSources.Values.FirstOrDefault(SourceLicense => SourceLicense.Key == tempSource.SourceInit.SourceKey);
              if (tempLicense != null && tempLicense.Enabled)
              {
                  licensedSources.Add(tempSource);
              }
            }
            return licensedSources;
        }

        /// <summary>
        /// Static, so the event holds every instance's handler until that instance's Dispose
        /// removes it.
        /// </summary>
        protected static event EventHandler ResolutionChanged;
        private void StaticResolutionChanged(object sender, EventArgs e)
        {
            OnPropertyChange("SelectedResolution");
        }
        private void InitSupportedSources()
        {
            if (SourceInitObjectWrapper.SupportedSources == null)
            {
                SourceInitObjectWrapper.InitSupportedSources(childWindowContext.TheConfigurationManager, childWindowContext.TheContextManager);
            }
        }

        public AppContext MainAppContext
        {
            get
            {
                return childWindowContext.TheAppContext;
            }
        }

        public ConfigurationManager ConfigManager
        {
            get
            {
                return childWindowContext.TheConfigurationManager;
            }
        }
        public ApplicationLicensing CurrentLicense
        {
            get { return childWindowContext.AppLicensing; }
        }

        public List<SourceInitObjectWrapper> LicensedSources { get; private set; }

        public List<SourceInitObjectWrapper> SupportedSources
        {
            get { return SourceInitObjectWrapper.SupportedSources; }
        }

        SourceInitObjectWrapper _selectedDeviceInfo;
        public SourceInitObjectWrapper SelectedDeviceInfo
        {
            get { return _selectedDeviceInfo; }
            set
            {
                if (_selectedDeviceInfo != value)
                {
                    _selectedDeviceInfo = value;
                    if (_selectedDeviceInfo != null)
                    {
                        // Refreshed from the context manager on every selection, so a stale
                        // response on the wrapper is replaced or cleared.
                        _selectedDeviceInfo.CurrentHardwareResponse = childWindowContext.TheContextManager.FindSource(_selectedDeviceInfo.SourceInit);
                        if (_selectedDeviceInfo.IsHardwareConnected)
                        {
                            // If this raises SourceResponse on the target,
                            // HardwareTarget_PropertyChanged re-runs the selection. When that
                            // lands on this same wrapper, the inequality check above ends the
                            // round trip.
                            HardwareTarget.SourceResponse = _selectedDeviceInfo.CurrentHardwareResponse;
                        }
                    }

                    OnPropertyChange("SelectedDeviceInfo");
                }
            }
        }

        public void DisconnectCurrent()
        {
            // Requires a current source response and a supported source with the same SourceKey,
            // since First throws when none matches. Clearing the wrapper first notifies its
            // connection-dependent properties before the source is removed.
            SourceHardwareResponse tempResponse = MainAppContext.TheContextManager.SourceResponse;
            var temp = SupportedSources.First(dev => dev.SourceInit.SourceKey == tempResponse.XMLInit.SourceKey);
            temp.CurrentHardwareResponse = null;

            MainAppContext.TheContextManager.RemoveSource(tempResponse);
        }

        protected override void HardwareTargetSwitch(IHardwareConsumer oldHardwareTarget, IHardwareConsumer newHardwareTarget)
        {
            // Moves the SourceResponse listener from the old target to the new one before the base
            // class stores the new target and notifies.
            if (oldHardwareTarget != null)
            {
                oldHardwareTarget.PropertyChanged -= HardwareTarget_PropertyChanged;
            }
            if (newHardwareTarget != null)
            {
                newHardwareTarget.PropertyChanged += HardwareTarget_PropertyChanged;
            }
            base.HardwareTargetSwitch(oldHardwareTarget, newHardwareTarget);
        }

        protected void HardwareTarget_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SourceResponse")
            {
                SelectCurrentHardware();
            }
        }

        protected void SelectCurrentHardware()
        {
            SourceInitObjectWrapper newSource = null;
            if (HardwareTarget != null && HardwareTarget.SourceResponse != null)
            {
                // Matches by device info. With no target, no response or no match, the first
                // supported source is chosen, which requires the list to be non-empty.
                newSource = SupportedSources.FirstOrDefault(SourceInitObjectWrapper => SourceInitObjectWrapper.SourceInit.SourceInfo == HardwareTarget.SourceResponse.DeviceInfo);
            }
            if (newSource == null)
            {
                newSource = SupportedSources[0];
            }
            SelectedDeviceInfo = newSource;
        }

        protected void OnResolutionChange()
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Guarded by disposedValue so a second call does nothing. The base call runs before
            // the flag is set here because the base checks the same flag.
            if (!disposedValue)
            {
                if (HardwareTarget != null)
                {
                    HardwareTarget.PropertyChanged -= HardwareTarget_PropertyChanged;
                }
                ResolutionChanged -= StaticResolutionChanged;
                base.Dispose(disposing);
                disposedValue = true;
            }
        }


    }
}
