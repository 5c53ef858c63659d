using System.Drawing;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a technician.
    /// </summary>
    public class Calibrator_XML : CalDB_Record, ICalibrator
    {
        private string _Name;
        private string _Email;
        private string _Phone;
        private string _Notes;
        private Image _Logo;

        public Calibrator_XML()
        {
        }

        public Calibrator_XML(ICalibrator source)
        {
            Name = source.Name;
            Email = source.Email;
            Phone = source.Phone;
            Notes = source.Notes;
            Logo = source.Logo;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public string Email { get { return _Email; } set { SetField(ref _Email, value); } }
        public string Phone { get { return _Phone; } set { SetField(ref _Phone, value); } }
        public string Notes { get { return _Notes; } set { SetField(ref _Notes, value); } }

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
