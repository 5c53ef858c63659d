using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// A 3D LUT layout as saved: its kind and the 8-bit levels of its luminance and chroma points
    /// ("0"/"1" masks).
    /// </summary>
    public class CubeDescription_XML
    {
        [XmlAttribute]
        public string Key;

        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public CubeDescriptionTypes CubeType;

        [XmlAttribute]
        public string LumaMask;

        [XmlAttribute]
        public string ChromaMask;

        public override string ToString()
        {
            return Name ?? Key;
        }
    }
}
