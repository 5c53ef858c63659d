namespace LicensingModels
{
    /// <summary>
    /// Both properties start null, and nothing here checks them.
    /// </summary>
    public class DistributorInfo
    {
        public string CountryCode { get; set; }

        public string Name { get; set; }
    }
}
