/*
 * Builds the main window's view model on top of the workflow AppContext. The constructor reads the
 * chart and tool definitions, hands them to the child window factory, and then creates the DDC
 * window, the calibration database window and the floating pattern window on the UI dispatcher. It
 * also builds the customer database child window from the tool list. Most Show* overrides open a
 * modal dialog and give it a ChildWindowBaseVM wrapper over this context, which is disposed when
 * the dialog returns. All the calibration database entry points share one DB_Window, guarded by
 * its IsOpen flag. Change events from the current IO context and from the UI preferences are
 * re-raised as derived properties such as CurrentPieTimer and RightPanelHiddenMargin.
 */
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace CalUI
{
    public class Window1VM : AppContext
    {
        #region Private members

        /// <summary>
        /// Created once in InitUI_ChildWindows and reused by ShowDDC_Window, which shows this same
        /// instance each time rather than building a new one.
        /// </summary>
        private UI_DDC_Window DDC_Window;
        /// <summary>
        /// Shared by every calibration, identity, calibrator, client, location, workstation and
        /// display entry point below. Each of them checks IsOpen first, so a second request while
        /// the window is open does nothing.
        /// </summary>
        private CalibrationDB_Window DB_Window;

        #endregion

        #region NOT implemented members

        /// <summary>
        /// Assigned on the dispatcher thread during construction. ShowPatternWindow shows and
        /// focuses it, so it must already exist by the time that method is called.
        /// </summary>
        public FloatingPatternWindow AppPatternWindow
        {
            get;
            private set;
        }

        #endregion

        #region Window1VM members

        /// <summary>
        /// The chart and tool lists are read from the files the loader names; the child windows,
        /// the pattern window and the customer database window are built once the base context is up.
        /// </summary>
        public Window1VM(Bootstrapper loader)
            : base(loader, new CalIOPrompt())
        {
            // Both lists are loaded before the factory is initialised and before any child window
            // is built. UI_ChildWindowInit searches ToolProps and calls the factory, so this order
            // must be kept.
            Chartprops = ChartPropertiesDefinition.ReadInXML(ConfigManager.LoaderFileInfo.ChartsXmlPath);
            ToolProps = ChartPropertiesDefinition.ReadInXML(ConfigManager.LoaderFileInfo.ToolsXmlPath);
            ChildWindowFactory.InitFacotry(Chartprops, ToolProps);

            // Invoke is synchronous, so DDC_Window and DB_Window already exist when the
            // constructor goes on to the next steps.
            InitUI_ChildWindows();
            App.Current.Dispatcher.Invoke((Action)(() => AppPatternWindow = new FloatingPatternWindow(this)));
            // If ToolProps has no CUSTOMERDATABASE entry, _UI_CustomerDB stays null and
            // UI_CustomerDB returns null.
            UI_ChildWindowInit(ref _UI_CustomerDB, ChildWindowTypes.CUSTOMERDATABASE);

            // With this subscription, a change to the preferred right panel width makes bindings
            // re-read RightPanelHiddenMargin.
            CurrentAppSettings.UI_Preferences.PropertyChanged += UI_Preferences_PropertyChanged;
        }

        /// <summary>
        /// Backing field for AppDisplayModes.
        /// </summary>
        private WindowDisplayModes[] _AppDisplayModes = null;
        public WindowDisplayModes[] AppDisplayModes
        {
            get
            {
                return _AppDisplayModes;
            }
        }

        /// <summary>
        /// WPF windows are created through the application dispatcher so that they belong to the UI
        /// thread, even when the view model itself is built on another thread.
        /// </summary>
        private void InitUI_ChildWindows()
        {
            App.Current.Dispatcher.Invoke((Action)(() =>
            {
                DDC_Window = new UI_DDC_Window(this);
                DB_Window = new CalibrationDB_Window() { MainAppContext = this };
            }));
        }

        /// <summary>
        /// Maps preference property names to view-model properties that depend on them. Only
        /// RightPanelWidth is mapped, and every other name is ignored.
        /// </summary>
        void UI_Preferences_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RightPanelWidth":
                    OnPropertyChanged("RightPanelHiddenMargin");
                    break;
            }
        }

        /// <summary>
        /// targetWindow is passed by ref so that the caller's backing field is assigned directly.
        /// FirstOrDefault picks the first tool definition whose default item type matches, and when
        /// none matches the field is left as it was. Setting the width and height to NaN is the WPF
        /// value for automatic sizing.
        /// </summary>
        private void UI_ChildWindowInit(ref ChildWindow targetWindow, ChildWindowTypes typeToCreate)
        {
            // Find a sample prop that uses this preview type
            var seedProp = ToolProps.FirstOrDefault(prop => prop.defaults.ItemType == typeToCreate);
            
            // If we found one
            if (seedProp != null)
            {
                // Use the factory to create an instance
                targetWindow = ChildWindowFactory.RestoreChildWindowSaved(seedProp.defaults, null, this);
                // Let the window layout take care of itself
                targetWindow.BaseProps.ChildWidth = double.NaN;
                targetWindow.BaseProps.ChildHeight = double.NaN;
            }
        }

        #endregion

        #region Properties

        public List<ChartPropertiesDefinition> ToolProps { get; private set; }
        public List<ChartPropertiesDefinition> Chartprops { get; private set; }
        #endregion

        #region ChildWindow Patch

        private ChildWindow _UI_CustomerDB;
        public ChildWindow UI_CustomerDB
        {
            get
            {
                return _UI_CustomerDB;
            }
        }

        #endregion

        #region AppContext Overrides

        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old context to the new one,
        /// so only the current context triggers CurrentPieTimer updates. Without the unsubscribe, a
        /// replaced context would keep raising them. LocalHardware is read through
        /// CurrentIOContext, and CurrentPieTimer is refreshed together with it, so all three are
        /// announced together. Assigning the same instance again does nothing.
        /// </summary>
        public override CalContext CurrentIOContext
        {
            get
            {
                return _CurrentIOContext;
            }
            set
            {
                if (_CurrentIOContext != value)
                {
                    if (_CurrentIOContext != null)
                    {
                        _CurrentIOContext.PropertyChanged -= CurrentContextPropertyChanged;
                    }

                    _CurrentIOContext = value;
                    if (_CurrentIOContext != null)
                    {
                        _CurrentIOContext.PropertyChanged += CurrentContextPropertyChanged;
                    }

                    OnPropertyChanged("CurrentIOContext");
                    OnPropertyChanged("LocalHardware");
                    OnPropertyChanged("CurrentPieTimer");
                }
            }
        }

        /// <summary>
        /// Any property change on the current context re-raises CurrentPieTimer, whatever the
        /// property name is.
        /// </summary>
        void CurrentContextPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("CurrentPieTimer");
        }

        /// <summary>
        /// Returns this instance typed as the base AppContext, so bindings and code here can reach
        /// base-class members through one path.
        /// </summary>
        public AppContext CurrentAppContext
        {
            get
            {
                return this;
            }
        }

        protected string _AboutHeader = null;
        /// <summary>
        /// Built lazily on first read from the localized "ABOUT" text and the branded application
        /// name. The setter can override it, and setting it to null makes the next read rebuild the
        /// default.
        /// </summary>
        public string AboutHeader
        {
            get
            {
                if (_AboutHeader == null)
                {
                    _AboutHeader = String.Format("{0} {1}", Util.LOC("ABOUT"), Util.GetBrandKey("ApplicationName"));
                }

                return _AboutHeader;
            }
            set
            {
                if (_AboutHeader != value)
                {
                    _AboutHeader = value;
                    OnPropertyChanged("AboutHeader");
                }
            }
        }

        private System.Version _UIVersion = null;
        /// <summary>
        /// Cached on first read as the version of the assembly this code runs in.
        /// </summary>
        public override System.Version UIVersion
        {
            get
            {
                if (_UIVersion == null)
                {
                    _UIVersion = Assembly.GetExecutingAssembly().GetName().Version;
                }

                return _UIVersion;
            }
        }

        private System.Version _IOVersion = null;
        /// <summary>
        /// Cached on first read as the version of the assembly that defines CalDataSet.
        /// </summary>
        public override System.Version IOVersion
        {
            get
            {
                if (_IOVersion == null)
                {
                    _IOVersion = Assembly.GetAssembly(typeof(CalDataSet)).GetName().Version;
                }

                return _IOVersion;
            }
        }

        private string _DLLVersion = null;
        /// <summary>
        /// Cached on first read from the bootstrapper's Version string.
        /// </summary>
        public override string DLLVersion
        {
            get
            {
                if (_DLLVersion == null)
                {
                    _DLLVersion = _Bootstrapped.Version;
                }

                return _DLLVersion;
            }
        }



        /// <summary>
        /// Exposes the current IO context itself as the hardware consumer, or null when there is no
        /// current context.
        /// </summary>
        public IHardwareConsumer LocalHardware
        {
            get
            {
                if (CurrentIOContext != null)
                {
                    return CurrentIOContext;
                }

                return null;
            }
        }

        private Visibility _RightSettings_Visibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed, and notifies only when the value actually changes.
        /// </summary>
        public Visibility RightSettings_Visibility
        {
            get
            {
                return _RightSettings_Visibility;
            }
            set
            {
                if (_RightSettings_Visibility != value)
                {
                    _RightSettings_Visibility = value;
                    OnPropertyChanged("RightSettings_Visibility");
                }
            }
        }

        public Window1 MainWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Produces a negative right margin equal to the preferred panel width. For example, a
        /// width of 300 gives Thickness(0, 0, -300, 0), which pushes the panel past the right edge.
        /// The value is recomputed on every read, and UI_Preferences_PropertyChanged announces when
        /// to read it again.
        /// </summary>
        public Thickness RightPanelHiddenMargin
        {
            get
            {
                Thickness result = new Thickness();
                result.Top = result.Left = result.Bottom = 0;
                result.Right = -CurrentAppContext.CurrentAppSettings.UI_Preferences.RightPanelWidth;
                return result;
            }
        }

        private System.Windows.Documents.FixedDocument _FixedDoc = null;
        /// <summary>
        /// Notifies only when a different document instance is assigned.
        /// </summary>
        public System.Windows.Documents.FixedDocument FixedDoc
        {
            get
            {
                return _FixedDoc;
            }
            set
            {
                if (_FixedDoc != value)
                {
                    _FixedDoc = value;
                    OnPropertyChanged("FixedDoc");
                }
            }
        }

        /// <summary>
        /// The profiler receives this context and the context manager's current meter response
        /// before the modal window opens.
        /// </summary>
        public override void ShowMeterProfiler()
        {
            MeterProfileAppWindow appWindow = new MeterProfileAppWindow();
            MeterProfiler profiler = appWindow.GetProfiler();
            profiler.TheAppContext = this;
            profiler.SetTargetMeter(TheContextManager.MeterResponse);
            appWindow.ShowDialog();
        }

        public override void ShowGamutTargetEditor()
        {
            GamutTargetEditorAppWindow appWindow = new GamutTargetEditorAppWindow();
            // ShowDialog blocks until the editor closes, so the wrapper context is disposed only
            // after the user has finished with it. The same pattern is used by the DiscIR,
            // preferences, logging and licensing dialogs below.
            using (ChildWindowBaseVM ControlContext = new ChildWindowBaseVM(this))
            {
                appWindow.targetEditor.TheAppContext = ControlContext;
                appWindow.ShowDialog();
            }
        }

        public override void ShowDiscIR_Editor()
        {
            DiscIR_AppWindow appWindow = new DiscIR_AppWindow();
            using (ChildWindowBaseVM ControlContext = new ChildWindowBaseVM(this))
            {
                appWindow.targetEditor.TheAppContext = ControlContext;
                appWindow.ShowDialog();
            }
        }

        public override void ShowLevelsEditor()
        {
            // The levels editor receives the Loader directly instead of a wrapper context.
            LevelsEditorAppWindow appWindow = new LevelsEditorAppWindow(Loader);
            appWindow.ShowDialog();
        }

        public override void ShowAboutWindow()
        {
            AboutWindow about = new AboutWindow();
            // The about window's bindings resolve against this view model, which provides
            // properties such as AboutHeader and the version values.
            about.DataContext = this;
            about.ShowDialog();
        }

        public override void ShowPreferences()
        {
            PreferencesAppWindow appWindow = new PreferencesAppWindow();
            using (ChildWindowBaseVM ControlContext = new ChildWindowBaseVM(this))
            {
                appWindow.targetEditor.ChildContext = ControlContext;
                appWindow.ShowDialog();
            }
        }

        public override void ShowLogging()
        {
            LoggingAppWindow appWindow = new LoggingAppWindow();
            using (ChildWindowBaseVM ControlContext = new ChildWindowBaseVM(this))
            {
                appWindow.targetEditor.ControlContext = ControlContext;
                appWindow.ShowDialog();
            }
        }

        public override void ShowLicensing()
        {
            LicensingAppWindow appWindow = new LicensingAppWindow();
            using (ChildWindowBaseVM ControlContext = new ChildWindowBaseVM(this))
            {
                appWindow.targetEditor.ChildContext = ControlContext;
                appWindow.ShowDialog();
            }
        }

        public override void ShowFindMeter()
        {
            DoFindMeter(false, -1);
        }

        public override void ShowFindMeter(int serialMask)
        {
            DoFindMeter(false, serialMask);
        }

        public override void ShowFindMeterUSB()
        {
            DoFindMeter(true, -1);
        }

        /// <summary>
        /// Once the modal finder closes, the last entry of ConnectedMeterResponses becomes the
        /// current meter response. For example, with three connected responses, index 2 is chosen.
        /// With none, the current response is left unchanged.
        /// </summary>
        private void DoFindMeter(bool usbOnly, int serialMask)
        {
            MeterFinder finder = new MeterFinder(this);
            finder.USB_Only = usbOnly;
            finder.ShowDialog();

            int newIdx = TheContextManager.ConnectedMeterResponses.Length;

            if (newIdx > 0)
            {
                TheContextManager.MeterResponse = TheContextManager.ConnectedMeterResponses[newIdx - 1];
            }
        }

        public override void ShowFindSource()
        {
            // Each call builds a fresh source settings view model, and the finder is disposed
            // after its dialog closes.
            using (SourceFinder finder = new SourceFinder(new UI_SourceSettingsVM(this)))
            {
                finder.ShowDialog();
            }
        }

        public override void ShowFindSource(int sourceID, string sourceArg)
        {
            using (SourceFinder finder = new SourceFinder(new UI_SourceSettingsVM(this)))
            {
                // The source id and argument are preset before the dialog opens, so the finder
                // starts out aimed at that source.
                finder.SetAutoConntect(sourceID, sourceArg);
                finder.ShowDialog();
            }
        }

        public override void ShowFindSource(int sourceID, Cal.CalIO.ConnectionMethod connectType, string sourceArg)
        {
            using (SourceFinder finder = new SourceFinder(new UI_SourceSettingsVM(this)))
            {
                finder.SetAutoConntect(sourceID, sourceArg);
                finder.ShowDialog();
            }
        }

        public override void ShowFindDisplay()
        {
            // The finder is built with true only in this no-argument overload; the auto-connect
            // overloads pass false and preset the connection before showing it.
            using (DisplayFinder finder = new DisplayFinder(new UI_DisplaySettingsVM(this), true))
            {
                finder.ShowDialog();
            }
        }

        public override void ShowFindDisplay(int displayID, string displayArg)
        {
            using (DisplayFinder finder = new DisplayFinder(new UI_DisplaySettingsVM(this), false))
            {
                finder.SetAutoConnect(displayID, displayArg);
                finder.ShowDialog();
            }
        }

        public override void ShowFindDisplay(int displayID, Cal.CalIO.ConnectionMethod connectType, string displayArg)
        {
            using (DisplayFinder finder = new DisplayFinder(new UI_DisplaySettingsVM(this), false))
            {
                finder.SetAutoConnect(displayID, connectType, displayArg);
                finder.ShowDialog();
            }
        }

        public override void ShowFindClient()
        {
            // The client finder receives both a source settings and a display settings view model
            // built over this context.
            using (ClientFinder finder = new ClientFinder(new UI_SourceSettingsVM(this), new UI_DisplaySettingsVM(this), 26, 38))
            {
                finder.ShowDialog();
            }
        }

        public override void ShowStartCalibration()
        {
            if (!DB_Window.IsOpen)
            {
                // The main window becomes the owner before the modal call, so the database window
                // opens tied to it.
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.StartSession));
            }
        }

        public override void ShowStartCalibration(string workflowPath)
        {
            if (!DB_Window.IsOpen)
            {
                DB_Window.Owner = App.Current.MainWindow;

                // The workflow path travels to the database window in TargetStateObj.
                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.StartSession)
                {
                    TargetStateObj = workflowPath
                });
            }
        }

        public override void ShowSaveCalibration()
        {
            if (!DB_Window.IsOpen)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.SaveSession));
            }
        }

        public override void ShowFindCalibration()
        {
            if (!DB_Window.IsOpen)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.FindSession));
            }
        }

        public override void ShowPatternWindow()
        {
            AppPatternWindow.Show();
            AppPatternWindow.Focus();
        }

        /// <summary>
        /// Returns silently unless the licence allows importing and exporting targets. The file is
        /// read as an XML string, deserialized into FullColorspaceTargets_XML and imported into the
        /// current workflow's colorspace options. Any exception during deserialization or import,
        /// or a missing file, produces the failure message with the file name. Comparing with true
        /// treats a cancelled dialog and a null result alike.
        /// </summary>
        public override void ImportTargets()
        {
            if (!LicensedFeatures.CurrentPermissions.Features.TargetsImportExport)
            {
                return;
            }

            Microsoft.Win32.OpenFileDialog importDialog = new Microsoft.Win32.OpenFileDialog();
            importDialog.Filter = "CalMAN Targets File|*.ctfx";
            if (importDialog.ShowDialog(App.Current.MainWindow) == true)
            {
                if (System.IO.File.Exists(importDialog.FileName))
                {
                    string target = Cal.CalIO.CalXML_Writer.GetXmlString(importDialog.FileName);
                    try
                    {
                        Cal.CalIO.FullColorspaceTargets_XML tgt = (Cal.CalIO.FullColorspaceTargets_XML)Cal.CalIO.CalXML_Writer.XML_StringToObject(typeof(Cal.CalIO.FullColorspaceTargets_XML), target);
                        Cal.CalIO.ConfigurationManager.ImportTarget(tgt, CurrentWorkflow.ColorspaceOptions);
                        // The "{0}" placeholder in the localized text is replaced with the gamut
                        // name using string Replace rather than String.Format.
                        Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("TARGET_IMPORT_COMPLETE").Replace("{0}", tgt.GamutName), "", System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                    catch
                    {
                        Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("TARGET_IMPORT_FAILED").Replace("{0}", importDialog.FileName), "", System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    Cal.CalIO.UI_IUserInteraction.ShowUserMessage(Util.LOC("TARGET_IMPORT_FAILED").Replace("{0}", importDialog.FileName), "", System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
        }

        public override void ExportTargets()
        {
            if (!LicensedFeatures.CurrentPermissions.Features.TargetsImportExport)
            {
                return;
            }

            // The targets are built from the current workflow before the save dialog opens, so
            // this work is done even if the user cancels.
            Cal.CalIO.FullColorspaceTargets_XML tgt = Cal.CalIO.ConfigurationManager.ExportTargets(CurrentWorkflow.ColorspaceOptions);

            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.Filter = "CalMAN Targets File|*.ctfx";
            if (saveDialog.ShowDialog(App.Current.MainWindow) == true)
            {
                Cal.CalIO.CalXML_Writer.WriteXMLString(new System.IO.FileInfo(saveDialog.FileName), tgt, true);
            }
        }

        public override void EditCalibration()
        {
            if (!DB_Window.IsOpen)
            {
                DB_Window.Owner = App.Current.MainWindow;

                // Opens the start-session mode in Edit state, with the active calibration session
                // as the object to edit.
                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.StartSession,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = ActiveCalibrationSession
                });
            }
        }

        public override void EditCurrentIdentity()
        {
            // Besides the IsOpen guard, each edit entry point also requires its own database
            // feature permission. It wraps the matching part of the active session in an Editable*
            // object for the window to edit, so ActiveCalibrationSession must not be null.
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditIdentity)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.IdentityMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableIdentity(ActiveCalibrationSession.Identity)
                });
            }
        }

        public override void EditCurrentCalibrator()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditCalibrator)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.CalibratorMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableCalibrator(ActiveCalibrationSession.Calibrator)
                });
            }
        }

        public override void EditCurrentClient()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditClient)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.ClientMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableClient(ActiveCalibrationSession.Client)
                });
            }
        }

        public override void EditCurrentLocation()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditLocation)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.LocationMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableClientLocation(ActiveCalibrationSession.Location)
                });
            }
        }

        public override void EditCurrentDisplaySystem()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditWorkstation)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.WorkstationMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableWorkstation(ActiveCalibrationSession.Workstation)
                });
            }
        }

        public override void EditCurrentDisplay()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditDisplay)
            {
                DB_Window.Owner = App.Current.MainWindow;

                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.DisplayMode,
                    CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage)
                {
                    TargetStateObj = new EditableDisplay(ActiveCalibrationSession.Display)
                });
            }
        }

        public override void NewDisplaySystem()
        {
            if (!DB_Window.IsOpen && LicensedFeatures.CurrentPermissions.DB_Features.EditWorkstation)
            {
                DB_Window.Owner = App.Current.MainWindow;

                // Uses the same workstation mode and permission as EditCurrentDisplaySystem, but
                // in New state and with no target object.
                DB_Window.ShowDialog(new CalibrationModeChangeEventArgs(CalibrationDB_Window_Mode.WorkstationMode,
                    CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage));
            }
        }

        public override void ShowDDC_Window()
        {
            // Opened modeless with Show, so the main window stays usable while it is open.
            DDC_Window.Owner = App.Current.MainWindow;
            DDC_Window.Show();
        }
        #endregion

        #region XAML Helper Members

        /// <summary>
        /// Turns the application's current culture name into the XmlLanguage that WPF uses for
        /// formatting in XAML.
        /// </summary>
        public static System.Windows.Markup.XmlLanguage CurrentCultureName { get { return System.Windows.Markup.XmlLanguage.GetLanguage(AppContext.CurrentCulture.Name); } }

        #endregion

        protected override void ShowLicenseDisplayClient(CalDisplay display)
        {
            // Runs synchronously on the UI thread. When the licence window reports the client as
            // authorized, an action string is built from the display's init data: the COM port for
            // serial connections, the IP for socket connections, or an empty string otherwise. For
            // example, display type 5 on port 3 gives "APPLICATION_SHELL.FindDisplay(5, 3)". That
            // action is enqueued as a synchronous command on the shared action queue.
            App.Current.Dispatcher.Invoke((Action)(() =>
            {
                ClientLicenseWindow launchDlg = new ClientLicenseWindow(display, LicensedFeatures);
                launchDlg.ShowDialog();

                if (launchDlg.Authorized)
                {
                    DisplayInitObject init = display.InitedFrom;

                    int displayType = init.DisplayInfo.Value;
                    string arg = "";

                    if (init.COMM)
                    {
                        arg = init.CommPort.ToString();
                    }
                    else if (init.Socket)
                    {
                        arg = init.IP;
                    }

                    string actionID;

                    actionID = String.Format("APPLICATION_SHELL.FindDisplay({0}, {1})", displayType, arg);

                    DecodedAppAction action = new DecodedAppAction(actionID, this, this.CurrentIOContext, null);

                    AppActionQueue.Instance.EnqueueSyncCommand(action);
                }
            }));
        }

        protected override void BuildPrintableReport()
        {
            base.BuildPrintableReport();
        }
       
        public override void ShowLoadReportTemplate()
        {
            // The template loader receives this context and runs as a modal dialog.
            LoadReportTemplateWindow loadTemp = new LoadReportTemplateWindow(this);
            loadTemp.ShowDialog();
        }
    }
}
