/*
 * Backs the meter settings panel. It offers the meter button choices, removes the current meter,
 * and searches online for a per-meter profile on a BackgroundWorker. The search downloads a file
 * named after the meter serial from the InsideLive connection into the user's profiles folder,
 * then removes the meter and rescans USB. The completion handler, which BackgroundWorker raises
 * through the starting thread's synchronization context, reselects the meter by serial and
 * announces MetersFound. Each instance owns its worker, wires it in the constructor and disposes
 * it in Dispose(true).
 */
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;
using System.Linq;
using System;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Collections.Generic;

namespace CalUI
{
    public class UI_MeterSettingsVM : UI_HardwareVMBase, IDisposable
    {
        string meterMessage = "";
        public string MeterMessage
        {
            get { return meterMessage; }
        }

        public ContextManager TheContextManager
        {
            get { return MainAppContext.TheContextManager; }
        }

        bool _IsCheckingForProfile = false;
        public bool IsCheckingForProfiles
        {
            get { return _IsCheckingForProfile; }
            set
            {
                if (value != _IsCheckingForProfile)
                {
                    _IsCheckingForProfile = value;
                    OnPropertyChanged("IsCheckingForProfiles");
                }
            }
        }

        public UI_MeterSettingsVM(AppContext appContext) : base(appContext)
        {
            ContextScope = ContextScopes.Local;

            findEnhancedProfileWorker.DoWork += DoSearchForCalTables;
            findEnhancedProfileWorker.RunWorkerCompleted += FindeEnhancedCompleted;
        }

        #region Joggermode and Clock Rate
        /// <summary>
        /// Value 0 disables the button, and F4 through F10 map to 4 through 10. Labels are
        /// localized once per instance, when the field is initialized.
        /// </summary>
        private MeterButtonOption[] _MeterButtonOptions = new[] {
            new MeterButtonOption(Util.LOC("METER_BUTTON_DISABLED"), 0),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F4"), 4),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F5"), 5),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F6"), 6),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F7"), 7),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F8"), 8),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F9"), 9),
            new MeterButtonOption(Util.LOC("METER_BUTTON_F10"), 10),
        };

        public MeterButtonOption[] MeterButtonOptions
        {
            get { return _MeterButtonOptions; }
        }
        #endregion

        /// <summary>
        /// Removes the meter response that hardwareTarget currently holds from the ContextManager.
        /// </summary>
        public void RemoverCurrentMeter()
        {
            MeterHardwareResponse hardware = hardwareTarget.MeterResponse;
            this.MainAppContext.TheContextManager.RemoveMeter(hardwareTarget.MeterResponse);
        }

        BackgroundWorker findEnhancedProfileWorker = new BackgroundWorker();
        /// <summary>
        /// IsBusy blocks a second run while a search is in progress, so repeated requests are
        /// ignored until the first one completes.
        /// </summary>
        public void SearchForCalTable()
        {
            if (!findEnhancedProfileWorker.IsBusy)
            {
                IsCheckingForProfiles = true;
                findEnhancedProfileWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// With no InsideLive connection configured it returns with Result left null, which the
        /// completion handler treats like a failed download.
        /// </summary>
        private void DoSearchForCalTables(object sender, DoWorkEventArgs e)
        {
            Connection downloadingConnection = null;
            if (MainAppContext.Connections.Keys.Contains(ConnectionTypes.InsideLive.ToString()))
                downloadingConnection = MainAppContext.Connections[ConnectionTypes.InsideLive.ToString()];
            if (downloadingConnection == null)
                return;

            // With serial 123, the URL is the connection URI followed by 123f.xml, the download
            // goes to temp_123f.xml, and the profile is installed as 123f.xml in the profiles
            // folder.
            string WebProfilePath = downloadingConnection.URI + hardwareTarget.MeterResponse.Meter.MeterSerial + "f.xml";
            string downloadLocation = Path.Combine(MainAppContext.ConfigManager.UsersFileInfo.ProfilesDirPath, "temp_" + hardwareTarget.MeterResponse.Meter.MeterSerial + "f.xml");
            string installLocation = Path.Combine(MainAppContext.ConfigManager.UsersFileInfo.ProfilesDirPath, hardwareTarget.MeterResponse.Meter.MeterSerial + "f.xml");
            WebClient webClient = new WebClient();
            bool success = false;
            // Only a WebException counts as a failed download; any other exception ends the work
            // and reaches the completion handler as e.Error.
            try
            {
                webClient.DownloadFile(WebProfilePath, downloadLocation);
                success = true;
            }
            catch (WebException)
            {
                success = false;
            }

            if (success)
            {
                // Downloading under a temporary name first means an existing profile is
                // overwritten only after the whole file has arrived.
                FileInfo downloadedFileInfo = new FileInfo(downloadLocation);
                downloadedFileInfo.CopyTo(installLocation, true);

                downloadedFileInfo.Delete();
                MeterHardwareResponse currentMeter = hardwareTarget.MeterResponse;
                
                // The serial is stored before the meter is removed and USB is rescanned, so the
                // completion handler can find the meter again by serial instead of by the removed
                // response.
                e.Result = currentMeter.Meter.MeterSerial;
                
                MainAppContext.TheContextManager.RemoveMeter(currentMeter);
                MainAppContext.TheContextManager.GetMetersUSB();
            }
            else
                e.Result = null;
        }

        /// <summary>
        /// Clears the busy flag in every case. It reselects only on success with a non-empty
        /// serial; if no connected meter matches, it still raises MetersFound but leaves
        /// hardwareTarget unchanged.
        /// </summary>
        private void FindeEnhancedCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsCheckingForProfiles = false;
            string meterSerial = "";
            if (e.Error == null && e.Result != null)
            {
                meterSerial = e.Result.ToString();
                if (!string.IsNullOrEmpty(meterSerial))
                {
                    MeterHardwareResponse temp_meter = MainAppContext.TheContextManager.ConnectedMeterResponses.FirstOrDefault(MeterHardwareResponse => MeterHardwareResponse.Meter.MeterSerial == meterSerial);

                    if (temp_meter != null)
                        hardwareTarget.MeterResponse = temp_meter;
                    OnPropertyChanged("MetersFound");
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes the worker only on the managed path; the finalizer path just marks the object
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    findEnhancedProfileWorker.Dispose();
                }
            }
            disposedValue = true;
        }

        ~UI_MeterSettingsVM()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a localized label with the number a meter button option stands for; both are fixed at
    /// construction.
    /// </summary>
    public class MeterButtonOption
    {
        public MeterButtonOption(string Name, int Val)
        {
            _DisplayName = Name;
            _Value = Val;
        }

        private string _DisplayName;
        public string DisplayName { get { return _DisplayName; } }

        private int _Value;
        public int Value { get { return _Value; } }
    }

}
