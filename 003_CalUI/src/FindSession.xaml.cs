/*
 * Searches the calibration database and lets the user reopen a found session. When the data
 * context becomes an AppContext, the control takes its database and runs a search. Later changes
 * to the search text also start searches, which run in the background and publish to
 * SummariesFound on the UI thread. The grid columns are built in code, with localized headers and
 * with visibility bound to licensed-feature flags. Opening a selected row or browsing for a file
 * first asks for the main window to close, then loads the session archive through the workflow
 * loader.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using CalMAN_Workflow;
using Cal.CalDB;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for FindSession.xaml
    /// </summary>
    public partial class FindSession : UserControl, IDB_Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event CalibrationModeChangeHandler ModeChangeRequest;

        /// <summary>
        /// Localized text shown in the search box when it is empty. Whenever SearchText equals this
        /// value, the search runs as an empty term.
        /// </summary>
        readonly string SearchPlaceHolder;



        public FindSession()
        {
            // This must be set before SearchText is assigned below, because the SearchText setter
            // compares incoming values against the placeholder.
            SearchPlaceHolder = Util.LOC("SEARCH_HOLDER");
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(FindSession_DataContextChanged);
            // CalDB is still null during construction, so the search started by this assignment
            // does nothing. The first real search comes from the data context change.
            SearchText = SearchPlaceHolder;


            CreateColumns();
        }

        /// <summary>
        /// DoSearch runs on every data context change. If the new context is not an AppContext,
        /// CalDB keeps whatever value it had before.
        /// </summary>
        void FindSession_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is CalMAN_Workflow.AppContext)
            {
                CalDB = (DataContext as CalMAN_Workflow.AppContext).CalDB;

                // Raised so that the column headers, which bind through CalDB.Localizer, evaluate
                // again against the new database.
                OnPropertyChanged("CalDB");
            }
            DoSearch();

        }

        public Cal.CalDB.ICalDB_Source CalDB { get; private set; }

        /// <summary>
        /// Reads always return New, and assignments have no effect.
        /// </summary>
        public CalibrationDB_Control_State ControlState
        {
            get
            {
                return CalibrationDB_Control_State.New;
            }
            set
            {

            }
        }

        public void SetTargetToState(object state)
        {

        }

        private void DoSearch()
        {
            //this should search across all of the Summaries

            if (CalDB != null)
            {
                // The placeholder counts as no search term. For example, "ACME" is searched as
                // typed, while the placeholder text becomes "".
                string search = SearchText == SearchPlaceHolder? "" : SearchText;
                // The term is captured before the background work starts, so edits made while the
                // query runs do not change it.
                Cal.CalIO.Utility.BackgroundVoid(() =>
                {
                    CalibrationSummary[] results = CalDB.SearchCalibrations(-1, -1, -1, -1, -1, -1, search);
                    // Results are published on the UI thread, and the change is raised after they
                    // are assigned.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Assigned on the UI thread before the change is raised, so bindings read
                        // the new array.
                        SummariesFound = results;
                        OnPropertyChanged("SummariesFound");
                    }));
                });
            }
        }

        private string _SearchText;
        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {

                // Only a real change does anything. Setting the same value starts no search and
                // raises no notification.
                if (value != _SearchText)
                {
                    bool DoSearchFlg = true;
                    // Swapping an empty box back to the placeholder skips the search, because both
                    // map to the empty term already searched. The reverse swap, from placeholder
                    // to "", still searches once.
                    if (value == SearchPlaceHolder && _SearchText == "")
                    {
                        DoSearchFlg = false;
                    }
                    _SearchText = value;
                    if (DoSearchFlg)
                    {
                        DoSearch();
                    }
                    // Raised after the background search has been started, not after it finishes.
                    OnPropertyChanged("SearchText");
                }
            }
        }

        public CalibrationSummary[] SummariesFound { get; private set; }


        protected void OnModeChangeRequest(CalibrationDB_Window_Mode mode)
        {
            var handler = ModeChangeRequest;
            if (handler != null)
            {
                handler(this, new CalibrationModeChangeEventArgs(mode));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Removes the placeholder so the user types into an empty box. Any real text is left as it
        /// is.
        /// </summary>
        private void ClearSearch(object sender, RoutedEventArgs e)
        {
            if (SearchPlaceHolder == SearchText)
            {
                SearchText = "";
            }
        }

        /// <summary>
        /// Puts the placeholder back only when the box is left completely empty.
        /// </summary>
        private void ReplaceSearch(object sender, RoutedEventArgs e)
        {
            if ("" == SearchText)
            {
                SearchText = SearchPlaceHolder;
            }
        }
        /// <summary>
        /// Date and name columns have no visibility path, so they always show. Each other column
        /// follows a permission flag, and both display columns share the display flag.
        /// </summary>
        private void CreateColumns()
        {
            DataGridTextColumn dtc1 = GetTextColumn("Calibration_Date", "Date", null);
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Calibration_Name", "CalibrationName", null);
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Client_Name", "Client.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleClient");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Location_Name", "Location.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleLocation");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Workstation_Name", "Workstation.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleWorkstation");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Display_Display", "Displays.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleDisplay");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Display_Serial", "Displays.Serial", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleDisplay");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Identity_Name", "Identity.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleIdentity");
            calsGrid.Columns.Add(dtc1);

            dtc1 = GetTextColumn("Calibrator_Name", "Calibrator.Name", "LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleCalibrator");
            calsGrid.Columns.Add(dtc1);
        }

        /// <summary>
        /// headerParameter is the localization key handed to the converter. dataPath is relative to
        /// each row item. visibilityPath is relative to this control's DataContext.
        /// </summary>
        private DataGridTextColumn GetTextColumn(string headerParameter, string dataPath, string visibilityPath)
        {
            IMultiValueConverter CustomLocConverter = this.FindResource("CustomerDBConverter") as IMultiValueConverter;
            IValueConverter B2VConverter = this.FindResource("BooleanToVisibilityConverter") as IValueConverter;
            DataGridTextColumn dtc1 = new DataGridTextColumn();

            MultiBinding mb1 = new MultiBinding();
            // Grid columns are not in the visual tree and inherit no data context, so both
            // bindings name this control as source. Binding the localizer and its selected
            // definition makes the header refresh when either one changes.
            mb1.Bindings.Add(new Binding("CalDB.Localizer") { Source = this });
            mb1.Bindings.Add(new Binding("CalDB.Localizer.SelectedDefinition") { Source = this });
            mb1.Converter = CustomLocConverter;
            mb1.ConverterParameter = headerParameter;

            BindingOperations.SetBinding(dtc1, DataGridTextColumn.HeaderProperty, mb1);

            if (!String.IsNullOrWhiteSpace(visibilityPath))
            {
                // Because the source is the control itself, the path is prefixed with DataContext.
                // For example, the client column shows when
                // DataContext.LicensedFeatures.CurrentPermissions.DB_Features.IsVisibleClient
                // converts to Visible.
                Binding bVis = new Binding("DataContext." + visibilityPath) { Converter = B2VConverter, Source = this };
                BindingOperations.SetBinding(dtc1, DataGridTextColumn.VisibilityProperty, bVis);
            }

            // Resolved against each CalibrationSummary row, for example Client.Name.
            dtc1.Binding = new Binding(dataPath);
            dtc1.CanUserSort = true;

            return dtc1;
        }


        private void OpenToReportClick(object sender, RoutedEventArgs e)
        {
            LoadFromSelectedDB_Item(WindowDisplayModes.Report);
        }

        /// <summary>
        /// Opens the selected session in workflow mode instead of report mode.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            LoadFromSelectedDB_Item(WindowDisplayModes.Workflow);
        }

        /// <summary>
        /// Does nothing unless the context is an AppContext, a row is selected, and its file exists
        /// on disk. The steps run in order: ask for the main window to close, set the window mode
        /// when the context is a Window1VM, install a TemporaryCalibration carrying the summary's
        /// metadata as the active session, then load the archive.
        /// </summary>
        private void LoadFromSelectedDB_Item(WindowDisplayModes mainWindowMode)
        {
            CalMAN_Workflow.AppContext ap = this.DataContext as CalMAN_Workflow.AppContext;
            if (ap != null)
            {
                // A direct cast, so an empty selection yields null, while an item that is not a
                // CalibrationSummary throws.
                CalibrationSummary cs = (CalibrationSummary)calsGrid.SelectedItem;
                if (cs != null && cs.Path.Exists)
                {
                    OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow);

                    //for opening to the report, we need to set the right window mode.
                    Window1VM wVM = ap as Window1VM;
                    if (wVM != null)
                    {
                        wVM.CurrentWindowMode = mainWindowMode;
                    }

                    //create a temporary calibration to get all of the info from 
                    ap.ActiveCalibrationSession = new TemporaryCalibration()
                    {
                        Identity = cs.Identity,
                        Calibrator = cs.Calibrator,
                        Client = cs.Client,
                        Location = cs.Location,
                        Workstation = cs.Workstation,
                        Display = cs.Displays,
                        Name = cs.CalibrationName,
                        Description = cs.Description,
                        PreNotes = cs.PreNotes,
                        PostNotes = cs.PostNotes
                    };

                    
                    //Then we load the zip file.
                    ap.WFLoadSave.LoadWorkFlowFromFile(cs.Path.FullName, WorkflowSaveRestoreTypes.CalSessionZip);
                }
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow);
        }

        private void BrowseForCDFX_Click(object sender, RoutedEventArgs e)
        {
            CalMAN_Workflow.AppContext ap = this.DataContext as CalMAN_Workflow.AppContext;

            string filename;
            // The archive loads only if the prompt returns true. Unlike loading from the grid,
            // this path sets no window mode and no temporary session.
            if ((ap != null) && (ap.WFLoadSave.PromptCdfxFileName(out filename)))
            {
                OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow);
                ap.WFLoadSave.LoadWorkFlowFromFile(filename, WorkflowSaveRestoreTypes.CalSessionZip);
            }
        }
    }
}
