using System;
using System.Globalization;
using System.Windows.Data;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Shows a data key under the name the data-name file gives it.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class DataNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : Localizer.GetDataDisplayName(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
