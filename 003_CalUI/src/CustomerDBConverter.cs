using System;
using System.Globalization;
using System.Windows.Data;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Column header of the session database: the column named by the parameter, as the
    /// database localizer (the first value) names it.
    /// </summary>
    public class CustomerDBConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IDB_Localizer localizer = values.Length > 0 ? values[0] as IDB_Localizer : null;
            return localizer != null ? localizer.Localize((string)parameter) : parameter;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
