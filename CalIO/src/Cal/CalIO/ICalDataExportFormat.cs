namespace Cal.CalIO
{
    /// <summary>
    /// Writes data sets in one file format.
    /// </summary>
    public interface ICalDataExportFormat
    {
        string Format { get; }

        string Extension { get; }

        byte[] GetSaveData(CalDataSet[] dataSets);
    }
}
