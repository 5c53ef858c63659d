// Stand-in for the licence server: answers the routes of LicensingClient under api/V2/ and api/V3/.
// Leases and client registrations are always refused (403); the distributor lists come from a JSON file
// holding an array of { "CountryCode", "Name" } objects.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LicenseServer
{
    public class StandInServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JArray distributors;
        private Thread thread;

        public StandInServer(int port, string distributorsFile)
        {
            Url = "http://127.0.0.1:" + port + "/";
            distributors = JArray.Parse(File.ReadAllText(distributorsFile));
            listener.Prefixes.Add(Url);
        }

        public string Url { get; }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string route = path.Length == 3 && path[0] == "api" && (path[1] == "V2" || path[1] == "V3")
                ? request.HttpMethod + " " + path[2]
                : "";
            int status = 200;
            object body;
            switch (route)
            {
                case "POST LeaseRequest":
                case "POST ClientRegistration":
                    status = 403;
                    body = new { Message = path[1] + " " + path[2] + " refused: the licence-server stand-in grants nothing." };
                    break;
                case "GET DistributorCountryList":
                    body = distributors.Select(d => (string)d["CountryCode"]).Distinct().ToList();
                    break;
                case "GET DistributorList":
                    string countryCode = request.QueryString["countryCode"];
                    body = distributors.Where(d => string.Equals((string)d["CountryCode"], countryCode, StringComparison.OrdinalIgnoreCase)).ToList();
                    break;
                default:
                    status = 404;
                    body = new { Message = "No route " + request.HttpMethod + " " + request.Url.AbsolutePath };
                    break;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
