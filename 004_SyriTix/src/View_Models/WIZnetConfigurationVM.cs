/*
 * Edits the IP method, address and subnet mask of one WIZnet device. The configuration either
 * comes from a device query at a given IP address or is passed in directly. Setting Configuration
 * copies its fields into three bound properties. Write validates the text, copies the values back
 * into Configuration, sends it to the device, waits, and reads the device again by MAC address.
 * When a read returns null, a message is shown and the close callback runs.
 */
namespace SyriTix.View_Models
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using CCWirelessServerToolsBase.MVVM;
    using CCWirelessServerToolsBase.Utils;
    using WIZnetLib;

    /// <summary>
    /// View-model for configuration of a WIZnet device
    /// </summary>
    internal class WIZnetConfigurationVM : ViewModelBase
    {
        WIZnetDeviceConfig _Configuration = null;

        /// <summary>
        /// These are the values shown while no configuration is loaded; the Configuration setter
        /// restores them when given null.
        /// </summary>
        WIZnetIPMethod _IPMethod = WIZnetIPMethod.PPPOE;
        string _IPAddress = "", _SubnetMask = "";
        bool _IsBusy;

        RelayCommand _CloseCommand, _WriteCommand;

        /// <summary>
        /// Constructor - Get configuration from local network
        /// </summary>
        /// <param name="address"></param>
        /// <param name="closeAction"></param>
        public WIZnetConfigurationVM(IPAddress address, Action closeAction)
        {
            CloseAction = closeAction;

            // The read is not awaited, so the constructor returns with IsBusy true and
            // Configuration still null.
            ReadConfigurationFromIP(address).HandleExceptions("WIZnetConfigurationVM.WIZnetConfigurationVM()");
        }

        /// <summary>
        /// Constructor - Use a given configuration
        /// </summary>
        /// <param name="config"></param>
        /// <param name="closeAction"></param>
        public WIZnetConfigurationVM(WIZnetDeviceConfig config, Action closeAction)
        {
            CloseAction = closeAction;

            Configuration = config;
        }

        /// <summary>
        /// Action to close the window
        /// </summary>
        Action CloseAction { get; set; }

        /// <summary>
        /// Triggers reload of the configuration view
        /// </summary>
        public WIZnetDeviceConfig Configuration
        {
            get { return _Configuration; }
            set
            {
                _Configuration = value;
                if (_Configuration == null)
                {
                    IPMethod = WIZnetIPMethod.PPPOE; IPAddress = ""; SubnetMask = "";
                    return;
                }
                IPMethod = _Configuration.IPMethod;
                IPAddress = _Configuration.LocalIPAddress.ToString();
                SubnetMask = _Configuration.SubnetMask.ToString();
            }
        }

        #region Presentation members

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { if (_IsBusy != value) { _IsBusy = value; NotifyPropertyChanged("IsBusy"); } }
        }

        public WIZnetIPMethod IPMethod
        {
            get { return _IPMethod; }
            set { if (_IPMethod != value) { _IPMethod = value; NotifyPropertyChanged("IPMethod"); } }
        }

        public string IPAddress
        {
            get { return _IPAddress; }
            set { if (_IPAddress != value) { _IPAddress = value; NotifyPropertyChanged("IPAddress"); } }
        }

        public string SubnetMask
        {
            get { return _SubnetMask; }
            set { if (_SubnetMask != value) { _SubnetMask = value; NotifyPropertyChanged("SubnetMask"); } }
        }

        #endregion

        #region Commands

        public ICommand CloseCommand
        {
            get
            {
                if (_CloseCommand== null)
                    _CloseCommand = new RelayCommand(p => { CloseAction(); });
                return _CloseCommand;
            }
        }

        public ICommand WriteCommand
        {
            get
            {
                if (_WriteCommand == null)
                    _WriteCommand = new RelayCommand(p => { Write(); });
                return _WriteCommand;
            }
        }

        void Write()
        {
            // check leading zeros - IPAddress throws an exception, but doesn't say why
            try
            {
                foreach (var s in IPAddress.Split('.')) if (s.Length > 1 && s.StartsWith("0")) throw new Exception("Leading zero in " + s);
            }
            catch (Exception ex) { throw new Exception("Avoid leading zeros in IP address.", ex); }

            System.Net.IPAddress ip;
            System.Net.IPAddress mask;
            // Both strings are parsed even when the method is not MANUAL, so an invalid mask
            // blocks any write.
            try { ip = System.Net.IPAddress.Parse(IPAddress); mask = System.Net.IPAddress.Parse(SubnetMask); }
            catch (Exception ex) { throw new Exception("Avoid leading zeros in IP address.", ex); }

            // The IP method is always copied, but the address and mask only for MANUAL; with other
            // methods the values already in Configuration are left as they are.
            Configuration.IPMethod = IPMethod;
            if (IPMethod == WIZnetIPMethod.MANUAL)
            {
                Configuration.LocalIPAddress = ip;
                Configuration.SubnetMask = mask;
            }
            WriteConfiguration().HandleExceptions("WIZnetConfigurationVM.Write()");
        }

        #endregion

        async Task ReadConfigurationFromIP(IPAddress address)
        {
            IsBusy = true;

            using (var wizNet = new WIZnetCommunication())
            {
                // The assignment runs inside the worker task, so the Configuration setter and its
                // change notifications run on that thread.
                await Task.Run(() => { return Configuration = wizNet.GetConfiguration(MainWindowVM.GATEWAY_SEARCH_CODE, address, 2000); });
            }
            
            IsBusy = false;

            // A null result from the device query shows a message and closes the window through
            // the supplied action.
            if (Configuration == null)
            {
                MessageBox.Show("Cannot retreive configuration");
                CloseAction();
            }
        }

        async Task WriteConfiguration()
        {
            IsBusy = true;

            using (var wizNet = new WIZnetCommunication())
            {
                await Task.Run(() => { wizNet.SetConfiguration(MainWindowVM.GATEWAY_SEARCH_CODE, Configuration, true); });

                // After the write, the code waits 3000 ms before reading the device again.
                await Task.Delay(3000);

                // The read-back uses the MAC address of the configuration just sent, so the lookup
                // does not depend on the IP address that was written.
                await Task.Run(() => { return Configuration = wizNet.GetConfiguration(MainWindowVM.GATEWAY_SEARCH_CODE, Configuration.MACAddress, 2000); });
            }

            IsBusy = false;

            // If the read-back returns null, Configuration and the bound fields are cleared, and
            // the window closes after the message.
            if (Configuration == null)
            {
                MessageBox.Show("Cannot read configuration");
                CloseAction();
            }
        }
    }
}
