using System.Xml.Linq;
using SyriTix.View_Models;
using Xunit;

namespace ClientApps.Tests.SyriTix
{
    public class InstitutionVMTests
    {
        [Fact]
        public void ReadsAndWritesTwoNetsWithBothInterfaceKinds()
        {
            var xml = XElement.Parse(
                "<Institution Name='North' Description='Wards'>" +
                "<Database MobilityMonitoringDataConnection='Data Source=db' EnableTransactionStatistics='True' />" +
                "<Subnets><TinyMeshNet SystemID='1' EnableTinyMeshStatistics='False'>" +
                "<EthernetInterface Name='E1' IPAddress='192.0.2.5' Port='6000' /><ComPortInterface Name='C1' ComPort='COM4' />" +
                "</TinyMeshNet><TinyMeshNet SystemID='2'><EthernetInterface /></TinyMeshNet></Subnets></Institution>");
            var institution = new InstitutionVM(null, xml);
            var first = institution.TinyMeshNets[0];
            var second = institution.TinyMeshNets[1];
            var ethernet = (TinyMeshEthernetInterfaceVM)first.Interfaces[0];
            Assert.Equal(("North", true, 2), (institution.Name, institution.EnableTransactionStatistics, institution.TinyMeshNets.Count));
            Assert.Equal(((uint?)1, (bool?)false, "192.0.2.5", (ushort?)6000), (first.SystemID, first.EnableTinyMeshStatistics, ethernet.IPAddress, ethernet.Port));
            Assert.Equal("COM4", ((TinyMeshComPortInterfaceVM)first.Interfaces[1]).ComPort);

            first.Interfaces[1].RemoveInterfaceCommand.Execute(null);
            second.SystemID = 7;
            second.AddNewComPortInterfaceCommand.Execute(null);
            institution.AddNewTinyMeshNet();
            institution.TinyMeshNets[2].RemoveTinyMeshNetCommand.Execute(null);
            institution.Description = null;
            institution.writeXmlElement();

            Assert.Equal(
                "<Institution Name=\"North\"><Database MobilityMonitoringDataConnection=\"Data Source=db\" EnableTransactionStatistics=\"True\" />" +
                "<Subnets><TinyMeshNet SystemID=\"1\" EnableTinyMeshStatistics=\"false\"><EthernetInterface Name=\"E1\" IPAddress=\"192.0.2.5\" Port=\"6000\" /></TinyMeshNet>" +
                "<TinyMeshNet SystemID=\"7\"><EthernetInterface Name=\"Ethernet Interface\" IPAddress=\"127.0.0.1\" Port=\"5000\" />" +
                "<ComPortInterface Name=\"ComPort Interface\" ComPort=\"COM1\" /></TinyMeshNet></Subnets></Institution>",
                xml.ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void BareInstitutionElementLeavesTheFieldsEmpty()
        {
            var xml = new XElement("Institution");
            var institution = new InstitutionVM(null, xml);
            Assert.Equal(new object[] { null, null, null, null, null }, new object[] { institution.Name, institution.Description,
                institution.MobilityMonitoringDataConnection, institution.ServerStatisticsDataConnection, institution.EnableTransactionStatistics });
            Assert.Empty(institution.TinyMeshNets);

            institution.writeXmlElement();
            Assert.Equal("<Institution />", xml.ToString());
        }
    }
}
