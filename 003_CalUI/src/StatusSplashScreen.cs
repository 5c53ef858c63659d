/*
 * Shows a branded splash window while the application starts, then builds the main window. The
 * constructor loads the language and brand XML files on the UI thread, merges app-specific strings
 * into the default ones and binds the splash text to the window's own properties. Once the window
 * has loaded, a BackgroundWorker runs InitApplication. It creates the bootstrapper and main view
 * model on the UI thread through the dispatcher, loads the resource XMLs and reconnects the
 * last-used hardware, updating Status as each stage begins. InitApplicationCompleted then creates
 * Window1, sets Success and closes the splash.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml.Schema;
using System.Reflection;
using CalMAN_Workflow;
using Cal.CalIO;
using static Cal.CalIO.PerformanceCounters;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for StatusSplashScreen.xaml
    /// </summary>
    public partial class StatusSplashScreen : Window, INotifyPropertyChanged
    {
        protected const int SplashScreenErrorSleep = 2000;  // Milliseconds

        /// <summary>
        /// Becomes true only after the main window has been created; callers can read it once the
        /// splash has closed to learn whether start-up finished.
        /// </summary>
        public bool Success = false;

        public Window1VM MainWindowVM { get; private set; }

        public Window1 mainWindow { get; private set; }

        #region Cataloging and setting brand specific properties

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
 
        public Version CurrentAppVer { get; protected set; } 

        public StatusSplashScreen()
        {
            InitializeComponent();

            this.CurrentAppVer = Assembly.GetExecutingAssembly().GetName().Version;
            
            Application theApp = Application.Current;
            ResourceDictionary Res = theApp.Resources;

            XmlDataProvider LanguageData;
            XmlDocument LanguageInfo;
            try
            {
                LanguageData = Res["LanguageInfo"] as XmlDataProvider;
                LanguageInfo = new XmlDocument();
                LanguageInfo.Load("Resources\\English.ccfx");
            }
            catch (Exception ex)
            {
                FileInfo fi = new FileInfo("Resources\\English.ccfx");
                // A load failure is rethrown with the file's absolute path, resolved against the
                // current directory, and with the original error as the inner exception.
                throw new Exception("Could not load \"" + fi.FullName + "\"", ex);

            }

            try
            {
                object appLanguageData = Res["AppLanguageInfo"];
            }
            catch (Exception ex)
            {
                FileInfo fi = new FileInfo("Resources\\AppEnglish.ccfx");
                throw new Exception("Could not load \"" + fi.FullName + "\"", ex);

            }

            XmlDocument AppLanguageInfo;
            try
            {
                AppLanguageInfo = new XmlDocument();
                AppLanguageInfo.Load("Resources\\AppEnglish.ccfx");
            }
            catch (Exception ex)
            {
                FileInfo fi = new FileInfo("Resources\\AppEnglish.ccfx");
                throw new Exception("Could not load \"" + fi.FullName + "\"", ex);

            }

            // SelectNodes on the document matches the root element only if that element is named
            // Strings, so each list holds at most one node; defNodes[0] is the default root.
            XmlNodeList defNodes = LanguageInfo.SelectNodes("Strings");
            XmlNodeList appNodes = AppLanguageInfo.SelectNodes("Strings");

            foreach (XmlNode appNode in appNodes)
            {
                foreach (XmlAttribute attr in appNode.Attributes)
                {
                    // Each app attribute overrides the default attribute of the same name, and app
                    // attributes with no default counterpart are dropped; for example, a default
                    // X="a" merged with an app X="b" ends as X="b".
                    if (defNodes[0].Attributes[attr.Name] != null)
                    defNodes[0].Attributes[attr.Name].Value = appNode.Attributes[attr.Name].Value;
                }
            }
            
            // The merged document becomes both the bound language data and the source for
            // Util.navLocalization, so both see the overridden strings; the localizer is taken
            // from Util only after that.
            LanguageData.Document = LanguageInfo;
            
            Util.navLocalization = LanguageInfo.CreateNavigator();

            Cal.CalIO.Localizer.LocalizerObj = Util.GetLocalizerObj();

            XmlDocument BrandInfo;
            try
            {
                BrandInfo = new XmlDocument();
                BrandInfo.Load("Config\\BrandInfo.ccfx");
            }
            catch (Exception ex)
            {
                FileInfo fi = new FileInfo("Config\\BrandInfo.ccfx");
                throw new Exception("Could not load \"" + fi.FullName + "\"", ex);

            }

            Util.navBrandInfo = BrandInfo.CreateNavigator();

            // The WPF UI provider is installed here; InitApplicationCompleted later hands it the
            // main window.
            CalMAN_Workflow.UI_Provider.Provider = new WPF_UI_Provider();

            // Bind text and image after BrandInfo is loaded and parsed
            this.DataContext = this;

            BackgroundImage.Source = new BitmapImage(new Uri(Util.GetBrandImage("SplashScreen"), UriKind.RelativeOrAbsolute));

            // Both brand settings are optional. An unparseable TextOnSplash leaves ShowText at its
            // default of Visible, and a missing or invalid colour makes ConvertFromString throw,
            // which the empty catch absorbs so TextColor stays white. For example, "false" hides
            // the text, while "no" leaves it visible.
            try
            {
                string att = (string)Util.navBrandInfo.Evaluate("string(//Config/@TextOnSplash)");

                bool showText;
                if (Boolean.TryParse(att, out showText))
                    ShowText = showText ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

                string colorValue = (string)Util.navBrandInfo.Evaluate("string(//Colors/@SplashScreenTextColor)");
                Color color = (Color)ColorConverter.ConvertFromString(colorValue);
                TextColor = new SolidColorBrush(color);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Status is assigned from the worker thread in InitApplication and ConnectLastHardware.
        /// Setting an equal string does nothing; a change raises PropertyChanged and then calls
        /// Util.DoAllDrawEvents with this window's dispatcher.
        /// </summary>
        private string _Status = "Loading...";
        public string Status
        {
            get { return _Status; }
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    this.NotifyPropertyChanged("Status");
                    Util.DoAllDrawEvents(this.Dispatcher);
                }
            }
        }

        private Visibility _ShowText;
        public Visibility ShowText
        {
            get
            {
                return _ShowText;
            }
            set
            {
                if (_ShowText != value)
                {
                    _ShowText = value;
                    this.NotifyPropertyChanged("ShowText");
                }
            }
        }

        private SolidColorBrush _TextColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                if (_TextColor != value)
                {
                    _TextColor = value;
                    this.NotifyPropertyChanged("TextColor");
                }
            }
        }


        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        } //NotifyPropertyChanged()
        
        #endregion

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // The worker is started from the Loaded handler on the UI thread, so its
            // RunWorkerCompleted handler runs back on the UI thread, where Window1 can be created.
            BackgroundWorker bgworker = new BackgroundWorker();
            bgworker.DoWork += new DoWorkEventHandler(this.InitApplication);
            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.InitApplicationCompleted);

            bgworker.RunWorkerAsync(new DispatcherSynchronizationContext());
        }

        /// <summary>
        /// Runs on the worker thread. An exception thrown here, including one from CreateLoader,
        /// LoadAppResourceXMLs or ConnectLastHardware, reaches InitApplicationCompleted as e.Error.
        /// </summary>
        private void InitApplication(object sender, DoWorkEventArgs e)
        {
            this.Status = Util.LOC("INIT_LOADER");
            Bootstrapper calLoader = null;
            // The bootstrapper is created on the UI thread because CreateLoader may show message
            // boxes or close this window. Invoke blocks until CreateLoader returns, so calLoader
            // is set before it is used below.
            this.Dispatcher.Invoke((Action)delegate
            {
                calLoader = this.CreateLoader();
            });

            try
            {
                this.LoadAppResourceXMLs(calLoader);
            }
            catch (Exception)
            {
                throw;
            }

            this.Status = Util.LOC("INIT_IOENGINE");
            // AppContextCreate and the other Start/Stop pairs come from PerformanceCounters and
            // time each start-up stage.
            AppContextCreate.Start();
            this.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
            {
                // Window1VM is built on the UI thread at Background priority; the worker waits for
                // it, so MainWindowVM is ready for the lines that follow.
                MainWindowVM = new Window1VM(calLoader);

            });
            AppContextCreate.Stop();

            Sounds.ReadOnePath = @"Sounds\Read.wav";
            Sounds.SeriesCompletePath = @"Sounds\Rewind.wav";

            Sounds.ReadIncreasePath = @"Sounds\High.wav";
            Sounds.ReadDecreasePath = @"Sounds\Low.wav";

            Util.contextmanager = MainWindowVM.TheContextManager;

            this.Status = Util.LOC("INIT_LOADSETTINGS");

            this.ConnectLastHardware();

            this.Status = Util.LOC("INIT_UI");
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Reads the combined resources XML named by the loader's configuration and takes the file
        /// paths held in the Value attributes of the Xml elements keyed ERRORS and DATA_NAMES. It
        /// loads the errors file into Util.navError and passes the data-names path to
        /// Util.LoadDataNameFile. The XPath string() function yields an empty string for an absent
        /// key.
        /// </summary>
        private void LoadAppResourceXMLs(Bootstrapper loader)
        {
            try
            {
                XPathNavigator nav;
                XPathDocument doc;

                string errorXml;
                string dataNameXml;
                string combinedResources = CalXML_Writer.GetXmlString(loader.ConfigManager.LoaderFileInfo.ResourcesXmlPath);
                StringReader sr = new StringReader(combinedResources);

                doc = new XPathDocument(sr);
                nav = doc.CreateNavigator();

                errorXml = (string)nav.Evaluate("string(//Xml[@Key='ERRORS']/@Value)");

                dataNameXml = (string)nav.Evaluate("string(//Xml[@Key='DATA_NAMES']/@Value)");

                sr.Close();



                string errorRes = CalXML_Writer.GetXmlString(errorXml);
                sr = new StringReader(errorRes);

                doc = new XPathDocument(sr);
                nav = doc.CreateNavigator();

                Util.navError = nav;

                string tempString = CalXML_Writer.GetXmlString(dataNameXml);
                Util.LoadDataNameFile(dataNameXml, loader);
            }
            catch (ArgumentException e)
            {
                // An ArgumentException is shown to the user and then rethrown, so start-up still
                // fails.
                UI_IUserInteraction.ShowUserMessage(e.Message, "", MessageBoxIcon.Information);
                throw;
            }
        }

        /// <summary>
        /// Builds the platform bootstrapper from Loader.ccfx in the current working directory and
        /// the current user name, then wraps it in a Bootstrapper tied to the application
        /// dispatcher. A DirectoryNotFoundException is reported to the user before being rethrown,
        /// and a null loader becomes an exception.
        /// </summary>
        private Bootstrapper CreateLoader()
        {
            Bootstrapper loader = null;
            string workingDir;
            string loaderPath = "";
            try
            {
                workingDir = Directory.GetCurrentDirectory();
                loaderPath = Path.Combine(workingDir, "Loader.ccfx");

                if (!File.Exists(loaderPath))
                {
                    this.Dispatcher.Invoke((Action)delegate
                    {
                        UI_IUserInteraction.ShowUserMessage(@"File not found: " + loaderPath, "Error", MessageBoxIcon.Error);
                        this.Close();
                    });
                }

                CalWinCOM.WinCOM_Bootstrapper platformLoader = new CalWinCOM.WinCOM_Bootstrapper(loaderPath, Environment.UserName);

                loader = new Cal.CalIO.Bootstrapper(platformLoader, new DispatcherSynchronizationContext(Application.Current.Dispatcher));

            }
            catch (DirectoryNotFoundException)
            {
                this.Dispatcher.Invoke((Action)delegate
                {
                    string message = Util.LOC("UI_ERROR_NO_LOADER_XML") + loaderPath;
                    UI_IUserInteraction.ShowUserMessage(message, Environment.UserName, MessageBoxIcon.Information);
                });
                throw;
            }
            if (loader != null)
            {
                return loader;
            }
            throw new System.Exception("CalLoader creation failed, object is null");

        }

        private void InitApplicationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (MainWindowVM == null)
            {
                throw new Exception("Failed to create MainWindowVM.");
            }
            // After a worker error the splash closes without creating the main window, and Success
            // stays false.
            if (e.Error != null)
            {
                this.Close();
                return;
            }
            // WindowNew times the creation of the main window, which is then handed to the WPF UI
            // provider installed in the constructor.
            WindowNew.Start();
            mainWindow = new Window1(MainWindowVM);
            WindowNew.Stop();

            (CalMAN_Workflow.UI_Provider.Provider as WPF_UI_Provider).SetMainUI(mainWindow);

            Success = true;
            this.Close();
        }

        /// <summary>
        /// Reconnects hardware in three timed stages, each announced through Status: meters, then
        /// the source, then the display. The simulated meter is always added first, so the context
        /// manager holds a meter response even if nothing else connects. Every later connection
        /// attempt needs ReconnectHardwareOnStartup to be set.
        /// </summary>
        private void ConnectLastHardware()
        {
            DllErrorHandler.BeginStartUp();
            this.Status = Util.LOC("INIT_CONNECTING_METERS");

            MeterConnect.Start();

            // add the simulated meter -- this needs to be the first meter created so we're sure to get one
            MeterInitObject IO = new MeterInitObject(MeterDeviceInfo.SimulatedMeterID, "12345678", MainWindowVM.ConfigManager.SupportedMeters[MeterDeviceInfo.SimulatedMeterID]);
            
            MeterHardwareResponse response = MainWindowVM.TheContextManager.AddMeter(IO);
            MainWindowVM.TheContextManager.MeterResponse = response;
            
            bool realMeterFound = false;
            bool gotGoodMeter = false;
            // Each restored meter is re-added in saved order. A connected one becomes the current
            // meter response, so the last connected meter wins. A meter reported as already added
            // is removed again.
            if ((MainWindowVM.CurrentAppSettings.RestoredMeters != null) && MainWindowVM.CurrentAppSettings.UI_Preferences.ReconnectHardwareOnStartup)
            {
                foreach (XML_MeterInit XM_Meter in MainWindowVM.CurrentAppSettings.RestoredMeters)
                {
                    MeterInitObject Initializer = XM_Meter.GetMeterInitObj();
                    response = MainWindowVM.TheContextManager.AddMeter(Initializer);
                    if (response != null)
                    {
                        if (response.IsSimulated == false)
                        {
                            realMeterFound = true;
                        }

                        if (response.Status == HardwareConnectionStatus.Connected)
                        {
                            gotGoodMeter = true;
                            MainWindowVM.TheContextManager.MeterResponse = response;
                        }
                        else if (response.Status == HardwareConnectionStatus.FailDueToAlreadyAdded)
                        {
                            MainWindowVM.TheContextManager.RemoveMeter(response);
                        }
                    }

                }
            }

            // A serial search runs unless some restored meter was real and some restored meter
            // connected, and these need not be the same meter. For example, restoring only a
            // connected simulated meter sets gotGoodMeter but not realMeterFound, so the search
            // still runs.
            if (!realMeterFound || !gotGoodMeter)
            {
                if (MainWindowVM.CurrentAppSettings.UI_Preferences.ReconnectHardwareOnStartup)
                {
                    MeterHardwareResponse[] responses = MainWindowVM.TheContextManager.GetMetersSerial(MainWindowVM.CurrentAppSettings.UI_Preferences.LastMeterSearchMask, 0);
                    if (responses.Length > 0)
                    {
                        // Responses are scanned from last to first, so the last connected one in
                        // the array becomes current; if none is connected, the current response is
                        // left as it was.
                        for (int i = responses.Length - 1; i >= 0; i--)
                        {
                            if (responses[i].Status == HardwareConnectionStatus.Connected)
                            {
                                MainWindowVM.TheContextManager.MeterResponse = responses[i];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // An empty search result ends start-up: the exception reaches
                        // InitApplicationCompleted as the worker's error, which closes the splash.
                        this.Status = "Could not connect to simulated meter";
                        throw new Exception("Could not connect to simulated meter");
                    }
                }
            }


            MeterConnect.Stop();

            this.Status = Util.LOC("INIT_CONNECTING_SOURCES");

            SourceConnect.Start();
            if ((MainWindowVM.CurrentAppSettings.RestoredSource != null) && MainWindowVM.CurrentAppSettings.UI_Preferences.ReconnectHardwareOnStartup)
            {
                SourceInitObject SourceIO = MainWindowVM.CurrentAppSettings.RestoredSource.GetSourceInitObject();

                SourceHardwareResponse SourceResponse = MainWindowVM.TheContextManager.AddSource(SourceIO);

                MainWindowVM.TheContextManager.SourceResponse = SourceResponse;
                // The source response becomes current whatever its status; one reported as already
                // added is then removed.
                if (SourceResponse.Status == HardwareConnectionStatus.FailDueToAlreadyAdded)
                {
                    MainWindowVM.TheContextManager.RemoveSource(SourceResponse);
                }
            }
            SourceConnect.Stop();

            this.Status = Util.LOC("INIT_CONNECTING_DISPLAY");
            DisplayConnect.Start();
            if ((MainWindowVM.CurrentAppSettings.RestoredDisplay != null) && MainWindowVM.CurrentAppSettings.UI_Preferences.ReconnectHardwareOnStartup)
            {
                DisplayInitObject DisplayIO = MainWindowVM.CurrentAppSettings.RestoredDisplay.GetDisplayInitObject();
                DisplayHardwareResponse displayResponse = MainWindowVM.TheContextManager.AddDisplay(DisplayIO);
                if (displayResponse != null)
                {
                    // Unlike the source response, the display response becomes current only when
                    // its status is Connected.
                    if (displayResponse.Status == HardwareConnectionStatus.Connected)
                    {
                        MainWindowVM.TheContextManager.DisplayResponse = displayResponse;
                    }

                    if (displayResponse.Status == HardwareConnectionStatus.FailDueToAlreadyAdded)
                    {
                        MainWindowVM.TheContextManager.RemoveDisplay(displayResponse);
                    }

                }
            }

            DllErrorHandler.EndStartUp();
        
            DisplayConnect.Stop();
        }


        private void CloseMe()
        {
            this.Dispatcher.Invoke((Action)delegate
            {
                this.Close();
            });
        }
    }
}
