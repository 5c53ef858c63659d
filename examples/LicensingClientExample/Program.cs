using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LicensingClientLib;
using LicensingModels;

namespace LicensingClientExample
{
    public static class Program
    {
        // usage: LicensingClientExample.exe <licence server URL ending in />
        public static async Task Main(string[] args)
        {
            // Needs one argument; with none, args[0] throws IndexOutOfRangeException.
            using (var client = new LicensingClient(args[0]))
            {
                var countries = await client.GetAllDistributorCountriesV3();
                Console.WriteLine("Countries: " + string.Join(", ", countries.Select(c => c.CountryCode)));

                // Throws if the server returns no countries.
                foreach (var distributor in await client.GetDistributorsV3(countries[0]))
                {
                    Console.WriteLine("Distributor in " + countries[0].CountryCode + ": " + distributor.Name);
                }

                try
                {
                    // Only HttpRequestException is caught, so any other error ends the program.
                    await client.RequestLeaseV3(new LeaseRequestV2());
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine("Lease request refused: " + e.Message);
                }
            }
        }
    }
}
