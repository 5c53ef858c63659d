// Stand-in for the WIZnet module library: the network configuration of one module.
using System.Net;

namespace WIZnetLib
{
    public class WIZnetDeviceConfig
    {
        public string MACAddress { get; set; }

        /// <summary>
        /// Null while the module has no address (0.0.0.0).
        /// </summary>
        public IPAddress LastKnownIPAddress { get; set; }

        public WIZnetIPMethod IPMethod { get; set; }

        public IPAddress LocalIPAddress { get; set; }

        public IPAddress SubnetMask { get; set; }
    }
}
