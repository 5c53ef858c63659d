/*
 * Dialog that exports data from a DataHistory through a DataExportToolVM, which it builds from the
 * app context and the history and sets as DataContext. Saving closes the window only when the view
 * model reports success. XML_DataExportSettings holds the export choices in a form XmlSerializer
 * can write. Its enum fields are ignored by the serializer and written instead as string
 * attributes, and the chosen run types are written as one comma-separated attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Forms = System.Windows.Forms;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for DataExportTool.xaml
    /// </summary>
    public partial class DataExportTool : Window, IDataExportTool
    {
        DataExportToolVM exportVM;
        public DataHistory ExportHistory { get; private set; }

        public DataExportTool(DataHistory exportHistory, AppContext context)
        {
            ExportHistory = exportHistory;
            // The view model is created before InitializeComponent. DataContext is set only after
            // the layout changes to propNamePanel, which exists once InitializeComponent has run.
            exportVM = new DataExportToolVM(context, exportHistory);
           
            InitializeComponent();
            propNamePanel.PrecisionPanel.Visibility = Visibility.Collapsed;
            propNamePanel.GridItemScroller.Height = 185;
            this.DataContext = exportVM;
        }

        #region window events
        private void SaveData(object sender, RoutedEventArgs e)
        {
            // When DataSave returns false the window stays open, so the user can change settings
            // and try again.
            if(exportVM.DataSave(ExportHistory))
            {
                this.Close();
            }
        }

        /// <summary>
        /// new hides Window.ShowDialog. A call through a DataExportTool reference gets the Windows
        /// Forms DialogResult converted by Util, while a call through a Window reference still gets
        /// the WPF nullable bool.
        /// </summary>
        public new Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }
        #endregion
    }

    /// <summary>
    /// This is a serializable version of the export settings.
    /// </summary>
    public class XML_DataExportSettings
    {
        /// <summary>
        /// Text that EnumTryParse rejects is ignored, so the field keeps its previous value. The
        /// orientation and delimiter proxies below follow the same pattern.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("CurrentExportFormat")]
        public string CurrentExportFormat_XML
        {
            get
            {
                return this.CurrentExportFormat.ToString();
            }
            set
            {
                DataExportFormat theValue;
                if (Utility.EnumTryParse<DataExportFormat>(value, out theValue))
                {
                    this.CurrentExportFormat = theValue;
                }
            }
        }
        /// <summary>
        /// XmlIgnore keeps the enum out of the XML, so only the string proxy above is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DataExportFormat CurrentExportFormat;

        [System.Xml.Serialization.XmlAttribute("ExportOrientation")]
        public string ExportOrientation_XML
        {
            get
            {
                return this.ExportOrientation.ToString();
            }
            set
            {
                DataOrientations theValue;
                if (Utility.EnumTryParse<DataOrientations>(value, out theValue))
                {
                    this.ExportOrientation = theValue;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public DataOrientations ExportOrientation;

        [System.Xml.Serialization.XmlAttribute("Delimeter")]
        public string Delimeter_XML
        {
            get
            {
                return this.Delimeter.ToString();
            }
            set
            {
                CSV_DelimeterOptions theValue;
                if (Utility.EnumTryParse<CSV_DelimeterOptions>(value, out theValue))
                {
                    this.Delimeter = theValue;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public CSV_DelimeterOptions Delimeter;

        /// <summary>
        /// A user specified value for the delimter.  Can contain 1 or more characters.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string CustomDelimeter;

        [System.Xml.Serialization.XmlElement()]
        public ChildWindowSaved SelectedData;

        [System.Xml.Serialization.XmlAttribute("SelectedDataTypes")]
        public string SelectedDataTypes_XML
        {
            get
            {
                // Run types are written as their names joined by commas, so {Pattern} becomes
                // Pattern.
                return String.Join(",", SelectedDataTypes.Select(runType => runType.ToString()).ToArray());
            }
            set
            {
                if (value != null)
                {
                    // Unparsable names are dropped, so Pattern,Foo yields {Pattern}. If no name
                    // parses, the array is empty rather than the constructor's default.
                    string[] values = value.Split(',');
                    if (values.Length > 0)
                    {
                        List<RunType> theRuns = new List<RunType>();
                        RunType theType;

                        foreach (var oneValue in values)
                        {
                            if (Utility.EnumTryParse<RunType>(oneValue, out theType))
                            {
                                theRuns.Add(theType);
                            }
                        }
                        this.SelectedDataTypes = theRuns.ToArray();
                    }
                }
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public RunType[] SelectedDataTypes;

        [System.Xml.Serialization.XmlAttribute()]
        public bool IncludeSpectralData;

        [System.Xml.Serialization.XmlAttribute()]
        public bool ShowDataHeaders;

        [System.Xml.Serialization.XmlAttribute()]
        public bool ShowRunTypeHeaders;

        /// <summary>
        /// CurrentExportFormat and Delimeter are not set here and start at their enum's zero value;
        /// the run types default to Pattern alone.
        /// </summary>
        public XML_DataExportSettings()
        {
            this.ExportOrientation = DataOrientations.Rows;
            this.CustomDelimeter = "";
            this.SelectedDataTypes = new RunType[] { RunType.Pattern };
            this.IncludeSpectralData = true;
            this.ShowDataHeaders = true;
            this.ShowRunTypeHeaders = true;
        }
    }
}
