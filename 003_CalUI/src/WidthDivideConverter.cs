using System;
using System.Globalization;
using System.Windows.Data;

namespace CalUI
{
    /// <summary>
    /// Divides a width by the converter parameter (a number, or text of one), for example to share a
    /// panel's width among that many buttons. A parameter of zero or none leaves the width as it is.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class WidthDivideConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double width = System.Convert.ToDouble(value, culture);
            double parts = parameter == null ? 1.0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            return parts == 0 ? width : width / parts;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
