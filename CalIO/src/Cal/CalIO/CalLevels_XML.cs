using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// One level set as saved inside a family, with its mask as a string of 0 and 1.
    /// </summary>
    public class CalLevels_XML
    {
        [XmlAttribute]
        public int BitDepth { get; set; }

        [XmlAttribute]
        public bool IsVideo { get; set; }

        [XmlAttribute]
        public string Mask { get; set; }
    }
}
