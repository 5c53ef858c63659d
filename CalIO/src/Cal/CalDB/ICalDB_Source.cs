namespace Cal.CalDB
{
    /// <summary>
    /// The session database: the company identity, the technician, the clients with their sites,
    /// workstations and displays, and the saved sessions.
    /// </summary>
    public interface ICalDB_Source
    {
        IDB_Localizer Localizer { get; }

        /// <summary>
        /// The client of the last saved session, or the one chosen since.
        /// </summary>
        IClient SelectedClient { get; set; }

        /// <summary>
        /// A new identity, selected for the sessions that follow.
        /// </summary>
        IIdentity AddIdentity(string name, string notes, string email, string url, TemporaryAddress address);

        /// <summary>
        /// A new technician, selected for the sessions that follow.
        /// </summary>
        ICalibrator AddCalibrator(string name, string notes, string email, string phone);

        IClient AddClient(string name, string notes, string email, TemporaryAddress address);

        /// <summary>
        /// A new session with the selected identity, technician, client, site, workstation and
        /// display. Where nothing is selected the first record is taken, and where
        /// there is none a record named "Default" is made.
        /// </summary>
        TemporaryCalibration GetDefaultTempCalibration();

        /// <summary>
        /// Stores a copy of the session with the path of its workflow file and selects its records.
        /// </summary>
        bool AddCalibration(TemporaryCalibration session, string filePath);

        /// <summary>
        /// The stored sessions that hold the text in a name, note or record name. The records
        /// carry no numbers, so a numeric filter other than -1 (any) matches none.
        /// </summary>
        CalibrationSummary[] SearchCalibrations(int identityID, int calibratorID, int clientID, int locationID, int workstationID, int displayID, string text);
    }
}
