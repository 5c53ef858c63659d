/*
 * Drives the display-selection panel. It lists only the supported displays whose license entry is
 * enabled, groups them by manufacturer, and keeps a selection linked to the ContextManager's
 * matching hardware response. A connected selection is pushed into HardwareTarget.DisplayResponse.
 * The supported list is built once as a static on DisplayInitObjectWrapper, and the last selection
 * is kept statically so a new instance reopens on the same display. Changing CurrentManufacturer
 * rebuilds ScopedDisplays, which may move the selection. Commands disconnect the current display,
 * re-initialize it on a BackgroundWorker after confirmation, and load a LUT from a chosen log
 * file.
 */
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO.Ports;
using System.Windows.Threading;
using System.Windows.Forms;

namespace CalUI
{
    public class UI_DisplaySettingsVM : UI_HardwareVMBase
    {
        private string _CurrentManufacturer;
        private List<DisplayInitObjectWrapper> _ScopedDisplays;
        /// <summary>
        /// Static, so it outlives any one instance; the SelectedDeviceInfo setter updates it on
        /// every non-null selection, and the constructor restores it.
        /// </summary>
        private static DisplayInitObjectWrapper LastSelectedDisplay;

        public List<DisplayInitObjectWrapper> LicensedDisplays { get; private set; }

        public string[] Manufacturers { get; private set; }

        public UI_DisplaySettingsVM(AppContext appContext)
            : base(appContext)
        {
            DisplayInitObjectWrapper TempLastSelectedDisplay = LastSelectedDisplay;

            InitSupportedDisplays();

            LicensedDisplays = GetLicensedDisplays();
            // If the licensed displays come from manufacturers B, A, B, Distinct gives {B, A},
            // sorting gives {A, B}, and A becomes the first CurrentManufacturer.
            Manufacturers = LicensedDisplays.Select(source => source.Manufacture).Distinct().ToArray();
            Array.Sort(Manufacturers);
            if (Manufacturers.Length > 0)
                CurrentManufacturer = Manufacturers[0];

            // Restores the earlier display only if it is still in SupportedDisplays. Setting its
            // manufacturer first rebuilds ScopedDisplays for that manufacturer, and then the
            // display itself is selected through the full setter.
            if (TempLastSelectedDisplay != null)
            {
                if (SupportedDisplays.Contains(TempLastSelectedDisplay))
                {
                    CurrentManufacturer = TempLastSelectedDisplay.Manufacture;
                    SelectedDeviceInfo = TempLastSelectedDisplay;
                }
            }
        }

        /// <summary>
        /// Uses the first listed COM port as the initial port, or 0 if there are none. The static
        /// supported list is built only once, and later instances reuse it whatever port they would
        /// pick.
        /// </summary>
        private void InitSupportedDisplays()
        {
            int init_port = 0;
            if (CommPortsNoAuto.Count > 0)
                init_port = CommPortsNoAuto.First().Value;
            if (DisplayInitObjectWrapper.SupportedDisplays == null)
                DisplayInitObjectWrapper.InitSupportedSources(MainAppContext.ConfigManager, MainAppContext.TheContextManager, init_port);
        }

        public ConfigurationManager ConfigManager
        {
            get { return MainAppContext.ConfigManager; }
        }

        public ContextManager ContextManager
        {
            get { return MainAppContext.TheContextManager; }
        }

        public ApplicationLicensing CurrentLicense
        {
            get { return MainAppContext.LicensedFeatures; }
        }

        public List<DisplayInitObjectWrapper> SupportedDisplays
        {
            get { return DisplayInitObjectWrapper.SupportedDisplays; }
        }

