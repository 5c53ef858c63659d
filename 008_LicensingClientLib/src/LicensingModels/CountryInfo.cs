namespace LicensingModels
{
    public class CountryInfo
    {
        /// <summary>
        /// Leaves CountryCode null until it is set.
        /// </summary>
        public CountryInfo()
        {
        }

        /// <summary>
        /// The code is stored as given, without checks.
        /// </summary>
        public CountryInfo(string countryCode)
        {
            CountryCode = countryCode;
        }

        public string CountryCode { get; set; }
    }
}
