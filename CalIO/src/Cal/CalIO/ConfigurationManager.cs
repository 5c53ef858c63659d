using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;

namespace Cal.CalIO
{
    /// <summary>
    /// The application's configuration: the loader file beside the program, the user's file it
    /// names (USERS), the serial ports, the gamut targets and the disc players the user keeps.
    /// </summary>
    public class ConfigurationManager
    {
        private readonly ObservableCollection<CalGamut> gamuts = new ObservableCollection<CalGamut>();
        private readonly List<DVDPlayer> players = new List<DVDPlayer>();

        public ConfigurationManager(string loaderPath)
        {
            LoaderFileInfo = new LoaderInfo(loaderPath);
            UsersFileInfo = new UsersInfo(LoaderFileInfo.UsersXmlPath);
            gamuts.Add(CalGamut.GetD65());
            string playersPath = LoaderFileInfo.DVDPlayersXmlPath;
            if (playersPath != null && File.Exists(playersPath))
            {
                players.AddRange((DVDPlayer[])CalXML_Writer.GetSerializedData(typeof(DVDPlayer[]), playersPath));
            }
        }

        public LoaderInfo LoaderFileInfo { get; private set; }

        public UsersInfo UsersFileInfo { get; private set; }

        public ObservableCollection<CalGamut> SupportedGamuts
        {
            get { return gamuts; }
        }

        public List<DVDPlayer> SupportedDVDPlayers
        {
            get { return players; }
        }

        /// <summary>
        /// The serial ports by name with their number; with auto, an "Auto" entry (0) comes first.
        /// </summary>
        public Dictionary<string, int> SerialPorts(bool withAuto)
        {
            Dictionary<string, int> ports = new Dictionary<string, int>();
            if (withAuto)
            {
                ports.Add("Auto", 0);
            }
            foreach (string name in SerialPort.GetPortNames().OrderBy(name => name))
            {
                Match number = Regex.Match(name, "[0-9]+$");
                if (number.Success && !ports.ContainsKey(name))
                {
                    ports.Add(name, int.Parse(number.Value));
                }
            }
            return ports;
        }

        /// <summary>
        /// The options' targets as saved in a targets file.
        /// </summary>
        public static FullColorspaceTargets_XML ExportTargets(IOptions options)
        {
            CalGamut gamut = options.GamutCoordinates;
            BaseOptions withRange = options as BaseOptions;
            return new FullColorspaceTargets_XML()
            {
                GamutName = gamut.GamutName,
                White_x = gamut.White.x,
                White_y = gamut.White.y,
                Red_x = gamut.Red.x,
                Red_y = gamut.Red.y,
                Green_x = gamut.Green.x,
                Green_y = gamut.Green.y,
                Blue_x = gamut.Blue.x,
                Blue_y = gamut.Blue.y,
                GammaFormula = gamut.GammaFormula,
                GammaExp = gamut.GammaExp,
                MinY = withRange == null ? 0 : withRange.MinY,
                MaxY = withRange == null ? 0 : withRange.MaxY
            };
        }

        public void AddColorGamut(CalGamut gamut)
        {
            gamuts.Add(gamut);
        }

        public void RemoveColorGamut(CalGamut gamut)
        {
            if (gamut.Editable)
            {
                gamuts.Remove(gamut);
            }
        }

        public void AddDVDPlayer(DVDPlayer player)
        {
            players.Add(player);
            SavePlayers();
        }

        public void RemoveDVDPlayer(DVDPlayer player)
        {
            players.Remove(player);
            SavePlayers();
        }

        /// <summary>
        /// The IR transceiver; none is attached to this application.
        /// </summary>
        public UIRT_Response GetUIRT()
        {
            return new UIRT_Response(null);
        }

        private void SavePlayers()
        {
            string playersPath = LoaderFileInfo.DVDPlayersXmlPath;
            if (playersPath != null)
            {
                CalXML_Writer.WriteXMLString(playersPath, players.ToArray(), false);
            }
        }
    }
}
