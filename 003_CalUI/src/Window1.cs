/*
 * Drives the application's main window: it takes a view model as its DataContext, builds chart and
 * tool icon buttons from the view model's property lists, and turns view model, IO manager and
 * user events into panel animations, dialogs and canvas changes. The constructor wires the events
 * and builds the icons. WindowLoaded then checks for updates and loads a report and a workflow,
 * preferring a file named on the command line over the saved settings. The left and right side
 * panels slide through storyboards held in the window resources, their pinned state lives in the
 * view model's UI preferences, and WindowClickTracker closes unpinned panels on outside clicks.
 * Closing prompts for saves and stores the window geometry before the settings are closed.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Reflection;
using CalMAN_Workflow;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Cal.CalIO;
using System.Diagnostics;
using System.Windows.Media.Animation;

#endregion

namespace CalUI
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window, INotifyPropertyChanged, IMainUI, IDisposable
    {
        #region Protected (sub-class accessible) Members

        protected StatusSplashScreen splashScreen;

        /// <summary>
        /// Special splash screen used to display any
        /// blocking IO, and disable the application
        /// </summary>
        protected BlockingIOSplash IO_Splash = null;

        /// <summary>
        /// Special prompt dialog that doesn't break
        /// the file open dialog when opened.
        /// </summary>
        protected CalIOPrompt ioPrompt = new CalIOPrompt();

        /// <summary>
        /// Flag signifying whether the application is launching
        /// </summary>
        protected bool startingUp = true;

        #endregion

        #region Construction and Initialization

        /// <summary>
        /// Only warn once about the dark calibration error.
        /// </summary>
        public bool DarkCalWarnOnce = true;

        /// <summary>
        /// The view model of the main window.
        /// </summary>
        public Window1VM MainWindowVM { get; private set; }

        /// <summary>
        /// The order of steps matters. The DataContext is set before InitializeComponent so XAML
        /// bindings resolve against the view model at once. InitData needs the ChartIcons and
        /// ToolIconsPanel grids that InitializeComponent creates. InitApp comes last so startingUp
        /// stays true for the whole construction.
        /// </summary>
        public Window1(Window1VM mainWindowVM)
        {
            // createTimer spans the whole constructor, while partialTimer brackets only
            // InitializeComponent; both are stored under fixed names in
            // PerformanceCounters.AllTimers.
            Stopwatch createTimer = new Stopwatch();
            Stopwatch partialTimer = new Stopwatch();
            PerformanceCounters.AllTimers.Add("Window 1 create timer", createTimer);
            PerformanceCounters.AllTimers.Add("Window 1 partial timer", partialTimer);
            createTimer.Start();

            // WindowClickTracker needs this window before any panel registers for out-of-element
            // clicks in ShowPropertiesPanel or ShowMenuPanel.
            WindowClickTracker.SetWindowToWatch(this);
            // Field initializers run before this body, so ioPrompt already exists when the static
            // main window reference is set here.
            CalIOPrompt.MainWindow = this;
            MainWindowVM = mainWindowVM;
            this.DataContext = MainWindowVM;

            partialTimer.Start();
            InitializeComponent();
            partialTimer.Stop();

            // LoadIcon returns null on any failure, and the window then keeps whatever icon it
            // already has.
            ImageSource icon = LoadIcon();
            if (icon != null)
            {
                Icon = icon;
            }

            // InitData runs after InitializeComponent and before the storyboards below, and may
            // already open pinned panels itself.
            InitData();

            // Pinned panels are opened at startup; both storyboards come from the window
            // resources.
            Storyboard showRightPanel = (Storyboard)this.Resources["ShowRightPanel"];
            Storyboard showLeftPanel = (Storyboard)this.Resources["ShowLeftPanel"];
            if (MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned)
                showRightPanel.Begin();
            if (MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned)
                showLeftPanel.Begin();

            // Shows the wait cursor while the window is still being built.
            Mouse.SetCursor(Cursors.Wait);

            // Both blocking IO handlers marshal their work through the Dispatcher, so these events
            // can be raised from any thread.
            IOManager.Instance.BlockingIOStarting += new BlockingIOEventHandler(UIBlockingIOStarted);
            IOManager.Instance.BlockingIOEnding += new BlockingIOEventHandler(UIBlockingIOEnded);
            // Child window and report requests raised by the view model come back to
            // HandleChildWindowRequest and mainWindowVM_ReportRequest.
            MainWindowVM.ChildWindowRequest += new ChildWindowRequestEventHandler(HandleChildWindowRequest);
            MainWindowVM.ReportRequest += new ReportRequestEventHandler(mainWindowVM_ReportRequest);

            // myShortCuts must exist before any key event reaches OnShortcutKeyUp, which calls it
            // without a null check.
            myShortCuts = new ShortcutCommands(MainWindowVM);

            // InitApp clears startingUp, so from here on ShowDLLMessage also reports the error
            // codes it holds back during startup.
            InitApp();
            createTimer.Stop();
        }

        /// <summary>
        /// Order of work: apply the chrome style, parse the command line, run the time-based update
        /// check, load a report, then load the workflow. Only after that is the startup timer
        /// stopped, so it covers startup through the first workflow load.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            Style chromeStyle = (Style)this.Resources["UseChromeArea"];
            this.Style = chromeStyle;

            // The parsed pieces are used only for the command-line file test below.
            string[] commandLineArgs = GetCommandLineArgs();

            CheckForAppUpdate(true);

            LoadReportFromSettings();

            FileInfo wfFileInfo;
            WorkflowSaveRestoreTypes restoreType;
            // A workflow or data file named on the command line takes precedence; without one, the
            // saved load mode decides what opens.
            if (CommandLineArgsIsWorkflow(commandLineArgs, out wfFileInfo, out restoreType))
            {
                MainWindowVM.LoadWorkFlowFromFile(wfFileInfo.FullName, restoreType);
            }
            else
            {
                LoadWorkflowFromSettings();
            }

            PerfTimer.Instance.StartupTimer.Stop();
        }

        /// <summary>
        /// Checks whether the command line names an existing workflow or data file.
        /// </summary>
        private bool CommandLineArgsIsWorkflow(string[] commandLineArgs, out FileInfo wfFileInfo, out WorkflowSaveRestoreTypes restoreType)
        {
            // restoreType stays WorkflowOnly unless a data file is found, and wfFileInfo stays
            // null when the command line has fewer than three pieces.
            wfFileInfo = null;
            restoreType = WorkflowSaveRestoreTypes.WorkflowOnly;

            // Index 2 is the file because GetCommandLineArgs splits on quotes and slashes. For
            // example, "C:\App\app.exe" "C:\Data\run.cdfx" splits into C:\App\app.exe, a single
            // space, and C:\Data\run.cdfx. RemoveEmptyEntries drops only empty pieces, so the
            // space stays at index 1, the file lands at index 2, and Trim clears any surrounding
            // spaces.
            if (commandLineArgs.Length > 2)
            {
                string fileName = commandLineArgs[2].Trim();
                wfFileInfo = new FileInfo(fileName);
                // The extension test ignores case, so .CDFX and .cdfx both count as data files; a
                // .cdfx file restores workflow and data, a .cwfx file the workflow only.
                bool isDataFile = wfFileInfo.Extension.ToLower() == ".cdfx";
                bool isWorkflowFile = wfFileInfo.Extension.ToLower() == ".cwfx";

                // A missing file or any other extension returns false, and WindowLoaded then falls
                // back to the saved settings.
                if (wfFileInfo.Exists && (isDataFile || isWorkflowFile))
                {
                    if (isDataFile)
                    {
                        restoreType = WorkflowSaveRestoreTypes.WorkflowAndData;
                    }
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Chooses a workflow path from the preferences and loads it as WorkflowOnly; a first-run
        /// path takes precedence over the load mode.
        /// </summary>
        private void LoadWorkflowFromSettings()
        {
            string workflowPath = null;

            // The first-run path is read relative to the workflow folder and then cleared in the
            // settings, so it is used on one start only; Path.Combine returns it unchanged if it
            // is already rooted.
            if (!string.IsNullOrEmpty(MainWindowVM.CurrentAppSettings.UI_Preferences.FirstRunWorkflowPath))
            {
                workflowPath = Path.Combine(MainWindowVM.WFLoadSave.WorkflowPath, MainWindowVM.CurrentAppSettings.UI_Preferences.FirstRunWorkflowPath);
                MainWindowVM.CurrentAppSettings.UI_Preferences.FirstRunWorkflowPath = null;
            }
            else
            {
                // LoadSpecific with a blank path returns quietly, and NoWorkflow shows the start
                // calibration instead of loading anything.
                switch (MainWindowVM.CurrentAppSettings.UI_Preferences.WorkflowLoadMode)
                {
                    case AppWorkflowLoadModes.LoadLast:
                        workflowPath = MainWindowVM.CurrentAppSettings.UI_Preferences.LastWorkflowPath;
                        break;
                    case AppWorkflowLoadModes.LoadSpecific:
                        workflowPath = MainWindowVM.CurrentAppSettings.UI_Preferences.SpecificWorkflowPath;
                        if (string.IsNullOrWhiteSpace(workflowPath))
                            return;
                        break;
                    case AppWorkflowLoadModes.NoWorkflow:
                        MainWindowVM.ShowStartCalibration();
                        return;
                }
            }

            // A blank path is treated like a failed load, so LoadLast with no recorded path also
            // reaches the error message below.
            bool loaded = false;
            if (!string.IsNullOrWhiteSpace(workflowPath))
            {
                loaded = MainWindowVM.LoadWorkFlowFromFile(workflowPath, WorkflowSaveRestoreTypes.WorkflowOnly);
            }

            if (!loaded)
            {
                // The localized error text is followed by the path that could not be loaded.
                UI_IUserInteraction.ShowUserMessage(Util.LOC("ERROR_LOAD_LAST") + workflowPath, String.Empty, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called before the workflow is loaded in WindowLoaded, and does nothing unless the
        /// license includes reports.
        /// </summary>
        private void LoadReportFromSettings()
        {
            if (!MainWindowVM.LicensedFeatures.CurrentPermissions.Features.Reports)
                return;

            string reportPath = null;
            // Only LoadLast and LoadSpecific give a path; any other mode leaves it null, and
            // nothing is loaded or reported.
            switch (MainWindowVM.CurrentAppSettings.UI_Preferences.ReportLoadMode)
            {
                case AppWorkflowLoadModes.LoadLast:
                    reportPath = MainWindowVM.CurrentAppSettings.UI_Preferences.LastReportPath;
                    break;
                case AppWorkflowLoadModes.LoadSpecific:
                    reportPath = MainWindowVM.CurrentAppSettings.UI_Preferences.SpecificReportPath;
                    break;
            }

            // A blank path is skipped silently here, unlike the workflow path; a failed load shows
            // the same localized error as a failed workflow load.
            if (!string.IsNullOrWhiteSpace(reportPath) && !MainWindowVM.LoadReportFromFile(reportPath, WorkflowSaveRestoreTypes.WorkflowOnly))
            {
                UI_IUserInteraction.ShowUserMessage(Util.LOC("ERROR_LOAD_LAST") + reportPath, String.Empty, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Splits the raw command line string on slashes and double quotes, so a quoted path comes
        /// back as one piece; CommandLineArgsIsWorkflow shows how the pieces are indexed.
        /// </summary>
        private static string[] GetCommandLineArgs()
        {
            char[] separators = new char[] { '/', '"' };
            string[] args = Environment.CommandLine.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            return args;
        }

        /// <summary>
        /// Builds the chart and tool buttons of the left panel.
        /// </summary>
        private void InitData()
        {
            // One converter instance serves every width binding made below.
            WidthDivideConverter widthConverter = new WidthDivideConverter();

            // Chart buttons are placed by the index i in Chartprops, not by how many buttons were
            // placed, so an entry skipped for licensing or a missing name leaves its grid cell
            // empty.
            for (int i = 0; i < MainWindowVM.Chartprops.Count; i++)
            {
                if (MainWindowVM.LicensedFeatures.CurrentPermissions.IsChartTypeLicensed(MainWindowVM.Chartprops[i].defaults.ItemType)
                    && !string.IsNullOrEmpty(MainWindowVM.Chartprops[i].engus))
                {
                    Button chartButton = new Button();
                    // Four columns per row: for example, i = 6 gives row 1, column 2.
                    int row = i / 4;
                    int column = i % 4;
                    // A new grid row is added when an entry lands in a row that has none yet.
                    // The first placed entry of each group of four creates the row.
                    while (ChartIcons.RowDefinitions.Count <= row)
                    {
                        ChartIcons.RowDefinitions.Add(new RowDefinition());
                    }
                    chartButton.SetValue(Grid.RowProperty, row);
                    chartButton.SetValue(Grid.ColumnProperty, column);
                    // The ToolIcon style and the attached ToolIcon properties carry the label,
                    // action and image; ToolIcon_Click reads the action back to find the chart
                    // defaults.
                    chartButton.Style = (Style)this.FindResource("ToolIcon");
                    chartButton.SetValue(ToolIcon.IconNameProperty, MainWindowVM.Chartprops[i].engus);
                    chartButton.SetValue(ToolIcon.ActionProperty, MainWindowVM.Chartprops[i].defaults.ItemType);
                    chartButton.SetValue(ToolIcon.ImageProperty, new BitmapImage(new Uri(MainWindowVM.Chartprops[i].iconimage, UriKind.RelativeOrAbsolute)));
                    chartButton.Margin = new Thickness(5, 2, 5, 2);
                    // Chart buttons put their name in workflowItemName on hover and reset it on
                    // leave.
                    chartButton.Click += new RoutedEventHandler(ToolIcon_Click);
                    chartButton.MouseEnter += new MouseEventHandler(ChartIcon_MouseEnter);
                    chartButton.MouseLeave += new MouseEventHandler(toolIconButton_MouseLeave);
                    ChartIcons.Children.Add(chartButton);

                    // Width follows the grid's ActualWidth through the converter with parameter 4.
                    // Height follows the button's own ActualWidth, so each button stays square as
                    // the panel resizes.
                    chartButton.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = ChartIcons, Converter = widthConverter, ConverterParameter = 4, Mode = BindingMode.OneWay });
                    chartButton.SetBinding(FrameworkElement.HeightProperty, new Binding("ActualWidth") { Source = chartButton, Mode = BindingMode.OneWay });
                }
            }

            // Tool entries are appended to Chartprops after the chart loop. They get no chart
            // buttons, but FindCPD can still find their item type when a tool button is clicked.
            // InitData is called only from the constructor, so they are appended once.
            if (MainWindowVM.ToolProps != null)
            {
                MainWindowVM.Chartprops.AddRange(MainWindowVM.ToolProps);

                for (int i = 0; i < MainWindowVM.ToolProps.Count; i++)
                {
                    Button toolButton = new Button();
                    int row = i / 4;
                    int column = i % 4;
                    // Every tool entry gets a button, so a row is added at each column 0; for
                    // example, six tools add rows at i = 0 and i = 4.
                    if (column == 0)
                    {
                        ToolIconsPanel.RowDefinitions.Add(new RowDefinition());
                    }
                    toolButton.SetValue(Grid.RowProperty, row);
                    toolButton.SetValue(Grid.ColumnProperty, column);
                    toolButton.Style = (Style)this.FindResource("ToolIcon");
                    toolButton.SetValue(ToolIcon.IconNameProperty, MainWindowVM.ToolProps[i].engus);
                    toolButton.SetValue(ToolIcon.ImageProperty, new BitmapImage(new Uri(MainWindowVM.ToolProps[i].iconimage, UriKind.RelativeOrAbsolute)));
                    toolButton.SetValue(ToolIcon.ActionProperty, MainWindowVM.ToolProps[i].defaults.ItemType);
                    toolButton.Margin = new Thickness(5, 2, 5, 2);
                    toolButton.Click += new RoutedEventHandler(ToolIcon_Click);
                    // Tool buttons use their own hover handler; both hover handlers show the
                    // IconNameProperty value.
                    toolButton.MouseEnter += new MouseEventHandler(ActionButtonBtn_MouseEnter);
                    toolButton.MouseLeave += new MouseEventHandler(toolIconButton_MouseLeave);

                    // The customer database and editor buttons bind their visibility to the
                    // licensed permissions, so they appear or disappear as the permissions change,
                    // without rebuilding the panel.
                    if (MainWindowVM.ToolProps[i].defaults.ItemType == ChildWindowTypes.CUSTOMERDATABASE)
                    {
                        Binding visibilityBinding = new Binding("LicensedFeatures.CurrentPermissions.Editors.Customer");
                        visibilityBinding.Source = MainWindowVM;
                        visibilityBinding.Converter = (IValueConverter)Application.Current.Resources["BooleanToVisibilityConverter"];
                        toolButton.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                    }
                    if (MainWindowVM.ToolProps[i].defaults.ItemType == ChildWindowTypes.EDITOR)
                    {
                        Binding visibilityBinding = new Binding("LicensedFeatures.CurrentPermissions.Editors.AnyEditorEnabled");
                        visibilityBinding.Source = MainWindowVM;
                        visibilityBinding.Converter = (IValueConverter)Application.Current.Resources["BooleanToVisibilityConverter"];
                        toolButton.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                    }

                    toolButton.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = ToolIconsPanel, Converter = widthConverter, ConverterParameter = 4, Mode = BindingMode.OneWay });
                    toolButton.SetBinding(FrameworkElement.HeightProperty, new Binding("ActualWidth") { Source = toolButton, Mode = BindingMode.OneWay });
                    ToolIconsPanel.Children.Add(toolButton);
                }
            }

            // A failure while opening a pinned panel closes the window and rethrows, so the
            // constructor itself fails instead of returning a half-built window.
            try
            {
                if (MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned)
                    ShowPropertiesPanel();
                if (MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned)
                    ShowMenuPanel();
            }
            catch
            {
                Close();
                throw;
            }
        }

        /// <summary>
        /// Runs at the end of the constructor; clearing startingUp ends the startup quiet period
        /// for the DLL error codes grouped in ShowDLLMessage.
        /// </summary>
        private void InitApp()
        {
            startingUp = false;
        }

        /// <summary>
        /// Checks whether a newer version of the application is available.
        /// </summary>
        /// <param name="timeBased">Only check when the check interval has elapsed.</param>
        private void CheckForAppUpdate(bool timeBased)
        {
            // Compares the executing assembly's version with the latest one reported by
            // VersionCheck. With timeBased false the check always runs; with true it runs only
            // when the chosen interval has passed.
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            bool doCheck = true;

            if (timeBased)
            {
                // The interval is 7 days, or 30 when the running version is at or below the last
                // version found. It is 90 whenever automatic checks are turned off, which
                // overrides both.
                int daysBetweenChecks = 7;
                if (currentVersion <= MainWindowVM.CurrentAppSettings.LastVersionFound)
                    daysBetweenChecks = 30;
                if (!MainWindowVM.CurrentAppSettings.DoAutoVersionCheck)
                    daysBetweenChecks = 90;

                DateTime lastCheck = MainWindowVM.CurrentAppSettings.LastVersionCheck;
                // The check runs only once the interval has fully passed. With a 30-day interval
                // and a last check 30 days ago, lastCheck plus 30 equals today and CompareTo
                // returns 0, so nothing happens until the next day.
                doCheck = lastCheck.AddDays(daysBetweenChecks).CompareTo(DateTime.Today) < 0;
            }

            if (doCheck)
            {
                bool checkSucceeded;
                Version latestVersion;
                string updateMessage = null;

                // IsVersionOutdated reports through its out parameters whether the query worked
                // and what the latest version is; the message is shown only when the running
                // version is outdated.
                if (VersionCheck.IsVersionOutdated(currentVersion, out checkSucceeded, out latestVersion, out updateMessage))
                {
                    UI_IUserInteraction.ShowUserMessage(Util.LOC("A_NEW_VERSION_IS_AVAILABLE") + updateMessage, String.Empty, System.Windows.Forms.MessageBoxIcon.Information);
                }

                // The stored version and date change only after a successful query, so a failed
                // one leaves LastVersionCheck as it was and the next time-based call tries again.
                if (checkSucceeded)
                {
                    MainWindowVM.CurrentAppSettings.LastVersionFound = latestVersion;
                    MainWindowVM.CurrentAppSettings.LastVersionCheck = DateTime.Today;
                }
            }
        }

        /// <summary>
        /// The icon path is combined with the current working directory, not the executable's
        /// folder, so the result depends on where the process was started; any exception while
        /// creating the frame yields null.
        /// </summary>
        private ImageSource LoadIcon()
        {
            string path = Path.Combine(Directory.GetCurrentDirectory(), Util.GetIconPath());
            try
            {
                BitmapFrame bmp = BitmapFrame.Create(new Uri(path, UriKind.RelativeOrAbsolute));
                return bmp;
            }
            catch
            {
                return null;
            }

        }

        #endregion

        #region View model requests

        /// <summary>
        /// Help and properties requests first set RightPanelType, whose setter may collapse the
        /// settings area, and then open the right panel. Front and back requests reorder the sender
        /// on the current canvas. Any other request type is ignored.
        /// </summary>
        private void HandleChildWindowRequest(ChildWindow sender, ChildWindowRequestEventArgs e)
        {
            switch (e.Request)
            {
                case ChildWindowRequestType.HelpRequest:
                    RightPanelType = SidePanelType.HELP;
                    ShowPropertiesPanel();
                    break;
                case ChildWindowRequestType.PropertiesRequest:
                    RightPanelType = SidePanelType.PROPERTIES;
                    ShowPropertiesPanel();
                    break;
                case ChildWindowRequestType.SendToFront:
                    BringToFront(sender);
                    break;
                case ChildWindowRequestType.SendToBack:
                    SendToBack(sender);
                    break;
            }
        }

        /// <summary>
        /// Print and PDF requests from the view model both act on the current report's pages; other
        /// request types are ignored.
        /// </summary>
        private void mainWindowVM_ReportRequest(object sender, ReportRequestEventArgs e)
        {
            switch (e.Request)
            {
                case ReportRequestType.Print:
                    PrintReport();
                    break;
                case ReportRequestType.SaveToPDF:
                    SaveReportToPDF();
                    break;
            }
        }

        /// <summary>
        /// CurrentCanvas picks the report or workflow canvas from the window mode at the moment of
        /// the call.
        /// </summary>
        protected void BringToFront(ChildWindow cw)
        {
            CurrentCanvas.BringToFront(cw);
        }

        protected void SendToBack(ChildWindow cw)
        {
            CurrentCanvas.SendToBack(cw);
        }

        /// <summary>The canvas of the current mode: the selected report page's in Report mode, else the selected history's.</summary>
        private WorkflowCanvas CurrentCanvas
        {
            get { return MainWindowVM.CurrentWindowMode == WindowDisplayModes.Report ? TheReportCanvas : TheWorkflowCanvas; }
        }

        #endregion

        #region Window closing

        /// <summary>
        /// Both save prompts run on every close, data first and then workflow, and the close is
        /// cancelled if either one declines. Only an accepted close stores the window state,
        /// position and size in the preferences before CloseSettings.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            bool dataNotSaved = !MainWindowVM.PromptSaveWorkflowWithData();
            bool saveCancelled = MainWindowVM.PromptSaveWorkflow() == System.Windows.Forms.DialogResult.Cancel;
            e.Cancel = saveCancelled || dataNotSaved;

            if (!e.Cancel)
            {
                // GetWindowStateFromBaseWindowState throws for values outside the three WPF
                // states, so the geometry is stored only for a known state.
                MainWindowVM.CurrentAppSettings.UI_Preferences.StartUpWindowState = GetWindowStateFromBaseWindowState(WindowState);
                MainWindowVM.CurrentAppSettings.UI_Preferences.StartUpLeft = Left;
                MainWindowVM.CurrentAppSettings.UI_Preferences.StartUpTop = Top;
                MainWindowVM.CurrentAppSettings.UI_Preferences.StartUpWidth = this.Width;
                MainWindowVM.CurrentAppSettings.UI_Preferences.StartUpHeight = this.Height;
                MainWindowVM.CurrentAppSettings.CloseSettings();
            }
        }

        /// <summary>
        /// Maps the WPF window state onto the workflow library's enum with the same names; any
        /// other value throws ArgumentOutOfRangeException.
        /// </summary>
        public CalMAN_Workflow.WindowState GetWindowStateFromBaseWindowState(System.Windows.WindowState state)
        {
            switch (state)
            {
                case System.Windows.WindowState.Maximized:
                    return CalMAN_Workflow.WindowState.Maximized;
                case System.Windows.WindowState.Minimized:
                    return CalMAN_Workflow.WindowState.Minimized;
                case System.Windows.WindowState.Normal:
                    return CalMAN_Workflow.WindowState.Normal;
                default:
                    throw new ArgumentOutOfRangeException("Could not find return value for state: '" + state.ToString() + "'");
            }
        }

        /// <summary>
        /// Runs after the close was accepted in window_Closing, and disposes the view model's
        /// context manager.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            MainWindowVM.TheContextManager.Dispose();
        }

        #endregion

        #region Device messages and blocking IO

        /// <summary>
        /// Every error is passed on; ShowDLLMessage decides whether a message appears.
        /// </summary>
        private void DllMessages_DllErrorEncountered(object sender, DllErrorEventArgs e)
        {
            ShowDLLMessage(e.ErrorValue);
        }

        /// <summary>
        /// Warnings go through the same filter, but only when the view model has DLL warnings
        /// turned on.
        /// </summary>
        private void DllMessages_DllWarningEncountered(object sender, DllErrorEventArgs e)
        {
            if (MainWindowVM.ShowDLLWarnings)
            {
                ShowDLLMessage(e.ErrorValue);
            }
        }

        /// <summary>
        /// Zero is never shown. The codes grouped in the first case list are held back while
        /// startingUp is true. Code 17 is shown while DarkCalWarnOnce is true, and every other code
        /// is shown. A null or empty description from Util.GetErrorDescription shows nothing.
        /// </summary>
        private void ShowDLLMessage(int errorValue)
        {
            string message = null;

            switch (errorValue)
            {
                case 0:
                    return;
                case 5:
                case 9:
                case 10:
                case 11:
                case 12:
                case 26:
                case 27:
                case 44:
                    // Not shown while the application is starting up
                    if (!startingUp)
                        message = Util.GetErrorDescription(errorValue);
                    break;
                case 17:
                    if (DarkCalWarnOnce)
                        message = Util.GetErrorDescription(errorValue);
                    break;
                default:
                    message = Util.GetErrorDescription(errorValue);
                    break;
            }

            if (!string.IsNullOrEmpty(message))
            {
                // The description may contain a placeholder token, which is replaced by the
                // brand's application name before display.
                message = message.Replace("%%CalMAN%%", Util.GetBrandKey("ApplicationName"));
                UI_IUserInteraction.ShowUserMessage(message, Util.LOC("ERROR"), System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// BeginInvoke queues the work and returns at once, because ShowDialog blocks until the
        /// splash closes and the code raising the event must not be held by the modal dialog. The
        /// status handler is attached before ShowDialog so updates reach the open splash. When
        /// ShowIO_Status is off, nothing is shown and IO_Splash stays null.
        /// </summary>
        private void UIBlockingIOStarted(object sender, BlockingIOEventArg e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (MainWindowVM.CurrentAppSettings.UI_Preferences.ShowIO_Status)
                {
                    IO_Splash = new BlockingIOSplash(e.StatusMessage, this);
                    // The event sender is cast directly to CalContext and handed to the splash.
                    IO_Splash.CurrentContext = (CalContext)sender;
                    IOManager.Instance.BlockingIO_StatusUpdate += new BlockingIOEventHandler(IO_Splash.UpdateStatusText);
                    IO_Splash.ShowDialog();
                }
            }));
        }

        /// <summary>
        /// Invoke is synchronous, so the splash is closed and detached before the ending event
        /// returns. Removing a freshly built delegate works because delegates with the same target
        /// and method compare equal. IO_Splash is nulled afterwards, so an end with no open splash,
        /// or a second end, does nothing.
        /// </summary>
        private void UIBlockingIOEnded(object sender, BlockingIOEventArg e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (IO_Splash != null)
                {
                    IOManager.Instance.BlockingIO_StatusUpdate -= new BlockingIOEventHandler(IO_Splash.UpdateStatusText);
                    IO_Splash.IOComplete = true;
                    IO_Splash.Close();
                    IO_Splash = null;
                }
            }), null);
        }

        #endregion

        #region Chart and tool icons

        /// <summary>
        /// Returns the index of the first Chartprops entry whose item type matches, or -1 when none
        /// does; tool entries are found too because InitData appends them.
        /// </summary>
        public int FindCPD(ChildWindowTypes ite)
        {
            for (int i = 0; i < MainWindowVM.Chartprops.Count; i++)
            {
                if (MainWindowVM.Chartprops[i].defaults.ItemType == ite)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The button's action is its item type, and its index in Chartprops gives the chart
        /// defaults. The target page depends on the window mode: in Workflow mode it is the
        /// selected history of the selected layout, in Report mode the selected report page, and in
        /// any other mode there is none.
        /// </summary>
        private void ToolIcon_Click(object sender, RoutedEventArgs e)
        {
            Button toolButton = (Button)sender;
            ChildWindowTypes action = (ChildWindowTypes)toolButton.GetValue(ToolIcon.ActionProperty);
            int chartIndex = FindCPD(action);

            DataHistoryReportPageBase selectedPage = null;
            switch (MainWindowVM.CurrentWindowMode)
            {
                case WindowDisplayModes.Workflow:
                    selectedPage = MainWindowVM.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
                    break;
                case WindowDisplayModes.Report:
                    selectedPage = MainWindowVM.CurrentReport.ReportPages.SelectedHistory;
                    break;
            }

            if (selectedPage != null)
            {
                // AddNewChart may return null, and then nothing further happens; otherwise the
                // chart is raised on the current canvas and made the active element.
                ChildWindow newChart = selectedPage.AddNewChart(MainWindowVM.Chartprops[chartIndex].defaults, true);
                if (newChart != null)
                {
                    BringToFront(newChart);
                    MainWindowVM.ActiveElement = newChart;
                }
            }
        }

        /// <summary>
        /// The hovered button's name shows in workflowItemName until the mouse leaves.
        /// </summary>
        private void ChartIcon_MouseEnter(object sender, MouseEventArgs e)
        {
            Button chartButton = (Button)sender;
            string iconName = (string)chartButton.GetValue(ToolIcon.IconNameProperty);
            workflowItemName.Text = iconName;
        }

        private void ActionButtonBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            Button toolButton = (Button)sender;
            string iconName = (string)toolButton.GetValue(ToolIcon.IconNameProperty);
            workflowItemName.Text = iconName;
        }

        private void toolIconButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving any icon resets the label to a single space.
            workflowItemName.Text = " ";
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Created in the constructor and used by OnShortcutKeyUp.
        /// </summary>
        private ShortcutCommands myShortCuts;

        /// <summary>
        /// Backing field of RightPanelType; read and written only through the property so the
        /// settings collapse and change notification happen.
        /// </summary>
        private SidePanelType _RightPanelType;

        /// <summary>
        /// True between StartResizeRightPanel and EndResizeRightPanel; ResizeRightPanel changes the
        /// width only while it is set.
        /// </summary>
        private bool isResizingRightPanel;

        /// <summary>
        /// Mouse over left tab area for a second
        /// </summary>
        private string mousedOver_button;

        /// <summary>
        /// Created lazily, with a one-second interval, by the property below on the first hover
        /// over a left tab.
        /// </summary>
        private DispatcherTimer _mouseOverLeftTabTimer;
        /// <summary>
        /// Set by CloseLeftPanel and cleared by ShowMenuPanel(true). LeftOpenCompleteToPin pins the
        /// left panel only while it is false, so a close that comes before the open animation ends
        /// cancels the pin.
        /// </summary>
        private bool cancelLeftOpen;
        private DispatcherTimer mouseOverLeftTabTimer
        {
            get
            {
                if (_mouseOverLeftTabTimer == null)
                {
                    _mouseOverLeftTabTimer = new DispatcherTimer();
                    _mouseOverLeftTabTimer.Interval = TimeSpan.FromMilliseconds(1000);
                    _mouseOverLeftTabTimer.Tick += new EventHandler(_mouseOverLeftTabTimer_Tick);
                }
                return _mouseOverLeftTabTimer;
            }

        }

        void _mouseOverLeftTabTimer_Tick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Records the hovered tab's Tag text in mousedOver_button, which ShowMenuPanel later reads
        /// to choose the open expander; a sender that is not a FrameworkElement clears it.
        /// </summary>
        protected void LeftSideTab_MouseEnter(object sender, EventArgs e)
        {
            FrameworkElement ctrl = sender as FrameworkElement;
            if (ctrl != null)
            {
                mousedOver_button = ctrl.Tag.ToString();
            }
            else
            {
                mousedOver_button = null;
            }

            mouseOverLeftTabTimer.Start();

        }
        /// <summary>
        /// mousedOver_button ends null here, so the panel opens with its expanders as they were.
        /// </summary>
        private void LeftSideTab_Click(object sender, RoutedEventArgs e)
        {

            FrameworkElement ctrl = sender as FrameworkElement;
            if (ctrl != null)
            {
                mousedOver_button = null;
            }
            else
            {
                mousedOver_button = null;
            }

            ShowMenuPanel();
        }

        /// <summary>
        /// Shows the properties panel.
        /// </summary>
        public void ShowPropertiesPanel()
        {
            // Opens the right panel without pinning it, so an outside click closes it again.
            ShowPropertiesPanel(false);
            
        }

        /// <summary>
        /// Shows the properties panel.
        /// </summary>
        public void ShowPropertiesPanel(bool pin)
        {
            // Asking for the settings shows the settings area, also after a click on the layout hid it.
            if (RightPanelType == SidePanelType.SETTINGS)
                MainWindowVM.RightSettings_Visibility = Visibility.Visible;

            // When pin is set, the handler is removed before it is added, so repeated calls leave
            // a single subscription; RightPanelOpenedToPin then pins the panel once the opening
            // animation completes. The lock is taken on the shared storyboard resource that
            // RightPanelOpenedToPin also locks.
            Storyboard storyboard = (Storyboard)this.Resources["ShowRightPanel"];
            lock (storyboard)
            {
                if (pin)
                {
                    storyboard.Completed -= RightPanelOpenedToPin;
                    storyboard.Completed += RightPanelOpenedToPin;
                }
            }

            storyboard.Begin();
            // Registering for outside clicks lets OffRightPanel_Click close the panel when the
            // user clicks elsewhere, unless the panel is pinned by then.
            WindowClickTracker.RegisterForOutOfElementClick(RightPanel, OffRightPanel_Click);
        }

        /// <summary>
        /// Detaches itself so later unpinned openings through the same storyboard do not pin the
        /// panel.
        /// </summary>
        private void RightPanelOpenedToPin(object sender, EventArgs e)
        {
            Storyboard storyboard = (Storyboard)this.Resources["ShowRightPanel"];
            lock (storyboard)
            {
                storyboard.Completed -= RightPanelOpenedToPin;
            }
            MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned = true;
        }


        private void RightPanelClose_Click(object sender, RoutedEventArgs e)
        {

            CloseRightPanel();

        }


        /// <summary>
        /// Clicks outside a pinned panel leave it open.
        /// </summary>
        private void OffRightPanel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned == false)
            {
                CloseRightPanel();
            }
        }


        /// <summary>
        /// Close the right panel of the main UI.
        /// </summary>
        public void CloseRightPanel()
        {
            // Closing resets the panel: it stops listening for outside clicks, moves keyboard
            // focus to the next element, collapses the settings area, unpins, and returns the
            // panel type to PROPERTIES.
            WindowClickTracker.DeregisterForOutOfElementClick(RightPanel, OffRightPanel_Click);
            //If we are losing focus while loosing our context let's cleanup our mess.
            UIElement fcsdEl = Keyboard.FocusedElement as UIElement;

            FocusNavigationDirection dir;
            dir = FocusNavigationDirection.Next;
            TraversalRequest tReq = new TraversalRequest(dir);
            if (fcsdEl != null)
            {
                fcsdEl.MoveFocus(tReq);
            }

            MainWindowVM.RightSettings_Visibility = Visibility.Collapsed;
            MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned = false;
            RightPanelType = SidePanelType.PROPERTIES;

            Storyboard storyboard = (Storyboard)this.Resources["HideRightPanel"];
            ThicknessAnimationUsingKeyFrames rightPanelHideAnimation = (ThicknessAnimationUsingKeyFrames)storyboard.Children[0];
            // The first key frame of the hide animation is overwritten with the view model's
            // current hidden margin before Begin, so the panel slides to that margin and not to
            // the value written in the resource.
            rightPanelHideAnimation.KeyFrames[0].Value = MainWindowVM.RightPanelHiddenMargin;
            storyboard.Begin();
        }

        private void LeftPanelClose_Click(object sender, RoutedEventArgs e)
        {
            CloseLeftPanel();
        }
        /// <summary>
        /// Only an unpinned left panel is closed by an outside click.
        /// </summary>
        private void OffLeftPanel_Click(object sender, RoutedEventArgs e)
        {

            if (MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned == false)
            {
                CloseLeftPanel();
            }

        }

        /// <summary>
        /// cancelLeftOpen is raised first so that a pin still pending from ShowMenuPanel(true) is
        /// dropped when its animation completes.
        /// </summary>
        public void CloseLeftPanel()
        {
            cancelLeftOpen = true;
            if (MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned)
                MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned = false;
            Storyboard storyboard = (Storyboard)this.Resources["HideLeftPanel"];
            storyboard.Begin();
            WindowClickTracker.DeregisterForOutOfElementClick(LeftPanel, OffLeftPanel_Click);
        }
        /// <summary>
        /// Opens the left panel without pinning it.
        /// </summary>
        public void ShowMenuPanel()
        {
            ShowMenuPanel(false);
        }
        public void ShowMenuPanel(bool pin)
        {

            //Open the clicked one
            if (!string.IsNullOrEmpty(mousedOver_button) && mousedOver_button != "Menu")
            {
                // One expander flag becomes true when the tag is Workflow, Charts, Tools or
                // Settings; for example, Charts opens only the chart expander and closes the other
                // three. Any other tag except Menu closes all four, and an empty tag or Menu
                // changes none.
                MainWindowVM.CurrentAppSettings.UI_Preferences.IsWorkflowExpanderOpen = mousedOver_button == "Workflow";
                MainWindowVM.CurrentAppSettings.UI_Preferences.IsChartExpanderOpen = mousedOver_button == "Charts";
                MainWindowVM.CurrentAppSettings.UI_Preferences.IsToolsExpanderOpen = mousedOver_button == "Tools";
                MainWindowVM.CurrentAppSettings.UI_Preferences.IsHardwareExpanderOpen = mousedOver_button == "Settings";
            }


            Storyboard storyboard = (Storyboard)this.Resources["ShowLeftPanel"];
            // Pinning clears cancelLeftOpen and attaches LeftOpenCompleteToPin once, by removing
            // it before adding it.
            if (pin)
            {
                cancelLeftOpen = false;
                storyboard.Completed -= LeftOpenCompleteToPin;
                storyboard.Completed += LeftOpenCompleteToPin;
            }
            storyboard.Begin();
            // mousedOver_button is cleared after use, so a later open without a fresh hover keeps
            // the expanders as they are.
            WindowClickTracker.RegisterForOutOfElementClick(LeftPanel, OffLeftPanel_Click);
            mousedOver_button = null;
        }

        /// <summary>
        /// Pins only if no close came in between, while cancelLeftOpen is still false, and detaches
        /// itself either way.
        /// </summary>
        private void LeftOpenCompleteToPin(object sender, EventArgs e)
        {
            if (cancelLeftOpen == false)
                MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned = true;
            Storyboard storyboard = (Storyboard)this.Resources["ShowLeftPanel"];
            storyboard.Completed -= LeftOpenCompleteToPin;
        }



        private DispatcherTimer _mouseOverRightTabTimer;

        private DispatcherTimer mouseOverRightTabTimer
        {
            get
            {
                if (_mouseOverRightTabTimer == null)
                {
                    _mouseOverRightTabTimer = new DispatcherTimer();
                    _mouseOverRightTabTimer.Interval = TimeSpan.FromMilliseconds(1000);
                    _mouseOverRightTabTimer.Tick += new EventHandler(_mouseOverRightTabTimer_Tick);
                }
                return _mouseOverRightTabTimer;
            }

        }

        void _mouseOverRightTabTimer_Tick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// The type is set before opening. Switching away from SETTINGS collapses the settings area
        /// in the setter, and choosing SETTINGS makes ShowPropertiesPanel show it.
        /// </summary>
        private void ShowHelp_Click(object sender, RoutedEventArgs e)
        {
            RightPanelType = SidePanelType.HELP;
            ShowPropertiesPanel();
            
        }
        private void ShowSettings_Click(object sender, RoutedEventArgs e)
        {
            RightPanelType = SidePanelType.SETTINGS;
            ShowPropertiesPanel();
        }

        private void ShowProperties_Click(object sender, RoutedEventArgs e)
        {
            RightPanelType = SidePanelType.PROPERTIES;
            ShowPropertiesPanel();
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Property Changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify property change
        /// </summary>
        /// <param name="info">Property Changed</param>
        public void NotifyPropertyChanged(String info)
        {
            // The null test skips raising the event when nothing is subscribed; the only caller
            // here is the RightPanelType setter.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region Responses to UI events

        /// <summary>
        /// The test passes only when sender is a TextBlock; its foreground is then reset to the
        /// brand's text color.
        /// </summary>
        private void SettingsSelector_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender as TextBlock is TextBlock)) { return; }
            (sender as TextBlock).Foreground = new SolidColorBrush(Util.GetBrandColor("TextColor"));
        }

        void window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
            }
            else
            {
                this.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
            }
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Maximized;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }



        /// <summary>
        /// In Report mode all report pages are printed. Otherwise the selected history of the
        /// selected layout is printed under the layout's title, cast as DataHistory, which gives
        /// null for any other page type.
        /// </summary>
        private void PrintDocument_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindowVM.CurrentWindowMode == WindowDisplayModes.Report)
            {
                CalPrintEX.PrintReport(this.MainWindowVM.CurrentReport.ReportPages, this.MainWindowVM);
            }
            else
            {
                CalPrintEX.PrintDataHistory(this.MainWindowVM.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory as DataHistory, this.MainWindowVM, this.MainWindowVM.CurrentWorkflow.SelectedCategory.SelectedLayout.TitleProp.Title);
            }
        }

        /// <summary>
        /// Does nothing without a current report.
        /// </summary>
        private void PrintReport()
        {
            if (this.MainWindowVM.CurrentReport != null)
            {
                try
                {
                    CalPrintEX.PrintReport(this.MainWindowVM.CurrentReport.ReportPages, this.MainWindowVM);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Same guard as PrintReport, for PDF output.
        /// </summary>
        private void SaveReportToPDF()
        {
            if (this.MainWindowVM.CurrentReport != null)
            {
                CalPrintEX.SaveReportAsPDF(this.MainWindowVM.CurrentReport.ReportPages, this.MainWindowVM);
            }

        }


        #endregion

        #region Depracated

        /// <summary>
        /// Shortcuts are carried out on key up, only when enabled in the preferences;
        /// ShortcutCommands does the work.
        /// </summary>
        private void OnShortcutKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

            if (!MainWindowVM.CurrentAppSettings.UI_Preferences.EnableKeyboardShortcuts)
                return;
            myShortCuts.DoKeyboardShortcut(e);
        }
        private void OnShortcutKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

            if (!MainWindowVM.CurrentAppSettings.UI_Preferences.EnableKeyboardShortcuts)
                return;

            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, which
            // is why F4 is tested there; with shortcuts enabled, Alt+F4 is marked handled.
            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0 && e.SystemKey == Key.F4)
                e.Handled = true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter does nothing when the value is unchanged. Leaving SETTINGS while the settings
        /// area is visible collapses that area, so it does not stay open under the help or
        /// properties panel.
        /// </summary>
        public SidePanelType RightPanelType
        {
            get { return _RightPanelType; }
            set
            {
                if (_RightPanelType != value)
                {
                    _RightPanelType = value;

                    if (MainWindowVM.RightSettings_Visibility == Visibility.Visible && value != SidePanelType.SETTINGS)
                        MainWindowVM.RightSettings_Visibility = Visibility.Collapsed;

                    NotifyPropertyChanged("RightPanelType");
                }
            }
        }
        /// <summary>
        /// Exposes the UI_Perfs element from the XAML as the configuration panel.
        /// </summary>
        public IConfingPanel ConfigPanel
        {
            get { return UI_Perfs; }
        }

        #endregion

        #region UIEventHandlers

        /// <summary>
        /// Clicks that no other handler has taken clear the active element; Handled stays false, so
        /// the event keeps routing.
        /// </summary>
        private void ClearChildClick(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled == false)
            {
                MainWindowVM.ActiveElement = null;
                e.Handled = false;
            }
        }
        /// <summary>
        /// Clears the focused element of the RightPanel focus scope, for unhandled clicks only.
        /// </summary>
        private void ClearRightPanelFocus(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled == false)
            {
                FocusManager.SetFocusedElement(RightPanel, null);
            }
        }
        /// <summary>
        /// Any click here collapses the settings area and closes whichever side panels are
        /// unpinned, then selects the clicked workflow component if it is not already active.
        /// </summary>
        private void ClosePanels(object sender, MouseButtonEventArgs e)
        {
            MainWindowVM.RightSettings_Visibility = Visibility.Collapsed;
            if (!MainWindowVM.CurrentAppSettings.UI_Preferences.LeftPanelPinned)
                CloseLeftPanel();
            if (!MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelPinned)
                CloseRightPanel();

            if ((sender as FrameworkElement).DataContext is WorkflowComponent && !((sender as FrameworkElement).DataContext as WorkflowComponent).Active)
            {
                ((sender as FrameworkElement).DataContext as WorkflowComponent)._Select();
            }
        }
        /// <summary>
        /// The clicked item's data context becomes the active element when it can be activated. The
        /// help request is then passed to the view model, whose ChildWindowRequest event this
        /// window handles in HandleChildWindowRequest.
        /// </summary>
        private void HelpMenuClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderAsFrameworkElement = sender as FrameworkElement;

            if (senderAsFrameworkElement != null)
            {
                IActivate activateItem = senderAsFrameworkElement.DataContext as IActivate;

                if (activateItem != null)
                {
                    MainWindowVM.ActiveElement = activateItem;
                }
            }

            MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.HelpRequest);
        }

        /// <summary>
        /// Selects the workflow component behind the clicked element.
        /// </summary>
        private void History_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is WorkflowComponent)
            {
                ((sender as FrameworkElement).DataContext as WorkflowComponent)._Select();
            }
        }

        /// <summary>
        /// Same flow as HelpMenuClick, ending in a properties request.
        /// </summary>
        private void PropertiesMenuClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderAsFrameworkElement = sender as FrameworkElement;

            if (senderAsFrameworkElement != null)
            {
                IActivate activateItem = senderAsFrameworkElement.DataContext as IActivate;

                if (activateItem != null)
                {
                    MainWindowVM.ActiveElement = activateItem;
                }
            }

            MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.PropertiesRequest);
        }




        /// <summary>
        /// The item is the menu's data context, and its type picks the list it moves within: a
        /// DataHistory within the selected layout, a ReportPage within the report pages, a Layout
        /// within the selected category, and a LayoutCategory within the workflow. The category
        /// test compares exact types, so a subclass of LayoutCategory is not moved.
        /// </summary>
        private void MoveUpLayout_Click(object sender, RoutedEventArgs e)
        {
            object itemToRemove = null;
            MenuItem senderAsMenuItem = sender as MenuItem;

            if (senderAsMenuItem != null)
            {
                // Get selected data
                itemToRemove = senderAsMenuItem.DataContext;
            }

            if (itemToRemove != null)
            {
                if (itemToRemove is DataHistory)
                {
                    this.MainWindowVM.CurrentWorkflow.SelectedCategory.SelectedLayout.MoveUp(itemToRemove as DataHistoryReportPageBase);
                }
                else if (itemToRemove is ReportPage)
                {
                    this.MainWindowVM.CurrentReport.ReportPages.MoveUp(itemToRemove as DataHistoryReportPageBase);
                }
                else if (itemToRemove is Layout)
                {
                    this.MainWindowVM.CurrentWorkflow.SelectedCategory.MoveUp(itemToRemove as Layout);
                }
                else if (itemToRemove.GetType() == typeof(LayoutCategory))
                {
                    this.MainWindowVM.CurrentWorkflow.MoveUp(itemToRemove as LayoutCategory);
                }


            }
        }

        /// <summary>
        /// Uses the same choice of list as MoveUpLayout_Click, but moves the item one place down.
        /// </summary>
        private void MoveDownLayout_Click(object sender, RoutedEventArgs e)
        {
            object itemToRemove = null;
            MenuItem senderAsMenuItem = sender as MenuItem;

            if (senderAsMenuItem != null)
            {
                // Get selected data
                itemToRemove = senderAsMenuItem.DataContext;
            }

            if (itemToRemove != null)
            {
                if (itemToRemove is DataHistoryReportPageBase)
                {
                    if (itemToRemove is DataHistory)
                    {
                        this.MainWindowVM.CurrentWorkflow.SelectedCategory.SelectedLayout.MoveDown(itemToRemove as DataHistoryReportPageBase);
                    }
                    else if (itemToRemove is ReportPage)
                    {
                        this.MainWindowVM.CurrentReport.ReportPages.MoveDown(itemToRemove as ReportPage);
                    }

                }
                if (itemToRemove is Layout)
                {
                    this.MainWindowVM.CurrentWorkflow.SelectedCategory.MoveDown(itemToRemove as Layout);
                }
                else if (itemToRemove.GetType() == typeof(LayoutCategory))
                {
                    this.MainWindowVM.CurrentWorkflow.MoveDown(itemToRemove as LayoutCategory);
                }
            }
        }

        /// <summary>
        /// Only report pages can be deleted here, and only while the report has more than one page.
        /// With two pages the user is asked; with one, nothing happens and no prompt appears. The
        /// page is removed only on OK.
        /// </summary>
        private void DeleteLayout_Click(object sender, RoutedEventArgs e)
        {
            ReportPage deleteReportPage = null;
            MenuItem senderAsMenuItem = sender as MenuItem;

            if (senderAsMenuItem != null)
            {
                // Get selected data
                deleteReportPage = senderAsMenuItem.DataContext as ReportPage;
            }

            if (deleteReportPage != null && this.MainWindowVM.CurrentReport.ReportPages.History.Count > 1)
            {

                System.Windows.Forms.DialogResult result = UI_IUserInteraction.GetUserResponse(
                    Util.LOC("CONFIRM_REMOVE_REPORT_PAGE"),
                    Util.LOC("CONFIRM_DELETE"),
                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                    System.Windows.Forms.MessageBoxIcon.Information
                    );

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    this.MainWindowVM.CurrentReport.ReportPages.RemoveReportPage(deleteReportPage);
                }
            }


        }

        /// <summary>
        /// The copied page's save data is taken now, at paste time, and added as a new page of the
        /// target page's parent report; nothing happens unless the copy item is a ReportPage.
        /// </summary>
        private void PasteReportPageFromPointer_Click(object sender, RoutedEventArgs e)
        {
            ReportPage itemToRemove = null;
            MenuItem senderAsMenuItem = sender as MenuItem;

            if (senderAsMenuItem != null)
            {
                // Get selected data
                itemToRemove = senderAsMenuItem.DataContext as ReportPage;
            }

            //Paste new report page
            if (itemToRemove != null && MainWindowVM.WorkflowCopyItem is ReportPage)
            {
                (itemToRemove.Parent as Report).AddNewReportPage(((MainWindowVM.WorkflowCopyItem as ReportPage).GetSaveData(WorkflowSaveRestoreTypes.WorkflowCopyPate)));


            }
        }

        /// <summary>
        /// Only a reference is stored, so changes made to the item before pasting are included in
        /// what is pasted.
        /// </summary>
        private void SetCopyPointer_Click(object sender, RoutedEventArgs e)
        {
            WorkflowComponent itemToCopy = null;
            MenuItem senderAsMenuItem = sender as MenuItem;

            if (senderAsMenuItem != null)
            {
                itemToCopy = senderAsMenuItem.DataContext as WorkflowComponent;
            }
            if (itemToCopy != null)
            {

                this.MainWindowVM.WorkflowCopyItem = itemToCopy;

            }

        }

        #endregion

        #region Derived Code back from .NET 3.5
        /// <summary>
        /// These overloads request the panel without changing the active element.
        /// </summary>
        private void PropertiesMenuClick(object sender, EventArgs e)
        {
            this.MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.PropertiesRequest);
        }

        private void HelpMenuClick(object sender, EventArgs e)
        {
            this.MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.HelpRequest);
        }




        /// <summary>
        /// When the Help menu item is clicked, ensure the active case is selected, then show the help panel.
        /// </summary>
        /// <param name="sender">Sender mentions focused element so we can switch active items</param>
        /// <param name="e"></param>
        private void HelpMnu_Click(object sender, RoutedEventArgs e)
        {
            // If somehow the active element is different from the selected element, switch them so they are the same.
            FrameworkElement senderAsFrameworkElement = sender as FrameworkElement;
            // Unlike HelpMenuClick, help is requested only when the data context can be activated.
            IActivate senderDataContextIActivate = senderAsFrameworkElement.DataContext as IActivate;
            if (senderDataContextIActivate != null)
            {
                this.MainWindowVM.ActiveElement = senderDataContextIActivate;
                this.MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.HelpRequest);
            }

        }

        /// <summary>
        /// When the Settings menu item is clicked, ensure the active case is selected, then show the settings panel.
        /// </summary>
        /// <param name="sender">Sender mentions focused element so we can switch active items</param>
        /// <param name="e"></param>
        private void PropertiesMnu_Click(object sender, RoutedEventArgs e)
        {
            // If somehow the active element is different from the selected element, switch them so they are the same.
            FrameworkElement senderAsFrameworkElement = sender as FrameworkElement;
            // Likewise, properties are requested only when the data context can be activated.
            IActivate senderDataContextIActivate = senderAsFrameworkElement.DataContext as IActivate;
            if (senderDataContextIActivate != null)
            {
                this.MainWindowVM.ActiveElement = senderDataContextIActivate;
                this.MainWindowVM.MakeChildWindowRequest(null, ChildWindowRequestType.PropertiesRequest);
            }


        }


        /// <summary>
        /// Releasing capture ends the drag begun in StartResizeRightPanel.
        /// </summary>
        private void EndResizeRightPanel(object sender, MouseButtonEventArgs e)
        {
            rightResizeRect.ReleaseMouseCapture();
            isResizingRightPanel = false;
        }

        private void ResizeRightPanel(object sender, MouseEventArgs e)
        {
            if (isResizingRightPanel && RightPanelType != SidePanelType.SETTINGS)
            {
                // The mouse position is taken relative to the panel, so dragging left of its left
                // edge gives a negative X that widens it: a pointer 20 pixels left of the edge
                // adds 20 to RightPanelWidth. The settings panel is not resized this way.
                Point point = e.GetPosition(RightPanel);
                MainWindowVM.CurrentAppSettings.UI_Preferences.RightPanelWidth -= point.X;
            }
        }

        private void StartResizeRightPanel(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps move and button-up events coming to the resize rectangle
            // after the pointer leaves it.
            rightResizeRect.CaptureMouse();
            isResizingRightPanel = true;
        }



        /// <summary>
        /// When the Export menu item of a report page is clicked...
        /// </summary>
        /// <param name="sender">The Export menu item of the report page.</param>
        /// <param name="e"></param>
        private void Export_Click(object sender, RoutedEventArgs e)
        {

            FrameworkElement senderAsFrameworkElement = sender as FrameworkElement;
            ReportPage rp = senderAsFrameworkElement.DataContext as ReportPage;
            // Only report pages are exported; any other data context is ignored.
            if (rp != null)
            {
                // This will export a report page.
                this.MainWindowVM.WFLoadSave.SaveReportPage(rp);
            }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            this.MainWindowVM.WFLoadSave.AddReportPage();
        }

        private void ClearWorkflowData_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.DialogResult response = UI_IUserInteraction.GetUserResponse(
                Util.LOC("CONFIRM_WORKFLOW_CLEAR"),
                String.Empty,
                System.Windows.Forms.MessageBoxButtons.OKCancel,
                System.Windows.Forms.MessageBoxIcon.Information
                );

            // Workflow data is cleared only after the user confirms with OK.
            if (response == System.Windows.Forms.DialogResult.OK)
            {
                this.MainWindowVM.CurrentWorkflow.ClearData();
            }
        }

        #region IDisposable Members


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing true the blocking IO splash is disposed; the finalizer passes false,
            // and then no managed object is touched.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (IO_Splash != null)
                        IO_Splash.Dispose();
                }
            }
            disposedValue = true;
        }

        /// <summary>
        /// Set at the end of each Dispose(bool) call, so the disposing work runs once.
        /// </summary>
        protected bool disposedValue = false;

        #region IDisposable Members

        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running after an explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Window1()
        {
            Dispose(false);
        }

        #endregion

        #endregion



        #endregion
    }
}
