using System;
using System.Globalization;
using System.Windows.Data;

namespace CalUI
{
    /// <summary>
    /// Binds the checkbox for control enables to a zero or one value
    /// </summary>
    [ValueConversion(typeof(double), typeof(bool))]
    public class DoubleToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only exactly 1 gives true; 0.5 or 2 give false. Throws if the value is not a boxed
            // double.
            return (double)value == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always gives 1.0 or 0.0.
            return (bool)value ? 1d : 0d;
        }
    }
}
