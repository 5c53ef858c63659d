namespace Cal.CalIO
{
    public class CSV_ExportOptions : BaseCalDataExportOptions
    {
        public CSV_ExportOptions(ICalDataExportOptions baseOptions)
            : base(baseOptions)
        {
            FeildSeperator = ",";
        }

        public string FeildSeperator { get; set; }

        /// <summary>
        /// Each data set starts with a line naming its run.
        /// </summary>
        public bool ShowRunTypeHeaders { get; set; }
    }
}
