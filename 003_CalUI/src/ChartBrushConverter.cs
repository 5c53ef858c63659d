/*
 * Supplies brushes for chart parts through WPF multi-bindings, and each converter falls back to
 * gray when its inputs don't resolve. The legend line converter finds which series of a LineChart
 * holds the legend polyline and takes that series' color. The rectangle converter starts from a
 * name-based color and lets the owning series' per-point color override it. The scatter converter
 * paints each point from the color channels stored on its MeasureDataPoint. Series colors come
 * from a SeriesBindingInfo kept in the series element's Tag, so those Tags must be set before the
 * bindings evaluate.
 */
using System;
using CalMAN_Workflow;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// [-, Polyline, LineChart_Chart_Datapoints ]
    /// </summary>
    public class LineChartBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Expects values[0] to be the legend Polyline and values[1] the LineChart; if either is
        /// missing or of another type, the gray default is returned.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            Brush brush = new SolidColorBrush( System.Windows.Media.Colors.Gray );
            Polyline legendPolyline = values[ 0 ] as Polyline;
            LineChart lineChart = values[ 1 ] as LineChart;
            DependencyObject parent = legendPolyline != null ? LogicalTreeHelper.GetParent( legendPolyline ) : null;
            if( lineChart != null && legendPolyline != null )
            {
                Chart lineMainChart = lineChart.MainChart;
                // Scans the series in order and stops at the first one whose visual tree contains
                // the polyline and whose Tag is a SeriesBindingInfo; a matching series without
                // such a Tag is passed over and the scan goes on.
                for( int i = 0; i < lineMainChart.Series.Count; i++ )
                {
                    FrameworkElement element = lineMainChart.Series[ i ] as FrameworkElement;
                    if( element != null && legendPolyline.IsDescendantOf( element ) )
                    {
                        if( element.Tag is SeriesBindingInfo )
                        {
                            SeriesBindingInfo seriesBindingInfo = element.Tag as SeriesBindingInfo;
                            // Without color info the gray default stays.
                            if( seriesBindingInfo.SeriesColorInfo == null )
                                break;
                            // A null data point is passed because a legend entry stands for the
                            // whole series, not for one point.
                            IBrushInfo brushInfo = seriesBindingInfo.SeriesColorInfo.GetBrush( null, seriesBindingInfo.SeriesDisplayType );
                            switch( brushInfo.BrushType )
                            {
                                case BrushTypes.Gradient:
                                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                                    // A gradient brush info yields null rather than a brush.
                                    brush = null;
                                    break;
                                case BrushTypes.Solid:
                                    SolidColorBrush solidColorBrush = new SolidColorBrush();
                                    solidColorBrush.Color = Util.GetWPF_Color( ( ( SolidBrushInfo )brushInfo ).Color );
                                    brush = solidColorBrush;
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
            return brush;
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            // Bindings that use these converters have to be one-way, since converting back always
            // throws.
            throw new Exception( "Not implemented" );
        }
        #endregion
    }
    /// <summary>
    /// [-, Rectangle, LineChart_Chart_Datapoints ]
    /// </summary>
    public class RectangleChartBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// Two-stage lookup for the Rectangle in values[0]: the name-based brush is the fallback,
        /// and series color info replaces it when the series info, the point and the color info are
        /// all present.
        /// </summary>
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            Brush brush = new SolidColorBrush( System.Windows.Media.Colors.Gray );
            Rectangle barRectangle = values[ 0 ] as Rectangle;
            if( barRectangle != null )
            {
                // do a name mapping by default.
                // 1st check if series is available and use series colors if so
                MeasureDataPoint chartPoint;
                brush = LineChart.GetBrushColorOnName( barRectangle, out chartPoint );

                // Only rectangles generated from a DataPoint template reach the series lookup; the
                // chartPoint set by the name lookup is overwritten here with the point's
                // DataContext.
                DataPoint dataPoint = barRectangle.TemplatedParent as DataPoint;
                if( dataPoint != null )
                {
                    SeriesBindingInfo seriesBindInfo = dataPoint.ParentSeries.Tag as SeriesBindingInfo;
                    chartPoint = dataPoint.DataContext as MeasureDataPoint;
                    if( seriesBindInfo != null && chartPoint != null && seriesBindInfo.SeriesColorInfo != null )
                    {
                        // Unlike the legend converter, the actual point is passed, so the color
                        // info can vary the brush from point to point.
                        IBrushInfo newBrushInfo = seriesBindInfo.SeriesColorInfo.GetBrush( chartPoint, seriesBindInfo.SeriesDisplayType );
                        brush = Util.GetBrush( newBrushInfo );
                    }
                }
            }
            return brush;
        }
        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }
        #endregion
    }
    /// <summary>
    // [-, Grid, ScatterDataPoint]
    /// </summary>
    public class ScatterPointBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            Brush brush = new SolidColorBrush( System.Windows.Media.Colors.Gray ); 
            Grid shapeElement  = values[ 0 ] as Grid;            
            if( shapeElement != null )
            {
                // Direct casts: the grid must sit in a ScatterDataPoint template whose DataContext
                // is a MeasureDataPoint or null, otherwise the cast throws out of the converter.
                ScatterDataPoint dataPoint = ( ScatterDataPoint )shapeElement.TemplatedParent;
                MeasureDataPoint measurePoint = ( MeasureDataPoint )dataPoint.DataContext;
                if( measurePoint != null )
                {

                    // FromRgb gives a fully opaque color from the three channel values; for
                    // example 255, 0, 0 gives opaque red.
                    brush = new SolidColorBrush( System.Windows.Media.Color.FromRgb( measurePoint.PC_Red, measurePoint.PC_Green, measurePoint.PC_Blue ) );
                }
            }
            return brush;
        }

        public object[] ConvertBack( object value, Type[ ] targetTypes, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new Exception( "Not implemented" );
        }
        #endregion
    }

}
