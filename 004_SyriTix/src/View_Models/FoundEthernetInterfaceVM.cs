/*
 * Wraps one discovered WIZnet device configuration as a list entry and derives a bindable display
 * name from its MAC and last known IP address. The configure command opens a modal WIZnet
 * configuration window. When that window closes, the entry takes whatever configuration the
 * window's view model then holds. The add command hands this entry to the parent finder view
 * model.
 */
using WIZnetLib;
using System.Windows.Input;
using CCWirelessServerToolsBase.MVVM;
using SyriTix.Windows;

namespace SyriTix.View_Models
{
    class FoundEthernetInterfaceVM: ViewModelBase
    {
        private string _DisplayName = "";
        private WIZnetDeviceConfig _Configuration;
        private RelayCommand _ConfigureInterfaceCommand;
        private RelayCommand _AddInterfaceCommand;

        public FoundEthernetInterfaceVM(EthernetInterfaceFinderVM parent, WIZnetDeviceConfig config)
        {
            this.Parent = parent;
            this.Configuration = config;
        }

        private EthernetInterfaceFinderVM Parent { get; set; } 

        public WIZnetDeviceConfig Configuration
        {
            get { return _Configuration; }
            set
            {
                _Configuration = value;
                // A null configuration blanks the name; otherwise it becomes "MAC @ IP", keeping
                // the name in step with the configuration.
                if (_Configuration == null)
                    this.DisplayName = "";
                else
                    this.DisplayName = $"{_Configuration.MACAddress} @ {_Configuration.LastKnownIPAddress}";
            }
        }

        public string DisplayName
        {
            get{ return _DisplayName; }
            set
            {
                string oldValue = _DisplayName;
                _DisplayName = value;
                // Notification is raised only when the text differs, so reassigning an equal name
                // raises no event.
                if (oldValue != value) NotifyPropertyChanged("DisplayName");
            }
        }

        public ICommand ConfigureInterfaceCommand
        {
            get
            {
                // Created on first read and cached, so bindings get the same command instance each
                // time.
                if (_ConfigureInterfaceCommand == null)
                {
                    _ConfigureInterfaceCommand = new RelayCommand((p) =>
                    {
                        this.ConfigureInterface();
                    });
                }

                return _ConfigureInterfaceCommand;
            }
        }

        private void ConfigureInterface()
        {
            WIZnetConfigurationWindow wizCfgWin = new WIZnetConfigurationWindow(this.Configuration);
            wizCfgWin.ShowDialog();
            // ShowDialog blocks until the window closes, so the configuration is read only after
            // the user is done, and assigning it refreshes the display name.
            this.Configuration = (wizCfgWin.DataContext as WIZnetConfigurationVM).Configuration;
        }

        public ICommand AddInterfaceCommand
        {
            get
            {
                if (_AddInterfaceCommand == null)
                {
                    _AddInterfaceCommand = new RelayCommand((p) =>
                    {
                        this.Parent.AddInterface(this);
                    });
                }

                return _AddInterfaceCommand;
            }
        }
    }
}
