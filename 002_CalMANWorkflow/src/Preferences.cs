using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{
    /// <summary>
    /// User preferences saved in the settings file under AppSettings. Every change is raised, and
    /// AppSettings saves the file on it; changes inside UI_OptionsSource are raised as a change of
    /// UI_OptionsSource.
    /// </summary>
    public class Preferences : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _LastWorkflowPath;
        /// <summary>
        /// [XmlElement] without a name uses the property name as the element name. Renaming any
        /// property here stops files saved before from restoring it.
        /// </summary>
        [XmlElement]
        public string LastWorkflowPath
        {
            get { return _LastWorkflowPath; }
            set { SetValue(ref _LastWorkflowPath, value, "LastWorkflowPath"); }
        }

        private string _LastReportPath;
        [XmlElement]
        public string LastReportPath
        {
            get { return _LastReportPath; }
            set { SetValue(ref _LastReportPath, value, "LastReportPath"); }
        }

        private string _SpecificWorkflowPath;
        [XmlElement]
        public string SpecificWorkflowPath
        {
            get { return _SpecificWorkflowPath; }
            set { SetValue(ref _SpecificWorkflowPath, value, "SpecificWorkflowPath"); }
        }

        private string _SpecificReportPath;
        [XmlElement]
        public string SpecificReportPath
        {
            get { return _SpecificReportPath; }
            set { SetValue(ref _SpecificReportPath, value, "SpecificReportPath"); }
        }

        private string _FirstRunWorkflowPath;
        [XmlElement]
        public string FirstRunWorkflowPath
        {
            get { return _FirstRunWorkflowPath; }
            set { SetValue(ref _FirstRunWorkflowPath, value, "FirstRunWorkflowPath"); }
        }

        private AppWorkflowLoadModes _WorkflowLoadMode;
        [XmlElement]
        public AppWorkflowLoadModes WorkflowLoadMode
        {
            get { return _WorkflowLoadMode; }
            set { SetValue(ref _WorkflowLoadMode, value, "WorkflowLoadMode"); }
        }

        private AppWorkflowLoadModes _ReportLoadMode;
        [XmlElement]
        public AppWorkflowLoadModes ReportLoadMode
        {
            get { return _ReportLoadMode; }
            set { SetValue(ref _ReportLoadMode, value, "ReportLoadMode"); }
        }

        private string _SelectedDB_Definition;
        [XmlElement]
        public string SelectedDB_Definition
        {
            get { return _SelectedDB_Definition; }
            set { SetValue(ref _SelectedDB_Definition, value, "SelectedDB_Definition"); }
        }

        private string _Language;
        /// <summary>
        /// The property, its element and its change name are lowercase "language"; only the field
        /// differs.
        /// </summary>
        [XmlElement]
        public string language
        {
            get { return _Language; }
            set { SetValue(ref _Language, value, "language"); }
        }

        private bool _LeftPanelPinned;
        [XmlElement]
        public bool LeftPanelPinned
        {
            get { return _LeftPanelPinned; }
            set { SetValue(ref _LeftPanelPinned, value, "LeftPanelPinned"); }
        }

        private bool _RightPanelPinned;
        [XmlElement]
        public bool RightPanelPinned
        {
            get { return _RightPanelPinned; }
            set { SetValue(ref _RightPanelPinned, value, "RightPanelPinned"); }
        }

        private double _RightPanelWidth;
        [XmlElement]
        public double RightPanelWidth
        {
            get { return _RightPanelWidth; }
            set { SetValue(ref _RightPanelWidth, value, "RightPanelWidth"); }
        }

        private bool _EnableKeyboardShortcuts;
        [XmlElement]
        public bool EnableKeyboardShortcuts
        {
            get { return _EnableKeyboardShortcuts; }
            set { SetValue(ref _EnableKeyboardShortcuts, value, "EnableKeyboardShortcuts"); }
        }

        private bool _ReconnectHardwareOnStartup;
        [XmlElement]
        public bool ReconnectHardwareOnStartup
        {
            get { return _ReconnectHardwareOnStartup; }
            set { SetValue(ref _ReconnectHardwareOnStartup, value, "ReconnectHardwareOnStartup"); }
        }

        private int _LastMeterSearchMask;
        [XmlElement]
        public int LastMeterSearchMask
        {
            get { return _LastMeterSearchMask; }
            set { SetValue(ref _LastMeterSearchMask, value, "LastMeterSearchMask"); }
        }

        private bool _ShowIO_Status;
        [XmlElement]
        public bool ShowIO_Status
        {
            get { return _ShowIO_Status; }
            set { SetValue(ref _ShowIO_Status, value, "ShowIO_Status"); }
        }

        private bool _ExpandPatterns;
        [XmlElement]
        public bool ExpandPatterns
        {
            get { return _ExpandPatterns; }
            set { SetValue(ref _ExpandPatterns, value, "ExpandPatterns"); }
        }

        private bool _IsWorkflowExpanderOpen;
        [XmlElement]
        public bool IsWorkflowExpanderOpen
        {
            get { return _IsWorkflowExpanderOpen; }
            set { SetValue(ref _IsWorkflowExpanderOpen, value, "IsWorkflowExpanderOpen"); }
        }

        private bool _IsChartExpanderOpen;
        [XmlElement]
        public bool IsChartExpanderOpen
        {
            get { return _IsChartExpanderOpen; }
            set { SetValue(ref _IsChartExpanderOpen, value, "IsChartExpanderOpen"); }
        }

        private bool _IsToolsExpanderOpen;
        [XmlElement]
        public bool IsToolsExpanderOpen
        {
            get { return _IsToolsExpanderOpen; }
            set { SetValue(ref _IsToolsExpanderOpen, value, "IsToolsExpanderOpen"); }
        }

        private bool _IsHardwareExpanderOpen;
        [XmlElement]
        public bool IsHardwareExpanderOpen
        {
            get { return _IsHardwareExpanderOpen; }
            set { SetValue(ref _IsHardwareExpanderOpen, value, "IsHardwareExpanderOpen"); }
        }

        private WindowState _StartUpWindowState;
        [XmlElement]
        public WindowState StartUpWindowState
        {
            get { return _StartUpWindowState; }
            set { SetValue(ref _StartUpWindowState, value, "StartUpWindowState"); }
        }

        private double _StartUpLeft;
        [XmlElement]
        public double StartUpLeft
        {
            get { return _StartUpLeft; }
            set { SetValue(ref _StartUpLeft, value, "StartUpLeft"); }
        }

        private double _StartUpTop;
        [XmlElement]
        public double StartUpTop
        {
            get { return _StartUpTop; }
            set { SetValue(ref _StartUpTop, value, "StartUpTop"); }
        }

        private double _StartUpWidth;
        [XmlElement]
        public double StartUpWidth
        {
            get { return _StartUpWidth; }
            set { SetValue(ref _StartUpWidth, value, "StartUpWidth"); }
        }

        private double _StartUpHeight;
        [XmlElement]
        public double StartUpHeight
        {
            get { return _StartUpHeight; }
            set { SetValue(ref _StartUpHeight, value, "StartUpHeight"); }
        }

        /// <summary>
        /// A new DataExport object raises a change, but changes inside it are not raised, unlike
        /// UI_OptionsSource.
        /// </summary>
        private XML_DataExportSettings _DataExport;
        [XmlElement]
        public XML_DataExportSettings DataExport
        {
            get { return _DataExport; }
            set { SetValue(ref _DataExport, value, "DataExport"); }
        }

        private AppColorspaceSettings _UI_OptionsSource;
        [XmlElement]
        public AppColorspaceSettings UI_OptionsSource
        {
            get { return _UI_OptionsSource; }
            set
            {
                // The handler moves from the old source to the new one, so only the current source
                // raises here. Without the unsubscribe, a replaced source would keep raising
                // changes through this object.
                if (_UI_OptionsSource != value)
                {
                    if (_UI_OptionsSource != null)
                    {
                        _UI_OptionsSource.PropertyChanged -= UI_OptionsSource_PropertyChanged;
                    }
                    _UI_OptionsSource = value;
                    if (_UI_OptionsSource != null)
                    {
                        _UI_OptionsSource.PropertyChanged += UI_OptionsSource_PropertyChanged;
                    }
                    OnPropertyChanged("UI_OptionsSource");
                }
            }
        }

        /// <summary>
        /// Every inner change, whatever its name, is raised as UI_OptionsSource, so listeners see
        /// one property for all of them.
        /// </summary>
        private void UI_OptionsSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("UI_OptionsSource");
        }

        /// <summary>
        /// Uses EqualityComparer&lt;T&gt;.Default: value equality for strings, numbers and enums,
        /// and reference equality for classes that do not override Equals. An equal value raises
        /// nothing. For double, NaN counts as equal to NaN here.
        /// </summary>
        private void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local, so a subscriber removed between the check and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
