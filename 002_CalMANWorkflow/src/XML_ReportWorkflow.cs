using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Shares the "Workflow" root name with XML_Workflow, so either type can read the same element
    /// name. GUID defaults to empty, which makes a report count as custom for licensing.
    /// </summary>
    [XmlRoot("Workflow")]
    public class XML_ReportWorkflow : IWorklfowComponent_XML
    {
        public XML_ReportWorkflow()
        {
            this.Properties = new List<ChildWindowSavedProperty>();
        }

        /// <summary>
        /// Version of workflow generating this user interface data
        /// </summary>
        [XmlAttribute("UIVersion")]
        public string UIVersion;

        /// <summary>
        /// Version of workflow generating this backend
        /// </summary>
        [XmlAttribute("IOVersion")]
        public string IOVersion;

        [XmlAttribute("WorkflowVersion")]
        public string WorkflowVersion_XML
        {
            get
            {
                return WorkflowVersion.ToString();
            }
            set
            {
                Version result = null;
                if (Version.TryParse(value, out result))
                {
                    this.WorkflowVersion = result;
                }
            }
        }
        [XmlIgnore]
        public Version WorkflowVersion = new Version(1, 0, 0, 0);

        [XmlAttribute("DLLVersion")]
        public string DLLVersion;

        [XmlAttribute("OriginalWindowWidth")]
        public double OriginalWindowWidth;

        [XmlAttribute("OriginalWindowHeight")]
        public double OriginalWindowHeight;

        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute("Description")]
        public string Description;

        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        [XmlElement()]
        public DateTime? SaveTime;

        [XmlAttribute]
        public bool HasEnteredDesignMode;

        /// <summary>
        /// Global options used in the workflow
        /// </summary>
        [XmlElement()]
        public XML_Options_Data GlobalOptions;

        /// <summary>
        /// The report pacakaged to be saved in this workflow. The ReportPages property contains a list of layouts, each containing views as well as data histories.
        /// </summary>
        [XmlElement]
        public XML_Layout ReportPages;

        [XmlArray("userfields")]
        [XmlArrayItem("UserField")]
        public XML_UserFields[] userfields;

        [XmlArray("WorkflowImages")]
        [XmlArrayItem("WorkflowImage")]
        public XML_WorkflowImage[] WorkflowImages;

        [XmlElement()]
        public XML_ReportSourceManager ReportsManager;

        [XmlElement()]
		public HelpContent_ElementBase_XML Help { get; set; }

        [XmlAttribute]
        public string GUID = string.Empty;

        [XmlAttribute]
        public bool IsCustom = true;

    }
}
