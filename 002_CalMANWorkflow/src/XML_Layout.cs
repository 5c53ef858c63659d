using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{
    /// <summary>
    /// The XML workflow save structure with metadata, needed to load legacy workflows even with changes to the XML serialization.
    /// </summary>
    public class XML_Layout : IWorklfowComponent_XML
    {
        /// <summary>
        /// Properties is created here so GetBestTitle can search it even when the XML has no
        /// Properties elements.
        /// </summary>
        public XML_Layout()
        {
            this.Properties = new List<ChildWindowSavedProperty>();
        }

        /// <summary>
        /// The type of data view for the workflow. Can be used to reinterpret the history array to skip certain views
        /// that might be the last enabled view. Ie it's often desired to single stimulus based on the indexing of the stimulus table.
        /// However in a layout, such as Camera Input, this could neglect the stimulus value at stimulus table index 0.
        /// </summary>
        [XmlIgnore]
        public XML_LayoutType Type;

        /// <summary>
        /// The serialized type of the workflow.
        /// </summary>
        [XmlAttribute("Type")]
        public string Type_XML
        {
            get
            {
                return Type.ToString();
            }
            // As in XML_DataHistory, an unknown layout type is ignored and the default enum value
            // is kept.
            set
            {
                try
                {
                    Type = (XML_LayoutType)Enum.Parse(typeof(XML_LayoutType), value);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// History contained within the layout
        /// </summary>
        [XmlArray("History")]
        [XmlArrayItem("DataHistory")]
        public List<XML_DataHistory> History = new List<XML_DataHistory>();

        [XmlAttribute]
        public string Title { get; set; }

        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        [XmlIgnore]
        public string PropetyTitle
        {
            get { return GetBestTitle(); }
        }
        
        /// <summary>
        /// The ChartTitle property wins over the Title attribute. Title can be null when neither is
        /// present.
        /// </summary>
        public string GetBestTitle()
        {
            ChildWindowSavedProperty propResult;
            if (this.Properties.TryFindNode("ChartTitle", out propResult))
            {
                return propResult.Value;
            }
            return this.Title;
        }

        /// <summary>
        /// Options specific to the layout. If not set, global settings will be used.
        /// </summary>
        [XmlElement()]
        public Cal.CalIO.XML_Options_Data LayoutColorspaceOptions { get; set; }

        [XmlElement()]
		public HelpContent_ElementBase_XML Help { get; set; }

    }
}
