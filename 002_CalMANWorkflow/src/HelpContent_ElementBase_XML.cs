namespace CalMAN_Workflow
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Documents;
    using Cal.CalIO;
    using System.Xml;
    using System.Windows.Media.TextFormatting;
    using System.Xml.Serialization;
    using System.Xml.Schema;

    /// <summary>
    /// This class is used as a base for all helpcontent nodes to define the Xml structure
    /// </summary>
    public class HelpContent_ElementBase_XML
    {
        /// <summary>
        /// the internal contenttype enum
        /// </summary>
        [XmlIgnore]
        public HelpContentType ContentType { get; set; }

        /// <summary>
        /// The XML Attribute to store the HelpContentType as a string
        /// </summary>
        [XmlAttribute("ContentType")]
        public String ContentType_XML
        {
            get
            {
                return this.ContentType.ToString();
            }
            set
            {
                // Parse is case-sensitive, and a bad or unknown value is swallowed, leaving
                // ContentType at its default enum value.
                try
                {
                    HelpContentType newType = (HelpContentType)Enum.Parse(typeof(HelpContentType), value);
                    this.ContentType = newType;
                }
                catch { }
            }
        }

        /// <summary>
        /// The XML Attribute XML to store the contents of a string
        /// </summary>
        [XmlAttribute]
        public String StringContent { get; set; }

        /// <summary>
        /// The XML Attribute for the pathname to a related RTF File
        /// </summary>
        [XmlAttribute]
        public String RTF_FilePath { get; set; }

        /// <summary>
        /// The XML Attribute for the Raw RTF Data
        /// </summary>
        [XmlAttribute]
        public String RTF_Data { get; set; }

        /// <summary>
        /// The XML Attribute for a filepath to a related FlowDocument
        /// </summary>
        [XmlAttribute]
        public String FlowDoc_FilePath { get; set; }

        /// <summary>
        /// The XML Element for a FlowDocument
        /// </summary>
        [XmlElement]
        public String FlowDocData { get; set; }
    }
}
