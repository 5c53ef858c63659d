namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of the calibrating company.
    /// </summary>
    public class Identity_XML : CalDB_LogoRecord, IIdentity
    {
        private string _Name;
        private string _URL;
        private string _Email;
        private string _Notes;

        /// <summary>
        /// Starts with an empty address, so a record created or read without one still has one.
        /// </summary>
        public Identity_XML()
        {
            Address = new Address_XML();
        }

        /// <summary>
        /// Does not chain to the parameterless constructor; Address comes from CopyOf instead.
        /// </summary>
        public Identity_XML(IIdentity source)
        {
            Name = source.Name;
            Address = Address_XML.CopyOf(source.Address);
            URL = source.URL;
            Email = source.Email;
            Notes = source.Notes;
            // The logo is copied along with the fields.
            Logo = source.Logo;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public Address_XML Address { get; set; }
        public string URL { get { return _URL; } set { SetField(ref _URL, value); } }
        public string Email { get { return _Email; } set { SetField(ref _Email, value); } }
        public string Notes { get { return _Notes; } set { SetField(ref _Notes, value); } }

        IAddress IIdentity.Address
        {
            get { return Address; }
        }

        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.IdentityNames; }
        }
    }
}
