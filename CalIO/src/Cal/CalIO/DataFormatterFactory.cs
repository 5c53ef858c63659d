using System;

namespace Cal.CalIO
{
    public static class DataFormatterFactory
    {
        /// <summary>
        /// CSV options are used as they are, and other options in CSV format are wrapped first.
        /// Anything else throws NotSupportedException.
        /// </summary>
        public static ICalDataExportFormat GetExportFormatter(ICalDataExportOptions options)
        {
            CSV_ExportOptions csv = options as CSV_ExportOptions;
            if (csv != null)
            {
                return new CSV_DataFormatter(csv);
            }
            if (options.Format == DataExportFormat.CSV)
            {
                return new CSV_DataFormatter(new CSV_ExportOptions(options));
            }
            throw new NotSupportedException("No formatter for " + options.Format);
        }
    }
}
