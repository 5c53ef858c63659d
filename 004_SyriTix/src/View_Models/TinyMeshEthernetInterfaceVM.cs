using System;
using SyriTix.Windows;
using CCWirelessServerToolsBase.MVVM;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace SyriTix.View_Models
{
    /// <summary>
    /// Ethernet Interface for a Tiny Mesh Net
    /// </summary>
    internal class TinyMeshEthernetInterfaceVM : TinyMeshInterfaceVMBase
    {
        private string _IPAddress;
        private ushort? _Port;

        /// <summary>
        /// Construct new instance
        /// </summary>
        /// <param name="parent">Parent Tiny Mesh Net</param>
        /// <param name="interfaceXmlElement">XElement to use as storage</param>
        public TinyMeshEthernetInterfaceVM(TinyMeshNetVM parent, XElement interfaceXmlElement)
            : base(parent, interfaceXmlElement)
        {
            try
            {
                this.IPAddress = this.InterfaceXmlElement.Attribute("IPAddress").Value;
            }
            catch (Exception)
            {
                this.IPAddress = null;
            }

            try
            {
                // ushort.Parse throws when the attribute is missing, non-numeric or out of range;
                // for example "70000" overflows. Every such case ends as null and then takes the
                // default below.
                this.Port = ushort.Parse(this.InterfaceXmlElement.Attribute("Port").Value);
            }
            catch (Exception)
            {
                this.Port = null;
            }

            if (this.Name == null)
                this.Name = "Ethernet Interface";

            if (this.IPAddress == null)
                this.IPAddress = "127.0.0.1";

            // Only a missing value is replaced; a stored "0" parses successfully and stays 0.
            if (!this.Port.HasValue)
                this.Port = 5000;
        }

        #region Public Properties

        /// <summary>
        /// IP Address
        /// </summary>
        public string IPAddress
        {
            get { return this._IPAddress; }
            set
            {
                if (this._IPAddress != value)
                {
                    this._IPAddress = value;
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }
        /// <summary>
        /// GatewayIP Port
        /// </summary>
        public ushort? Port
        {
            get { return this._Port; }
            set
            {
                // The old value is kept so the comparison after assignment can detect a change;
                // null to 5000 counts as a change and notifies.
                ushort? tmp = this._Port;
                this._Port = value;
                if (tmp != value)
                {
                    NotifyPropertyChanged("Port");
                }
            }
        }

        #endregion

        public override void writeXmlElement()
        {
            base.writeXmlElement();

            this.InterfaceXmlElement.SetAttributeValue("IPAddress", this.IPAddress);
            // A null Port passes null to SetAttributeValue, which removes the attribute instead of
            // writing an empty one.
            this.InterfaceXmlElement.SetAttributeValue("Port", this.Port.HasValue ? this.Port.ToString() : null);
        }

        #region Commands

        #region ConfigureInterfaceCommand

        private RelayCommand _ConfigureInterfaceCommand;

        public ICommand ConfigureInterfaceCommand
        {
            get
            {
                // Created lazily on first access, then the same instance is returned each time.
                if (this._ConfigureInterfaceCommand == null)
                {
                    this._ConfigureInterfaceCommand = new RelayCommand(p => this.ConfigureInterface());
                }

                return this._ConfigureInterfaceCommand;
            }
        }

        private void ConfigureInterface()
        {
            try
            {
                // The string is parsed at click time, so edits made after construction are used.
                // ShowDialog blocks until the window closes.
                WIZnetConfigurationWindow window = new WIZnetConfigurationWindow(System.Net.IPAddress.Parse(IPAddress));
                window.ShowDialog();
            }
            catch (FormatException)
            {
                // Reached for text such as "abc" that is not an IP address; the window is then not
                // opened.
                MessageBox.Show("IP address is invalid");
            }
        }

        #endregion

        #endregion
    }
}
