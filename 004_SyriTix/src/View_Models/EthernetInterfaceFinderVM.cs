/*
 * Searches the local network for WIZnet Ethernet interfaces and shows each result as a
 * FoundEthernetInterfaceVM in a read-only bound list. The constructor starts a search at once, and
 * RefreshCommand repeats it. Each search runs WIZnetCommunication.Find on a worker task, then
 * clears and refills the list after the await. IsBusy is set to true before the search starts.
 * AddInterface checks an entry's last known IP address and passes that address and the MAC string
 * to the callback supplied at construction.
 */
namespace SyriTix.View_Models
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using CCWirelessServerToolsBase.MVVM;
    using CCWirelessServerToolsBase.Utils;
    using WIZnetLib;

    /// <summary>
    /// View-model for the Ethernet-interface finder tool
    /// </summary>
    internal class EthernetInterfaceFinderVM : ViewModelBase
    {
        bool _IsBusy;

        RelayCommand _RefreshCommand;

        /// <summary>
        /// FoundInterfaces wraps this one instance, and refreshes clear and refill it in place, so
        /// bindings never need a new list.
        /// </summary>
        readonly ObservableCollection<FoundEthernetInterfaceVM> _FoundInterfaces = new ObservableCollection<FoundEthernetInterfaceVM>();
        ReadOnlyObservableCollection<FoundEthernetInterfaceVM> _ReadOnlyFoundInterfaces;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="addInterfaceHandle"></param>
        public EthernetInterfaceFinderVM(Action<IPAddress,string> addInterfaceHandle)
        {
            AddInterfaceHandle = addInterfaceHandle;

            // Refresh is not awaited, so the constructor returns while the search is still running
            // and after IsBusy has already been set to true.
            Refresh();
        }

        Action<IPAddress,string> AddInterfaceHandle { get; set; }

        #region Presentation members

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { if (_IsBusy != value) { _IsBusy = value; NotifyPropertyChanged("IsBusy"); } }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand
        {
            get
            {
                if (_RefreshCommand == null)
                    _RefreshCommand = new RelayCommand(p => { Refresh(); });
                return _RefreshCommand;
            }
        }

        void Refresh()
        {
            // The returned task is not awaited here; it is passed to HandleExceptions with the
            // method name as its label.
            RefreshFoundInterfaces().HandleExceptions("EthernetInterfaceFinderVM.Refresh()");
        }

        #endregion

        /// <summary>
        /// A list of Ethernet interfaces found on the local network
        /// </summary>
        public ReadOnlyObservableCollection<FoundEthernetInterfaceVM> FoundInterfaces
        {
            get
            {
                if (_ReadOnlyFoundInterfaces == null)
                    _ReadOnlyFoundInterfaces = new ReadOnlyObservableCollection<FoundEthernetInterfaceVM>(InternalFoundInterfaces);
                return _ReadOnlyFoundInterfaces;
            }
        }

        ObservableCollection<FoundEthernetInterfaceVM> InternalFoundInterfaces { get { return _FoundInterfaces; } }

        /// <summary>
        /// Refresh FoundInterfaces
        /// </summary>
        /// <returns></returns>
        async Task RefreshFoundInterfaces()
        {
            IsBusy = true;

            ReadOnlyCollection<WIZnetDeviceConfig> configs = null;
            // The await sits inside the using block, so the communication object is disposed only
            // after Find has returned.
            using (var wizNet = new WIZnetCommunication())
            {
                // Find runs on the thread pool so the caller is not blocked; its result is stored
                // in the captured configs variable, with 3000 passed as the second argument.
                await Task.Run(() => { return configs = wizNet.Find(MainWindowVM.GATEWAY_SEARCH_CODE, 3000); });
            }
            // The old entries are cleared only after the search ends, and a null result leaves the
            // list empty.
            InternalFoundInterfaces.Clear();
            if (configs != null)
                foreach (var c in configs) InternalFoundInterfaces.Add(new FoundEthernetInterfaceVM(this, c));

            IsBusy = false;
        }

        /// <summary>
        /// Add an interface
        /// </summary>
        public void AddInterface(FoundEthernetInterfaceVM foundInterface)
        {
            // A null address stops here with a warning dialog, and the callback is not called.
            if (foundInterface.Configuration.LastKnownIPAddress == null)
            {
                MessageBox.Show("The selected interface does not have a proper IP address. Please configure it with a static IP address, or make sure it gets its IP address from a DHCP server.", "Invalid IP address", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            AddInterfaceHandle(foundInterface.Configuration.LastKnownIPAddress, foundInterface.Configuration.MACAddress);
        }
    }
}
