/*
 * Backs a data-export dialog that offers the export formats, the licensed run types as checkboxes,
 * and a data grid whose visible rows choose which colour properties are written. The constructor
 * fills these choices and then restores the last saved settings from the application preferences.
 * DataSave turns the current choices into export options and asks a formatter for the file bytes
 * of the checked run types' data sets. It writes them to the path the user picks and, on success,
 * stores the choices back into the preferences so the next dialog starts from them.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml.Serialization;
    using Cal.CalIO;

    public class DataExportToolVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept for WriteFiles, which writes the chosen settings back into the application
        /// preferences.
        /// </summary>
        private AppContext Context;
        #region Properties
        #region Static Properties
        public DataExportFormat[] AvailableFormats { get; private set; }
        public RunTypeCheckBox[] AvailableRunTypes { get; private set; }
        /// <summary>
        /// Grid whose unfiltered rows, in row order, decide the exported properties; its state is
        /// saved and restored along with the settings.
        /// </summary>
        public DataGridProperty DataGridProp { get; private set; }
        #endregion

        #region Bound Properties
        private DataExportFormat _CurrentExportFormat;
        public DataExportFormat CurrentExportFormat
        {
            get
            {
                return _CurrentExportFormat;
            }
            set
            {
                // Each bound setter raises PropertyChanged only when the value actually changes,
                // so assigning the same value again notifies nothing.
                if (value != _CurrentExportFormat)
                {
                    _CurrentExportFormat = value;
                    OnPropertyChanged("CurrentExportFormat");
                }
            }
        }

        private DataOrientations _ExportOrientation;
        public DataOrientations ExportOrientation
        {
            get
            {
                return _ExportOrientation;
            }
            set
            {
                if (value != _ExportOrientation)
                {
                    _ExportOrientation = value;
                    OnPropertyChanged("ExportOrientation");
                }
            }
        }

        private CSV_DelimeterOptions _Delimeter;
        public CSV_DelimeterOptions Delimeter
        {
            get
            {
                return _Delimeter;
            }
            set
            {
                if (_Delimeter != value)
                {
                    _Delimeter = value;
                    OnPropertyChanged("Delimeter");
                }
            }
        }

        private string _CustomDelimeter;
        public string CustomDelimeter
        {
            get
            {
                return _CustomDelimeter;
            }
            set
            {
                if (value != _CustomDelimeter)
                {
                    _CustomDelimeter = value;
                    OnPropertyChanged("CustomDelimeter");
                }
            }
        }

        private bool _IncludeSpectralData;
        public bool IncludeSpectralData
        {
            get
            {
                return _IncludeSpectralData;
            }
            set
            {
                if (value != _IncludeSpectralData)
                {
                    _IncludeSpectralData = value;
                    OnPropertyChanged("IncludeSpectralData");
                }
            }
        }

        private bool _ShowDataHeaders;
        public bool ShowDataHeaders
        {
            get
            {
                return _ShowDataHeaders;
            }
            set
            {
                if (value != _ShowDataHeaders)
                {
                    _ShowDataHeaders = value;
                    OnPropertyChanged("ShowDataHeaders");
                }
            }
        }

        private bool _ShowRunTypeHeaders;
        public bool ShowRunTypeHeaders
        {
            get
            {
                return _ShowRunTypeHeaders;
            }
            set
            {
                if (value != _ShowRunTypeHeaders)
                {
                    _ShowRunTypeHeaders = value;
                    OnPropertyChanged("ShowRunTypeHeaders");
                }
            }
        }
        #endregion

        #endregion

        #region Ctors
        public DataExportToolVM(AppContext context, DataHistory history)
        {
            this.Context = context;

            ChildWindowBaseVM childBase = new ChildWindowBaseVM(context, history);

            // The grid is given a provider whose only run type is RGB_Triplet.
            this.DataGridProp = new DataGridProperty(new BasicRunTypeProvider(context), childBase, null, "RGB_Triplet");

            // Every DataExportFormat value is offered.
            AvailableFormats = (DataExportFormat[])Enum.GetValues(typeof(DataExportFormat));

            // Build the run types
            RunType[] runs = new RunType[] { RunType.Darks, RunType.Gray, RunType.Primary, RunType.Secondary, RunType.Skin_Tones, RunType.Greyscale, RunType.RGB_Triplet, RunType.Colorchecker };
            List<RunTypeCheckBox> availableRunTypes = new List<RunTypeCheckBox>();
            // A run type becomes a checkbox only if the license has an entry for it and that entry
            // is enabled. The list keeps the order of the array above, and unlicensed types are
            // absent.
            foreach (RunType r in runs)
            {
                if (context.LicensedFeatures.CurrentPermissions.RunTypes.LicensedRunTypes.ContainsKey(r))
                {
                    RunTypeLicense licRun = context.LicensedFeatures.CurrentPermissions.RunTypes.LicensedRunTypes[r];

                    if (licRun.Enabled)
                        availableRunTypes.Add(new RunTypeCheckBox { RunType = r, Name = Localizer.LOC(r.ToString()) });
                }
            }

            AvailableRunTypes = availableRunTypes.ToArray();

            // Runs last because restoring sets checkboxes and grid state, so AvailableRunTypes and
            // DataGridProp must already exist; no handler can be attached yet, so the setters'
            // notifications reach no one.
            RestoreSettings(Context.CurrentAppSettings.UI_Preferences.DataExport);
        }
        #endregion
        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Functions

        private void RestoreSettings(XML_DataExportSettings settings)
        {
            // With no stored settings, every option keeps its default and no checkbox is checked.
            if (settings != null)
            {
                CurrentExportFormat = settings.CurrentExportFormat;
                ExportOrientation = settings.ExportOrientation;
                Delimeter = settings.Delimeter;
                CustomDelimeter = settings.CustomDelimeter;
                IncludeSpectralData = settings.IncludeSpectralData;
                ShowDataHeaders = settings.ShowDataHeaders;
                ShowRunTypeHeaders = settings.ShowRunTypeHeaders;

                // Need to select the crap here
                if (settings.SelectedDataTypes != null)
                {
                    // Only licensed checkboxes are visited, so a stored run type that is no longer
                    // licensed is dropped. Each box is set explicitly, so a box missing from the
                    // stored list is cleared. If the stored list is null, the boxes are left as
                    // they are.
                    foreach (RunTypeCheckBox box in AvailableRunTypes)
                    {
                        RunType r = box.RunType;

                        if (settings.SelectedDataTypes.Contains(r))
                        {
                            box.IsChecked = true;
                        }
                        else
                        {
                            box.IsChecked = false;
                        }
                    }
                }

                if (settings.SelectedData != null)
                    DataGridProp.RestoreData(settings.SelectedData);
            }
        }

        public CalDataSet[] GetSelectedDataSets(DataHistory exportHistory)
        {
            List<CalDataSet> dataSets = new List<CalDataSet>();
            // If the history's context is not a CalContext, the cast gives null and an empty array
            // is returned.
            CalContext calContext = exportHistory.calContext as CalContext;

            if (calContext != null)
            {
                // Data sets come out in checkbox order, one per checked run type, skipping any run
                // type for which GetDataSets returns null.
                foreach (RunTypeCheckBox box in AvailableRunTypes)
                {
                    if (box.IsChecked)
                    {
                        CalDataSet set = CalData.GetDataSets(calContext.Data, box.RunType);

                        if (set != null)
                            dataSets.Add(set);
                    }
                }
            }

            return dataSets.ToArray();
        }

        public bool DataSave(DataHistory exportHistory)
        {
            bool rc = false;

            // The formatter is chosen before the dialog opens because its format label and
            // extension build the file filter.
            ICalDataExportFormat formatter = DataFormatterFactory.GetExportFormatter(GetExportOptions());

            // The suggested name is the date as year_month_day, a hyphen, then the history name,
            // e.g. "<date>-Workflow-Run" when the parent workflow is titled Workflow and the
            // history is titled Run.
            string name = DateTime.Now.ToString("yyyy_MM_dd") + "-" + GetNameFromHistory(exportHistory);

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // For a formatter whose extension is csv, this gives "<label> (*.csv)|*.csv", where
            // the label is the localized EXPORT_ text for the format.
            saveFileDialog1.Filter = string.Format("{0} (*.{1})|*.{1}", Localizer.LOC("EXPORT_" + formatter.Format), formatter.Extension);
            saveFileDialog1.DefaultExt = formatter.Extension;

            string filename = name + "." + saveFileDialog1.DefaultExt;
            saveFileDialog1.FileName = filename;

            // Data is gathered and formatted only after the user confirms; cancelling returns
            // false without writing anything.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK) // User OK in dialog
            {
                byte[] bytes = formatter.GetSaveData(GetSelectedDataSets(exportHistory));

                bool saved = WriteFiles(saveFileDialog1.FileName, bytes);

                if (saved)
                    rc = true;
            }

            // True only when the user confirmed and WriteFiles succeeded.
            return rc;
        }

        /// <summary>
        /// Builds the common options from the bound properties. Only CSV wraps them with a field
        /// separator and the run-type-header flag, so those two settings have no effect on other
        /// formats.
        /// </summary>
        private ICalDataExportOptions GetExportOptions()
        {
            ICalDataExportOptions options;
            BaseCalDataExportOptions baseOptions = new BaseCalDataExportOptions(CurrentExportFormat);
            baseOptions.Properties = GetExportProperties();
            baseOptions.DataOrientation = ExportOrientation;
            baseOptions.ShowDataHeaders = ShowDataHeaders;
            baseOptions.IncludeSpectralData = IncludeSpectralData;
            

            if (CurrentExportFormat == DataExportFormat.CSV)
            {
                string deliminator = GetDelimeter();
                options = new CSV_ExportOptions(baseOptions)
                {
                    FeildSeperator = deliminator,
                    ShowRunTypeHeaders = ShowRunTypeHeaders
                };
            }
            else
            {
                options = baseOptions;
            }
            return options;
        }

        private string GetDelimeter()
        {
            string delimiter;
            // Unlisted enum values fall to the default branch and get a comma; Other passes
            // CustomDelimeter through unchanged.
            switch (Delimeter)
            {
                case CSV_DelimeterOptions.Tab:
                    delimiter = "\t";
                    break;
                case CSV_DelimeterOptions.Other:
                    delimiter = CustomDelimeter;
                    break;
                case CSV_DelimeterOptions.SemiColon:
                    delimiter = ";";
                    break;
                case CSV_DelimeterOptions.Comma:
                default:
                    delimiter = ",";
                    break;
            }

            return delimiter;
        }

        private PropertyInfo[] GetExportProperties()
        {
            // Filtered-out rows are excluded and the rest are ordered by RowIndex, which becomes
            // the order of the exported properties.
            var visibleRows = DataGridProp.CurrentRowsAndPositions.Where(row => row.Filtered == false);
            var orderedRows = visibleRows.OrderBy(row => row.RowIndex);

            List<PropertyInfo> propList = new List<PropertyInfo>();

            // The pivot column's property, looked up in MeasureDataPoint's list, goes first when a
            // match exists.
            PropertyInfo pivotProp = MeasureDataPoint.ColorspaceProperties.FirstOrDefault(prop => prop.Name == DataGridProp.PivotColumnName);

            // We might never match this, that's ok
            if (pivotProp != default(PropertyInfo))
            {
                propList.Add(pivotProp);
            }

            // Each remaining row adds the UniformityDataPoint property with the same name. Rows
            // with no matching property add nothing, so the result can be shorter than the row
            // count, or empty.
            foreach (var row in orderedRows)
            {
                pivotProp = UniformityDataPoint.ColorspaceProperties.FirstOrDefault(prop => prop.Name == row.RowName);

                if (pivotProp != default(PropertyInfo))
                {
                    propList.Add(pivotProp);
                }
            }

            return propList.ToArray();
        }

        private string GetNameFromHistory(DataHistory exportHistory)
        {
            // Starts empty so that a failure reading the first title still yields a string.
            string name = "";
            // Any exception here is swallowed and the name keeps whatever was assigned before it,
            // so a failure on the parent title returns the history title alone.
            try
            {
                name = exportHistory.TitleProp.Title;

                if (exportHistory.ParentWorkflow != null)
                {
                    name = exportHistory.ParentWorkflow.TitleProp.Title + "-" + name;
                }
            }
            catch { }

            return name;
        }

        private bool WriteFiles(string filePath, byte[] data)
        {

            try
            {
                // Overwrites any existing file at the path with the formatted bytes.
                System.IO.File.WriteAllBytes(filePath, data);

                // Settings are saved only after the bytes are written, so a failed write leaves
                // the stored preferences unchanged.
                Context.CurrentAppSettings.UI_Preferences.DataExport = GetSaveSettings();

                return true;
            }
            catch
            {
                // Any exception from the write or from collecting the settings lands here. An
                // error while saving the settings is therefore reported as an export failure and
                // returns false, even though the file was written.
                UI_IUserInteraction.ShowUserMessage(string.Format(Localizer.LOC("EXPORT_SAVE_ERROR"), filePath), Localizer.LOC("ERROR"),
                    MessageBoxIcon.Asterisk);

                return false;
            }
        }

        private XML_DataExportSettings GetSaveSettings()
        {
            XML_DataExportSettings settings = new XML_DataExportSettings();
            settings.CurrentExportFormat = CurrentExportFormat;
            settings.ExportOrientation = ExportOrientation;
            settings.Delimeter = Delimeter;
            settings.CustomDelimeter = CustomDelimeter;
            settings.IncludeSpectralData = IncludeSpectralData;
            settings.ShowDataHeaders = ShowDataHeaders;
            settings.ShowRunTypeHeaders = ShowRunTypeHeaders;
            // Stores only the checked run types, in checkbox order, so RestoreSettings can check
            // them again next time.
            settings.SelectedDataTypes = AvailableRunTypes.Where(box => box.IsChecked).Select(box => box.RunType).ToArray();

            ChildWindowSaved saveData = new ChildWindowSaved();
            // The grid writes its own state into a fresh ChildWindowSaved, which RestoreSettings
            // later passes back to RestoreData.
            DataGridProp.SaveData(saveData);

            settings.SelectedData = saveData;

            return settings;
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Supplies the data grid with a run-type property limited to RGB_Triplet.
        /// </summary>
        private class BasicRunTypeProvider : IRunTypeProvider
        {
            public BasicRunTypeProvider(AppContext context)
            {
                RunTypeProp = new RunTypeProperty(
                    new RunType[] { RunType.RGB_Triplet }, context);
            }
            public RunTypeProperty RunTypeProp { get; private set; }
        }
    }
}
