/*
 * Builds TemporaryCalibration objects whose identity, calibrator, client, location, workstation
 * and display parts are report-source copies, so a report reads a snapshot rather than the source
 * objects. Two overloads take a TemporaryCalibration or a Calibration_XML and copy the same parts
 * and the four text fields. GetFromOldData starts from such a copy and then swaps in parts built
 * from older company, calibrator and customer records when those are supplied.
 */
using Cal.CalDB;

namespace CalMAN_Workflow
{
    public class CalibrationSession_ReportSource
    {
        /// <summary>
        /// Wraps each part of source in a new report-source object and copies Name, Description,
        /// PreNotes and PostNotes; source must not be null.
        /// </summary>
        public static TemporaryCalibration CopyToReportSourceTemp(TemporaryCalibration source)
        {
            TemporaryCalibration temp = new TemporaryCalibration() 
            {
                Identity = new Identity_ReportSource(source.Identity),
                Calibrator = new Calibrator_ReportSource(source.Calibrator),
                Client = new Client_ReportSource(source.Client),
                Location = new ClientLocation_ReportSource(source.Location),
                Workstation = new Workstation_ReportSource(source.Workstation),
                Display = new Display_ReportSource(source.Display),
                Name = source.Name,
                Description = source.Description,
                PreNotes = source.PreNotes,
                PostNotes = source.PostNotes
            };
            return temp; 
        }
        /// <summary>
        /// Same as the overload above, except that the XML type names the location ClientLocation
        /// rather than Location.
        /// </summary>
        public static TemporaryCalibration CopyToReportSourceTemp(Calibration_XML source)
        {
            TemporaryCalibration temp = new TemporaryCalibration()
            {
                Identity = new Identity_ReportSource(source.Identity),
                Calibrator = new Calibrator_ReportSource(source.Calibrator),
                Client = new Client_ReportSource(source.Client),
                Location = new ClientLocation_ReportSource(source.ClientLocation),
                Workstation = new Workstation_ReportSource(source.Workstation),
                Display = new Display_ReportSource(source.Display),
                Name = source.Name,
                Description = source.Description,
                PreNotes = source.PreNotes,
                PostNotes = source.PostNotes
            };
            return temp;
        }

        public static TemporaryCalibration GetFromOldData(XML_CompanyInfo companyInfo, XML_CalibratorInfo calibrator, ReportCustomerInfo client,
            TemporaryCalibration altSource)
        {
            // altSource supplies every part first, so any of the three older records that is null
            // simply leaves altSource's value in place; altSource itself must not be null.
            TemporaryCalibration source = new TemporaryCalibration()
            {
                Identity = new Identity_ReportSource(altSource.Identity),
                Calibrator = new Calibrator_ReportSource(altSource.Calibrator),
                Client = new Client_ReportSource(altSource.Client),
                Location = new ClientLocation_ReportSource(altSource.Location),
                Workstation = new Workstation_ReportSource(altSource.Workstation),
                Display = new Display_ReportSource(altSource.Display),
                Name = altSource.Name,
                Description = altSource.Description,
                PreNotes = altSource.PreNotes,
                PostNotes = altSource.PostNotes
            };

            if (companyInfo != null)
            {
                source.Identity = new Identity_ReportSource(companyInfo);
            }
            if (calibrator != null)
            {
                source.Calibrator = new Calibrator_ReportSource(calibrator);
            }
            // A customer record replaces both the client and the description; for example a client
            // whose CalibrationDescription is "Monthly" makes the result's Description "Monthly"
            // whatever altSource held.
            if (client != null)
            {
                source.Client = new Client_ReportSource(client);
                
                source.Description = client.CalibrationDescription;
            }
            return source;
        }
    }
}
