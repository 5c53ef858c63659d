namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a technician.
    /// </summary>
    public class Calibrator_XML : CalDB_LogoRecord, ICalibrator
    {
        private string _Name;
        private string _Email;
        private string _Phone;
        private string _Notes;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor.
        /// </summary>
        public Calibrator_XML()
        {
        }

        /// <summary>
        /// Copies the logo along with the fields. Nothing here attaches the copy to a source.
        /// </summary>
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

        /// <summary>
        /// Picks this record type's field list from CalDB_PropertyNames.
        /// </summary>
        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.CalibratorNames; }
        }
    }
}
