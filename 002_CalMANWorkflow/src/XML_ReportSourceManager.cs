using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using CalAppPlatform;
using Cal.CalIO;
using Cal.CalDB;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Top-level report container holding the sources, the calibration session and the user fields.
    /// It uses the same tick-string time format as XML_ReportSource.
    /// </summary>
    public class XML_ReportSourceManager
    {
        public XML_ReportSourceManager() 
        {
            this.ReportSources = new List<XML_ReportSource>();
            this.Properties = new List<ChildWindowSavedProperty>();
        }

        /// <summary>
        /// A collection of XML_ReportSource objects, each pouches for Cal_DB information required.
        /// </summary>
        [XmlElement()]
        public List<XML_ReportSource> ReportSources { get; set; }

        [XmlElement()]
        public List<ChildWindowSavedProperty> Properties { get; set; }

        /// <summary>
        /// All the calibrator data needed to represent the state of the software
        /// </summary>
        [XmlElement()]
        public Calibration_XML CalibrationSessionData;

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
            // A value that does not parse leaves ReportTime unchanged. For example, "0" gives
            // DateTime.MinValue.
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
        /// Timestamp when the report was created.
        /// </summary>
        [XmlIgnore()]
        public DateTime ReportTime;

        [XmlArray("userfields")]
        [XmlArrayItem("UserField")]
        public XML_UserFields[] userfields;
    }
}
