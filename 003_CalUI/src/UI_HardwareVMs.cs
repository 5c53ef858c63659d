/*
 * Provides the view models and the window used to pick, connect and calibrate measurement
 * hardware. DisplayInitObjectWrapper wraps one display init object, builds a static list of
 * supported displays on first use, chooses a connection method from the capability flags and
 * exposes values for binding, taking them from the matched hardware response once there is one.
 * UI_SourceSettingsVM narrows the supported sources to licensed ones, groups them by manufacturer
 * and keeps the selection, pushing connected responses into the hardware target. SourceFinder runs
 * the source connection on a BackgroundWorker, drives UDP host discovery and refuses to close
 * while a search is running. DarkCalVM sends a dark calibration command to the current meter
 * response and holds NotCalibrating false until it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows.Input;

using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.IO.Ports;

using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Controls;
using CalBinding;

using System.ServiceModel;
using System.IO;
using UDP_Discovery;



namespace CalUI
{
    //for now my plan will be to wrape DisplayInitObject and SourceInitObject. Then try to derive a common way of binding to their specific
    //unique members.
    public class DisplayInitObjectWrapper : INotifyPropertyChanged
    {
        //cached lock object
        private static Object InitLocker = new Object();
        /// <summary>
        /// Shared by every wrapper. It stays null until InitSupportedSources runs, and the shown
        /// code only assigns it while it is still null, so the list is built once per process.
        /// </summary>
        protected static List<DisplayInitObjectWrapper> _SupportedDisplays = null;

        /// <summary>
        /// Read only for the capability flags (IR, EXE, COMM, Socket) that decide which connection
        /// methods are offered.
        /// </summary>
        DisplayInitObject nativeInitObject;
        /// <summary>
        /// The object that the connection method, comm port, group, ID and IP setters write to, and
        /// the one handed out through the DisplayInitObject property.
        /// </summary>
        DisplayInitObject displayInitObject;        //careful with this one (modifying the wrapper, be carefull)

        #region Init/Constructor
        /// <summary>
        /// Returns null until InitSupportedSources has run.
        /// </summary>
        public static List<DisplayInitObjectWrapper> SupportedDisplays
        {
            get { return DisplayInitObjectWrapper._SupportedDisplays; }
        }

        //Note: We need a better system for determining when they should be regenerated.
        public static void InitSupportedSources(ConfigurationManager configManager, ContextManager contextManager, int defaultCommPort)
        {
            // Double-checked locking: the outer test skips the lock once the list exists, and the
            // inner test stops a second thread that was waiting on the lock from building the list
            // again.
            if (_SupportedDisplays == null)
                lock (InitLocker)
                {
                    if (_SupportedDisplays == null)
                    {
                        _SupportedDisplays = new List<DisplayInitObjectWrapper>();
                        DisplayInitObjectWrapper tempDio;

                        // One wrapper per configured display. Each is immediately matched against
                        // the context manager, so a display that is already connected shows as
                        // connected.
                        foreach (DisplayDeviceInfo tempInfo in configManager.SupportedDisplays.Values)
                        {
                            tempDio = new DisplayInitObjectWrapper(new DisplayInitObject(tempInfo.Key, 1, tempInfo), defaultCommPort);
                            // The CurrentHardwareResponse setter drops a response that is not
                            // based on this display's device info, so a mismatch leaves the
                            // wrapper unconnected rather than failing.
                            tempDio.CurrentHardwareResponse = contextManager.FindDisplay(tempDio.DisplayInitObject);
                            _SupportedDisplays.Add(tempDio);
                        }
                    }
                }

        }

        /// <summary>
        /// The default comm port is written into the init object before the connection methods are
        /// derived, so every display starts on the same port until the user changes it.
        /// </summary>
        public DisplayInitObjectWrapper(DisplayInitObject dio, int defaultCommPort)
        {
            nativeInitObject = dio;
            displayInitObject = dio;
            displayInitObject.CommPort = defaultCommPort;
            SetConnectionMethod();
        }

        /// <summary>
        /// Starts empty and is replaced in the constructor. After SetConnectionMethod it always
        /// holds at least one entry.
        /// </summary>
        private ConnectionMethod[] _AvailableConnectionMethods = new ConnectionMethod[] {};
        //This may have issues and may not be good for external connection methods (like Server).
        //Normally it shouldn't be a problem to do. The selection is remembered when switching displays.
        //When the hardware is found the connection type dictates what is used unless it is overridden
        //for testing purposes.
        void SetConnectionMethod()
        {
            // The order of these checks sets the priority, because the first entry becomes the
            // default. For example, a display with COMM and Socket flags gets [COMM, Socket] and
            // starts on COMM.
            List<ConnectionMethod> connMethods = new List<ConnectionMethod>();

            if (nativeInitObject.IR)
                connMethods.Add(ConnectionMethod.IR);
            if (nativeInitObject.EXE)
                connMethods.Add(ConnectionMethod.Ext);
            if (nativeInitObject.COMM)
                connMethods.Add(ConnectionMethod.COMM);
            if (nativeInitObject.Socket)
                connMethods.Add(ConnectionMethod.Socket);

            // With no flag set, a single None entry keeps the list non-empty, so the combo box
            // always has a selection.
            if (connMethods.Count > 0)
                AvailableConnectionMethods = connMethods.ToArray();
            else
                AvailableConnectionMethods = new ConnectionMethod[] { ConnectionMethod.None };

            // The setter only updates the flags when the value differs from the field's default
            // enum value, so selecting that default here would not rewrite them.
            CurrentConnectionMethod = AvailableConnectionMethods.FirstOrDefault();

            // Called explicitly so the init object's flags match the chosen method even when the
            // setter above skipped its update.
            UpdateConnectionMethod();
        }

        //Modifies the DisplayInitObject version. Be careful.
        void UpdateConnectionMethod()
        {
            // At most one flag ends up true, so the init object describes only the chosen method.
            // With None selected, all four are false.
            displayInitObject.IR = (CurrentConnectionMethod == ConnectionMethod.IR);
            displayInitObject.COMM = (CurrentConnectionMethod == ConnectionMethod.COMM);
            displayInitObject.EXE = (CurrentConnectionMethod == ConnectionMethod.Ext);
            displayInitObject.Socket = (CurrentConnectionMethod == ConnectionMethod.Socket);
        }
        #endregion Init/Constructor

        #region Additional Wrapper Properties
        /// <summary>
        /// Null means no matching hardware was found in the context. The pass-through properties
        /// then fall back to the init object.
        /// </summary>
        protected DisplayHardwareResponse _CurrentHardwareResponse;
        //needed because the responses we get back, won't always have the same DisplayDeviceInfo as the one we initialize with.
        //So we update the responses in this designed-version, when and as necessary.
        public DisplayHardwareResponse CurrentHardwareResponse
        {
            get { return _CurrentHardwareResponse; }
            set
            {
                // The comparison runs before the device-info check. A response that fails the
                // check is stored as null, and the notifications are still raised.
                if (_CurrentHardwareResponse != value)
                {
                    if (value != null)
                        if (!value.BasedOnDeviceInfo(DisplayInitObject.DisplayInfo))
                            value = null;

                    _CurrentHardwareResponse = value;
                    // Every property whose value depends on the response is notified, because they
                    // all switch between the response and the init object.
                    NotifyPropertyChanged("MemoriesAvailable");
                    NotifyPropertyChanged("DataPointsAvailable");
                    NotifyPropertyChanged("IsHardwareConnected");
                    NotifyPropertyChanged("CurrentHardwareResponse");
                    NotifyPropertyChanged("Unlicensed");
                }
            }
        }
        #endregion Additional Wrapper Properties

        #region DisplayInitObject Wrapper Properties
        public string Name
        {
            get
            {
                // Taken from the device info's Model field, so the name shown for a display is its
                // model string.
                return displayInitObject.DisplayInfo.Model;
            }
        }
        public string Manufacture
        {
            get
            {
                return displayInitObject.DisplayInfo.Manufacture;
            }
        }
        public int DisplayID
        {
            get
            {
                // The device info's Value field serves as the numeric display identifier.
                return displayInitObject.DisplayInfo.Value;
            }
        }
        #endregion DisplayInitObject Wrapper Properties

        #region "Passthrough" Properties
        //These properties are them main focus of this class. They are data that we wish to expose for UI-Binding.
        //They can be set by the CurrentHardwareResponse or the initial DisplayInitObject.

        public bool IsHardwareConnected
        {
            get
            {
                // Any status other than OutOfContext counts as connected. An Unlicensed response
                // therefore makes both IsHardwareConnected and Unlicensed true.
                if (CurrentHardwareResponse == null) return false;
                return (CurrentHardwareResponse.Status != HardwareConnectionStatus.OutOfContext);
            }
        }

        public bool Unlicensed
        {
            get
            {
                if (CurrentHardwareResponse == null) return false;
                // False when there is no response. Only the Unlicensed status makes it true.
                return (CurrentHardwareResponse.Status == HardwareConnectionStatus.Unlicensed);
            }
        }

        /// <summary>
        /// Exposes the object these setters modify. Anything that reads it sees the connection
        /// method the user selected, not the original capability flags.
        /// </summary>
        public DisplayInitObject DisplayInitObject
        {
            get
            {
                return displayInitObject;
            }
        }

        public ConnectionMethod[] AvailableConnectionMethods
        {
            get
            {
                return _AvailableConnectionMethods;
            }
            set
            {
                // A reference comparison, so assigning a newly built array always raises the
                // notification, even when its contents match the old one.
                if (_AvailableConnectionMethods != value)
                {
                    _AvailableConnectionMethods = value;
                    NotifyPropertyChanged("AvailableConnectionMethods");
                }
            }
        }

        ConnectionMethod _CurrentConnectionMethod;
        public ConnectionMethod CurrentConnectionMethod
        {
            get
            {
                return _CurrentConnectionMethod;
            }
            set
            {
                // Changing the method rewrites the flags through UpdateConnectionMethod. The COMM,
                // Socket and IR getters read those flags, but no notification is raised for those
                // names here.
                if (_CurrentConnectionMethod != value)
                {
                    _CurrentConnectionMethod = value;
                    NotifyPropertyChanged("CurrentConnectionMethod");
                    UpdateConnectionMethod();
                }
            }
        }


        /// <summary>
        /// After construction this reflects whether COMM is the selected method, because
        /// UpdateConnectionMethod has overwritten the flag.
        /// </summary>
        public bool COMM
		{
			get
			{
                return displayInitObject.COMM;
			}
		}
        public int CommPort
        {
            get
            {
                return displayInitObject.CommPort;
            }
            set
            {
                // Unlike CommGroup and CommID, this setter raises the notification even when the
                // port number is unchanged.
                displayInitObject.CommPort = value;
                NotifyPropertyChanged("CommPort");
            }
        }

        public bool Addressable
		{
			get
			{
                return displayInitObject.Addressable;
			}
		}

        public int CommGroup
        {
            get
            {
                return displayInitObject.CommGroup;
            }
            set
            {
                if (displayInitObject.CommGroup != value)
                {
                    displayInitObject.CommGroup = value;
                    NotifyPropertyChanged("CommGroup");
                }
            }
        }

        public int CommID
        {
            get
            {
                return displayInitObject.CommID;
            }
            set
            {
                if (displayInitObject.CommID != value)
                {
                    displayInitObject.CommID = value;
                    NotifyPropertyChanged("CommID");
                }
            }
        }

        public bool Socket
        {
            get
            {
                return displayInitObject.Socket;
            }
        }
        public int SocketPort
        {
            get
            {
                return displayInitObject.SocketPort;
            }
        }
        public bool SupportsCalmanDiscovery
        {
            get
            {
                return displayInitObject.SupportsCalmanDiscovery;
            }
        }
        public string IP
        {
            get
            {
                return displayInitObject.IP;
            }
            set
            {
                displayInitObject.IP = value;
                NotifyPropertyChanged("IP");
            }
        }
        public string Notes
        {
            get
            {
                return displayInitObject.Notes;
            }
        }
        public bool IR
        {
            get
            {
                return displayInitObject.IR;
            }
        }

        /// <summary>
        /// Prefers the matched hardware response. The init object's set is used only when no
        /// response is stored.
        /// </summary>
        public DatapointSetDescription[] DataPointsAvailable
        {
            get
            {
                //no context match yet, so use DisplayInitObject
                if (CurrentHardwareResponse == null)
                    return displayInitObject.DataPointsAvailable;
                return CurrentHardwareResponse.DataPointsAvailable;
            }
        }
         
        public List<MemorySetting> MemoriesAvailable
        {
            get
            {
                //no context match yet, so use DisplayInitObject
                if (CurrentHardwareResponse == null)
                    return displayInitObject.MemoriesAvailable.ToList();
                return CurrentHardwareResponse.MemoriesAvailable;
            }
        }

        /// <summary>
        /// Lets callers refresh bindings after changing the memories outside this wrapper, since no
        /// setter exists for them.
        /// </summary>
        public void UpdateMemoriesAvailable()
        {
            NotifyPropertyChanged("MemoriesAvailable");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String info)
        {
            // Skipped when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
	    #endregion
    }

    //Manages a single source connection instance
    public class UI_SourceSettingsVM : UI_HardwareVMBase
    {
        /// <summary>
        /// Setting it rebuilds ScopedSources, so it must only be assigned after LicensedSources has
        /// been filled.
        /// </summary>
        private string _CurrentManufacturer; //the item from manufactures that we have selected.
        private List<SourceInitObjectWrapper> _ScopedSources;   //sources that we could select from currently (visible). Based on the manufacturers
        private bool _Searching;

        /// <summary>
        /// Static, so the last selection survives the view model being recreated and is restored by
        /// the next constructor.
        /// </summary>
        private static SourceInitObjectWrapper LastSourceDeviceInfo;
        private SourceInitObjectWrapper _selectedDeviceInfo;

        public List<SourceInitObjectWrapper> LicensedSources { get; private set; }  //Apparently we need them only accessable outside of this class
        //but modifiable within it, so this form it is, however it might not be kept outside continuously based on the model linker.
        public string[] Manufacturers { get; private set; }

        /// <summary>
        /// The order of steps matters: supported sources must exist before SelectCurrentHardware
        /// indexes them, and LicensedSources must be filled before CurrentManufacturer is set,
        /// because that setter filters it.
        /// </summary>
        public UI_SourceSettingsVM(CalMAN_Workflow.AppContext appContext)
            : base(appContext)
        {
            //remembered from last time
            SourceInitObjectWrapper lastSource = LastSourceDeviceInfo;
            // SelectCurrentHardware goes through the SelectedDeviceInfo setter, which overwrites
            // LastSourceDeviceInfo, so the previous value was captured in lastSource before this
            // point.
            InitSupportedSources();     //conditional and cached.
            SelectCurrentHardware();
            LicensedSources = GetLicensedSources();


            //sort the sources on the getter now, instead so that we can return the unsorted ScopedSources also.
            Manufacturers = LicensedSources.Select(source => source.Manufacture).Distinct().ToArray();
            // Sorted alphabetically so the manufacturer list and its default first entry are
            // stable.
            Array.Sort(Manufacturers);

            //should be something better
            if (Manufacturers.Length > 0)
                CurrentManufacturer = Manufacturers[0];

            //Apply last source info. This will most likely
            //                    last available source    available sources from the licensed sources.
            if (lastSource != null && LicensedSources.Contains(lastSource))
            {
                // The manufacturer is set first so ScopedSources contains lastSource before it
                // becomes the selection.
                CurrentManufacturer = lastSource.Manufacture;
                SelectedDeviceInfo = lastSource;
            }
        }

        public string CurrentManufacturer
        {
            get { return _CurrentManufacturer; }
            set
            {
                if (value != _CurrentManufacturer)
                {
                    _CurrentManufacturer = value;
                    // Sources are narrowed to the chosen manufacturer and sorted by name. For
                    // example, picking "B" from sources B/Z, A/X and B/Y gives [B/Y, B/Z].
                    ScopedSources = LicensedSources.Where(source => source.Manufacture == CurrentManufacturer).OrderBy(source => source.Name).ToList();
                    OnPropertyChanged("CurrentManufacturer");
                }
            }
        }

        public List<SourceInitObjectWrapper> ScopedSources
        {
            get { return _ScopedSources; }
            set
            {
                if (value != _ScopedSources)
                {
                    _ScopedSources = value;
                    // When the current selection is not in the new scope, the first scoped source
                    // is written straight to the backing field. This skips the setter's hardware
                    // lookup, HardwareTarget update and remembering. An empty scope leaves the
                    // selection unchanged.
                    if (!ScopedSources.Contains(SelectedDeviceInfo) && ScopedSources.Count > 0)
                        _selectedDeviceInfo = ScopedSources[0];

                    OnPropertyChanged("ScopedSources");
                    OnPropertyChanged("SelectedDeviceInfo");
                }
            }
        }


        /// <summary>
        /// Keeps the order of SupportedSources. A source is included only if a license with its key
        /// exists and is enabled, and each source needs a linear search over the licenses.
        /// </summary>
        private List<SourceInitObjectWrapper> GetLicensedSources()
        {
            List<SourceInitObjectWrapper> tempSourceInfos = new List<SourceInitObjectWrapper>();
            SourceLicenses SourceLicenses = CurrentLicense.CurrentPermissions.Sources;


            foreach (SourceInitObjectWrapper tempSource in SupportedSources)
            {
                SourceLicense tempLicense = SourceLicenses.LicensedSources.Values.FirstOrDefault(SourceLicense => SourceLicense.Key == tempSource.SourceInit.SourceKey);

                if (tempLicense != null && tempLicense.Enabled)
                    tempSourceInfos.Add(tempSource);
            }
            return tempSourceInfos;
        }

		/// <summary>
		/// Forwards any event as a change of SelectedResolution, so its bindings re-read the value.
		/// </summary>
		void StaticResolutionChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("SelectedResolution");
		}

        private void InitSupportedSources()
        {
            // Builds the shared source list only once. Later view models reuse it.
            if (SourceInitObjectWrapper.SupportedSources == null)
                SourceInitObjectWrapper.InitSupportedSources(MainAppContext.ConfigManager, MainAppContext.TheContextManager);
        }
        

        #region Basic Setup and Support Properties

        //static HWContextManager 
        //this gets updated whenever it actually does some work: dirty bit.
        public ContextManager ContextManager
        {
            get { return MainAppContext.TheContextManager; }
        }

        //static ConfigurationManager
        public ConfigurationManager ConfigManager
        {
            get { return MainAppContext.ConfigManager; }
        }

        public ApplicationLicensing CurrentLicense
        {
            get { return MainAppContext.LicensedFeatures; }
        }

        /// <summary>
        /// Set by SourceFinder's worker for the length of a connection attempt, and read by its
        /// OnClosing to block closing.
        /// </summary>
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


        public List<SourceInitObjectWrapper> SupportedSources
        {
            get
            {
                return SourceInitObjectWrapper.SupportedSources;
            }
        }




        /// <summary>
        /// Assigning null leaves the current selection in place but still raises the notification.
        /// </summary>
        public SourceInitObjectWrapper SelectedDeviceInfo
        {
            get { return _selectedDeviceInfo; }
            set
            {
                if (_selectedDeviceInfo != value)
                {
                    if (value != null)
                    {
                        //source might be finiky about a resolutin change hi
                        _selectedDeviceInfo = value;  //needed before using CurrentHardwareResponse
                        // Looks up whether the context manager already holds a response for this
                        // source, so the wrapper's connection state is fresh each time it is
                        // selected.
                        _selectedDeviceInfo.CurrentHardwareResponse = MainAppContext.TheContextManager.FindSource(_selectedDeviceInfo.SourceInit);

                        // Only a connected response replaces the hardware target's source.
                        // Selecting an unconnected source leaves the previous target response in
                        // place.
                        if (_selectedDeviceInfo.IsHardwareConnected)
                            HardwareTarget.SourceResponse = _selectedDeviceInfo.CurrentHardwareResponse;

                        LastSourceDeviceInfo = value;    //used for remembering most recently used device
                    }
                    OnPropertyChanged("SelectedDeviceInfo");
                }
            }
        }

        public void DisconnectCurrent()
        {
            // Works on the context's active source response, not on SelectedDeviceInfo, so it
            // disconnects whichever source is active.
            SourceHardwareResponse tempResponse = MainAppContext.TheContextManager.SourceResponse;

            // First throws if no supported source matches the active response's key.
            SourceInitObjectWrapper customSourceInfo = SupportedSources.First(dev => dev.SourceInit.SourceKey == tempResponse.XMLInit.SourceKey);
            customSourceInfo.CurrentHardwareResponse = null;

            // The wrapper is cleared before the response is removed, so its IsHardwareConnected
            // binding turns false.
            MainAppContext.TheContextManager.RemoveSource(tempResponse);

            // Falls back to the most recently connected remaining source, or null when none is
            // left.
            MainAppContext.GlobalHardware.SourceResponse = MainAppContext.TheContextManager.ConnectedSourceResponses.LastOrDefault();
        }


        #endregion

        #region Initialize

        /// <summary>
        /// Requires at least one supported source, because the fallback indexes element 0.
        /// </summary>
        protected void SelectCurrentHardware()
        {
            SourceInitObjectWrapper currentSource = null;

            // Prefers the wrapper whose source info matches the device info of the target's active
            // response, so the dialog opens on the connected source.
            if (HardwareTarget != null && HardwareTarget.SourceResponse != null)
                currentSource = SupportedSources.FirstOrDefault(SourceInitObjectWrapper => SourceInitObjectWrapper.SourceInit.SourceInfo == HardwareTarget.SourceResponse.DeviceInfo);

            if (currentSource == null)
                currentSource = SupportedSources[0];

            SelectedDeviceInfo = currentSource;
        }

        #endregion


        protected void OnResolutionChange()
        {
        }
    }

    public partial class SourceFinder : Window, IDisposable
    {
        /// <summary>
        /// Runs findSourceWorker_DoWork off the UI thread. Its completion handler closes the
        /// window.
        /// </summary>
        BackgroundWorker findSourcewWorker = new BackgroundWorker();
        protected UI_SourceSettingsVM sourceVM;
        protected SourceInitObject sourceInit;          //mark for deletion.
        /// <summary>
        /// Written by the worker with the outcome of the last AddSource call. It stays null if that
        /// call returns nothing.
        /// </summary>
        public SourceHardwareResponse SearchResult;     //mark for deletion.

        /// <summary>
        /// Searches for hosts over UDP for sources that support discovery. It is disposed in
        /// Dispose(bool).
        /// </summary>
        private Surveyor clientSurveyor;

        //If true auto-connect upon Window_loaded event
        private bool disposedValue; // To detect redundant calls
        /// <summary>
        /// Set by SetAutoConntect and read in Window_Loaded_1, so it only takes effect if set
        /// before the window loads.
        /// </summary>
        private bool autoConnect;
        /// <summary>
        /// Once true it stays true for the life of the window, so only the first cancel request
        /// reaches the context manager.
        /// </summary>
        private bool cancled;

        /// <summary>
        /// The view model's PropertyChanged is subscribed first so later selection changes restart
        /// the UDP survey. The initial survey is started explicitly at the end.
        /// </summary>
        public SourceFinder(UI_SourceSettingsVM findSourceVM)
        {
            sourceVM = findSourceVM;
			sourceVM.PropertyChanged += new PropertyChangedEventHandler(sourceVM_PropertyChanged);
			Owner = Application.Current.MainWindow;

            InitializeComponent();

            this.DataContext = findSourceVM;
            findSourcewWorker.DoWork += new DoWorkEventHandler(findSourceWorker_DoWork);
            findSourcewWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(findMetersWorker_RunWorkerCompleted);



            clientSurveyor = new Surveyor(3529, 3530);
            // The discovery list's selection is hooked so that a chosen host fills in the selected
            // source's IP.
            udpDisplay.HostSelectionListBox.SelectionChanged += new SelectionChangedEventHandler(HostSelectionListBox_SelectionChanged);
			udpDisplay.UDP_Surveyor = clientSurveyor;
			// Starts a survey right away if the initially selected source supports discovery.
			UpdateUDPSurveyor();
        }

		void sourceVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only selection changes matter here. Other view-model notifications are ignored.
			if (e.PropertyName == "SelectedDeviceInfo")
				UpdateUDPSurveyor();
		}

		void UpdateUDPSurveyor()
		{
			// A survey starts only for sources that support discovery, using the source's
			// SocketPort as the client service ID.
			if (sourceVM.SelectedDeviceInfo.SupportsCalmanDiscovery)
			{
				clientSurveyor.ClientServiceID = sourceVM.SelectedDeviceInfo.SocketPort;
				clientSurveyor.StartSurvey();
			}
		}

        void HostSelectionListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only a non-null host, and only for a source that supports discovery, is copied into
			// the IP field.
			if (udpDisplay.HostSelectionListBox.SelectedValue != null)
				if (sourceVM.SelectedDeviceInfo.SupportsCalmanDiscovery)
					sourceVM.SelectedDeviceInfo.IP = udpDisplay.HostSelectionListBox.SelectedValue.ToString();
        }





        /// <summary>
        /// The window closes whether the attempt succeeded, failed or threw. By the time this runs
        /// the worker's finally has cleared Searching, so OnClosing does not cancel the close.
        /// </summary>
        void findMetersWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {			
			Close();
        }

        //WorkerThread function.
        private void findSourceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Searching is true while the worker runs and is cleared in finally even if AddSource
            // throws. BackgroundWorker then reports the exception to the completion handler, which
            // only closes the window.
            sourceVM.Searching = true;
            try
            {
            Util.DoAllDrawEvents(this.Dispatcher);
			// Uses the sourceInit captured by DoConnect, and blocks this worker thread until the
			// context manager returns a result.
			SearchResult = sourceVM.ContextManager.AddSource(sourceInit);
			if (SearchResult != null)
			{
				// Only a Connected result is kept and made the active source. Any other status is
				// removed from the context, so failed attempts do not linger.
				if (SearchResult.Status == HardwareConnectionStatus.Connected)
				{
					sourceVM.SelectedDeviceInfo.CurrentHardwareResponse = SearchResult;
					sourceVM.ContextManager.SourceResponse = SearchResult;		//force its temp value
				}
				else
					sourceVM.ContextManager.RemoveSource(SearchResult);
			}
            }
            finally
            {
                sourceVM.Searching = false;
            }
        }

        private void ComportSelector_DropDownOpened(object sender, EventArgs e)
        {
            // Asks the view model for the current port list each time the drop-down opens, so
            // ports added since the window opened appear.
            sourceVM.UpdateComPorts();
        }

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            DoConnect();
        }

        /// <summary>
        /// Captures the selected init object into sourceInit before the worker starts, because the
        /// worker reads that field rather than the selection.
        /// </summary>
        private void DoConnect()
        {
            SourceInitObject tempSourceInit = sourceVM.SelectedDeviceInfo.SourceInit;
            sourceInit = tempSourceInit;

            string sourceName = tempSourceInit.SourceInfo.Manufacture + " " + tempSourceInit.SourceInfo.Model;

            // For sources that wait for an incoming connection, the message shows this machine's
            // first IPv4 address and the configured port, so the user can point the device at
            // them. With no IPv4 address the address part is empty.
            if (tempSourceInit.SourceInfo.Setup.WaitConnect)
            {
                string hostName = System.Net.Dns.GetHostName();
                System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(hostName);
                string hostIP = "";
                foreach (System.Net.IPAddress addr in addresses)
                    if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        hostIP = addr.ToString();
                        break;
                    }

                SearchingText.Text = String.Format(Util.LOC("SOURCE_WAITING"), sourceName, hostIP, tempSourceInit.SourceInfo.Setup.Port);
            }
            else
                SearchingText.Text = Util.LOC("SOURCE_SEARCHING") + " " + sourceName;

            // A connect request while the worker is already running is ignored.
            if (!findSourcewWorker.IsBusy)
                findSourcewWorker.RunWorkerAsync();
        }
        #region IDisposable Support

        /// <summary>
        /// The worker is disposed only on the explicit Dispose path. The surveyor is disposed on
        /// both the explicit and the finalizer path and then nulled.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                    findSourcewWorker.Dispose();

                if (clientSurveyor != null)
                {
                    clientSurveyor.Dispose();
                    clientSurveyor = null;
                }
            }
            disposedValue = true;
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // The finalizer is skipped once the object has been disposed explicitly.
            GC.SuppressFinalize(this);
        }

        ~SourceFinder()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// The connection starts only after the window has loaded, so SearchingText and the
        /// bindings exist when DoConnect uses them.
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            //if set to auto-connect
            if (autoConnect)
                DoConnect();
        }

        //Can we close the window?
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // While a search runs, the close is refused and a cancel is requested instead. When
            // the worker then finishes, its completion handler calls Close again, and with
            // Searching now false that close goes through.
            if (sourceVM.Searching)
            {
                e.Cancel = true;
                CancelConnect(null, new RoutedEventArgs());
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Even if no licensed source has the given ID, autoConnect stays set and the load event
        /// connects whatever source is currently selected.
        /// </summary>
        public void SetAutoConntect(int sourceID, string connectArg)
        {
            autoConnect = true;
            SourceInitObjectWrapper selectedDeviceInfo = sourceVM.LicensedSources.FirstOrDefault(sourceInit => sourceInit.SourceID == sourceID);

            if (selectedDeviceInfo != null)
            {
                sourceVM.SelectedDeviceInfo = selectedDeviceInfo;

                int tempCommPort;
                // connectArg is used as a port number only for COMM sources and only if it parses
                // as an integer. For example, "5" sets CommPort to 5, and "COM5" leaves the port
                // unchanged.
                if (sourceVM.SelectedDeviceInfo.COMM && Int32.TryParse(connectArg, out tempCommPort))
                    sourceVM.SelectedDeviceInfo.CommPort = tempCommPort;

                // For socket sources the same argument is taken as the IP address.
                if (sourceVM.SelectedDeviceInfo.Socket)
                    sourceVM.SelectedDeviceInfo.IP = connectArg;
            }
        }

        //We should figure out how to get this to cancel earlier
        private void CancelConnect(object sender, RoutedEventArgs e)
        {
            // Checked again under the lock so that two quick cancel requests send only one
            // CancelSourceConnect.
            if (!cancled)
            {
                lock (this)
                {
                    //avoide multiple calls before stoping
                    if (!cancled)
                    {
                        //Stop source?
                        sourceVM.ContextManager.CancelSourceConnect();
                        SearchingText.Text = Util.LOC("CANCELING");
                        cancled = true;
                    }
                }
            }
        }
    }

	public class DarkCalVM: HardwareVMBase
	{
		/// <summary>
		/// Starts true so calibration controls bound to it are enabled until Calibrate runs.
		/// </summary>
		bool _NotCalibrating = true;

        protected string imagesFolderPath;

        /// <summary>
        /// If the images XML path cannot be read, the folder becomes an empty string, and InitImage
        /// then combines an empty folder with the meter's image path.
        /// </summary>
        public DarkCalVM(ChildWindowBaseVM appContext) : base(appContext)
		{
            //try to find it, but if we cant, we should just continue to fail and crash since its important anyway.
            //would it be better for ChildWindowVM to dig for it and store it?
            try
            {
                FileInfo fi = new FileInfo(appContext.TheConfigurationManager.LoaderFileInfo.ImagesXmlPath);
                imagesFolderPath = fi.DirectoryName;
            }
            catch
            {
                imagesFolderPath = "";
            }
		}


		/// <summary>
		/// Forwards any property change as a change of InitImage, so its bindings reload the meter
		/// image.
		/// </summary>
		void HackForRootedImageUpdate(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChange("InitImage");
		}
		#region Visible Properties

		/// <summary>
		/// We might have a problem with this root-image-update stuff
		/// </summary>
		public BitmapImage InitImage
		{
			get
			{
                // Builds a new image on every read from the meter of the target's current
                // response, so a change of meter shows after an InitImage notification.
                BitmapImage tempImage = new BitmapImage(new Uri(Path.Combine(imagesFolderPath, HardwareTarget.MeterResponse.Meter.ImagePath)));
				return tempImage;
			}
		}

		public bool NotCalibrating
		{
			get
			{
				return _NotCalibrating;
			}
			set
			{
				
				if (_NotCalibrating != value)
				{
					_NotCalibrating = value;
					OnPropertyChange("NotCalibrating");
				}
			}
		}
		#endregion
		#region Commands
		public void Calibrate()
		{
			// Set false before the command is queued and set back to true only by
			// CalibrationComplete, or at once when there is no meter response.
			NotCalibrating = false;
            //What should this really be?
            MeterCommand calCommand = new MeterCommand(RunType.Manual, MeterCommandTypes.MeterCalibrate);

			MeterHardwareResponse tempResponse = null;
			// Global scope takes the context manager's meter response. Otherwise a response is
			// found only when the current IO context is a CalContext. Any other context leaves it
			// null.
			if (contextscope == ContextScopes.Global)
				tempResponse = childWindowContext.TheContextManager.MeterResponse;
			else if (CurrentIOContext is CalContext)
				tempResponse = ((CalContext)CurrentIOContext).MeterResponse;
			// With no meter response no command is sent and NotCalibrating is set back at once.
			if(tempResponse != null)
            {
                IIOHardwareAction darkCal = new DoDarkCalCommand(tempResponse);
                // The completion callback restores NotCalibrating. The command is queued
                // asynchronously, so Calibrate returns before calibration finishes.
                DirectHardwareCommand drkCalCom = new DirectHardwareCommand(darkCal, obj =>
                {
                    CalibrationComplete();
                }, null);
                //These Still Shouldn't be happening out-of-order.
                IOManager.Instance.ExecuteAsyncCommand(drkCalCom);
            }
            else
            {
                NotCalibrating = true;
            }
		}

		void CalibrationComplete()
		{
			//We need some animation to go along with this.
			NotCalibrating = true;
		}
		#endregion
	}
}
