using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// What the settings keep of a connected device to connect it again.
    /// </summary>
    public class XML_HardwareInit
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Serial { get; set; }

        [XmlAttribute]
        public ConnectionMethod Method { get; set; }

        [XmlAttribute]
        public string Argument { get; set; }
    }
}
