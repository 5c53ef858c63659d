using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using Cal.CalDB;

namespace Cal.CalIO
{
    /// <summary>
    /// The application's configuration: the loader file beside the program, the user's file it
    /// names (USERS), the serial ports, and the gamut targets (GAMUTS) and disc players
    /// (DVD_PLAYERS) the user keeps.
    /// </summary>
    public class ConfigurationManager
    {
        private readonly ObservableCollection<CalGamut> gamuts = new ObservableCollection<CalGamut>();
        private readonly List<DVDPlayer> players = new List<DVDPlayer>();
        private readonly List<CalLevelsFamily> levelFamilies = new List<CalLevelsFamily>();
        private IHardwareDriver hardwareDriver;

        public ConfigurationManager(string loaderPath)
        {
            LoaderFileInfo = new LoaderInfo(loaderPath);
            SupportedMeters = new Dictionary<int, MeterDeviceInfo>();
            SupportedSources = new Dictionary<int, SourceDeviceInfo>();
            SupportedDisplays = new Dictionary<int, DisplayDeviceInfo>();
            UsersFileInfo = new UsersInfo(LoaderFileInfo.UsersXmlPath);
            string gamutsPath = LoaderFileInfo.GamutsXmlPath;
            if (gamutsPath != null && File.Exists(gamutsPath))
            {
                foreach (FullColorspaceTargets_XML saved in (FullColorspaceTargets_XML[])CalXML_Writer.GetSerializedData(typeof(FullColorspaceTargets_XML[]), gamutsPath))
                {
                    gamuts.Add(new WorkstationAuxData() { TargetsData = saved }.Targets.Gamut);
                }
            }
            if (gamuts.Count == 0)
            {
                gamuts.Add(CalGamut.GetD65());
            }
            string playersPath = LoaderFileInfo.DVDPlayersXmlPath;
            if (playersPath != null && File.Exists(playersPath))
            {
                foreach (DVDPlayer player in (DVDPlayer[])CalXML_Writer.GetSerializedData(typeof(DVDPlayer[]), playersPath))
                {
                    KeepPlayer(player);
                }
            }
            string levelsPath = LoaderFileInfo.LevelsXmlPath;
            if (levelsPath != null && File.Exists(levelsPath))
            {
                levelFamilies.AddRange(((CalLevelsFamily_XML[])CalXML_Writer.GetSerializedData(typeof(CalLevelsFamily_XML[]), levelsPath)).Select(saved => saved.ToFamily()));
            }
        }

        public LoaderInfo LoaderFileInfo { get; private set; }

        /// <summary>
        /// The 3D LUT files the displays load: cube tables.
        /// </summary>
        public static readonly CubeFormat[] InputCubeFormats = { new CubeFormat("Cube LUT", "cube") };

        /// <summary>
        /// The kinds of meter, pattern source and display the hardware driver drives, by their
        /// number.
        /// </summary>
        public Dictionary<int, MeterDeviceInfo> SupportedMeters { get; private set; }

        public Dictionary<int, SourceDeviceInfo> SupportedSources { get; private set; }

        public Dictionary<int, DisplayDeviceInfo> SupportedDisplays { get; private set; }

