/*
 * Holds the application-wide state of the workflow UI: an abstract AppContext that a concrete UI
 * layer subclasses to supply its dialogs, plus view-model base classes that save and restore
 * per-window settings. The AppContext constructor builds everything from the Bootstrapper in a
 * fixed order: context manager, settings, connections, licensing, help, the shared print and brand
 * XML documents, the hardware consumer and the database, and finally the first workflow, whose
 * selected history supplies CurrentIOContext, and the first report. Replacing CurrentWorkflow or
 * CurrentReport starts the new item's restore queue, raises the change through CalUISync and
 * disposes the old item on a thread-pool thread. CurrentRunType either follows the active element
 * through a binding or is pinned by SetRunType, which drops that binding. PropertiesControlVM
 * subclasses write and read named ChildWindowSavedProperty entries, so the key SaveData writes
 * must match the one RestoreData looks up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalBinding;
using Binding = CalBinding.Binding;
using Cal.CalIO;
using System.Threading;
using Cal.CalDB;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Subclasses supply every abstract version, Show and Edit member, while this class owns the
	/// shared state (workflow, report, settings, database, licensing, run type) and raises
	/// PropertyChanged when that state changes.
	/// </summary>
	public abstract class AppContext : SimpleDependencyObject
	{
        public abstract Version UIVersion { get; }
        public abstract Version IOVersion { get; }
        public abstract string DLLVersion { get; }

        //abstract prompts
        public abstract void ShowLoadReportTemplate();
        public abstract void ShowMeterProfiler();
        public abstract void ShowGamutTargetEditor();
        public abstract void ShowDiscIR_Editor();
        public abstract void ShowLevelsEditor();
        public abstract void ShowAboutWindow();
        public abstract void ShowPreferences();
		public abstract void ShowLogging();
		public abstract void ShowLicensing();

        public abstract void ShowFindMeter();
        public abstract void ShowFindMeter(int serialMask);
        public abstract void ShowFindMeterUSB();
        public abstract void ShowFindSource();
        public abstract void ShowFindSource(int sourceID, string sourceArg);
        public abstract void ShowFindSource(int sourceID, ConnectionMethod connectType, string sourceArg);
        public abstract void ShowFindDisplay();
        public abstract void ShowFindDisplay(int displayID, string displayArg);
        public abstract void ShowFindDisplay(int displayID, ConnectionMethod connectType, string displayArg);
        public abstract void ShowFindClient();
        public abstract void ShowStartCalibration();
        public abstract void ShowStartCalibration(string workflowPath);
        public abstract void ShowSaveCalibration();
        public abstract void ShowFindCalibration();
        public abstract void ShowPatternWindow();
        //new Display System
        public abstract void ImportTargets();
        public abstract void ExportTargets();
        public abstract void EditCalibration();

        public abstract void EditCurrentIdentity();
        public abstract void EditCurrentCalibrator();
        //Continued 
        public abstract void EditCurrentClient();    
        public abstract void EditCurrentLocation();
        //new Display System
        public abstract void EditCurrentDisplaySystem();
        public abstract void EditCurrentDisplay();
        //new Display System
        public abstract void NewDisplaySystem();
        public abstract void ShowDDC_Window();
        /// <summary>
        /// Called by the handler for the context manager's ActivateDisplayRequested event, with the
        /// display carried by the event. It is one of three abstract prompts this class calls
        /// itself; the other two are ShowLoadReportTemplate and ShowSaveCalibration.
        /// </summary>
        protected abstract void ShowLicenseDisplayClient(CalDisplay display);

		//application gui rules and permitions
        public CheckBoxProperty _DesignMode = new CheckBoxProperty(CheckBoxTypes.DESIGN_MODE);
        protected bool _IsKeyboardShortcutsEnabled = true;

        public CheckBoxProperty DesignMode { get { return _DesignMode; } }

        /// <summary>
        /// Created in the constructor; the save and load wrappers further down all delegate to this
        /// object.
        /// </summary>
        public WorkflowLoadSave WFLoadSave { get { return _WFLoadSave; } }

		/// <summary>
		/// Order matters here. _Bootstrapped must be set before the Loader and ConfigManager
		/// properties are read, CurrentAppSettings must exist before LoadCustomersDatabase reads
		/// its UI_Preferences, and CurrentWorkflow must exist before CurrentIOContext is taken from
		/// it.
		/// </summary>
		public AppContext(Bootstrapper loader, IUserInteraction userPropmpt)
		{
            // Set first so the static prompt is already in place when GetNewContextManager
            // receives it on the next steps.
            UI_IUserInteraction.Prompt = userPropmpt;
			
            // swBase times the whole constructor. swCon times only the construction of the two
            // LicensedWorkflowTracker objects. Both are registered in
            // PerformanceCounters.AllTimers under fixed names.
            Stopwatch swCon = new Stopwatch();
            Stopwatch swBase = new Stopwatch();

            PerformanceCounters.AllTimers.Add("AppContext Base Contructor", swBase);
            PerformanceCounters.AllTimers.Add("AppContext Partial Test", swCon);

            swBase.Start();

            // The loader is the only source of the context manager, configuration and license
            // controller, so no later step can run without it.
            if (loader == null)
            {
                throw new ArgumentNullException("Loader for AppContext cannot be null.");
            }

            _TheContextManager = loader.GetNewContextManager(UI_IUserInteraction.Prompt);
            // Display activation requests raised by the context manager are forwarded to the
            // subclass's ShowLicenseDisplayClient.
            _TheContextManager.ActivateDisplayRequested += _TheContextManager_ActivateDisplayRequested;
			// This field backs the Loader and ConfigManager properties, which the following lines
			// use, so it must be assigned before them.
			_Bootstrapped = loader;

			// The settings file path comes from the user's file info. The UI options source is
			// then copied from these settings into the static BaseOptions.UI_OptionsSource.
			CurrentAppSettings = AppSettings.GetSettings(Loader.ConfigManager.UsersFileInfo.SettingsFilePath, Loader.ConfigManager, TheContextManager);
            BaseOptions.UI_OptionsSource = CurrentAppSettings.UI_Preferences.UI_OptionsSource;
            // PopulateConnections throws when the connections XML cannot be deserialized, and that
            // aborts construction.
            Connections = PopulateConnections(Loader.ConfigManager);

            _WFLoadSave = new WorkflowLoadSave(this);
			
			//Setup licensing of features
			string DecResult = _Bootstrapped.LicenseControler.ReadCatFileXML(_Bootstrapped.ConfigManager.LoaderFileInfo.FeaturesXmlPath);
			_LicensedFeatures = new ApplicationLicensing(DecResult, _Bootstrapped.LicenseControler);

			//Take care of special features like designmode
			BindingOperations.SetBinding(DesignMode, CheckBoxProperty.IsBoxEnabledProperty, new Binding("LicensedFeatures.CurrentPermissions.Features.DesignMode", this));

            //Load Help Content
            LoadHelpContent();
            RoboHelp = new Cal_Help(_Bootstrapped.ConfigManager.LoaderFileInfo);

            // PrintInfo and BrandInfo are loaded under the same lock their static getters use, so
            // a getter on another thread cannot start a second load at the same time. Every
            // AppContext construction reloads both files unconditionally.
            lock(xmlLoadLock)
            {
                LoadXMLDocs();
            }

			//set ICalibrator
			_GlobalHardware = new AppContextAsHardwareConsumer(this);

			//load customer database
			LoadCustomersDatabase();


			//Internalize and finalize
			CurrentWorkflow = new Workflow(this);
            CurrentWorkflow.TitleProp.Title = Localizer.LOC("UNTITLED");
			// The as cast gives null when the selected history's calContext is not a CalContext.
			CurrentIOContext = CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext as CalContext;

            //Setup the Report
            CurrentReport = new ReportWorkflow(this);

            //Setuup the Print Canvas
            CanvasWidth = Convert.ToInt32(Localizer.GetBrandKey("CanvasWidth"));
            CanvasHeight = Convert.ToInt32(Localizer.GetBrandKey("CanvasHeight"));
            swCon.Start();
            // Built from the user's workflow and report directories. This pair is the only step
            // timed by swCon.
            AvailableWorkflows = new LicensedWorkflowTracker(ConfigManager.UsersFileInfo.WorkflowDirPath, this, TrackerType.Workflow);
            AvailableReports = new LicensedWorkflowTracker(ConfigManager.UsersFileInfo.ReportsDirPath, this, TrackerType.Report);
            swCon.Stop();

            // Run type changes announced by the IOManager singleton override the binding to the
            // active element; see Instance_RunTypeChanged.
            IOManager.Instance.RunTypeChanged += new RunTypeChangedEventHandler(Instance_RunTypeChanged);

            GamutBounds.Init();

            swBase.Stop();

        }


        private void _TheContextManager_ActivateDisplayRequested(object sender, DisplayActivationRequestEventArgs e)
        {
            ShowLicenseDisplayClient(e.Display);
        }

        #region IO

        //Used to immediately update the threaded run type if
        //the user makes a run type selection from the ribbon.
        private void Instance_RunTypeChanged(object sener, RunTypeChangedEventArg e)
        {
            BindingOperations.ClearBinding(this, AppContext.CurrentRunTypeProperty);
            SetRunType(e.NewRunType);
        }

        #endregion

        #region properties

        /// <summary>
        /// Takes the HELP entry from the loader file's XML node map, reads it as a string and
        /// deserializes it into AppHelpContent. On failure it rethrows with the node value and at
        /// most the first 75 characters of the XML, keeping the original exception as the inner
        /// one. For example, a 2,000-character document is cut to 75 characters in the message.
        /// </summary>
        private void LoadHelpContent()
        {
            string helpXml = ((CalXMLFile)_Bootstrapped.ConfigManager.LoaderFileInfo).AllXmlNodes["HELP"];

            // Load the help data.
            string helpString = CalXML_Writer.GetXmlString(helpXml);
            XmlSerializer serializer = new XmlSerializer(typeof(AppHelpContent));
            using (System.IO.TextReader reader = new System.IO.StringReader(helpString))
            {
                try
                {
                    AppHelp = (AppHelpContent)serializer.Deserialize(reader);
                }
                catch (Exception ex)
                {
                    //Chop off some of the xml so we don't print the whole thing
                    if (helpString != null && helpString.Length > 75)
                        helpString = helpString.Substring(0, 75);
                    throw new Exception(helpXml + "\n" + helpString, ex);
                }
            }
        }

	    /// <summary>
	    /// The DB_DEFINITIONS node value goes to DB_Localizer together with the user's UI
	    /// preferences. The database is then opened from the loader's connection string using that
	    /// localizer.
	    /// </summary>
	    private void LoadCustomersDatabase()
        {
            string specifiedDatabase = ((CalXMLFile)ConfigManager.LoaderFileInfo).AllXmlNodes["DB_DEFINITIONS"];
            DB_Localizer localizer = new DB_Localizer(specifiedDatabase, ConfigManager, CurrentAppSettings.UI_Preferences);
            CalDB = CalDB_SourceFactory.GetDB_Source_FromFile(Loader.ConfigManager.LoaderFileInfo.DB_ConnString, localizer);
            ActiveCalibrationSession = CalDB.GetDefaultTempCalibration();
        }

        public Bootstrapper Loader { get { return _Bootstrapped; } }
        public ContextManager TheContextManager { get { return _TheContextManager; } }
        public ConfigurationManager ConfigManager { get { return _Bootstrapped.ConfigManager; } }
		public Workflow CurrentWorkflow 
		{
			get
			{
				return _CurrentWorkflow;
			}
			set
			{
				// A null value and the instance already held are both ignored. Otherwise the new
				// workflow is stored first, so that the notification and the actions below see it.
				if (value != null && _CurrentWorkflow != value)
				{
					Workflow oldWorkflow = _CurrentWorkflow;
					_CurrentWorkflow = value;

                    _CurrentWorkflow.RestoreQueue.StartQueue();
                    // Cleared on every workflow swap, and again on every report swap.
                    WorkflowCopyItem = null;
                    CalUISync.Instance.DoSendSync_(delegate { OnPropertyChanged("CurrentWorkflow"); });

                    if (oldWorkflow != null)
                    {
                        // Disposal of the previous workflow is queued to the thread pool, so it
                        // may still be running after the setter returns.
                        ThreadPool.QueueUserWorkItem(delegate { oldWorkflow.Dispose(); });
                    }

                    if (_CurrentWorkflow != null)
                    {

                        // PreLogicAction, LogicActionString and PostLogicAction run in that order.
                        // Each runs against the new workflow's selected history context, cast to
                        // CalContext, which is null if the cast fails.
                        AppActions.PerformAction(_CurrentWorkflow.PreActionProp.PreLogicAction, this, _CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext as CalContext);
                        AppActions.PerformAction(_CurrentWorkflow.PreActionProp.LogicActionString, this, _CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext as CalContext);
                        AppActions.PerformAction(_CurrentWorkflow.PreActionProp.PostLogicAction, this, _CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext as CalContext);
                    }
				}
			}
		}

        /// <summary>
        /// Uses the same swap pattern as CurrentWorkflow but runs no logic actions.
        /// BuildPrintableReport runs inside the synchronized delegate before the change
        /// notification, so listeners see the new report only after it has been prepared.
        /// </summary>
        public ReportWorkflow CurrentReport
        {
            get
            {
                return _CurrentReport;
            }
            set
            {
                if (value != null && _CurrentReport != value)
                {
                    ReportWorkflow oldReport = _CurrentReport;
                    _CurrentReport = value;

                    _CurrentReport.RestoreQueue.StartQueue();
                    WorkflowCopyItem = null;
                    CalUISync.Instance.DoSendSync_(delegate { BuildPrintableReport(); OnPropertyChanged("CurrentReport"); });

                    if (oldReport != null)
                    {
                        ThreadPool.QueueUserWorkItem(delegate { oldReport.Dispose(); });
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, empty by default; called from the CurrentReport setter.
        /// </summary>
        protected virtual void BuildPrintableReport()
        {
        }

        /// <summary>
        /// Switching into Report mode calls CheckPromptReport, which may open the
        /// load-report-template prompt. Leaving Report mode or setting the same mode does nothing
        /// extra.
        /// </summary>
        public WindowDisplayModes CurrentWindowMode
        {
            get
            {
                return _CurrentWindowMode;
            }
            set
            {
                if (_CurrentWindowMode != value)
                {
                    _CurrentWindowMode = value;
                    OnPropertyChanged("CurrentWindowMode");
                    if (value == WindowDisplayModes.Report)
                        CheckPromptReport();
                }
            }
        }

        /// <summary>
        /// First set from the database's default temporary calibration. SaveActiveCal fills it with
        /// pre and post data and stores it.
        /// </summary>
        public TemporaryCalibration ActiveCalibrationSession
        {
            get
            {
                return _ActiveCalibrationSession;
            }
            set
            {
                if (value != _ActiveCalibrationSession)
                {
                    _ActiveCalibrationSession = value;
                    OnPropertyChanged("ActiveCalibrationSession");
                }
            }
        }

        /// <summary>
        /// Only set in the constructor from AppSettings.GetSettings; the protected setter lets
        /// subclasses replace it.
        /// </summary>
        public AppSettings CurrentAppSettings
        {
            get
            {
                return _CurrentAppSettings;
            }
            protected set
            {
                if (_CurrentAppSettings != value)
                {
                    _CurrentAppSettings = value;
                    OnPropertyChanged("CurrentAppSettings");
                }
            }
        }

        public virtual CalContext CurrentIOContext
        {
            get
            {
                return _CurrentIOContext;
            }
            set
            {
                if (_CurrentIOContext != value)
                {
                    _CurrentIOContext = value;
                    OnPropertyChanged("CurrentIOContext");
                }
            }
        }

        /// <summary>
        /// Stored in CurrentRunTypeProperty, so the value either comes from the binding to
        /// ActiveElement.RunTypeProp.CurrentRunType or is set directly. The private setter is
        /// reached only through SetRunType.
        /// </summary>
        public RunType CurrentRunType
        {
            get
            {
                return (RunType)GetValue(AppContext.CurrentRunTypeProperty);
            }
            private set
            {
                SetValue(AppContext.CurrentRunTypeProperty, value);
            }
        }

        /// <summary>
        /// Clearing the binding first pins the value. It stays pinned until ActiveElement changes
        /// and SetRunTypeFromActiveElement binds it again.
        /// </summary>
        public void SetRunType(RunType type)
        {
            ClearBinding(AppContext.CurrentRunTypeProperty);
            CurrentRunType = type;
        }

        /// <summary>
        /// Maps PlayRun and AdvRun to MeterPattern and passes every other run type through
        /// unchanged. For example, AdvRun returns MeterPattern, and MeterPattern also returns
        /// MeterPattern.
        /// </summary>
        public RunType DataTypeOnlyRunType
        {
            get
            {
                RunType temp = this.CurrentRunType;
                if ((temp == RunType.PlayRun) || (temp == RunType.AdvRun))
                    return RunType.MeterPattern;

                return temp;
            }
        }

		//Licensing
		public ApplicationLicensing LicensedFeatures
		{
			get
			{
				return _LicensedFeatures;
			}
		}

		public IHardwareConsumer GlobalHardware
		{
			get { return _GlobalHardware; }
		}

        /// <summary>
        /// Also copies the value into the static DllErrorHandler.ShowDllWarnings, so the flag
        /// applies process-wide and not only to this context.
        /// </summary>
        public bool ShowDLLWarnings
        {
            get
            {
                return _ShowDLLWarnings;
            }
            set
            {
                if(_ShowDLLWarnings != value)
                {
                    _ShowDLLWarnings = value;
                    DllErrorHandler.ShowDllWarnings = value;
                    OnPropertyChanged("ShowDLLWarnings");
                }
            }
        }

        /// <summary>
        /// Reads the calling thread's culture, so the result can differ between the UI thread and
        /// pool threads.
        /// </summary>
        public static System.Globalization.CultureInfo CurrentCulture
        {
            get { return System.Threading.Thread.CurrentThread.CurrentCulture; }
        }

        /// <summary>
        /// The previous element is deactivated before the new one is activated. The run-type
        /// binding is then re-created against the new element. Setting null only deactivates the
        /// old element, but the binding is still re-created.
        /// </summary>
        public IActivate ActiveElement
        {
            get
            {
                return _ActiveElement;
            }
            set
            {
                if (_ActiveElement != value)
                {
                    if (_ActiveElement != null)
                        _ActiveElement.Deactivate();

                    _ActiveElement = value;
                    if (_ActiveElement != null)
                        _ActiveElement.Activate();

                    OnPropertyChanged("ActiveElement");
                    SetRunTypeFromActiveElement();
                }
            }
        }

        /// <summary>
        /// Cleared whenever CurrentWorkflow or CurrentReport is replaced.
        /// </summary>
        public WorkflowComponent WorkflowCopyItem
        {
            get
            {
                return _WorfkflowCopyItem;
            }
            set
            {
                if(_WorfkflowCopyItem != value)
                {
                    _WorfkflowCopyItem = value;
                    OnPropertyChanged("WorkflowCopyItem");
                }
            }
        }

        /// <summary>
        /// May prompt user if current workflow needs saving.
        /// </summary>
        public DialogResult PromptSaveWorkflow()
        {
            return WFLoadSave.PromptSaveWorkflow();
        }

        /// <summary>
        /// Does nothing when the save prompt returns Cancel. Otherwise the new workflow goes
        /// through the CurrentWorkflow setter (old one disposed, logic actions run) before
        /// DesignMode and the title are set. It becomes the active element last, so the run type
        /// binds to it.
        /// </summary>
        public void StartNewWorkFlow()
        {
            if (this.PromptSaveWorkflow() != DialogResult.Cancel)
            {
                this.CurrentWorkflow = new Workflow(this);
                if (this.LicensedFeatures.CurrentPermissions.Features.DesignMode)
                    CurrentWorkflow.DesignMode.IsRequested = true;
                CurrentWorkflow.TitleProp.Title = Cal.CalIO.Localizer.LOC("UNTITLED");
                this.ActiveElement = CurrentWorkflow;
            }
        }

        /// <summary>
        /// The cursor is set to Arrow afterwards, not back to what it was before; SaveActiveCal
        /// restores the previous cursor instead.
        /// </summary>
        public void SaveWorkflow(bool encrypted)
        {
            UI_Provider.SetApplicationCursor(Cursors.WaitCursor);
            WFLoadSave.SaveWorkflow(encrypted);
            UI_Provider.SetApplicationCursor(Cursors.Arrow);
        }

        public void SaveAsWorkflowWithData()
        {
            UI_Provider.SetApplicationCursor(Cursors.WaitCursor);
            WFLoadSave.SaveAsWorkflowWithData();
            UI_Provider.SetApplicationCursor(Cursors.Arrow);
        }

        public void LoadReport()
        {
            WFLoadSave.LoadReport();
        }

        /// <summary>
        /// Returns whatever WorkflowLoadSave reports for the load, with a wait cursor shown while
        /// it runs.
        /// </summary>
        public bool LoadReportFromFile(string fullPath, WorkflowSaveRestoreTypes restoreType)
        {
            UI_Provider.SetApplicationCursor(Cursors.WaitCursor);
            bool retVal = WFLoadSave.LoadReportFromFile(fullPath, restoreType);
            UI_Provider.SetApplicationCursor(Cursors.Arrow);
            return retVal;
        }

        public void SaveReport(bool encrypted)
        {
            WFLoadSave.SaveReport(encrypted);
        }

        /// <summary>
        /// Attempts to load the workflow and returns if the loading was successful
        /// </summary>
        /// <param name="fullPath">Full Path of the Workflow to load</param>
        /// <returns>true if the workflow was loaded successfully</returns>
        public bool LoadWorkFlowFromFile(string fullPath, WorkflowSaveRestoreTypes restoreType)
        {
            UI_Provider.SetApplicationCursor(Cursors.WaitCursor);
            bool retVal = WFLoadSave.LoadWorkFlowFromFile(fullPath, restoreType);
            UI_Provider.SetApplicationCursor(Cursors.Arrow);

            return retVal;
        }

        /// <summary>
        /// A true result means the caller may go on. Clean data, Yes (after ShowSaveCalibration)
        /// and No all return true, and so does any other dialog result. Only Cancel returns false.
        /// </summary>
        public bool PromptSaveWorkflowWithData()
        {
            if (!CurrentWorkflow.IsDataDirty)
                return true;

            DialogResult res = Cal.CalIO.UI_IUserInteraction.GetUserResponse(Localizer.LOC("CLOSING_SAVE_DATA"), Localizer.LOC("CLOSING_SAVE_HEADER"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (res)
            {
                case DialogResult.Yes:
                    this.ShowSaveCalibration();
                    return true;

                case DialogResult.No:
                    return true;

                case DialogResult.Cancel:
                    return false;
            }

            return true;
        }

        public void PromptLoadWorkflow(bool withData)
        {
            WFLoadSave.PromptLoadWorkflow(withData);
        }

        /// <summary>
        /// Imports report data, then takes pre data from AvailableReportSources[0] and post data
        /// from AvailableReportSources[1], so the reports manager must expose at least two sources
        /// in that order. The session is saved to the default database location, and the file path
        /// that produces is registered with CalDB.
        /// </summary>
        public bool SaveActiveCal()
        {
            // The cursor in effect before the call is remembered and put back at the end, unlike
            // the other save wrappers.
            Cursor previousCursor = UI_Provider.GetApplicationCursor();
            UI_Provider.SetApplicationCursor(Cursors.WaitCursor);

            CurrentWorkflow.ReportsManager.ImportData();

            ActiveCalibrationSession.SetPreDataAsXML(CurrentWorkflow.ReportsManager.AvailableReportSources[0].ReportData);
            ActiveCalibrationSession.SetPostDataAsXML(CurrentWorkflow.ReportsManager.AvailableReportSources[1].ReportData);

            string filepath;
            WFLoadSave.SaveToDefaultDBLocation(ActiveCalibrationSession, out filepath);
            CalDB.AddCalibration(ActiveCalibrationSession, filepath);

            UI_Provider.SetApplicationCursor(previousCursor);

            return true;
        }

        #endregion

        /// <summary>
        /// Set once in the constructor from the brand keys CanvasWidth and CanvasHeight.
        /// </summary>
        public int CanvasWidth { get; private set; }

        public int CanvasHeight { get; private set; }

	    /// <summary>
        ///  Checks to see if the current report has anything associated with it. If not it prompts user to load one.
        /// </summary>
        void CheckPromptReport()
        {
            // A report counts as empty when it has exactly one history page with neither child
            // windows nor children waiting to be restored, and only then is the template prompt
            // shown. A report with two pages, or one page with a pending restore, is left alone.
            if (CurrentReport != null)
            {
                if (CurrentReport.ReportPages.History.Count == 1 && CurrentReport.ReportPages.History[0].ChildWindows.Count == 0
                    && CurrentReport.ReportPages.History[0].ChildsToRestore.Count == 0)
                    ShowLoadReportTemplate();
            }
        }

        /// <summary>
        /// Double-checked lazy load: the unlocked null test skips the lock once loaded, and the
        /// second test inside the lock stops two threads from both loading. Either getter loads
        /// both documents.
        /// </summary>
        public static XmlDocument PrintInfo
        {
            get
            {
                if (_PrintInfo == null)
                {
                    lock(xmlLoadLock)
                    {
                        if (_PrintInfo == null)
                        {
                            LoadXMLDocs();
                        }
                    }
                }
                return _PrintInfo;
            }
        }

        public static XmlDocument BrandInfo
        {
            get
            {
                if (_BrandInfo == null)
                {
                    lock(xmlLoadLock)
                    {
                        if(_BrandInfo == null)
                        {
                            LoadXMLDocs();
                        }
                    }
                }
                return _BrandInfo;
            }
        }

        #region Private Methods

        /// <summary>
        /// Reads PrintInfo.ccfx and BrandInfo.ccfx from the Config folder under the application
        /// base directory, with XmlResolver set to null so external references in the files are not
        /// resolved. Because _PrintInfo is assigned before the brand file is read, a failure on the
        /// brand file leaves PrintInfo loaded and BrandInfo null, so the next BrandInfo call
        /// reloads both.
        /// </summary>
        private static void LoadXMLDocs()
        {
            //Load the print information about fonts, etc.
            string printFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\PrintInfo.ccfx");
            string brandFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config\\BrandInfo.ccfx");
            XmlDocument PrintXml = new XmlDocument();
            PrintXml.XmlResolver = null;
            using (FileStream stream = new FileStream(printFilePath, FileMode.Open, FileAccess.Read))
                PrintXml.Load(stream);
            _PrintInfo = PrintXml;

            PrintXml = new XmlDocument();
            PrintXml.XmlResolver = null;
            using (FileStream stream = new FileStream(brandFilePath, FileMode.Open, FileAccess.Read))
                PrintXml.Load(stream);

            _BrandInfo = PrintXml;
        }
    
        /// <summary>
        /// The CONNECTIONS node value is combined with the entry assembly's directory by
        /// Path.Combine: a relative name is joined to that directory, while an absolute path
        /// replaces it. A deserialization failure is rethrown with the path and at most the first
        /// 75 characters of the XML.
        /// </summary>
        private static Dictionary<string, Connection> PopulateConnections(ConfigurationManager configManager)
        {
            Dictionary<string, Connection> connections = new Dictionary<string, Connection>();

            string connectionDataFilename = ((CalXMLFile)configManager.LoaderFileInfo).AllXmlNodes[LoaderFiles.CONNECTIONS.ToString()];
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ConnectionRoot));
            string assemblyLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            connectionDataFilename = Path.Combine(assemblyLocation, connectionDataFilename);

            string xmlString = CalXML_Writer.GetXmlString(connectionDataFilename);
            TextReader textReader = new StringReader(xmlString);
            ConnectionRoot connectionRoot;
            try
            {
                connectionRoot = (ConnectionRoot)xmlSerializer.Deserialize(textReader);
            }
            catch (Exception ex)
            {
                //Chop off some of the xml so we don't print the whole thing
                if (xmlString != null && xmlString.Length > 75)
                    xmlString = xmlString.Substring(0, 75);
                throw new Exception(connectionDataFilename + "\n" + xmlString, ex);
            }

            // Returns the dictionary the deserializer built for ConnectionRoot.Connections.
            connections = connectionRoot.Connections;

            return connections;
        }

        #endregion

        #region IActivate

        /// <summary>
        /// The path starts at ActiveElement on this object, so the binding follows whichever
        /// element is active. It is called on every ActiveElement change and undoes any value
        /// pinned by SetRunType.
        /// </summary>
        private void SetRunTypeFromActiveElement()
        {
            Binding runTypeBinding = new Binding("ActiveElement.RunTypeProp.CurrentRunType");
            runTypeBinding.Source = this;
            BindingOperations.SetBinding(this, AppContext.CurrentRunTypeProperty, runTypeBinding);
        }
        #endregion

        #region Child Window Request

        public void MakeChildWindowRequest(ChildWindow sender, ChildWindowRequestType requestType)
        {
            // The event is copied to a local before the null test, so a handler removed on another
            // thread between the test and the call cannot cause a NullReferenceException.
            ChildWindowRequestEventHandler handler = this.ChildWindowRequest;
            if (handler != null)
                handler(sender, new ChildWindowRequestEventArgs(requestType));
        }

        #endregion

        #region Report Request

        public void MakeReportRequest(ReportRequestType requestType)
        {
            // Same pattern as MakeChildWindowRequest, but the event sender is always null, so
            // handlers cannot rely on it.
            ReportRequestEventHandler handler = this.ReportRequest;
            if (handler != null)
                handler(null, new ReportRequestEventArgs(requestType));
        }

        #endregion

        public event ChildWindowRequestEventHandler ChildWindowRequest;

        public event ReportRequestEventHandler ReportRequest;

        private ReportWorkflow _CurrentReport;
        protected WindowDisplayModes _CurrentWindowMode;
        private TemporaryCalibration _ActiveCalibrationSession;
        protected WorkflowLoadSave _WFLoadSave;

        public Dictionary<string, Connection> Connections { get; private set; }
        public LicensedWorkflowTracker AvailableWorkflows { get; private set; }
        public LicensedWorkflowTracker AvailableReports { get; private set; }
        public AppHelpContent AppHelp { get; private set; }
        public static Cal_Help RoboHelp { get; private set; }

        /// <summary>
        /// The Database to utilize for loading and saving calibrations.
        /// </summary>
        public ICalDB_Source CalDB { get; private set; }
        /// <summary>
        /// Loaded and Current Bootstrap in application.
        /// </summary>
        protected Bootstrapper _Bootstrapped;
        /// <summary>
        /// Loaded and Current ContextMananger in application.
        /// </summary>
        protected ContextManager _TheContextManager;
        /// <summary>
        /// Loaded and Current IOContext in the application
        /// </summary>
        protected CalContext _CurrentIOContext;
        /// <summary>
        /// Loaded and Current <see cref="AppSettings"/> in the application.
        /// </summary>
        protected AppSettings _CurrentAppSettings;
        /// <summary>
        /// The cotrol over features that are allowed or not in the application.
        /// </summary>
        protected ApplicationLicensing _LicensedFeatures;
        protected bool _ShowDLLWarnings;

        public string loadingWorkflowPath;
        protected Workflow _CurrentWorkflow;

        protected DataHistory _TheDataHistory;
        protected RunType _CurrentRunType;

        /// <summary>
        /// Used to give any logic the ability to communicate with hardware.
        /// </summary>
        private AppContextAsHardwareConsumer _GlobalHardware;

        protected IActivate _ActiveElement;

        private WorkflowComponent _WorfkflowCopyItem;

        private static XmlDocument _PrintInfo;
        private static XmlDocument _BrandInfo;


        // CurrentRunType dependency property.
        public static SimpleDependencyProperty CurrentRunTypeProperty = SimpleDependencyProperty.Register(
            "CurrentRunType",
            typeof(RunType),
            typeof(AppContext),
            null, // PropertyChangedCallback
            null, // CoerceValueCallback
            null);

        /// <summary>
        /// Static, so one lock guards the static document fields across every AppContext instance
        /// and both static getters.
        /// </summary>
        private static object xmlLoadLock = new object();
    }

    /// <summary>
    /// Base for settings view-models that persist into ChildWindowSaved.Properties. DisplayOrder
    /// stays at Int32.MaxValue until a subclass sets it; AbsoluteRelProperty sets 4.
    /// </summary>
    public abstract class PropertiesControlVM : SimpleDependencyObject
    {
        const string DISPLAY_ORDER = "DisplayOrder";

        private int _DisplayOrder = Int32.MaxValue;

        protected PropertiesControlVM()
        {
        }

        //used to backup data to a ceratin point
        public abstract void RestoreData(ChildWindowSaved restoreData);

        //used to backup data to a ceratin point
        public abstract void SaveData(ChildWindowSaved saveData);

        /// <summary>
        /// A null list means nothing is saved. Otherwise the list is wrapped in a ChildWindowSaved
        /// and handed to the subclass's SaveData.
        /// </summary>
        public void SaveData(List<ChildWindowSavedProperty> PropertyList)
        {
            if (PropertyList == null)
                return;

            ChildWindowSaved saveInfo = null;
            saveInfo = new ChildWindowSaved();
            saveInfo.Properties = PropertyList;
            SaveData(saveInfo);
        }

        /// <summary>
        /// Unlike SaveData, a null list still reaches the subclass as a null ChildWindowSaved, so
        /// overrides must accept null.
        /// </summary>
        public void RestoreData(List<ChildWindowSavedProperty> PropertyList)
        {
            ChildWindowSaved restoreData = null;

            if (PropertyList != null)
            {
                restoreData = new ChildWindowSaved();
                restoreData.Properties = PropertyList;
            }

            this.RestoreData(restoreData);
        }

        public int DisplayOrder
        {
            get
            {
                return _DisplayOrder;
            }
            set
            {
                if (_DisplayOrder != value)
                {
                    _DisplayOrder = value;
                    OnPropertyChanged(DISPLAY_ORDER);
                }
            }
        }
    }
    /// <summary>
    /// Offers Relative and Absolute, with Relative first and selected by default. The constructor
    /// sets the field directly, so no change notification is raised for that default.
    /// </summary>
    public class AbsoluteRelProperty : PropertiesControlVM
    {
        const string CHARTREFERENCE_KEY = "ChartReference";

        public Reference[] AvailableRefTypes { get; private set; }

        private Reference _SelectedRefType;


        public AbsoluteRelProperty(ChildWindowSaved restoreData)
        {
            this.DisplayOrder = 4;
            //Setup Combo Box
            this.AvailableRefTypes = new Reference[] { Reference.Relative, Reference.Absolute };

            this._SelectedRefType = this.AvailableRefTypes[0];

            if (restoreData != null)
                RestoreData(restoreData);
        }

        /// <summary>
        /// A missing ChartReference entry keeps the current selection. Text that parses to an
        /// unavailable value, or fails to parse, falls back to the first available type. For
        /// example, Absolute selects Absolute; Foo makes Enum.Parse throw and selects Relative; 5
        /// parses to a value outside the array and also selects Relative.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
                return;

            ChildWindowSavedProperty xmlNode = restoreData.Properties.FindNode(CHARTREFERENCE_KEY);
            if (xmlNode != null)
            {
                try
                {
                    Reference desiredReference = (Reference)Enum.Parse(typeof(Reference), xmlNode.Value);
                    if(this.AvailableRefTypes.Contains(desiredReference))
                        this.SelectedRefType = desiredReference;
                    else if (this.AvailableRefTypes.Length > 0)
                        this.SelectedRefType = this.AvailableRefTypes[0];
                }
                catch
                {
                    if (this.AvailableRefTypes.Length > 0)
                        this.SelectedRefType = this.AvailableRefTypes[0];
                }
            }
        }

        /// <summary>
        /// Writes the enum name, which RestoreData parses back. saveData and its Properties must
        /// not be null.
        /// </summary>
        public override void SaveData(ChildWindowSaved saveData)
        {
            ChildWindowSavedProperty dataNode = new ChildWindowSavedProperty(CHARTREFERENCE_KEY, this.SelectedRefType.ToString());
            saveData.Properties.Add(dataNode);
        }

        public Reference SelectedRefType
        {
            get { return _SelectedRefType; }
            set
            {
                if (_SelectedRefType != value)
                {
                    _SelectedRefType = value;
                    OnPropertyChanged("SelectedRefType");
                }
            }
        }
    }
    /// <summary>
    /// Holds one action string persisted under Action_Key; a subclass can override Action_Key to
    /// store it under a different key.
    /// </summary>
    public class ActionBaseProperty : PropertiesControlVM
    {
        protected virtual string Action_Key 
        { 
            get { return ACTION_KEY; } 
        }
        public static readonly string ACTION_KEY = "Action";

        private AppContext TheAppContext;
        private string _ActionString;

        public ActionBaseProperty(AppContext theAppContext, string actionTypeName)
        {
            this.TheAppContext = theAppContext;
            this.ActionTypeName = actionTypeName;
        }

        //typeName should never change

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            // Null data or a missing entry leaves ActionString unchanged.
            if (restoreData != null)
            {
                ChildWindowSavedProperty xmlNode = restoreData.Properties.FindNode(Action_Key);
                if (xmlNode != null)
                {
                    this.ActionString = xmlNode.Value;
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Writes the current string under Action_Key, even when it is null.
            saveData.Properties.Add(new ChildWindowSavedProperty(Action_Key, this.ActionString));
        }

        public virtual string ActionString
        {
            get
            {
                return _ActionString;
            }
            set
            {
                if (_ActionString != value)
                {
                    _ActionString = value;
                    OnPropertyChanged("ActionString");
                }
            }
        }
        public string ActionTypeName { get; private set; }


        /// <summary>
        /// Opens an action creator seeded with the current string. Only an OK result replaces
        /// ActionString, so any other result keeps the old one.
        /// </summary>
        public void PromptNewAction()
        {
            IActionCreator actionCreator = UI_Provider.NewActionCreator(TheAppContext, this.ActionString);
            if (actionCreator.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.ActionString = actionCreator.ActionStringText;
            }
        }
    }
}
