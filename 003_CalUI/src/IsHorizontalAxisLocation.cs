/*
 * Two one-way WPF value converters map a boolean, such as a chart's horizontal flag, to a chart
 * axis location or orientation. Each compares the bound value with an optional boolean converter
 * parameter, and a missing or non-boolean input falls back to a default.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls.DataVisualization.Charting;
using System.Globalization;

namespace CalUI
{
     /// <summary>
     /// Returns one axis location when value and parameter agree and the other when they differ, so
     /// a false parameter swaps the mapping.
     /// </summary>
     [ValueConversion(typeof(bool), typeof(System.Windows.Controls.DataVisualization.Charting.AxisLocation))]
    public class IsHorizontalAxisLocation : IValueConverter
    {       
        /// <summary>
        /// Returns AxisLocation.Left if the value matches the parameter (the parameter defaults to true), otherwise AxisLocation.Bottom.
        /// Passing false as parameter inverts the result to support vertical category axes.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool ValIsBool = false;
            bool ParIsBool = false;
            try
            {
                // A null or non-boolean parameter makes the unboxing cast throw. It is caught here
                // and treated as true, so omitting the parameter means plain matching.
                ParIsBool = (bool)parameter;
            }
            catch
            {
                ParIsBool = true;
            }
            try
            {
                // A null or non-boolean value is treated as false and never throws.
                ValIsBool = (bool)value;
            }
            catch
            {
                ValIsBool = false;
            }
            // For example, value true with no parameter gives Left, and value true with parameter
            // false gives Bottom. Value false with parameter false gives Left.
            return (ValIsBool == ParIsBool) ? AxisLocation.Left : AxisLocation.Bottom;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter, because converting back always throws.
            throw new NotImplementedException();
        }
    }


     [ValueConversion(typeof(bool), typeof(System.Windows.Controls.DataVisualization.Charting.AxisOrientation))]
     public class IsHorizontalOrientation : System.Windows.Data.IValueConverter
     {
         /// <summary>
         /// Returns AxisOrientation.Y if the value matches the parameter (the parameter defaults to true), otherwise AxisOrientation.X.
         /// </summary>
         public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
         {
             bool ValIsBool = false;
             bool ParIsBool = false;
             try
             {
                 ParIsBool = (bool)parameter;
             }
             catch
             {
                 ParIsBool = true;
             }
             try
             {
                 ValIsBool = (bool)value;
             }
             catch
             {
                 ValIsBool = false;
             }
             // This uses the same matching as the location converter: true against the default
             // parameter gives Y, and false gives X.
             return (ValIsBool == ParIsBool) ? AxisOrientation.Y : AxisOrientation.X;
         }

         public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
         {
             throw new NotImplementedException();
         }
     }

    
}
