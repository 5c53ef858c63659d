using System;
using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// The local licence controller. It finds no licence device, so it holds no licence and
    /// stores none; the features file is kept encoded, and this build has no decoder for it.
    /// </summary>
    public class LicenseController : ICalLicensing
    {
        public string LicenseDevices
        {
            get { return string.Empty; }
        }

        public string LicensedClientList
        {
            get { return string.Empty; }
        }

        public string LicenseEnum(string serialNumber)
        {
            return string.Empty;
        }

        public void LicenseAdd(string license, string licenseDevices)
        {
            throw new InvalidLicenseException("No licence device is present to hold the licence.");
        }

        public void LicenseErase(string serialNumber)
        {
        }

        /// <summary>
        /// The decoded feature list of the features file. The file's data is encoded and no
        /// decoder exists here, so this always refuses.
        /// </summary>
        public string ReadCatFileXML(string path)
        {
            throw new InvalidLicenseException("The features file " + path + " cannot be read without its decoder.");
        }
    }
}
