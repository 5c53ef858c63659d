using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using SyriTix.View_Models;
using WIZnetLib;
using Xunit;

namespace ClientApps.Tests.SyriTix
{
    // Adding a found module, and writing and reading back a configuration, run in methods that also hold a WPF
    // MessageBox, which Mono cannot compile: the tests stop before them.
    public class WIZnetTests
    {
        [Fact]
        public async Task FindsTwoModulesAndHandsOneToTheNetAsAnInterface()
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WIZnetModules.txt"),
                "00:08:DC:00:00:01;DHCP;192.0.2.31;255.255.255.0\n00:08:DC:00:00:02;MANUAL;192.0.2.32;255.255.255.0\n");
            var net = new TinyMeshNetVM(null, new XElement("TinyMeshNet"));
            var add = (Action<IPAddress, string>)Delegate.CreateDelegate(typeof(Action<IPAddress, string>), net, "AddEthernetInterface");
            var finder = new EthernetInterfaceFinderVM(add);
            for (int i = 0; i < 100 && finder.IsBusy; i++)
            {
                await Task.Delay(50);
            }
            Assert.Equal(new[] { "00:08:DC:00:00:01 @ 192.0.2.31", "00:08:DC:00:00:02 @ 192.0.2.32" }, finder.FoundInterfaces.Select(f => f.DisplayName));

            var found = finder.FoundInterfaces[0].Configuration;
            add(found.LastKnownIPAddress, found.MACAddress);
            var added = (TinyMeshEthernetInterfaceVM)net.Interfaces.Single();
            Assert.Equal(("MAC Address: 00:08:DC:00:00:01", "192.0.2.31", (ushort?)5000), (added.Name, added.IPAddress, added.Port));
        }

        [Fact]
        public void ConfigurationRefusesLeadingZerosBeforeWriting()
        {
            var module = new WIZnetDeviceConfig { MACAddress = "00:08:DC:00:00:01", IPMethod = WIZnetIPMethod.DHCP,
                LocalIPAddress = IPAddress.Parse("192.0.2.31"), SubnetMask = IPAddress.Parse("255.255.255.0") };
            var configuration = new WIZnetConfigurationVM(module, () => { });
            Assert.Equal((WIZnetIPMethod.DHCP, "192.0.2.31", "255.255.255.0"), (configuration.IPMethod, configuration.IPAddress, configuration.SubnetMask));

            configuration.IPMethod = WIZnetIPMethod.MANUAL;
            configuration.IPAddress = "192.0.2.040";
            Assert.Equal("Avoid leading zeros in IP address.", Assert.Throws<Exception>(() => configuration.WriteCommand.Execute(null)).Message);
            Assert.Equal(WIZnetIPMethod.DHCP, module.IPMethod);
        }
    }
}
