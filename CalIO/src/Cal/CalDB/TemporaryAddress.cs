using System;
using System.Linq;

namespace Cal.CalDB
{
    /// <summary>
    /// An address that belongs to no record: it carries the fields from one record to another.
    /// </summary>
    public class TemporaryAddress : IAddress
    {
        public TemporaryAddress()
        {
        }

        public TemporaryAddress(TemporaryAddress source)
        {
            UpdateFromTemporraryAddress(source);
        }

        /// <summary>
        /// Takes every field of the other address.
        /// </summary>
        public void UpdateFromTemporraryAddress(TemporaryAddress source)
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
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }

        public string CityStateZip
        {
            get { return CityStateZipFormat(City, State, Zip); }
        }

        public TemporaryAddress ToTemporaryAddress()
        {
            return new TemporaryAddress(this);
        }

        /// <summary>
        /// "City, State Zip"; empty parts are left out with their separator.
        /// </summary>
        public static string CityStateZipFormat(string city, string state, string zip)
        {
            string stateZip = String.Join(" ", new[] { state, zip }.Where(part => !String.IsNullOrEmpty(part)));
            return String.Join(", ", new[] { city, stateZip }.Where(part => !String.IsNullOrEmpty(part)));
        }
    }
}
