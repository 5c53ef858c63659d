namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a session: copies of its parts as they were when it was saved.
    /// </summary>
    public class Calibration_XML
    {
        public Calibration_XML()
        {
        }

        public Calibration_XML(TemporaryCalibration source)
        {
            Identity = source.Identity == null ? null : new Identity_XML(source.Identity);
            Calibrator = source.Calibrator == null ? null : new Calibrator_XML(source.Calibrator);
            Client = source.Client == null ? null : new Client_XML(source.Client);
            ClientLocation = source.Location == null ? null : new ClientLocation_XML(source.Location);
            Workstation = source.Workstation == null ? null : new Workstation_XML(source.Workstation);
            Display = source.Display == null ? null : new Display_XML(source.Display);
            Name = source.Name;
            Description = source.Description;
            PreNotes = source.PreNotes;
            PostNotes = source.PostNotes;
            PreData = source.PreData;
            PostData = source.PostData;
        }

        public Identity_XML Identity;
        public Calibrator_XML Calibrator;
        public Client_XML Client;
        public ClientLocation_XML ClientLocation;
        public Workstation_XML Workstation;
        public Display_XML Display;
        public string Name;
        public string Description;
        public string PreNotes;
        public string PostNotes;
        public string PreData;
        public string PostData;

        /// <summary>
        /// The workflow file saved with the session; set by the store.
        /// </summary>
        public string FilePath;

        public System.DateTime Date;
    }
}