        public string CurrentManufacturer
        {
            get { return _CurrentManufacturer; }
            set
            {
                if (value != _CurrentManufacturer)
                {
                    _CurrentManufacturer = value;
                    // Filters LicensedDisplays by manufacturer and sorts them by Name. Assigning
                    // through the ScopedDisplays setter lets that setter adjust the selection.
                    ScopedDisplays = LicensedDisplays.Where(source => source.Manufacture == CurrentManufacturer).OrderBy(source => source.Name).ToList();
                    OnPropertyChanged("CurrentManufacturer");
                }
            }
        }

        public List<DisplayInitObjectWrapper> ScopedDisplays
        {
            get
            {
                return _ScopedDisplays;
            }
            set
            {
                // Compares list references; ToList always yields a new list, so every manufacturer
                // change takes this branch.
                if (value != _ScopedDisplays)
                {
                    _ScopedDisplays = value;
                    // Keeps the current selection if the new list contains it, and otherwise
                    // writes the first entry straight to the field. That skips the setter's port
                    // assignment, hardware lookup and LastSelectedDisplay update. An empty list
                    // leaves the old selection in place.
                    if (!ScopedDisplays.Contains(SelectedDeviceInfo) && ScopedDisplays.Count > 0)
                        this._selectedDeviceInfo = ScopedDisplays[0];

                    OnPropertyChanged("ScopedDisplays");
                    OnPropertyChanged("SelectedDeviceInfo");
                }
            }
        }

        private DisplayInitObjectWrapper _selectedDeviceInfo;
        public DisplayInitObjectWrapper SelectedDeviceInfo
        {
            get { return _selectedDeviceInfo; }
            set
            {
                // A null value changes nothing but still raises the notification, so the previous
                // selection stays.
                if (_selectedDeviceInfo != value)
                {
                    if (value != null)
                    {
                        _selectedDeviceInfo = value;
                        
                        // A display with CommPort 0 is given the first listed port; it stays 0
                        // when no ports are listed.
                        if (_selectedDeviceInfo.CommPort == 0)
                            if (CommPortsNoAuto.Count > 0)
                                _selectedDeviceInfo.CommPort = CommPortsNoAuto.First().Value;

                        // Looks up connected hardware for this display's init object; the response
                        // becomes the HardwareTarget's display only when it reports connected.
                        _selectedDeviceInfo.CurrentHardwareResponse = MainAppContext.TheContextManager.FindDisplay(_selectedDeviceInfo.DisplayInitObject);
                        if (_selectedDeviceInfo.IsHardwareConnected)
                            HardwareTarget.DisplayResponse = _selectedDeviceInfo.CurrentHardwareResponse;
                        
                        LastSelectedDisplay = value;
                    }

                    OnPropertyChanged("SelectedDeviceInfo");
                }
            }
        }

        /// <summary>
        /// Matches the ContextManager's current display response to a supported entry by
        /// DisplayKey, clears that entry's hardware link, then removes the response. First throws
        /// if no supported entry has that key.
        /// </summary>
        public void DisconnectCurrent()
        {
            DisplayHardwareResponse temp_response = MainAppContext.TheContextManager.DisplayResponse;
            DisplayInitObjectWrapper dev_with_info = SupportedDisplays.First(dev => dev.DisplayInitObject.DisplayKey == temp_response.XMLInit.DisplayKey);

            dev_with_info.CurrentHardwareResponse = null;
            MainAppContext.TheContextManager.RemoveDisplay(temp_response);
        }

