using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// Export settings: the format is fixed at construction and everything else can be changed.
    /// </summary>
    public class BaseCalDataExportOptions : ICalDataExportOptions
    {
        public BaseCalDataExportOptions(DataExportFormat format)
        {
            Format = format;
            // Starts with an empty array rather than null.
            Properties = new PropertyInfo[0];
        }

        protected BaseCalDataExportOptions(ICalDataExportOptions other)
        {
            Format = other.Format;
            // Shares the other's array rather than copying it.
            Properties = other.Properties;
            DataOrientation = other.DataOrientation;
            ShowDataHeaders = other.ShowDataHeaders;
            IncludeSpectralData = other.IncludeSpectralData;
        }

        public DataExportFormat Format { get; private set; }

        public PropertyInfo[] Properties { get; set; }

        public DataOrientations DataOrientation { get; set; }

        public bool ShowDataHeaders { get; set; }

        public bool IncludeSpectralData { get; set; }
    }
}
