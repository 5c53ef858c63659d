using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// One name/value pair, written as two XML attributes on its element.
    /// </summary>
    public class XML_OptionValue
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string Value;
    }
}
