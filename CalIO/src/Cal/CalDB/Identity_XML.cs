using System.Drawing;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of the calibrating company.
    /// </summary>
    public class Identity_XML : CalDB_Record, IIdentity
    {
        private string _Name;
        private string _URL;
        private string _Email;
        private string _Notes;
        private Image _Logo;

        public Identity_XML()
        {
            Address = new Address_XML();
        }

        public Identity_XML(IIdentity source)
        {
            Name = source.Name;
            Address = Address_XML.CopyOf(source.Address);
            URL = source.URL;
            Email = source.Email;
            Notes = source.Notes;
            Logo = source.Logo;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public Address_XML Address { get; set; }
        public string URL { get { return _URL; } set { SetField(ref _URL, value); } }
        public string Email { get { return _Email; } set { SetField(ref _Email, value); } }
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

        IAddress IIdentity.Address
        {
            get { return Address; }
        }
    }
}
