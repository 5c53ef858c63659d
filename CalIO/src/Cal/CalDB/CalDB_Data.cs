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
        /// <summary>
        /// Lists start empty rather than null, so callers can enumerate them even when the file
        /// omits a section.
        /// </summary>
        public CalDB_Data()
        {
            Identities = new List<Identity_XML>();
            // -1 means nothing is selected, as for calibrators and clients below.
            SelectedIdentityIndex = -1;
            Calibrators = new List<Calibrator_XML>();
            SelectedCalibratorIndex = -1;
            Clients = new List<Client_XML>();
            SelectedClientIndex = -1;
            Calibrations = new List<Calibration_XML>();
        }

        public List<Identity_XML> Identities { get; set; }
        public int SelectedIdentityIndex { get; set; }
        public List<Calibrator_XML> Calibrators { get; set; }
        public int SelectedCalibratorIndex { get; set; }
        public List<Client_XML> Clients { get; set; }
        public int SelectedClientIndex { get; set; }
        public List<Calibration_XML> Calibrations { get; set; }
    }
}
