using System.Linq;

namespace Cal.CalDB
{
    /// <summary>
    /// The fields of each record that reports can show, by property path on the record.
    /// </summary>
    public static class CalDB_PropertyNames
    {
        /// <summary>
        /// Address fields are named through the record's Address property; they are appended to the
        /// list of each record type that has an address.
        /// </summary>
        private static readonly string[] AddressNames = { "Address.ContactName", "Address.Company", "Address.AddressLine1", "Address.AddressLine2", "Address.City", "Address.State", "Address.Zip", "Address.CityStateZip", "Address.Phone1", "Address.Phone2" };

        /// <summary>
        /// Identity, client and site lists end with the address fields; the technician,
        /// workstation, display and session lists have none.
        /// </summary>
        public static readonly string[] IdentityNames = new[] { "Name", "URL", "Email", "Notes" }.Concat(AddressNames).ToArray();
        public static readonly string[] CalibratorNames = { "Name", "Email", "Phone", "Notes" };
        public static readonly string[] ClientNames = new[] { "Name", "Email", "Notes" }.Concat(AddressNames).ToArray();
        public static readonly string[] ClientLocationNames = new[] { "Name", "Notes" }.Concat(AddressNames).ToArray();
        public static readonly string[] WorkstationNames = { "Name", "Description" };
        public static readonly string[] DisplayNames = { "Manufacturer", "Model", "Serial", "Notes", "Col", "Row" };
        public static readonly string[] CalibrationNames = { "Name", "Description", "PreNotes", "PostNotes" };
    }
}