        /// <summary>
        /// Lists the driver's devices as the supported ones, each as number 1 of its kind; a
        /// simulated meter takes the simulated meter's number. The driver is kept for its IR
        /// transceiver (GetUIRT).
        /// </summary>
        public void AddSupportedDevices(IHardwareDriver driver)
        {
            hardwareDriver = driver;
            IMeterDevice meter = driver == null ? null : driver.FindMeter();
            if (meter != null)
            {
                int id = meter.IsSimulated ? MeterDeviceInfo.SimulatedMeterID : 1;
                SupportedMeters[id] = new MeterDeviceInfo(meter.Name, id, "", meter.Name);
            }
            IPatternSourceDevice source = driver == null ? null : driver.FindSource();
            if (source != null)
            {
                SupportedSources[1] = new SourceDeviceInfo(source.Name, 1, "", source.Name);
                SupportedSources[1].Setup.Resync = source.Resync;
            }
            IDisplayDevice display = driver == null ? null : driver.FindDisplay();
            if (display != null)
            {
                SupportedDisplays[1] = new DisplayDeviceInfo(display.Name, 1, "", display.Name);
            }
        }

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
            BaseOptions withRange = options as BaseOptions;
            FullColorspaceTargets targets = new FullColorspaceTargets()
            {
                Gamut = options.GamutCoordinates,
                MinY = withRange == null ? 0 : withRange.MinY,
                MaxY = withRange == null ? 0 : withRange.MaxY
            };
            return new WorkstationAuxData() { Targets = targets }.TargetsData;
        }

        /// <summary>
        /// Sets the options to the targets of a targets file.
        /// </summary>
        public static void ImportTarget(FullColorspaceTargets_XML target, IOptions options)
        {
            FullColorspaceTargets targets = new WorkstationAuxData() { TargetsData = target }.Targets;
            BaseOptions withRange = options as BaseOptions;
            if (withRange != null)
            {
                withRange.SetFromTargets(targets);
            }
            else
            {
                options.GamutCoordinates = targets.Gamut;
            }
        }

        public void AddColorGamut(CalGamut gamut)
        {
            gamuts.Add(gamut);
            SaveGamuts();
        }

        public void RemoveColorGamut(CalGamut gamut)
        {
            if (gamut.Editable)
            {
                gamuts.Remove(gamut);
                SaveGamuts();
            }
        }

        /// <summary>
        /// The grey-level families the user made, kept in the file the loader names (LEVELS).
        /// </summary>
        public List<CalLevelsFamily> SupportedLevelOptions
        {
            get { return levelFamilies; }
        }

        public void AddLevelFamily(CalLevelsFamily family)
        {
            levelFamilies.Add(family);
            SaveLevelsToDisk();
        }

        public void RemoveLevelFamily(CalLevelsFamily family)
        {
            if (family.Edit)
            {
                levelFamilies.Remove(family);
                SaveLevelsToDisk();
            }
        }

        public void SaveLevelsToDisk()
        {
            string levelsPath = LoaderFileInfo.LevelsXmlPath;
            if (levelsPath != null)
            {
                CalXML_Writer.WriteXMLString(levelsPath, levelFamilies.Select(family => new CalLevelsFamily_XML(family)).ToArray(), false);
            }
        }

        public void AddDVDPlayer(DVDPlayer player)
        {
            KeepPlayer(player);
            SavePlayers();
        }

        /// <summary>
        /// Lists the player; a code learnt for one of its keys is written to the players file at
        /// once.
        /// </summary>
        private void KeepPlayer(DVDPlayer player)
        {
            players.Add(player);
            foreach (DVDCommand command in player.Commands)
            {
                command.PropertyChanged += delegate { SavePlayers(); };
            }
        }

        public void RemoveDVDPlayer(DVDPlayer player)
        {
            players.Remove(player);
            SavePlayers();
        }

        /// <summary>
        /// The IR transceiver the hardware driver finds; without a driver or transceiver, none.
        /// </summary>
        public UIRT_Response GetUIRT()
        {
            return new UIRT_Response(hardwareDriver == null ? null : hardwareDriver.FindUIRT());
        }

        /// <summary>
        /// Keeps the user's gamuts in the file the loader names (GAMUTS).
        /// </summary>
        private void SaveGamuts()
        {
            string gamutsPath = LoaderFileInfo.GamutsXmlPath;
            if (gamutsPath != null)
            {
                FullColorspaceTargets_XML[] saved = gamuts.Select(gamut => new WorkstationAuxData() { Targets = new FullColorspaceTargets() { Gamut = gamut } }.TargetsData).ToArray();
                CalXML_Writer.WriteXMLString(gamutsPath, saved, false);
            }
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