        /// <summary>
        /// Does nothing unless the user answers Yes. On Yes the flag is raised before the worker
        /// starts so the UI shows the reset as busy; RunWorkerAsync returns at once and InitDisplay
        /// runs on a thread-pool thread.
        /// </summary>
        public void ReInitDisplay()
        {
            CalIOPrompt prompt = new CalIOPrompt();
            DialogResult yesno = prompt.GetUserResponse(Localizer.LOC("CONFIRM_Full_RESET"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            if (yesno == DialogResult.Yes)
            {
                IsCalibrationResetting = true;

                using (System.ComponentModel.BackgroundWorker resetCalWorker = new System.ComponentModel.BackgroundWorker())
                {
                    resetCalWorker.DoWork += new DoWorkEventHandler(resetCalWorker_DoWork);
                    resetCalWorker.RunWorkerCompleted += (s, args) =>
                    {
                        IsCalibrationResetting = false;
                        if (args.Error != null)
                            new CalIOPrompt().GetUserResponse(args.Error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    };
                    resetCalWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// If InitDisplay throws, the completion handler clears the flag and reports the error.
        /// </summary>
        void resetCalWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            HardwareTarget.DisplayResponse.InitDisplay();
            IsCalibrationResetting = false;
        }


        /// <summary>
        /// Picks the first supported display the current hardware response says it is based on. If
        /// none matches, the result is null, which the setter ignores, so the old selection stays.
        /// </summary>
        protected void SelectCurrentHardware()
        {
            SelectedDeviceInfo = SupportedDisplays.FirstOrDefault(DisplayInitObjectWrapper => HardwareTarget.DisplayResponse.BasedOnDeviceInfo(DisplayInitObjectWrapper.DisplayInitObject.DisplayInfo));
        }

        /// <summary>
        /// Unlike the other setters, this one raises the notification even when the value does not
        /// change.
        /// </summary>
        private bool _IsCalibrationResetting;
        public bool IsCalibrationResetting
        {
            get { return _IsCalibrationResetting; }
            set
            {
                _IsCalibrationResetting = value;
                OnPropertyChanged("IsCalibrationResetting");
            }
        }


        #region Auto Searching
        
        private bool _Searching = false;
        public bool Searching
        {
            get { return _Searching; }
            set
            {
                if (value != _Searching)
                {
                    _Searching = value;
                    OnPropertyChanged("Searching");
                }
            }
        }

        /// <summary>
        /// Keeps a supported display only if the current license has an entry with the same
        /// DisplayKey and that entry is enabled; a missing entry counts as unlicensed. The result
        /// keeps the order of SupportedDisplays.
        /// </summary>
        private List<DisplayInitObjectWrapper> GetLicensedDisplays()
        {
            List<DisplayInitObjectWrapper> ret_val = new List<DisplayInitObjectWrapper>();
            
            foreach (DisplayInitObjectWrapper tempSource in this.SupportedDisplays)
            {
                DisplayLicense templicense = CurrentLicense.CurrentPermissions.Displays.LicensedDisplays.Values.FirstOrDefault(displayLicense => displayLicense.Key == tempSource.DisplayInitObject.DisplayKey);
                if (templicense != null && templicense.Enabled)
                    ret_val.Add(tempSource);
            }

            return ret_val;
        }
    #endregion

        #region LUT Loading

        /// <summary>
        /// Does nothing unless there is a display response whose status is not NotConnected. Opens
        /// the file dialog in the data-files folder, and only an OK result passes the chosen path
        /// to the response's LoadLUT_FromLog.
        /// </summary>
        public void LoadLUT_FromLog()
        {
            if (HardwareTarget.DisplayResponse != null && HardwareTarget.DisplayResponse.Status != HardwareConnectionStatus.NotConnected)
            {
                DisplayHardwareResponse TempHardwareResponse;
                TempHardwareResponse = HardwareTarget.DisplayResponse;

                string path = "";
                
                    
                #region FindMgrLogPath
                OpenFileDialog dialog = new OpenFileDialog() { InitialDirectory = Bootstrapper.GetSpecialPath(CalMAN_Directories.DataFiles) };
                dialog.Filter = Localizer.LOC("AUTOCAL_LOG_FILTER");

                bool outcome = false;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK) // Select Log File -- if user cancels dialog, no additional change occurs
                {
                    path = dialog.FileName;

                    outcome = true;
                }

                if (outcome)
                {
                    TempHardwareResponse.LoadLUT_FromLog(path);
                }
                
                #endregion
            }
        }
        #endregion
    }
}
