using System;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Xml.Serialization;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Reduced workflow model used when scanning the folder. The XML serializer ignores elements
    /// this type lacks, so full workflow files load into it.
    /// </summary>
    [XmlRoot("Workflow")]
    public class XML_Workflow_AbrLicensing
    {
        public XML_Workflow_AbrLicensing()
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

        [XmlAttribute("Description")]
        public string Description;

        [XmlAttribute("OriginalWindowWidth")]
        public double OriginalWindowWidth;

        [XmlAttribute("OriginalWindowHeight")]
        public double OriginalWindowHeight;

        [XmlAttribute]
        public string Title { get; set; }

        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        [XmlElement()]
        public DateTime? SaveTime;

        [XmlAttribute]
        public bool HasEnteredDesignMode;

        /// <summary>
        /// A missing GUID attribute leaves RESTORE_DEFAULT_GUID rather than an empty string. The
        /// tracker therefore treats such files as licensed by GUID, not as custom.
        /// </summary>
        [XmlAttribute]
        public string GUID = RESTORE_DEFAULT_GUID;
        /// <summary>
        /// The field is declared after GUID, but static fields are initialized before any instance
        /// exists, so GUID's initializer sees the value.
        /// </summary>
        public static readonly string RESTORE_DEFAULT_GUID = "72C7E352-E851-4B3A-AE7B-490A3EAF36D4";

        [XmlAttribute]
        public bool IsCustom = true;
    }

    /// <summary>
    /// Full workflow model. It inherits the licensing fields and adds the layout, image and report
    /// content.
    /// </summary>
    [XmlRoot("Workflow")]
    public class XML_Workflow : XML_Workflow_AbrLicensing, IWorklfowComponent_XML
    {
        /// <summary>
        /// Flag to use built in patterns. This avoids saving off the OrangeOnGray or CyanOnGray patterns. The pattern managers
        /// in all code presents these patterns anyway.
        /// </summary>
        [XmlAttribute()]
        public bool UseBuiltInPatterns;

        /// <summary>
        /// Global options used in the workflow
        /// </summary>
        [XmlElement()]
        public XML_Options_Data GlobalOptions;

        /// <summary>
        /// Workflow categories reporesenting sections of layouts. Typically used to provide
        /// a set of layouts for process such as 3d LUT generation.
        /// </summary>
        [XmlArray("LayoutCategories")]
        [XmlArrayItem("LayoutCategory")]
        public XML_LayoutCategory[] LayoutCategories;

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

    }
}
