using System;
using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// A display that needs a client licence of its own before it is driven.
    /// </summary>
    public class CalDisplay
    {
        public const string RedGainKey = "RedGain";
        public const string GreenGainKey = "GreenGain";
        public const string BlueGainKey = "BlueGain";

        private readonly ICalLicensing licensing;

        public CalDisplay(string clientSerialNumber, ICalLicensing licensing)
        {
            ClientSerialNumber = clientSerialNumber;
            this.licensing = licensing;
        }

        public string ClientSerialNumber { get; private set; }

        /// <summary>
        /// How the display was connected.
        /// </summary>
        public DisplayInitObject InitedFrom { get; set; }

        /// <summary>
        /// Asks the licence controller to license this display; false when it refuses.
        /// </summary>
        public bool SetLicense()
        {
            try
            {
                licensing.LicenseAdd(ClientSerialNumber, licensing.LicenseDevices);
            }
            catch (InvalidLicenseException)
            {
                return false;
            }
            return Array.IndexOf(licensing.LicensedClientList.Split(','), ClientSerialNumber) >= 0;
        }
    }
}
