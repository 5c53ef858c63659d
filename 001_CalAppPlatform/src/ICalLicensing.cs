namespace CalAppPlatform
{
    /// <summary>
    /// The local licence controller: lists the licence devices and the licences each one holds.
    /// </summary>
    public interface ICalLicensing
    {
        /// <summary>
        /// Comma-separated serial numbers of the licence devices present.
        /// </summary>
        string LicenseDevices { get; }

        /// <summary>
        /// Comma-separated serial numbers of the client displays that hold a licence.
        /// </summary>
        string LicensedClientList { get; }

        /// <summary>
        /// The licences of one device as comma-separated text,value pairs.
        /// </summary>
        string LicenseEnum(string serialNumber);

        /// <summary>
        /// Installs a licence key on the given device(s).
        /// </summary>
        void LicenseAdd(string license, string licenseDevices);

        /// <summary>
        /// Removes every licence from the device.
        /// </summary>
        void LicenseErase(string serialNumber);
    }
}
