using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using LicenseServer;
using LicensingClientLib;
using LicensingModels;
using Xunit;

namespace ClientApps.Tests.LicensingClientLib
{
    public class LicensingClientTests : IDisposable
    {
        private readonly StandInServer server;
        private readonly LicensingClient client;

        /// <summary>
        /// Three distributors in two countries, with one in DE and two in US, as the list tests
        /// expect.
        /// </summary>
        public LicensingClientTests()
        {
            var data = Path.GetTempFileName();
            File.WriteAllText(data, "[{CountryCode:'DE',Name:'D1'},{CountryCode:'US',Name:'U1'},{CountryCode:'US',Name:'U2'}]");
            server = new StandInServer(FreePort(), data);
            // The data file is deleted before Start, so the test leaves no file behind.
            File.Delete(data);
            server.Start();
            client = new LicensingClient(server.Url);
        }

        public void Dispose()
        {
            client.Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Port 0 lets the system choose a free loopback port. The probe releases it so that the
        /// server or client can use the number.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task ListsTheCountriesAndTheDistributorsOfACountryInV2AndV3()
        {
            Assert.Equal(new[] { "DE", "US" }, (await client.GetAllDistributorCountriesV2()).Select(c => c.CountryCode));
            Assert.Equal(new[] { "DE", "US" }, (await client.GetAllDistributorCountriesV3()).Select(c => c.CountryCode));
            Assert.Equal(new[] { "U1", "U2" }, (await client.GetDistributorsV2(new CountryInfo("US"))).Select(d => d.Name));
            Assert.Equal(new[] { "U1", "U2" }, (await client.GetDistributorsV3(new CountryInfo("US"))).Select(d => d.Name));
        }

        [Fact]
        public async Task ARefusedLeaseRaisesHttpRequestException()
        {
            // The default LeaseRequestV2 is refused. V3 takes the same request type and fails the
            // same way.
            await Assert.ThrowsAsync<HttpRequestException>(() => client.RequestLeaseV2(new LeaseRequestV2()));
            await Assert.ThrowsAsync<HttpRequestException>(() => client.RequestLeaseV3(new LeaseRequestV2()));
        }

        [Fact]
        public async Task ANullCountryFailsBeforeAnyRequest()
        {
            // Nothing listens on this port, so a request would fail with a network error.
            // ArgumentNullException shows that the null check comes before any request.
            using (var unreachable = new LicensingClient("http://127.0.0.1:" + FreePort() + "/"))
            {
                await Assert.ThrowsAsync<ArgumentNullException>(() => unreachable.GetDistributorsV2(null));
                await Assert.ThrowsAsync<ArgumentNullException>(() => unreachable.GetDistributorsV3(null));
            }
        }
    }
}
