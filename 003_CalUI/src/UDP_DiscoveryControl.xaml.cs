using System.Windows.Controls;
using UDP_Discovery;

namespace CalUI
{
    /// <summary>
    /// Lists the hosts that the surveyor found; the finders take the address picked in HostSelectionListBox.
    /// </summary>
    public partial class UDP_DiscoveryControl : UserControl
    {
        private Surveyor _UDP_Surveyor;

        public UDP_DiscoveryControl()
        {
            InitializeComponent();
        }

        public Surveyor UDP_Surveyor
        {
            get { return _UDP_Surveyor; }
            set
            {
                _UDP_Surveyor = value;
                HostSelectionListBox.ItemsSource = value == null ? null : value.Hosts;
            }
        }
    }
}
