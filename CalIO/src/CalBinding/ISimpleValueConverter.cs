using System;
using System.Globalization;

namespace CalBinding
{
    /// <summary>
    /// Converts the value a binding reads from its source before it is set on the target.
    /// </summary>
    public interface ISimpleValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
