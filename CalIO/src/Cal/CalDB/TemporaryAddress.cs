using System;
using System.Linq;

namespace Cal.CalDB
{
    /// <summary>
    /// An address that belongs to no record: it carries the fields from one record to another.
    /// </summary>
    public class TemporaryAddress
    {
        public string ContactName { get; set; }
        public string Company { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }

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
