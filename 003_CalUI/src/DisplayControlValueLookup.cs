/*
 * Decides whether a display control is enabled by checking the current control values against a
 * list of dependencies, for use as a WPF multi-binding converter. Any input it cannot evaluate
 * yields true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Cal.CalIO;

namespace CalUI
{
    public class DisplayControlValueLookup : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = true;
            if (values == null || values.Length != 2)
            {
                return true;
            }
            var dictionary = values[0] as Dictionary<string, DynamicControl>;
            var dependencies = values[1] as DisplayControlDependency[];

            if (dictionary != null)
            {
                if (dependencies == null)
                {
                    result = true;
                }
                else
                {
                    // A dependency whose key is present can only clear the result. A match keeps
                    // it when Enables is true; a mismatch keeps it when Enables is false. Example:
                    // Key "A" with Enables true, while control A holds a different value, gives
                    // false. Keys missing from the dictionary are skipped.
                    foreach (var dependency in dependencies)
                    {
                        if (dictionary.ContainsKey(dependency.Key))
                        {
                            if (dictionary[dependency.Key].Value == dependency.Value)
                            {
                                result = result && dependency.Enables;
                            }
                            else
                            {
                                result = result && !dependency.Enables;
                            }
                        }
                    }
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("Not implemented");
        }
    }
}
