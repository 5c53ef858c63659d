using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// The saturation steps a saturation sweep shows, in percent.
    /// </summary>
    public class SourceSaturationDescription
    {
        [XmlAttribute]
        public string Key;

        public double[] Percentages;

        public override string ToString()
        {
            return Key;
        }
    }
}
