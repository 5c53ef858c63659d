/*
 * Dialog hosting the Ethernet interface finder, whose view model receives the caller's handler
 * taking an IP address and a string.
 */
using System;
using System.Net;
using System.Windows;
using SyriTix.View_Models;

namespace SyriTix.Windows
{
    /// <summary>
    /// Interaction logic for EthernetInterfaceFinderWindow.xaml
    /// </summary>
    public partial class EthernetInterfaceFinderWindow : Window
    {
        public EthernetInterfaceFinderWindow(Action<IPAddress, string> addInterfaceHandler)
        {
            this.InitializeComponent();

            this.DataContext = new EthernetInterfaceFinderVM(addInterfaceHandler);
        }
    }
}
