/*
 * A one-way binding converter that halves a double and negates it. It turns 200.0 into -100.0.
 */
using System.Windows.Data;
using System;

namespace CalUI
{
    [ValueConversion(typeof(double), typeof(double))]
    public class NegativeHalfConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double)
            {
                // Any value that is not a boxed double, including an int or null, yields the
                // integer 0.
                return -(double) value / 2.0;
            }
            else return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
