using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Cal.CalDB;
using Cal.CalIO;
using CalBinding;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests' application behind the licence check. The app's own start refuses without a
    /// licence, so this context is built without running AppContext's constructor: it sets up
    /// what that constructor would, from files of its own in a temporary folder, and takes its
    /// permissions from a licensing object of its own (TestLicensing). Requests for windows are
    /// recorded in Requests; messages to the user in Messages.
    /// </summary>
    public class TestAppContext : AppContext, IUserInteraction
    {
        private static TestAppContext shared;

        /// <summary>
        /// One application for all the tests of 002, as the program has one.
        /// </summary>
        public static TestAppContext Shared
        {
            get { return shared ?? (shared = Create()); }
        }

        public List<string> Requests;
        public List<string> Messages;
        public DialogResult Answer;
        public string Folder;
        public TestSyncContext UIThread;

        private TestAppContext() : base(null, null)
        {
        }

        public static TestAppContext Create()
        {
            TestAppContext context = (TestAppContext)FormatterServices.GetUninitializedObject(typeof(TestAppContext));
            typeof(SimpleDependencyObject).GetConstructor(Type.EmptyTypes).Invoke(context, null);
            context.Setup();
            return context;
        }

        private void Setup()
        {
            Requests = new List<string>();
            Messages = new List<string>();
            Answer = DialogResult.Yes;
            Folder = Path.Combine(Path.GetTempPath(), "calman-workflow-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "topics.h"), "#define HELP_MAIN\t1\n");
            File.WriteAllText(Path.Combine(Folder, "users.xml"), "<Users><Xml Key=\"SETTINGS\" Value=\"settings.xml\"/><Xml Key=\"WORKFLOWS\" Value=\"Workflows\"/><Xml Key=\"REPORTS\" Value=\"Reports\"/><Xml Key=\"CDFXS\" Value=\"Sessions\"/><Xml Key=\"LOGGING\" Value=\"Logs\"/></Users>");
            File.WriteAllText(Path.Combine(Folder, "loader.xml"), "<Loader><Xml Key=\"USERS\" Value=\"users.xml\"/><Xml Key=\"DVD_PLAYERS\" Value=\"players.xml\"/><Xml Key=\"DEVICES\" Value=\""
                + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalDevices.dll") + "\"/><Xml Key=\"DB_CONNECTION\" Value=\""
                + Path.Combine(Folder, "CalDB.xml") + "\"/><Xml Key=\"HelpURL\" Value=\"help/index.htm\"/><Xml Key=\"HelpTopicFile\" Value=\""
                + Path.Combine(Folder, "topics.h") + "\"/></Loader>");

            UI_Provider.Provider = new TestUIProvider();
            UIThread = new TestSyncContext();
            Localizer.LocalizerObj = new Localizer(null, new XPathDocument(new StringReader("<Brand CanvasWidth=\"1015\" CanvasHeight=\"684\"/>")).CreateNavigator(), null, null);
            UI_IUserInteraction.Prompt = this;
            _DesignMode = new CheckBoxProperty(CheckBoxTypes.DESIGN_MODE);
            _IsKeyboardShortcutsEnabled = true;
            _Bootstrapped = new Bootstrapper(Path.Combine(Folder, "loader.xml"), UIThread);
            _TheContextManager = _Bootstrapped.GetNewContextManager(this);
            CurrentAppSettings = AppSettings.GetSettings(ConfigManager.UsersFileInfo.SettingsFilePath, ConfigManager, TheContextManager);
            BaseOptions.UI_OptionsSource = CurrentAppSettings.UI_Preferences.UI_OptionsSource;
            _WFLoadSave = new WorkflowLoadSave(this);
            _LicensedFeatures = new ApplicationLicensing(TestLicensing.FeaturesXml, new TestLicensing());
            Set("AppHelp", new AppHelpContent());
            Set("RoboHelp", new Cal_Help(ConfigManager.LoaderFileInfo));
            Set("_GlobalHardware", new AppContextAsHardwareConsumer(this));
            Set("CalDB", CalDB_SourceFactory.GetDB_Source_FromFile(ConfigManager.LoaderFileInfo.DB_ConnString, null));
            ActiveCalibrationSession = CalDB.GetDefaultTempCalibration();
            XML_Workflow start = Workflow.GetEmptyWorkflow_XML(this);
            start.LayoutCategories[0].Layouts.Add(Layout.GetEmptyLayout_XML());
            LoadWorkflow(start, "Start.cwfx");
        }

        /// <summary>
        /// Writes the workflow to a file of the test folder and loads it as the app loads a
        /// workflow file. A new workflow component would take its help from a WPF document, so
        /// every component is given plain-text help first.
        /// </summary>
        public bool LoadWorkflow(XML_Workflow workflow, string fileName)
        {
            workflow.Help = Help();
            foreach (XML_LayoutCategory category in workflow.LayoutCategories)
            {
                category.Help = Help();
                foreach (XML_Layout layout in category.Layouts)
                {
                    layout.Help = Help();
                    layout.History.ForEach(history => history.Help = Help());
                }
            }
            string path = Path.Combine(Folder, fileName);
            CalXML_Writer.WriteXMLString(path, workflow, false);
            bool loaded = WFLoadSave.LoadWorkFlowFromFile(path, WorkflowSaveRestoreTypes.WorkflowOnly);
            _CurrentIOContext = CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext as CalContext;
            return loaded;
        }

        /// <summary>
        /// Runs the actions one after another through the app's action queue on the context, as
        /// a button does, and waits for the last one.
        /// </summary>
        public void RunActions(CalContext context, params string[] actions)
        {
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                for (int i = 0; i < actions.Length; i++)
                {
                    SendOrPostCallback completed = null;
                    if (i == actions.Length - 1)
                    {
                        completed = state => done.Set();
                    }
                    AppActionQueue.Instance.EnqueueSyncCommand(new DecodedAppAction(actions[i], this, context, completed));
                }
                if (!done.WaitOne(60000))
                {
                    throw new TimeoutException(string.Join(";", actions));
                }
            }
        }

        private static HelpContent_ElementBase_XML Help()
        {
            return new HelpContent_ElementBase_XML() { ContentType = HelpContentType.String, StringContent = "help" };
        }

        private void Set(string name, object value)
        {
            FieldInfo field = typeof(AppContext).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(this, value);
            }
            else
            {
                typeof(AppContext).GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).GetSetMethod(true).Invoke(this, new[] { value });
            }
        }

        public void ShowUserMessage(string message, string caption = "", MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            Messages.Add(message);
        }

        public DialogResult GetUserResponse(string message, string caption = "", MessageBoxButtons buttonOptions = MessageBoxButtons.OK, MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            Messages.Add(message);
            return Answer;
        }

        public override Version UIVersion { get { return new Version(5, 0); } }
        public override Version IOVersion { get { return new Version(5, 0); } }
        public override string DLLVersion { get { return "5.0"; } }
        public override void ShowLoadReportTemplate() { Requests.Add("ShowLoadReportTemplate"); }
        public override void ShowMeterProfiler() { Requests.Add("ShowMeterProfiler"); }
        public override void ShowGamutTargetEditor() { Requests.Add("ShowGamutTargetEditor"); }
        public override void ShowDiscIR_Editor() { Requests.Add("ShowDiscIR_Editor"); }
        public override void ShowLevelsEditor() { Requests.Add("ShowLevelsEditor"); }
        public override void ShowAboutWindow() { Requests.Add("ShowAboutWindow"); }
        public override void ShowPreferences() { Requests.Add("ShowPreferences"); }
        public override void ShowLogging() { Requests.Add("ShowLogging"); }
        public override void ShowLicensing() { Requests.Add("ShowLicensing"); }
        public override void ShowFindMeter() { Requests.Add("ShowFindMeter"); }
        public override void ShowFindMeter(int serialMask) { Requests.Add("ShowFindMeter"); }
        public override void ShowFindMeterUSB() { Requests.Add("ShowFindMeterUSB"); }
        public override void ShowFindSource() { Requests.Add("ShowFindSource"); }
        public override void ShowFindSource(int sourceID, string sourceArg) { Requests.Add("ShowFindSource"); }
        public override void ShowFindSource(int sourceID, ConnectionMethod connectType, string sourceArg) { Requests.Add("ShowFindSource"); }
        public override void ShowFindDisplay() { Requests.Add("ShowFindDisplay"); }
        public override void ShowFindDisplay(int displayID, string displayArg) { Requests.Add("ShowFindDisplay"); }
        public override void ShowFindDisplay(int displayID, ConnectionMethod connectType, string displayArg) { Requests.Add("ShowFindDisplay"); }
        public override void ShowFindClient() { Requests.Add("ShowFindClient"); }
        public override void ShowStartCalibration() { Requests.Add("ShowStartCalibration"); }
        public override void ShowStartCalibration(string workflowPath) { Requests.Add("ShowStartCalibration"); }
        public override void ShowSaveCalibration() { Requests.Add("ShowSaveCalibration"); }
        public override void ShowFindCalibration() { Requests.Add("ShowFindCalibration"); }
        public override void ShowPatternWindow() { Requests.Add("ShowPatternWindow"); }
        public override void ImportTargets() { Requests.Add("ImportTargets"); }
        public override void ExportTargets() { Requests.Add("ExportTargets"); }
        public override void EditCalibration() { Requests.Add("EditCalibration"); }
        public override void EditCurrentIdentity() { Requests.Add("EditCurrentIdentity"); }
        public override void EditCurrentCalibrator() { Requests.Add("EditCurrentCalibrator"); }
        public override void EditCurrentClient() { Requests.Add("EditCurrentClient"); }
        public override void EditCurrentLocation() { Requests.Add("EditCurrentLocation"); }
        public override void EditCurrentDisplaySystem() { Requests.Add("EditCurrentDisplaySystem"); }
        public override void EditCurrentDisplay() { Requests.Add("EditCurrentDisplay"); }
        public override void NewDisplaySystem() { Requests.Add("NewDisplaySystem"); }
        public override void ShowDDC_Window() { Requests.Add("ShowDDC_Window"); }
        protected override void ShowLicenseDisplayClient(CalDisplay display) { Requests.Add("ShowLicenseDisplayClient"); }
    }
}
