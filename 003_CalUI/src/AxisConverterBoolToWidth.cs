using System;
using System.Globalization;
using System.Windows.Data;

namespace CalUI
{
    /// <summary>
    /// A shown axis takes the size it needs; a hidden one takes none.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(double))]
    public class AxisConverterBoolToWidth : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? double.NaN : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
