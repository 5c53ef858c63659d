// Stand-in for the WIZnet module library: the modules on the network are the lines of WIZnetModules.txt
// (MAC;IP method;address;subnet mask) beside the program, and a new configuration is written back there.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;

namespace WIZnetLib
{
    public class WIZnetCommunication : IDisposable
    {
        private readonly string _ModulesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WIZnetModules.txt");

        public ReadOnlyCollection<WIZnetDeviceConfig> Find(string searchCode, int timeout)
        {
            return ReadModules().AsReadOnly();
        }

        public WIZnetDeviceConfig GetConfiguration(string searchCode, IPAddress address, int timeout)
        {
            return ReadModules().FirstOrDefault(m => address.Equals(m.LastKnownIPAddress));
        }

        public WIZnetDeviceConfig GetConfiguration(string searchCode, string macAddress, int timeout)
        {
            return ReadModules().FirstOrDefault(m => string.Equals(m.MACAddress, macAddress, StringComparison.OrdinalIgnoreCase));
        }

        public void SetConfiguration(string searchCode, WIZnetDeviceConfig config, bool restart)
        {
            string[] lines = File.ReadAllLines(_ModulesFile);
            for (int i = 0; i < lines.Length; i++)
            {
                if (string.Equals(lines[i].Split(';')[0], config.MACAddress, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = string.Join(";", config.MACAddress, config.IPMethod, config.LocalIPAddress, config.SubnetMask);
                }
            }
            File.WriteAllLines(_ModulesFile, lines);
        }

        public void Dispose()
        {
        }

        private List<WIZnetDeviceConfig> ReadModules()
        {
            var modules = new List<WIZnetDeviceConfig>();
            foreach (string line in File.ReadAllLines(_ModulesFile).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                string[] fields = line.Split(';');
                IPAddress address = IPAddress.Parse(fields[2]);
                modules.Add(new WIZnetDeviceConfig
                {
                    MACAddress = fields[0],
                    IPMethod = (WIZnetIPMethod)Enum.Parse(typeof(WIZnetIPMethod), fields[1], true),
                    LocalIPAddress = address,
                    LastKnownIPAddress = address.Equals(IPAddress.Any) ? null : address,
                    SubnetMask = IPAddress.Parse(fields[3])
                });
            }
            return modules;
        }
    }
}
