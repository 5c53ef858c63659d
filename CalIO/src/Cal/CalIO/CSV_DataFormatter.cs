using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Cal.CalIO
{
    /// <summary>
    /// Comma (or other) separated values: a row per measured point (a row per property for
    /// vertical lists), with the property names as headers when asked, and with the spectrum's
    /// wavelengths when asked and measured.
    /// </summary>
    public class CSV_DataFormatter : ICalDataExportFormat
    {
        private readonly CSV_ExportOptions options;

        public CSV_DataFormatter(CSV_ExportOptions options)
        {
            this.options = options;
        }

        public string Format
        {
            get { return "CSV"; }
        }

        public string Extension
        {
            get { return "csv"; }
        }

        public byte[] GetSaveData(CalDataSet[] dataSets)
        {
            // With no separator given, a comma is used.
            string separator = options.FeildSeperator ?? ",";
            StringBuilder text = new StringBuilder();
            // Null sets are skipped.
            foreach (CalDataSet set in dataSets.Where(set => set != null))
            {
                // Unset points produce neither a row nor a column.
                List<MeasureDataPoint> points = set.Measurements.Where(point => point.IsSet).ToList();
                if (options.ShowRunTypeHeaders)
                {
                    text.AppendLine(set.RunType.ToString());
                }
                if (options.DataOrientation == DataOrientations.VerticalLists)
                {
                    // Vertical lists give one line per property and one column per point; the
                    // header is the first cell of each line.
                    foreach (PropertyInfo property in options.Properties)
                    {
                        IEnumerable<string> cells = points.Select(point => Cell(property, point));
                        if (options.ShowDataHeaders)
                        {
                            cells = new[] { property.Name }.Concat(cells);
                        }
                        text.AppendLine(string.Join(separator, cells));
                    }
                }
                else
                {
                    if (options.ShowDataHeaders)
                    {
                        text.AppendLine(string.Join(separator, options.Properties.Select(property => property.Name)));
                    }
                    foreach (MeasureDataPoint point in points)
                    {
                        text.AppendLine(string.Join(separator, options.Properties.Select(property => Cell(property, point))));
                    }
                }
                if (options.IncludeSpectralData)
                {
                    foreach (MeasureDataPoint point in points.Where(point => point.SpectralData != null))
                    {
                        // One line per point with a spectrum: the label, then each intensity in
                        // invariant culture.
                        text.AppendLine(point.Label + separator + string.Join(separator, point.SpectralData.Readings.Select(reading => reading.Intensity.ToString(CultureInfo.InvariantCulture))));
                    }
                }
            }
            // Encoding.UTF8.GetBytes writes no byte order mark.
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        private static string Cell(PropertyInfo property, MeasureDataPoint point)
        {
            object value = property.GetValue(point, null);
            // A null property value becomes an empty cell.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
