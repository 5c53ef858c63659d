/*
 * Serial-port variant of a mesh-net interface view model. On construction it reads the ComPort
 * attribute from its backing XML element, then fills defaults for any value still missing. On save
 * it writes ComPort back after the base class has written the name.
 */
using System;
using CCWirelessServerToolsBase.MVVM;
using System.Xml.Linq;

namespace SyriTix.View_Models
{
    /// <summary>
    /// Serial Interface for a Tiny Mesh Net
    /// </summary>
    internal class TinyMeshComPortInterfaceVM : TinyMeshInterfaceVMBase
    {
        private string _ComPort;

        /// <summary>
        /// Construct new instance
        /// </summary>
        /// <param name="parent">Parent Tiny Mesh Net</param>
        /// <param name="interfaceXmlElement">XElement to use as storage</param>
        public TinyMeshComPortInterfaceVM(TinyMeshNetVM parent, XElement interfaceXmlElement)
            : base(parent, interfaceXmlElement)
        {
            try
            {
                // Attribute returns null when the attribute is absent, so reading Value throws;
                // the catch turns any such failure into null.
                this.ComPort = this.InterfaceXmlElement.Attribute("ComPort").Value;
            }
            catch (Exception)
            {
                this.ComPort = null;
            }

            // Name was already loaded by the base constructor, so these defaults run only after
            // both loads have been tried.
            if (this.Name == null)
                this.Name = "ComPort Interface";
            
            if (this.ComPort == null)
                this.ComPort = "COM1";
        }

        #region Public Properties

        /// <summary>
        /// Serial Port
        /// </summary>
        public string ComPort
        {
            get { return this._ComPort; }
            set
            {
                // Notification fires only on a real change, so setting the same port twice raises
                // one event.
                if (this._ComPort != value)
                {
                    this._ComPort = value;
                    NotifyPropertyChanged("ComPort");
                }
            }
        }

        #endregion

        public override void writeXmlElement()
        {
            // The base call writes Name before this class adds its own attribute.
            base.writeXmlElement();

            this.InterfaceXmlElement.SetAttributeValue("ComPort", this.ComPort);
        }
    }
}
