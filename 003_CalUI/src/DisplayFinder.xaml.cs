/*
 * Searches for and connects to the display selected in the shared view model. DoConnect captures
 * the selected device's init object and starts a background worker. The worker asks the context
 * manager to add the display and keeps the response only when it is Connected, and when the worker
 * finishes the window closes itself. Closing during a search becomes a cancel request instead. An
 * optional UDP surveyor fills the device IP from its host list, and SetAutoConnect lets loading
 * the window start a connect without user input.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for DisplayFinder.xaml
    /// </summary>
    public partial class DisplayFinder : Window, IDisposable
    {
        /// <summary>
        /// Started only from DoConnect on the UI thread, so its completion handler runs back on
        /// that thread and can close the window.
        /// </summary>
        private BackgroundWorker findDisplayWorker = new BackgroundWorker();

        protected UI_DisplaySettingsVM displayVM;
        protected DisplayInitObject displayInit = null;
        /// <summary>
        /// Holds the response from the last search even when the display did not connect and was
        /// removed again, so callers must check its Status, not only null.
        /// </summary>
        public DisplayHardwareResponse SearchResult = null;
        /// <summary>
        /// Stays null unless the constructor is asked to create it; later code checks for null or
        /// is wired only when it was created.
        /// </summary>
        private UDP_Discovery.Surveyor clientSurveyor = null;
        private bool disposedValue;

        public DisplayFinder(UI_DisplaySettingsVM findDisplayVM, Boolean createUDPSurveyor)
        {
            this.Owner = Application.Current.MainWindow;
            this.InitializeComponent();
            displayVM = findDisplayVM;
            displayVM.PropertyChanged += new PropertyChangedEventHandler(displayVM_PropertyChanged);
            this.DataContext = displayVM;
            findDisplayWorker.DoWork += new DoWorkEventHandler(findMetersWorker_DoWork);
            findDisplayWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(findMetersWorker_RunWorkerCompleted);

            if (createUDPSurveyor)
            {
                this.clientSurveyor = new UDP_Discovery.Surveyor(3529, 3530);

                this.udpDisplay.HostSelectionListBox.SelectionChanged += new SelectionChangedEventHandler(HostSelectionListBox_SelectionChanged);
                this.udpDisplay.UDP_Surveyor = this.clientSurveyor;

                // Starts a survey for the device selected now; later SelectedDeviceInfo changes
                // reported by the view model restart it through displayVM_PropertyChanged.
                UpdateUDPSurveyor();
            }
        }

        private void displayVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedDeviceInfo")
                UpdateUDPSurveyor();
        }

        private void UpdateUDPSurveyor()
        {
            if (displayVM.SelectedDeviceInfo.SupportsCalmanDiscovery && this.clientSurveyor != null)
            {
                this.clientSurveyor.ClientServiceID = displayVM.SelectedDeviceInfo.SocketPort;
                this.clientSurveyor.StartSurvey();
            }
        }

        private void HostSelectionListBox_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (this.udpDisplay.HostSelectionListBox.SelectedValue != null &&
                displayVM.SelectedDeviceInfo.SupportsCalmanDiscovery)
            {
                displayVM.SelectedDeviceInfo.IP = this.udpDisplay.HostSelectionListBox.SelectedValue.ToString();
            }
        }

        void findMetersWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Searching is cleared before Close so OnClosing does not veto this close; the window
            // closes whatever the outcome, including after a cancel.
            displayVM.Searching = false;
            this.Close();
            this.findDisplayWorker.Dispose();
        }

        void findMetersWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread with the init object DoConnect captured, not the current
            // selection.
            displayVM.Searching = true;
            SearchResult = displayVM.ContextManager.AddDisplay(displayInit);
            if (SearchResult != null)
            {
                // A connected response becomes the current display of both the device entry and
                // the context manager; any other status is removed from the context manager again.
                if (SearchResult.Status == HardwareConnectionStatus.Connected)
                {
                    displayVM.SelectedDeviceInfo.CurrentHardwareResponse = SearchResult;
                    displayVM.ContextManager.DisplayResponse = SearchResult;
                }
                else
                {
                    displayVM.ContextManager.RemoveDisplay(SearchResult);
                }
            }
            displayVM.Searching = false;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // autoConnect is set only by SetAutoConnect, which has to run before the window loads
            // for this to connect.
            if (autoConnect)
            {
                DoConnect();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // While a search runs the close is cancelled and a connect cancel is requested; the
            // worker's completion handler then clears Searching and closes the window.
            if (displayVM.Searching)
            {
                e.Cancel = true;
                CancelConnect(null, new RoutedEventArgs());
            }
            base.OnClosing(e);
        }

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            DoConnect();
        }

        private void DoConnect()
        {
            this.displayInit = displayVM.SelectedDeviceInfo.DisplayInitObject;

            this.SearchingText.Text = Util.LOC("DISPLAY_SEARCHING") + " " + displayInit.DisplayInfo.Manufacture + " " + displayInit.DisplayInfo.Model;

            // A second Connect while a search is running is ignored, since RunWorkerAsync throws
            // on a busy worker.
            if (!this.findDisplayWorker.IsBusy)
                this.findDisplayWorker.RunWorkerAsync();
        }

        private void ComportSelector_DropDownOpened(object sender, EventArgs e)
        {
            displayVM.UpdateComPorts();
        }

        #region IDisposable Pattern
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposedValue)
            {
                // The worker is disposed only on the explicit Dispose path, not from the
                // finalizer.
                if (disposing)
                {
                    this.findDisplayWorker.Dispose();
                }

                // Released on both paths and nulled so a repeated call skips it.
                if (this.clientSurveyor != null)
                {
                    this.clientSurveyor.Dispose();
                    this.clientSurveyor = null;
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DisplayFinder()
        {
            this.Dispose(false);
        }
        #endregion

        // For Autoconnect:
        private bool autoConnect = false;

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (autoConnect)
            {
                DoConnect();
            }
        }

        public void SetAutoConnect(int displayID, string connectArg)
        {
            autoConnect = true;
            // An unknown ID leaves the selection unchanged, but autoConnect is already set, so
            // loading still connects with whatever device is selected.
            DisplayInitObjectWrapper displayInit = displayVM.LicensedDisplays.FirstOrDefault(displayWrapper => displayWrapper.DisplayID == displayID);
            if (displayInit != null)
            {
                // If the view model raises a SelectedDeviceInfo change here,
                // displayVM_PropertyChanged restarts the UDP survey for this device.
                displayVM.SelectedDeviceInfo = displayInit;

                int val;
                // For serial devices connectArg is parsed as the port number, so "7" sets port 7
                // and a non-numeric value keeps the old port; for socket devices the same string
                // is used as the IP.
                if (displayVM.SelectedDeviceInfo.COMM)
                {
                    if (Int32.TryParse(connectArg, out val))
                    {
                        displayVM.SelectedDeviceInfo.CommPort = val;
                    }
                }

                if (displayVM.SelectedDeviceInfo.Socket)
                {
                    displayVM.SelectedDeviceInfo.IP = connectArg;
                }
            }
        }

        public void SetAutoConnect(int displayID, ConnectionMethod connectionMethod, string connectArg)
        {
            autoConnect = true;
            DisplayInitObjectWrapper displayInit = displayVM.LicensedDisplays.FirstOrDefault(displayWrapper => displayWrapper.DisplayID == displayID);
            if (displayInit != null)
            {
                displayVM.SelectedDeviceInfo = displayInit;
                // This overload also sets the wrapper's connection method before the COMM and
                // Socket flags are read.
                displayInit.CurrentConnectionMethod = connectionMethod;

                int val;
                if (displayVM.SelectedDeviceInfo.COMM)
                {
                    if (Int32.TryParse(connectArg, out val))
                    {
                        displayVM.SelectedDeviceInfo.CommPort = val;
                    }
                }

                if (displayVM.SelectedDeviceInfo.Socket)
                {
                    displayVM.SelectedDeviceInfo.IP = connectArg;
                }
            }
        }

        /// <summary>
        /// Never reset, so only the first cancel during this window's life reaches the context
        /// manager.
        /// </summary>
        private bool cancled = false;

        private void CancelConnect(object sender, RoutedEventArgs e)
        {
            if (!cancled)
            {
                // Checked again under the lock so concurrent cancels call CancelSourceConnect
                // once.
                lock (this)
                {
                    if (!cancled) //Possibility of multiple cancels requested concurrently
                    {
                        displayVM.ContextManager.CancelSourceConnect();
                        this.SearchingText.Text = Util.LOC("CANCELING");
                        cancled = true;
                    }
                }
            }
        }
    }
}
