/*
 * Wraps a license server's JSON HTTP API for a client program, using one HttpClient built in the
 * constructor with the server's base address for every call. Each method sends a request to a
 * fixed relative path under api/V2 or api/V3, throws if the status is not a success code, and
 * otherwise deserializes the JSON body into a model type. The V2 and V3 groups mirror each other
 * and differ only in route and, for leases and registrations, in model types. Dispose releases the
 * HttpClient, so no request method may be called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using LicensingModels;

namespace LicensingClientLib
{
    public class LicensingClient : IDisposable
    {
        public LicensingClient(string licenseServerUrl)
        {
            Client = new HttpClient();
            Client.BaseAddress = new Uri(licenseServerUrl);
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // A request that gets no full response within 30 seconds is cancelled, and the
            // awaiting method throws.
            Client.Timeout = new TimeSpan(0, 0, 30); ;
        }

        private HttpClient Client { get; set; }

        public async Task<LeaseResponseV2> RequestLeaseV2(LeaseRequestV2 request)
        {
            HttpResponseMessage responseMessage = await Client.PostAsJsonAsync("api/V2/LeaseRequest", request);

            // A non-success status throws HttpRequestException here, before the body is read, so
            // callers never receive a result object for a failed request.
            responseMessage.EnsureSuccessStatusCode();

            LeaseResponseV2 result = await responseMessage.Content.ReadAsAsync<LeaseResponseV2>();

            return result;
        }

        public async Task<ClientRegistrationResponseV2> RegisterClientV2(ClientRegistrationV2 request)
        {
            HttpResponseMessage responseMessage = await Client.PostAsJsonAsync("api/V2/ClientRegistration", request);

            responseMessage.EnsureSuccessStatusCode();

            ClientRegistrationResponseV2 result = await responseMessage.Content.ReadAsAsync<ClientRegistrationResponseV2>();

            return result;
        }

        public async Task<List<CountryInfo>> GetAllDistributorCountriesV2()
        {
            HttpResponseMessage responseMessage = await Client.GetAsync("api/V2/DistributorCountryList");

            responseMessage.EnsureSuccessStatusCode();

            List<string> countryCodes = await responseMessage.Content.ReadAsAsync<List<string>>();

            // The server sends bare code strings, and each becomes one CountryInfo in the same
            // order, so an empty list yields an empty result.
            var Result = countryCodes.Select(cc => new CountryInfo(cc)).ToList();

            return Result;

        }

        public async Task<List<DistributorInfo>> GetDistributorsV2(CountryInfo countryInfo)
        {
            // Checked before any request, so a null argument fails without contacting the server.
            if (countryInfo == null)
            {
                throw new ArgumentNullException("countryInfo");
            }

            HttpResponseMessage responseMessage = await Client.GetAsync("api/V2/DistributorList?countryCode=" + countryInfo.CountryCode);

            responseMessage.EnsureSuccessStatusCode();

            List<DistributorInfo> distributorInfo = await responseMessage.Content.ReadAsAsync<List<DistributorInfo>>();

            return distributorInfo;
        }

        #region V3 methods
        /// <summary>
        /// Sends the same V2 request model as RequestLeaseV2, but to the V3 route, and reads the
        /// answer as LeaseResponseV3.
        /// </summary>
        public async Task<LeaseResponseV3> RequestLeaseV3(LeaseRequestV2 request)
        {
            HttpResponseMessage responseMessage = await Client.PostAsJsonAsync("api/V3/LeaseRequest", request);

            responseMessage.EnsureSuccessStatusCode();

            LeaseResponseV3 result = await responseMessage.Content.ReadAsAsync<LeaseResponseV3>();

            return result;
        }

        public async Task<ClientRegistrationResponseV3> RegisterClientV3(ClientRegistrationV3 request)
        {
            HttpResponseMessage responseMessage = await Client.PostAsJsonAsync("api/V3/ClientRegistration", request);

            responseMessage.EnsureSuccessStatusCode();

            ClientRegistrationResponseV3 result = await responseMessage.Content.ReadAsAsync<ClientRegistrationResponseV3>();

            return result;
        }

        public async Task<List<CountryInfo>> GetAllDistributorCountriesV3()
        {
            HttpResponseMessage responseMessage = await Client.GetAsync("api/V3/DistributorCountryList");

            responseMessage.EnsureSuccessStatusCode();

            List<string> countryCodes = await responseMessage.Content.ReadAsAsync<List<string>>();

            var Result = countryCodes.Select(cc => new CountryInfo(cc)).ToList();

            return Result;

        }

        public async Task<List<DistributorInfo>> GetDistributorsV3(CountryInfo countryInfo)
        {
            if (countryInfo == null)
            {
                throw new ArgumentNullException("countryInfo");
            }

            HttpResponseMessage responseMessage = await Client.GetAsync("api/V3/DistributorList?countryCode=" + countryInfo.CountryCode);

            responseMessage.EnsureSuccessStatusCode();

            List<DistributorInfo> distributorInfo = await responseMessage.Content.ReadAsAsync<List<DistributorInfo>>();

            return distributorInfo;
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path frees the HttpClient; with disposing false nothing is released,
        /// as the class holds no unmanaged resource of its own.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Client.Dispose();
                // After this, any request method fails with a null reference instead of reaching
                // the server.
                Client = null;
            }
        }
    }
}
