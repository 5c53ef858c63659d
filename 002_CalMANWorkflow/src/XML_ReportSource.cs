using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Cal.CalIO;
using Cal.CalDB;
using CalAppPlatform;

namespace CalMAN_Workflow
{
	/// <summary>
	/// A single report entry. ReportTime is stored as ticks text rather than as a DateTime element.
	/// </summary>
	public class XML_ReportSource
    {
        public XML_ReportSource()
        {
            this.Properties = new List<ChildWindowSavedProperty>();
        }

        /// <summary>
        /// Copy of the internal meta-data
        /// </summary>
        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        /// <summary>
        /// Timestamp (as a string so it doesn't rely on System.Windows) when the report was created.
        /// </summary>
        [XmlElement("ReportTime")]
        public string ReportTime_XML
        {
            get
            {
                return ReportTime.Ticks.ToString();
            }
            // Text that is not a number leaves ReportTime at its default, DateTime.MinValue. Ticks
            // are read with no DateTimeKind, so the kind comes back as Unspecified.
            set
            {
                long result = 0;
                if (long.TryParse(value, out result))
                {
                    ReportTime = new DateTime(result);
                }
            }
        }

        /// <summary>
        /// A full XML representation of the CalCotnext and all of its produced data.
        /// </summary>
        [XmlElement("ReportData", IsNullable = true)]
        public XML_ContextData ReportData;

        /// <summary>
        /// A collection of data into which the selected customer data will map. Does not contain any default options from specific reports.
        /// </summary>
        [XmlElement("CustomerData")]
        public ReportCustomerInfo CustomerData;

        /// <summary>
        /// A collection of data into which the deselected customer data will map along with the global application options.
        /// </summary>
        [XmlElement()]
        public XML_CompanyInfo CompanyData;

        [XmlElement()]
        public XML_CalibratorInfo CalibratorData;

        /// <summary>
        /// Timestamp when the report was created.
        /// </summary>
        [XmlIgnore()]
        public DateTime ReportTime;

        /// <summary>
        /// Returns a default source that has empty data. 
        /// </summary>
		public static XML_ReportSource GetDefaultSource(string title, DataSourceMode dataSourceMode, AppContext mainAppContext)
        {
            XML_ReportSource source = new XML_ReportSource();
            source.Properties.Add(new ChildWindowSavedProperty("ChartTitle", title));
            source.Properties.Add(new ChildWindowSavedProperty(DataSourceProperty.DATASOURCE_MODE_KEY, dataSourceMode.ToString()));
            source.ReportData = new XML_ContextData();
            source.ReportData.ContextOptions = null;
            
            return source;
        }
    }
}
