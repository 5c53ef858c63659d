using System.Drawing;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// A stored record with a logo for reports.
    /// </summary>
    public abstract class CalDB_LogoRecord : CalDB_Record
    {
        private Image _Logo;

        [XmlIgnore]
        public Image Logo { get { return _Logo; } set { SetField(ref _Logo, value); } }

        /// <summary>
        /// The logo as stored: the bytes of an image file.
        /// </summary>
        [XmlElement("Logo")]
        public byte[] LogoData
        {
            get { return ImageByteConverter.GetBytes(Logo); }
            set { Logo = ImageByteConverter.GetImageEX(value); }
        }
    }
}
