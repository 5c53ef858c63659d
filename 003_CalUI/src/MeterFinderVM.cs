using System.Collections.Generic;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The view model of the meter finder: it searches USB, or the serial meters of the enabled search
    /// flags on the selected COM port, through the context manager. The serial search offers the flags of
    /// the last search that found a meter, which a successful search stores again.
    /// </summary>
    public class MeterFinderVM : UI_HardwareVMBase
    {
        private bool _Searching;

        public MeterFinderVM(AppContext appContext)
            : base(appContext)
        {
            SerialMeters = new List<SerialMeterManufacturer>();
            int lastMask = appContext.CurrentAppSettings.UI_Preferences.LastMeterSearchMask;
            if (lastMask != 0)
                SerialMeters.Add(new SerialMeterManufacturer("Last search", lastMask.ToString(), true));
        }

        public List<SerialMeterManufacturer> SerialMeters { get; private set; }

        /// <summary>
        /// The COM port number to search (0 searches them all).
        /// </summary>
        public int SelectedComPort { get; set; }

        public bool Searching
        {
            get { return _Searching; }
            set
            {
                if (_Searching != value)
                {
                    _Searching = value;
                    OnPropertyChanged("Searching");
                }
            }
        }

        public MeterHardwareResponse[] FoundMeters { get; private set; }

        public void FindMeters()
        {
            FoundMeters = MainAppContext.TheContextManager.GetMetersUSB();
            OnPropertyChanged("FoundMeters");
        }

        public void FindMeters(int searchFlags)
        {
            FoundMeters = MainAppContext.TheContextManager.GetMetersSerial(searchFlags, SelectedComPort);
            foreach (MeterHardwareResponse found in FoundMeters)
            {
                if (found.Status == HardwareConnectionStatus.Connected)
                {
                    MainAppContext.CurrentAppSettings.UI_Preferences.LastMeterSearchMask = searchFlags;
                    break;
                }
            }
            OnPropertyChanged("FoundMeters");
        }
    }
}
