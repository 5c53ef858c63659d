/*
 * Describes one saved user field for XmlSerializer: key, value and type name are written as
 * attributes, and the options as a ValueOptions element holding ValueOption items.
 */
using System.Xml;
using System.Xml.Serialization;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class XML_UserFields
    {
        [XmlAttribute]
        public string Key { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public string FieldType { get; set; }

        [XmlArray]
        [XmlArrayItem("ValueOption")]
        public string[] ValueOptions { get; set; }
    }
}
