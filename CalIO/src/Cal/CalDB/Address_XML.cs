namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of an address.
    /// </summary>
    public class Address_XML : IAddress
    {
        public Address_XML()
        {
        }

        public Address_XML(TemporaryAddress source)
        {
            ContactName = source.ContactName;
            Company = source.Company;
            AddressLine1 = source.AddressLine1;
            AddressLine2 = source.AddressLine2;
            City = source.City;
            State = source.State;
            Zip = source.Zip;
            Phone1 = source.Phone1;
            Phone2 = source.Phone2;
        }

        public string ContactName { get; set; }
        public string Company { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CityStateZip
        {
            get { return TemporaryAddress.CityStateZipFormat(City, State, Zip); }
        }

        public string Phone1 { get; set; }
        public string Phone2 { get; set; }

        public TemporaryAddress ToTemporaryAddress()
        {
            return new TemporaryAddress()
            {
                ContactName = ContactName,
                Company = Company,
                AddressLine1 = AddressLine1,
                AddressLine2 = AddressLine2,
                City = City,
                State = State,
                Zip = Zip,
                Phone1 = Phone1,
                Phone2 = Phone2
            };
        }

        /// <summary>
        /// A stored copy of any address; null stays null.
        /// </summary>
        public static Address_XML CopyOf(IAddress source)
        {
            return source == null ? null : new Address_XML(source.ToTemporaryAddress());
        }
    }
}
