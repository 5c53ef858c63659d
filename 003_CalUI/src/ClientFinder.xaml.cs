/*
 * Runs a connection dialog that picks a source and a display by ID, discovers hosts over UDP, and
 * connects the chosen devices in the background. The constructor selects each view model's device
 * and starts a Surveyor whose host list feeds the embedded udpDisplay list. It also disables the
 * connect option for any device whose hardware is already connected. Picking a host copies its
 * address into both devices' IP fields. The Connect button starts a BackgroundWorker that adds the
 * source and then the display through each context manager, stores the responses, and closes the
 * window when it finishes; disposal releases the worker and the surveyor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Windows.Threading;
using Cal.CalIO;
using UDP_Discovery;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ClientFinderDlg.xaml
    /// </summary>
    public partial class ClientFinder : Window, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// View models passed in by the caller; the worker reads their selected devices and writes
        /// connection responses back into them.
        /// </summary>
        UI_SourceSettingsVM findSourceVM;
        UI_DisplaySettingsVM findDisplayVM;
        /// <summary>
        /// Created in the constructor and shared with udpDisplay; set to null on disposal.
        /// </summary>
        UDP_Discovery.Surveyor clientSurveyor;

        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged = null;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot turn the call into a null invocation.
            PropertyChangedEventHandler bw = this.PropertyChanged;
            if (bw != null)
            {
                bw(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Runs DoWork off the UI thread; Connect_Click allows only one run at a time.
        /// </summary>
        BackgroundWorker ConnectWorker = new BackgroundWorker();

        /// <summary>
        /// Read by the worker to decide whether to connect the source; cleared by the constructor
        /// when the source is already connected.
        /// </summary>
        private bool _ConnectSource = true;
        public bool ConnectSource
        {
            get { return _ConnectSource; }
            set
            {
                // Raises PropertyChanged only on an actual change, so assigning the same value is
                // silent.
                if (value != _ConnectSource)
                {
                    _ConnectSource = value;
                    OnPropertyChanged("ConnectSource");
                }
            }
        }

        private bool _ConnectDisplay = true;
        public bool ConnectDisplay
        {
            get { return _ConnectDisplay; }
            set
            {
                if (value != _ConnectDisplay)
                {
                    _ConnectDisplay = value;
                    OnPropertyChanged("ConnectDisplay");
                }
            }
        }





        public ClientFinder(UI_SourceSettingsVM findSourceVM, UI_DisplaySettingsVM findDisplayVM, int clientSourceID = 26, int clientDisplayID = 38)
        {

            // First throws InvalidOperationException when no supported entry has the given ID, so
            // the window cannot be built for an unknown source or display ID; with the defaults,
            // SourceID 26 and DisplayID 38 are selected.
            findSourceVM.SelectedDeviceInfo = findSourceVM.SupportedSources.First(source => source.SourceID == clientSourceID);
            findDisplayVM.SelectedDeviceInfo = findDisplayVM.SupportedDisplays.First(display => display.DisplayID == clientDisplayID);

            this.findSourceVM = findSourceVM;
            this.findDisplayVM = findDisplayVM;
            // Named elements such as udpDisplay and the check boxes exist only after
            // InitializeComponent, so every use of them comes after this call.
            InitializeComponent();

            this.DataContext = findDisplayVM;
            clientSurveyor = new UDP_Discovery.Surveyor(3529, 3530);
            // The surveyor looks for the service on the selected display's socket port.
            clientSurveyor.ClientServiceID = findDisplayVM.SelectedDeviceInfo.SocketPort;
            udpDisplay.HostSelectionListBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(HostSelectionListBox_SelectionChanged);
            udpDisplay.UDP_Surveyor = clientSurveyor;
            // Discovery starts as soon as the window is built, before it is shown.
            clientSurveyor.StartSurvey();
            ConnectWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(findMetersWorker_DoWork);
            ConnectWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(findMetersWorker_RunWorkerCompleted);


            // An already-connected device is not connected again: its flag is cleared and its
            // check box disabled, so the worker skips it.
            if (findSourceVM.SelectedDeviceInfo.IsHardwareConnected)
            {
                ConnectSource = false;
                sourceConnectCB.IsEnabled = false;
            }
            if (findDisplayVM.SelectedDeviceInfo.IsHardwareConnected)
            {
                ConnectDisplay = false;
                displayConnectCB.IsEnabled = false;
            }
                    
             
        }

        void HostSelectionListBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectedValue is null when the selection is cleared; the IPs are then left as they are.
            if (udpDisplay.HostSelectionListBox.SelectedValue == null)
            {
                return;
            }
            // Both devices get the same host address, so source and display are reached on the one
            // selected machine.
            findDisplayVM.SelectedDeviceInfo.IP = udpDisplay.HostSelectionListBox.SelectedValue.ToString();
            findSourceVM.SelectedDeviceInfo.IP = udpDisplay.HostSelectionListBox.SelectedValue.ToString();
            
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {

        }   

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException while a run is in progress, so extra
            // clicks during a connection are ignored.
            if (!ConnectWorker.IsBusy)
            {
                ConnectWorker.RunWorkerAsync();
            }                    
        }
        /// <summary>
        /// Runs on a worker thread, so each change to SearchingText is marshalled with
        /// Dispatcher.Invoke. The source is handled before the display. Each step stores the
        /// response in the context manager whatever its status, but sets CurrentHardwareResponse
        /// only when the status is Connected; a null response leaves both untouched.
        /// </summary>
        private void findMetersWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            findDisplayVM.Searching = true;
            Util.DoAllDrawEvents(this.Dispatcher);

            if (ConnectSource)
            {
                SourceInitObject sourceToConnect = findSourceVM.SelectedDeviceInfo.SourceInit;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.SearchingText.Text = Util.LOC("SOURCE_SEARCHING") + " " + sourceToConnect.SourceInfo.Manufacture + " " + sourceToConnect.SourceInfo.Model;
                }));
                Util.DoAllDrawEvents(this.Dispatcher);
                // Blocking call; the search text set just before stays on screen while it runs.
                SourceHardwareResponse resp = findSourceVM.ContextManager.AddSource(sourceToConnect);
                if (resp != null)
                {
                    if (resp.Status == HardwareConnectionStatus.Connected)
                    {
                        findSourceVM.SelectedDeviceInfo.CurrentHardwareResponse = resp;
                    }
                    findSourceVM.ContextManager.SourceResponse = resp;
                }
            }
            if (ConnectDisplay)
            {
                DisplayInitObject displayInit = findDisplayVM.SelectedDeviceInfo.DisplayInitObject;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.SearchingText.Text = Util.LOC("DISPLAY_SEARCHING") + " " + displayInit.DisplayInfo.Manufacture + " " + displayInit.DisplayInfo.Model;
                }));
                Util.DoAllDrawEvents(this.Dispatcher);
                DisplayHardwareResponse resp = findDisplayVM.ContextManager.AddDisplay(displayInit);
                if (resp != null)
                {
                    if (resp.Status == HardwareConnectionStatus.Connected)
                    {
                        findDisplayVM.SelectedDeviceInfo.CurrentHardwareResponse = resp;
                    }
                    findDisplayVM.ContextManager.DisplayResponse = resp;
                }
            }

            // Cleared after both steps, still on the worker thread.
            findDisplayVM.Searching = false;

        }

        /// <summary>
        /// Runs after DoWork returns and closes the window whatever the outcome of the connection
        /// attempts.
        /// </summary>
        private void findMetersWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Makes Dispose(bool) do its work once; later calls do nothing.
        /// </summary>
        bool _disposed = false;

        /// <summary>
        /// implement IDisposable pattern
        /// see http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx for detailed guidance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true from Dispose() and false from the finalizer; the worker is disposed
        /// only in the first case, while the surveyor is disposed in both and set to null so it is
        /// not released twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // free other managed objects that implement
                    // IDisposable only
                    ConnectWorker.Dispose();
                }

                //release any unmanaged objects
                // set the object references to null
                if (clientSurveyor != null)
                {
                    clientSurveyor.Dispose();
                    clientSurveyor = null;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// objects of this type will be scheduled for cleanup
        /// upon GC; use only for releasing unmanaged resources
        /// </summary>
        ~ClientFinder()
        {
            // Finalizer path: the worker is left alone and only the surveyor is released.
            Dispose(false);
        }
    }
}
