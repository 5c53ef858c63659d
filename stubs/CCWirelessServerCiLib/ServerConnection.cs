// Stand-in for the wireless server as its client library reaches it: it keeps the configuration XML it is given
// (starting from ServerConfiguration.xml) and answers from it; it drives no devices.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using CCWirelessServerCiLib.Data_Objects;

namespace CCWirelessServerCiLib
{
    public class ServerConnection
    {
        private static readonly Regex ComPortName = new Regex("^COM[1-9][0-9]*$", RegexOptions.IgnoreCase);
        private static readonly string[] ServerKeywords = { "Data Source", "Server", "Address", "Addr", "Network Address" };

        private string _Configuration;
        private bool _CommunicationRunning;

        public ServerConnection(string configurationFile)
        {
            _Configuration = File.ReadAllText(configurationFile);
        }

        public Task<string> ReadServerConfiguration()
        {
            return Task.Run(() => _Configuration);
        }

        /// <summary>
        /// Keeps the configuration when save is set; a restart is required when the Application settings changed.
        /// </summary>
        public Task<Tuple<bool, string>> WriteServerConfiguration(bool save, string configuration)
        {
            return Task.Run(() =>
            {
                XElement application = XDocument.Parse(configuration).Root.Element("Application");
                bool restartRequired = !XNode.DeepEquals(XDocument.Parse(_Configuration).Root.Element("Application"), application);
                if (save)
                {
                    _Configuration = configuration;
                }
                return Tuple.Create(restartRequired, configuration);
            });
        }

        /// <summary>
        /// Null when the connection string parses and names a server, otherwise the error text.
        /// </summary>
        public Task<string> TestDBConnectionString(string connectionString)
        {
            return Task.Run(() => ConnectionStringError(connectionString));
        }

        public Task<ServerVersion> GetServerVersion()
        {
            return Task.Run(() => new ServerVersion(typeof(ServerConnection).Assembly.GetName().Version, "stand-in"));
        }

        public Task StartMobilityMonitoringCommunication()
        {
            return Task.Run(() => _CommunicationRunning = true);
        }

        public Task StopMobilityMonitoringCommunication()
        {
            return Task.Run(() => _CommunicationRunning = false);
        }

        public Task<IReadOnlyList<string>> GetAvailableInstitutions()
        {
            return Task.Run(() => (IReadOnlyList<string>)Institutions().Select(i => (string)i.Attribute("Name")).ToList());
        }

        /// <summary>
        /// An institution whose mobility-monitoring connection string is refused has no database to report from.
        /// </summary>
        public Task<IReadOnlyCollection<AvailableInterface>> GetAvailableInterfaces(int index)
        {
            return Task.Run(() => (IReadOnlyCollection<AvailableInterface>)ReportedInterfaces(Institutions()[index]).Select(i => new AvailableInterface((string)i.Attribute("Name"), Status(i))).ToList());
        }

        /// <summary>
        /// The online devices are the interfaces that are online, of one institution (refused as GetAvailableInterfaces refuses it)
        /// or, for index -1, of all institutions that have a database to report from.
        /// </summary>
        public Task<IReadOnlyCollection<string>> GetOnlineDevices(int index)
        {
            return Task.Run(() =>
            {
                List<XElement> institutions = Institutions();
                IEnumerable<XElement> interfaces = index == -1
                    ? institutions.Where(i => DatabaseError(i) == null).SelectMany(Interfaces)
                    : ReportedInterfaces(institutions[index]);
                return (IReadOnlyCollection<string>)interfaces.Where(i => Status(i) == AvailableInterface.InterfaceStatus.Online).Select(i => (string)i.Attribute("Name")).ToList();
            });
        }

        private List<XElement> Institutions()
        {
            XElement institutions = XDocument.Parse(_Configuration).Root.Element("Institutions");
            return institutions == null ? new List<XElement>() : institutions.Elements("Institution").ToList();
        }

        private static IEnumerable<XElement> Interfaces(XElement institution)
        {
            return institution.Descendants().Where(e => e.Name == "EthernetInterface" || e.Name == "ComPortInterface");
        }

        private static IEnumerable<XElement> ReportedInterfaces(XElement institution)
        {
            string error = DatabaseError(institution);
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }
            return Interfaces(institution);
        }

        private static string DatabaseError(XElement institution)
        {
            return ConnectionStringError((string)institution.Element("Database")?.Attribute("MobilityMonitoringDataConnection"));
        }

        /// <summary>
        /// While communication runs, an interface is online when its address and port, or its COM port, are valid.
        /// </summary>
        private AvailableInterface.InterfaceStatus Status(XElement itf)
        {
            if (!_CommunicationRunning)
            {
                return AvailableInterface.InterfaceStatus.Inactive;
            }
            bool valid = itf.Name == "ComPortInterface"
                ? ComPortName.IsMatch((string)itf.Attribute("ComPort") ?? "")
                : IPAddress.TryParse((string)itf.Attribute("IPAddress"), out _) && ushort.TryParse((string)itf.Attribute("Port"), out _);
            return valid ? AvailableInterface.InterfaceStatus.Online : AvailableInterface.InterfaceStatus.Error;
        }

        /// <summary>
        /// The parser's error text, or a refusal when no server is named (an empty string included); null otherwise.
        /// </summary>
        private static string ConnectionStringError(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            try
            {
                builder.ConnectionString = connectionString;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
            if (!ServerKeywords.Any(k => builder.TryGetValue(k, out object server) && !string.IsNullOrWhiteSpace(server as string)))
            {
                return "The connection string names no server (Data Source or Server).";
            }
            return null;
        }
    }
}
