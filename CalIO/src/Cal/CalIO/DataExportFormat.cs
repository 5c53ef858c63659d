namespace Cal.CalIO
{
    /// <summary>
    /// CSV is the only format the formatter factory can build.
    /// </summary>
    public enum DataExportFormat
    {
        CSV
    }
}
