/*
 * Converters that compare several bound values for equality and give a bool or a Visibility. Each
 * takes values[0] as the reference and checks every later value against it. An unset value or a
 * failed conversion counts as a mismatch, and each converter has its own answer for a null array
 * or one with fewer than two entries.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace CalUI
{
    public class IntegersMatchToBoolConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Compares integers through boxed int casts; a non-int value throws and the catch answers
        /// false. Example: {3, 3, 3} gives true, while {3, 3, 4} gives false at index 2.
        /// </summary>
        public object Convert( object[ ] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            try
            {
                if( values == null )
                    return false;
                // Fewer than two values, including an empty array, count as matching.
                if( values.Length < 2 )
                    return true;
                int testint;
                // test the first one
                if( values[ 0 ] != DependencyProperty.UnsetValue )
                    testint = ( int )values[ 0 ];
                else
                    return false;
                for( int i = 1; i < values.Length; i++ )
                {
                    if( values[ i ] != DependencyProperty.UnsetValue )
                    {
                        if( testint != ( int )values[ i ] )
                            return false;
                    }
                    else
                        return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }

    public class IntegersNotMatchToVisiblityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Follows the same walk as the bool version with the answer inverted: all equal gives
        /// Collapsed, while a mismatch, an unset value, a null array or a failed cast gives
        /// Visible.
        /// </summary>
        public object Convert( object[ ] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            try
            {
                if( values == null )
                    return Visibility.Visible;
                // One value or none counts as all matching and collapses.
                if( values.Length < 2 )
                    return Visibility.Collapsed;
                int testint;
                // test the first one
                if( values[ 0 ] != DependencyProperty.UnsetValue )
                    testint = ( int )values[ 0 ];
                else
                    return Visibility.Visible;
                for( int i = 1; i < values.Length; i++ )
                {
                    if( values[ i ] != DependencyProperty.UnsetValue )
                    {
                        if( testint != ( int )values[ i ] )
                            return Visibility.Visible;
                    }
                    else
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Visible;
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }

    public class StringMatchToBool : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Compares the ToString forms, so values of different types can match; for example the int
        /// 5 and the string "5" are equal here.
        /// </summary>
        public object Convert( object[ ] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            try
            {
                if( values == null )
                    return false;
                // Unlike the integer converter, fewer than two values give false.
                if( values.Length < 2 )
                    return false;
                string testString;
                // test the first one
                if( values[ 0 ] != DependencyProperty.UnsetValue )
                    testString = values[ 0 ].ToString();
                else
                    return false;
                for( int i = 1; i < values.Length; i++ )
                {
                    if( values[ i ] != DependencyProperty.UnsetValue )
                    {
                        // Null later values are rejected before ToString is called on them.
                        if( values[ i ] == null )
                        {
                            return false;
                        }
                        if( testString != values[ i ].ToString() )
                            return false;
                    }
                    else
                        return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            // ConvertBack returns null instead of throwing.
            return null;
        }

        #endregion
    }
}
