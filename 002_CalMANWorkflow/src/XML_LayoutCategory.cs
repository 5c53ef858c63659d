/*
 * Holds one titled group of layouts for XML serialization, with its own property list and help
 * content; a newly constructed category starts with empty Layouts and Properties lists rather than
 * null.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


namespace CalMAN_Workflow
{
    /// <summary>
    /// All layouts contained in a category
    /// </summary>
    public class XML_LayoutCategory : IWorklfowComponent_XML
    {
        public XML_LayoutCategory()
        {
            this.Properties = new List<ChildWindowSavedProperty>();
        }

        /// <summary>
        /// All layouts
        /// </summary>
        [XmlArray("Layouts")]
        [XmlArrayItem("Layout")]
        public List<XML_Layout> Layouts = new List<XML_Layout>();

        /// <summary>
        /// Stored as an attribute of the category element.
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        [XmlElement()]
		public HelpContent_ElementBase_XML Help { get; set; }

    }
}
