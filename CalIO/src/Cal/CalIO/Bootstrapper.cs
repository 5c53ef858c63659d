using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Starts the I/O side of the application from its loader file: configuration, log, licence
    /// controller, and the hardware driver the loader names (DEVICES, an assembly path).
    /// </summary>
    public class Bootstrapper
    {
        private static Bootstrapper current;

        public Bootstrapper(string loaderPath, SynchronizationContext uiContext)
        {
            current = this;
            ConfigManager = new ConfigurationManager(loaderPath);
            Logger = new CalLogger();
            LicenseControler = new LicenseController();
            CalUISync.Instance.UIContext = uiContext;
        }

        public Bootstrapper(CalWinCOM.WinCOM_Bootstrapper platformLoader, SynchronizationContext uiContext)
            : this(platformLoader.LoaderPath, uiContext)
        {
        }

        /// <summary>
        /// Version of the I/O libraries.
        /// </summary>
        public string Version
        {
            get { return typeof(Bootstrapper).Assembly.GetName().Version.ToString(); }
        }

        public ConfigurationManager ConfigManager { get; private set; }

        public CalLogger Logger { get; private set; }

        public LicenseController LicenseControler { get; private set; }

        /// <summary>
        /// A folder of the user's file, for the last started I/O side.
        /// </summary>
        public static string GetSpecialPath(CalMAN_Directories directory)
        {
            UsersInfo users = current.ConfigManager.UsersFileInfo;
            switch (directory)
            {
                case CalMAN_Directories.TARGET_SETTINGS:
                    return users.TargetsDirPath;
                case CalMAN_Directories.CustomLUTs:
                    return users.LUTsDirPath;
                default:
                    return users.CDFX_DirPath;
            }
        }

        public ContextManager GetNewContextManager(IUserInteraction prompt)
        {
            IHardwareDriver driver = LoadDriver();
            ConfigManager.AddSupportedDevices(driver);
            return new ContextManager(driver, prompt);
        }

        /// <summary>
        /// The driver in the assembly the loader names; null when it names none.
        /// </summary>
        private IHardwareDriver LoadDriver()
        {
            string path;
            if (!ConfigManager.LoaderFileInfo.AllXmlNodes.TryGetValue("DEVICES", out path) || string.IsNullOrEmpty(path))
            {
                return null;
            }
            path = Path.Combine(Path.GetDirectoryName(ConfigManager.LoaderFileInfo.FilePath), path);
            Type driverType = Assembly.LoadFrom(path).GetTypes()
                .FirstOrDefault(type => typeof(IHardwareDriver).IsAssignableFrom(type) && !type.IsAbstract);
            if (driverType == null)
            {
                throw new InvalidOperationException("No hardware driver in " + path);
            }
            return (IHardwareDriver)Activator.CreateInstance(driverType);
        }
    }
}
