// Stand-in for the wireless server's client library: the version the server reports.
using System;

namespace CCWirelessServerCiLib.Data_Objects
{
    public class ServerVersion
    {
        public ServerVersion(Version version, string versionString)
        {
            MajorVersion = version.Major;
            MinorVersion = version.Minor;
            Revision = version.Revision;
            VersionString = versionString;
        }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int Revision { get; }

        public string VersionString { get; }
    }
}
