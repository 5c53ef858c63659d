/*
 * Turns a series' color info into the brush for its line, without reference to any single data
 * point.
 */
using System;
using CalMAN_Workflow;
using System.Windows.Data;
using System.Windows.Media;

namespace CalUI
{
    [ValueConversion(typeof(SeriesBindingInfo), typeof(Brush))]
    public class LineChartBrushSeriesConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            Brush brush = new SolidColorBrush( System.Windows.Media.Colors.Gray ); 
            CalMAN_Workflow.ISeriesColorBindInfo seriesColorInfo = value as CalMAN_Workflow.ISeriesColorBindInfo;
            if( seriesColorInfo != null )
            {
                // Asks for the LINE style with no point. Only a solid result is used; any other
                // brush type keeps the gray default, as does a value that isn't an
                // ISeriesColorBindInfo.
                IBrushInfo brushInfo = seriesColorInfo.GetBrush( null, ChartStyle.LINE );
                if( brushInfo.BrushType == BrushTypes.Solid )
                {
                    brush = new SolidColorBrush( Util.GetWPF_Color( ( ( SolidBrushInfo )brushInfo ).Color ) );
                }
            }            
            return brush;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }

        #endregion
    }
}
