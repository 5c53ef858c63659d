using System.Net;
using System.Windows;
using SyriTix.View_Models;
using WIZnetLib;

namespace SyriTix.Windows
{
    /// <summary>
    /// Interaction logic for WIZnetConfigurationWindow.xaml
    /// </summary>
    public partial class WIZnetConfigurationWindow : Window
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="address">Last known IP address of WIZnet device</param>
        public WIZnetConfigurationWindow(IPAddress address)
        {
            // Components must exist before the data context is set, so bindings resolve against
            // loaded elements.
            this.InitializeComponent();

            // The view model closes this window through the callback instead of holding a window
            // reference.
            this.DataContext = new WIZnetConfigurationVM(address, () => this.Close());
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="config">Configuration of WIZnet device</param>
        public WIZnetConfigurationWindow(WIZnetDeviceConfig config)
        {
            this.InitializeComponent();

            this.DataContext = new WIZnetConfigurationVM(config, () => this.Close());
        }
    }
}
