using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// Everything a session database file holds.
    /// </summary>
    [XmlRoot("CalDB")]
    public class CalDB_Data
    {
        public CalDB_Data()
        {
            Clients = new List<Client_XML>();
            SelectedClientIndex = -1;
            Calibrations = new List<Calibration_XML>();
        }

        public Identity_XML Identity { get; set; }
        public Calibrator_XML Calibrator { get; set; }
        public List<Client_XML> Clients { get; set; }
        public int SelectedClientIndex { get; set; }
        public List<Calibration_XML> Calibrations { get; set; }
    }
}
