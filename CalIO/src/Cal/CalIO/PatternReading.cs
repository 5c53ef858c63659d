using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// One pattern of a run (its drive, each channel 0 to 1) and what the meter read on it.
    /// </summary>
    public class PatternReading
    {
        [XmlAttribute]
        public RunType RunType;

        [XmlAttribute]
        public int Index;

        [XmlAttribute]
        public double Red;

        [XmlAttribute]
        public double Green;

        [XmlAttribute]
        public double Blue;

        [XmlAttribute]
        public double X;

        [XmlAttribute]
        public double Y;

        [XmlAttribute]
        public double Z;

        [XmlAttribute]
        public bool IsSet;
    }
}
