using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// What a data export writes: the format, the point properties, and how it lays them out.
    /// </summary>
    public interface ICalDataExportOptions
    {
        DataExportFormat Format { get; }

        PropertyInfo[] Properties { get; }

        DataOrientations DataOrientation { get; }

        bool ShowDataHeaders { get; }

        bool IncludeSpectralData { get; }
    }
}
