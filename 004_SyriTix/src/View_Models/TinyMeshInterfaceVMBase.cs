/*
 * Shared base for the interface view models of a mesh net. It keeps the owning net and the XML
 * element that stores the interface, loads and saves the Name attribute, and offers a command that
 * removes the interface from its parent. Subclasses run this constructor first and then apply
 * their own defaults. Their writeXmlElement overrides call this one first.
 */
using System;
using CCWirelessServerToolsBase.MVVM;
using System.Windows.Input;
using System.Xml.Linq;

namespace SyriTix.View_Models
{
    /// <summary>
    /// Interface for a Tiny Mesh Net
    /// </summary>
    internal abstract class TinyMeshInterfaceVMBase : ViewModelBase
    {
        private string _Name;
        /// <summary>
        /// Both references are fixed at construction, so an interface stays tied to one net and one
        /// element for its lifetime.
        /// </summary>
        private readonly TinyMeshNetVM _Parent;
        private readonly XElement _InterfaceXmlElement;

        /// <summary>
        /// Construct new instance
        /// </summary>
        /// <param name="parent">Parent Tiny Mesh Net</param>
        /// <param name="interfaceXmlElement">XElement to use as storage</param>
        public TinyMeshInterfaceVMBase(TinyMeshNetVM parent, XElement interfaceXmlElement)
        {
            this._Parent = parent;
            this._InterfaceXmlElement = interfaceXmlElement;

            try
            {
                // A missing Name attribute leaves Name null so a subclass can choose its own
                // default.
                this.Name = this.InterfaceXmlElement.Attribute("Name").Value;
            }
            catch (Exception)
            {
                this.Name = null;
            }

            
        }

        #region Public Properties

        /// <summary>
        /// Name of Interface
        /// </summary>
        public string Name
        {
            get { return this._Name; }
            set
            {
                if (this._Name != value)
                {
                    this._Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Parent Tiny Mesh Net
        /// </summary>
        public TinyMeshNetVM Parent
        {
            get { return this._Parent; }
        }

        /// <summary>
        /// XElement in use for storage
        /// </summary>
        public XElement InterfaceXmlElement
        {
            get { return this._InterfaceXmlElement; }
        }

        #endregion

        public virtual void writeXmlElement()
        {
            // A null Name removes the attribute.
            this.InterfaceXmlElement.SetAttributeValue("Name", this.Name);
        }

        #region Commands

        #region RemoveInterfaceCommand

        private RelayCommand _RemoveInterfaceCommand;

        public ICommand RemoveInterfaceCommand
        {
            get
            {
                if (this._RemoveInterfaceCommand == null)
                {
                    // Only the parent's collection changes here; the XML element stays in the
                    // document until the parent's writeXmlElement prunes it.
                    this._RemoveInterfaceCommand = new RelayCommand(p => this.Parent.RemoveInterface(this));
                }

                return this._RemoveInterfaceCommand;
            }
        }

        #endregion

        #endregion
    }
}
