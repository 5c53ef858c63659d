/*
 * View model for one mesh net inside an institution. It parses SystemID and
 * EnableTinyMeshStatistics from its XML element and builds one interface view model per
 * EthernetInterface or ComPortInterface child, ignoring other children. Interfaces live in a
 * private observable collection exposed read-only. Every new interface gets a child element
 * appended to the XML at once. Saving writes the attributes, has each interface write itself, and
 * then deletes child interface elements that no view model still owns, so removals reach the XML
 * only at save time.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using CCWirelessServerToolsBase.MVVM;
using SyriTix.Windows;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace SyriTix.View_Models
{
    /// <summary>
    /// Config for a Tiny Mesh Net
    /// </summary>
    internal class TinyMeshNetVM : ViewModelBase
    {
        private uint? _SystemID;
        private bool? _EnableTinyMeshStatistics;
        private readonly InstitutionVM _Parent;
        private readonly XElement _TinyMeshNetXmlElement;

        /// <summary>
        /// Construct new instance
        /// </summary>
        /// <param name="parent">Parent Institution</param>
        /// <param name="tinyMeshNetXmlElement">XElement to use as storage</param>
        public TinyMeshNetVM(InstitutionVM parent, XElement tinyMeshNetXmlElement)
        {
            this._Parent = parent;
            this._TinyMeshNetXmlElement = tinyMeshNetXmlElement;

            try
            {
                // A missing attribute, non-numeric text or a negative value such as "-1"
                // (OverflowException for uint) leaves SystemID null.
                this.SystemID = uint.Parse(this.TinyMeshNetXmlElement.Attribute("SystemID").Value);
            }
            catch (Exception)
            {
                this.SystemID = null;
            }
            try
            {
                // bool.Parse accepts "true" or "false" in any case; anything else, such as "1",
                // leaves the value null.
                this.EnableTinyMeshStatistics = bool.Parse(this.TinyMeshNetXmlElement.Attribute("EnableTinyMeshStatistics").Value);
            }
            catch (Exception)
            {
                this.EnableTinyMeshStatistics = null;
            }

            foreach (XElement element in TinyMeshNetXmlElement.Elements())
            {
                // XName.ToString includes the namespace in braces when one is set, so only names
                // without a namespace match these cases.
                switch(element.Name.ToString())
                {
                    case "EthernetInterface":
                        // The view model uses the existing child element as its storage, so later
                        // saves write into that same element.
                        TinyMeshInterfaceVMBase itf = new TinyMeshEthernetInterfaceVM(this, element);

                        this.AddInterface(itf);

                        break;
                    case "ComPortInterface":
                        TinyMeshInterfaceVMBase itf1 = new TinyMeshComPortInterfaceVM(this, element);

                        this.AddInterface(itf1);

                        break;
                }
            }
        }

        public void writeXmlElement()
        {
            // A null value removes the attribute; a bool is written as "true" or "false", which
            // bool.Parse reads back.
            this.TinyMeshNetXmlElement.SetAttributeValue("SystemID", this.SystemID);
            this.TinyMeshNetXmlElement.SetAttributeValue("EnableTinyMeshStatistics", this.EnableTinyMeshStatistics);

            // Write interfaces (as in the xelements of the interfaces reside on the xelement for this TinyMesh Net currently)
            foreach (TinyMeshInterfaceVMBase itf in Interfaces)
            {
                // Interfaces write their own attributes before pruning, and their elements are
                // already children of this element.
                itf.writeXmlElement();
            }

            // Remove any old elements here
            List<XElement> elements = new List<XElement>();
            foreach (XElement interfaceElement in this.TinyMeshNetXmlElement.Elements("EthernetInterface"))
            {
                // XElement is compared by reference. An element matches only if some current
                // interface uses that exact instance, so elements behind removed interfaces are
                // pruned.
                if (Interfaces.Count(itf => itf.InterfaceXmlElement == interfaceElement) == 0)
                    elements.Add(interfaceElement);
            }
            foreach (XElement interfaceElement in this.TinyMeshNetXmlElement.Elements("ComPortInterface"))
            {
                if (Interfaces.Count(itf => itf.InterfaceXmlElement == interfaceElement) == 0)
                    elements.Add(interfaceElement);
            }
            foreach (XElement interfaceElement in elements)
            {
                interfaceElement.Remove();
            }
        }

        #region Public Properties

        /// <summary>
        /// System ID
        /// </summary>
        public uint? SystemID
        {
            get { return this._SystemID; }
            set
            {
                // Same store-then-compare pattern as the other nullable setters: notify only when
                // the value changed.
                uint? tmp = this._SystemID;
                this._SystemID = value;
                if (tmp != value)
                {
                    NotifyPropertyChanged("SystemID");
                }
            }
        }

        /// <summary>
        /// Enable Tiny Mesh Statistics
        /// </summary>
        public bool? EnableTinyMeshStatistics
        {
            get { return this._EnableTinyMeshStatistics; }
            set
            {
                bool? tmp = this._EnableTinyMeshStatistics;
                this._EnableTinyMeshStatistics = value;
                if (tmp != value)
                {
                    NotifyPropertyChanged("EnableTinyMeshStatistics");
                }
            }
        }

        /// <summary>
        /// Parent Institution. Will be of type InstitutionVM.
        /// </summary>
        public InstitutionVM Parent
        {
            get { return this._Parent; }
        }

        /// <summary>
        /// XElement used for storage
        /// </summary>
        public XElement TinyMeshNetXmlElement
        {
            get { return this._TinyMeshNetXmlElement; }
        }

        #endregion

        #region Commands

        #region RemoveTinyMeshNetCommand

        private RelayCommand _RemoveTinyMeshNetCommand;

        public ICommand RemoveTinyMeshNetCommand
        {
            get
            {
                if (this._RemoveTinyMeshNetCommand == null)
                {
                    // Removal is delegated to the owning institution.
                    this._RemoveTinyMeshNetCommand = new RelayCommand(p => this.Parent.RemoveTinyMeshNet(this));
                }

                return this._RemoveTinyMeshNetCommand;
            }
        }

        #endregion

        #region AddNewEthernetInterfaceCommand

        private RelayCommand _AddNewEthernetInterfaceCommand;

        public ICommand AddNewEthernetInterfaceCommand
        {
            get
            {
                if (this._AddNewEthernetInterfaceCommand == null)
                {
                    this._AddNewEthernetInterfaceCommand = new RelayCommand(p => this.AddNewEthernetInterface());
                }

                return this._AddNewEthernetInterfaceCommand;
            }
        }

        private void AddNewEthernetInterface()
        {
            // The element is attached immediately. If the interface is removed before saving, the
            // pruning in writeXmlElement deletes it again.
            XElement itfElement = new XElement("EthernetInterface");
            TinyMeshNetXmlElement.Add(itfElement);

            AddInterface(new TinyMeshEthernetInterfaceVM(this, itfElement));
        }

        #endregion

        #region AddNewComPortInterfaceCommand

        private RelayCommand _AddNewComPortInterfaceCommand;

        public ICommand AddNewComPortInterfaceCommand
        {
            get
            {
                if (this._AddNewComPortInterfaceCommand == null)
                {
                    this._AddNewComPortInterfaceCommand = new RelayCommand(p => this.AddNewComPortInterface());
                }

                return this._AddNewComPortInterfaceCommand;
            }
        }

        private void AddNewComPortInterface()
        {
            XElement itfElement = new XElement("ComPortInterface");
            TinyMeshNetXmlElement.Add(itfElement);

            // An empty element yields the defaults "ComPort Interface" and COM1.
            AddInterface(new TinyMeshComPortInterfaceVM(this, itfElement));
        }

        #endregion

        #region FindInterfacesCommand

        private RelayCommand _FindInterfacesCommand;

        public ICommand FindInterfacesCommand
        {
            get
            {
                if (this._FindInterfacesCommand == null)
                {
                    this._FindInterfacesCommand = new RelayCommand(p => this.FindInterfaces());
                }

                return this._FindInterfacesCommand;
            }
        }

        private void FindInterfaces()
        {
            // The window receives AddEthernetInterface as a callback taking an address and a MAC
            // string.
            EthernetInterfaceFinderWindow window = new EthernetInterfaceFinderWindow(AddEthernetInterface);

            try
            {
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                // Exceptions raised while the dialog runs are shown as a warning with the message,
                // plus the inner exception's message when there is one.
                MessageBox.Show(window, string.Format("{0}\n{1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : string.Empty), "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion

        #endregion

        #region Interfaces

        /// <summary>
        /// Only this class mutates the list; outside code sees it through the read-only wrapper
        /// below.
        /// </summary>
        private readonly ObservableCollection<TinyMeshInterfaceVMBase> _Interfaces = new ObservableCollection<TinyMeshInterfaceVMBase>();
        private ReadOnlyObservableCollection<TinyMeshInterfaceVMBase> _ReadOnlyInterfaces;

        public ReadOnlyObservableCollection<TinyMeshInterfaceVMBase> Interfaces
        {
            get
            {
                if (this._ReadOnlyInterfaces == null)
                {
                    // The wrapper is created once over the same collection, so it reflects later
                    // adds and removes and relays their change notifications.
                    this._ReadOnlyInterfaces = new ReadOnlyObservableCollection<TinyMeshInterfaceVMBase>(InternalInterfaces);
                }

                return this._ReadOnlyInterfaces;
            }
        }

        private ObservableCollection<TinyMeshInterfaceVMBase> InternalInterfaces
        {
            get { return this._Interfaces; }
        }

        public void AddInterface(TinyMeshInterfaceVMBase intf)
        {
            // No duplicate check is made: adding the same instance twice lists it twice.
            InternalInterfaces.Add(intf);
        }

        public void RemoveInterface(TinyMeshInterfaceVMBase intf)
        {
            // Removing an instance that is not present does nothing. The XML element is left until
            // the next save prunes it.
            InternalInterfaces.Remove(intf);
        }

        /// <summary>
        /// Add new ethernet interface
        /// </summary>
        /// <param name="address">IP Address</param>
        /// <param name="macAddress">MAC Address</param>
        private void AddEthernetInterface(IPAddress address, string macAddress)
        {
            XElement itfElement = new XElement("EthernetInterface");
            TinyMeshNetXmlElement.Add(itfElement);

            TinyMeshEthernetInterfaceVM itf = new TinyMeshEthernetInterfaceVM(this, itfElement);

            // These values override the constructor defaults, while Port keeps its default 5000.
            // For example, MAC text "abc" gives the Name "MAC Address: abc".
            itf.IPAddress = address.ToString();
            itf.Name = string.Format("MAC Address: {0}", macAddress);

            AddInterface(itf);
        }

        #endregion
    }
}
