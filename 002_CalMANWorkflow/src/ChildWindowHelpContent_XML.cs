namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using Cal.CalIO;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using CalBinding;

    
    /// <summary>
    /// This class is used a pass through wrapper for help objects to be read from a Xml helpsource file
    /// </summary>
    public class ChildWindowHelpContent_XML
    {
        /// <summary>
        /// Xml Attribute to store the specific windowtype that this node is for
        /// </summary>
        [XmlAttribute("WindowType")]
        public String ItemType_XML
        {
            get
            {
                return this.ItemType.ToString();
            }
            // An unrecognised or missing WindowType is swallowed and leaves ItemType at its
            // default enum value, which then becomes part of the help cache key.
            set
            {
                try 
                { 
                    ChildWindowTypes newType = (ChildWindowTypes)Enum.Parse(typeof(ChildWindowTypes), value);
                    this.ItemType = newType;
                }
                catch { }
            }
        }
        [XmlIgnore]
        public ChildWindowTypes ItemType { get; set; }
        
        /// <summary>
        /// A child element that contains the default index 
        /// </summary>
        [XmlAttribute]
        public Int32 DefaultIndex;

        /// <summary>
        /// List of possible help elements specific to this window
        /// </summary>
        [XmlElement]
        public ChildWindowHelpElement_XML[] SubTypeHelp = new ChildWindowHelpElement_XML[] { };
    }
}
