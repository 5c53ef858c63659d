/*
 * Stores the data-export dialog's choices for XML serialization. The enum choices and the run-type
 * list live in fields the serializer ignores and are written through string attribute properties.
 * Text that does not parse leaves the field at its default.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Cal.CalIO;

    public class XML_DataExportSettings
    {
        /// <summary>
        /// Saved state of the export dialog's data grid, filled by the grid's SaveData.
        /// </summary>
        [XmlElement]
        public ChildWindowSaved SelectedData;

        [XmlIgnore]
        public DataExportFormat CurrentExportFormat;

        [XmlAttribute("CurrentExportFormat")]
        public string CurrentExportFormat_XML
        {
            get
            {
                return CurrentExportFormat.ToString();
            }
            set
            {
                DataExportFormat val;

                // An unrecognized name keeps the previous CurrentExportFormat, which on a new
                // object is the enum's default value.
                if (Utility.EnumTryParse(value, out val))
                {
                    CurrentExportFormat = val;
                }
            }
        }

        /// <summary>
        /// Defaults to VerticalLists when the attribute is absent or does not parse.
        /// </summary>
        [XmlIgnore]
        public DataOrientations ExportOrientation = DataOrientations.VerticalLists;
        [XmlAttribute("ExportOrientation")]
        public string ExportOrientation_XML
        {
            get
            {
                return ExportOrientation.ToString();
            }
            set
            {
                DataOrientations val;

                if (Utility.EnumTryParse(value, out val))
                {
                    ExportOrientation = val;
                }
            }
        }

        [XmlIgnore]
        public CSV_DelimeterOptions Delimeter;
        [XmlAttribute("Delimeter")]
        public string Delimeter_XML
        {
            get
            {
                return Delimeter.ToString();
            }
            set
            {
                CSV_DelimeterOptions val;

                if (Utility.EnumTryParse(value, out val))
                {
                    Delimeter = val;
                }
            }
        }

        [XmlAttribute]
        public string CustomDelimeter = "";

        /// <summary>
        /// Defaults to Darks and Gray, so a file with no SelectedDataTypes attribute checks those
        /// two run types on restore, if they are licensed.
        /// </summary>
        [XmlIgnore]
        public RunType[] SelectedDataTypes = new RunType[] { RunType.Darks, RunType.Gray };
        [XmlAttribute("SelectedDataTypes")]
        public string SelectedDataTypes_XML
        {
            get
            {
                // Written as a comma-joined list of names, e.g. "Darks,Gray" for the default.
                return string.Join(",", SelectedDataTypes.Select(runType => runType.ToString()).ToArray());
            }
            set
            {
                if (value != null)
                {
                    string[] runTypes = value.Split(',');

                    if (runTypes.Length > 0)
                    {
                        List<RunType> runList = new List<RunType>();
                        RunType r;

                        // Names that do not parse are skipped, so "Darks,Unknown,Gray" reads back
                        // as Darks and Gray.
                        foreach (string s in runTypes)
                        {
                            if (Utility.EnumTryParse(s, out r))
                                runList.Add(r);
                        }

                        SelectedDataTypes = runList.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// These three flags default to true when their attributes are absent.
        /// </summary>
        [XmlAttribute]
        public bool IncludeSpectralData = true;

        [XmlAttribute]
        public bool ShowDataHeaders = true;

        [XmlAttribute]
        public bool ShowRunTypeHeaders = true;
    }
}
