using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// A measured point as saved: its run, place, drive (each channel 0 to 1) and reading.
    /// </summary>
    public class XML_MeasurePoint
    {
        [XmlAttribute]
        public RunType RunType;

        [XmlAttribute]
        public int Position;

        [XmlAttribute]
        public double X;

        [XmlAttribute]
        public double Y;

        [XmlAttribute]
        public double Z;
    }
}
