using System;
using System.IO;

namespace Cal.CalDB
{
    /// <summary>
    /// One stored calibration session as the session search lists it.
    /// </summary>
    public class CalibrationSummary
    {
        /// <summary>
        /// Linked records are taken as stored, so any of them can be null where the session had
        /// none.
        /// </summary>
        internal CalibrationSummary(Calibration_XML stored)
        {
            Identity = stored.Identity;
            Calibrator = stored.Calibrator;
            Client = stored.Client;
            Location = stored.ClientLocation;
            Workstation = stored.Workstation;
            Displays = stored.Display;
            CalibrationName = stored.Name;
            Description = stored.Description;
            PreNotes = stored.PreNotes;
            PostNotes = stored.PostNotes;
            Date = stored.Date;
            // FileInfo throws on a null path, so a stored session must have FilePath set. The file
            // itself need not exist.
            Path = new FileInfo(stored.FilePath);
        }

        public IIdentity Identity { get; private set; }

        public ICalibrator Calibrator { get; private set; }

        public IClient Client { get; private set; }

        public IClientLocation Location { get; private set; }

        public IWorkstation Workstation { get; private set; }

        public IDisplays Displays { get; private set; }

        public string CalibrationName { get; private set; }

        public string Description { get; private set; }

        public string PreNotes { get; private set; }

        public string PostNotes { get; private set; }

        public DateTime Date { get; private set; }

        /// <summary>
        /// The session's saved file.
        /// </summary>
        public FileInfo Path { get; private set; }
    }
}
