using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using CalMAN_Workflow;

using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Series Color binding info where the color is taken from the MeasuredPoint color. Returns default color if no reference available.
    /// </summary>
    public class SeriesColorByMeasuredPointColor : ISeriesColorBindInfo
    {
        private System.Windows.Media.Color DefaultForLine;

        /// <summary>
        /// Constructor where the DefaultColor might be Colors.Transparent for invisible and Colors.LightGray for lines.
        /// </summary>
        /// <param name="defaultForLine">Use Colors.LightGray for normal charts and Colors.Transparent for charts hosting log10 </param>
        public SeriesColorByMeasuredPointColor(System.Windows.Media.Color defaultForLine)
        {
            DefaultForLine = defaultForLine;
        }

        /// <summary>
        /// Return brush
        /// </summary>
        /// <param name="refPoint">reference point</param>
        /// <param name="chartStyle">if chartStyle is hidden line, return default</param>
        public Brush GetBrush(MeasureDataPoint refPoint, CalMAN_Workflow.ChartStyle chartStyle)

        {            
            // A hidden line or a missing point both fall back to the constructor colour, so a
            // series always gets a brush.
            if (chartStyle == ChartStyle.LineChart_Hidden || refPoint == null)
            {
                return new SolidColorBrush(DefaultForLine);
            }
            else
            {
                // A new brush per call, so changing one series' brush never touches another.
                return new SolidColorBrush(Util.GetWPF_Color(refPoint.PC_Color));
            }
        }

    }

    /// <summary>
    /// Series Color binding info where the color is uniform for the entire series.
    /// </summary>
    public class UniformSeriesColor : ISeriesColorBindInfo
    {
        private System.Windows.Media.Color UniformColor;

        /// <summary>
        /// Constructor where the uniform brush color is specified.
        /// </summary>
        public UniformSeriesColor(System.Windows.Media.Color uniformColor)
        {
            UniformColor = uniformColor;
        }

        /// <summary>
        /// Return default  brush
        /// </summary>
        /// <param name="refPoint">reference point</param>
        /// <param name="chartStyle">if chartStyle is never considered</param>
        /// <returns>
        /// returns uniform color for all cases
        /// </returns>
        public Brush GetBrush(MeasureDataPoint refPoint, CalMAN_Workflow.ChartStyle chartStyle)
        {
            // A fresh brush each call, so callers may change or freeze it without affecting other
            // series.
            return new SolidColorBrush(UniformColor);
        }
    }



    /// <summary>
    /// Series Color binding info where the color is BOUND (not copied!) from one of the contexts based global color (for instance "LegendColor" from Measure Context) 
    /// Returns bound SolidColorBrush in all cases.
    /// </summary>
    public class LegendBoundColor : ISeriesColorBindInfo
    {
        private SolidColorBrush boundBrush;

        /// <summary>
        /// Constructor where the brush is bound to global LegendColor in e.g. Measure Context
        /// </summary>
        /// <param name="context">The context for the "LegendColor" inquired. e.g. Measure Context</param>
        public LegendBoundColor(IContextInfo context)
        {
            // The one brush instance is shared by every series that asks, so a LegendColor change
            // recolours them all at once.
            boundBrush = new SolidColorBrush();
            // The binding keeps the colour live; if the context has no LegendColor property, the
            // brush stays at its default colour.
            BindingOperations.SetBinding(boundBrush, SolidColorBrush.ColorProperty, new System.Windows.Data.Binding("LegendColor") { Source = context });
        }

        /// <summary>
        /// Return defined bindingBrush for all cases
        /// </summary>
        /// <param name="refPoint">reference point</param>
        /// <param name="chartStyle">if chartStyle is never considered</param>
        public Brush GetBrush(MeasureDataPoint refPoint, CalMAN_Workflow.ChartStyle chartStyle)
        {
            return boundBrush;
        }

    }

    /// <summary>
    /// Series Color binding info where the color is generated from one, two or three independant values that represent level and position of gradient stops.
    /// The values to generate the gradient are taken from OriginValuePath, DistalValuePath and SplitPath compared against SplitValue.
    /// </summary>
    public class BindingDataPointColor : ISeriesColorBindInfo
    {
        private string OriginValuePath;
        private string DistalValuePath;
        private string SplitPath;
        private double SplitValue;

        /// <summary>
        /// Constructor for the binding information to a data point.
        /// </summary>
        /// <param name="originValuePath">the gradient stop at origin (for change this is the LHS point, for reset this is the RHS point). It is also the origin of the gradient</param>
        /// <param name="distalValuePath">the gradient stop at the distal end of the gradient</param>
        /// <param name="splitPath">if there is a split in the gradient, this defines the size of the divided gradient</param>
        /// <param name="splitValue">the value the split path is compared against</param>
        public BindingDataPointColor(string originValuePath, string distalValuePath, string splitPath, double splitValue)
        {
            this.OriginValuePath = originValuePath;
            this.DistalValuePath = distalValuePath;
            this.SplitPath = splitPath;
            this.SplitValue = splitValue;
        }


        /// <summary>
        /// Return dynamic brush from binding col at refPoint
        /// </summary>
        /// <param name="refPoint">reference point</param>
        /// <param name="chartStyle">orientation of the gradient; a hidden line chart returns a light gray brush</param>
        /// <returns>A gradient brush or SolidGray for hidden line charts.</returns>
        public Brush GetBrush(MeasureDataPoint refPoint, CalMAN_Workflow.ChartStyle chartStyle)
        {
            // Stops are bound rather than copied, so the gradient follows later changes to the
            // point's colour properties.
            LinearGradientBrush GradientBrush = new LinearGradientBrush();
            GradientStop GradientStopOne = new GradientStop();
            GradientStopOne.Offset= 0.0;
            //bind the color of the gradient stop to underlying color value as referenced by origin value path property
            BindingOperations.SetBinding(GradientStopOne, GradientStop.ColorProperty, new Binding(OriginValuePath) { Source = refPoint });
            //add the gradient stop to the gradient brush
            GradientBrush.GradientStops.Add(GradientStopOne);
            // With no split path the brush has just two stops, origin at 0 and distal at 1; with
            // one it has four.
            if (SplitPath != null)
            {
                Offset_Converter locationConverter = new Offset_Converter();
                    //Add two gradient stops at the Split Value
                    GradientStop Gsv1 = new GradientStop();
                     // When the split value is below SplitValue this stop sits at 0.05, otherwise
                     // at 0.4, so the origin colour spans most or little of the bar.
                     BindingOperations.SetBinding(Gsv1, GradientStop.OffsetProperty, new Binding(SplitPath) { Source = refPoint, Converter = locationConverter, ConverterParameter = new double[] { SplitValue, 0.05, 0.4} });
                    //bind the color of the gradient stop to underlying color value as referenced by origin  value path property
                    BindingOperations.SetBinding(Gsv1, GradientStop.ColorProperty, new Binding(OriginValuePath) { Source = refPoint });
                    //add the gradient stop to the gradient brush
                    GradientBrush.GradientStops.Add(Gsv1);

                    GradientStop Gsv2 = new GradientStop();
                    // Same rule with 0.6 or 0.95. Because 0.05 < 0.6 and 0.4 < 0.95, this stop
                    // always stays after Gsv1, giving a sharp origin-to-distal change between
                    // them.
                    BindingOperations.SetBinding(Gsv2, GradientStop.OffsetProperty, new Binding(SplitPath) { Source = refPoint, Converter = locationConverter, ConverterParameter = new double[] { SplitValue, 0.6, 0.95 } });
                    //bind the color of the gradient stop to underlying color value as referenced by distal value path property
                    BindingOperations.SetBinding(Gsv2, GradientStop.ColorProperty, new Binding(DistalValuePath) { Source = refPoint });
                    //add the gradient stop to the gradient brush
                    GradientBrush.GradientStops.Add(Gsv2);
            }
            //Add the last gradient stop
            GradientStop GradientStopTwo = new GradientStop();
            GradientStopTwo.Offset= 1.0;
            //bind the color of the gradient stop to underlying color value as referenced by distal value path property

            BindingOperations.SetBinding(GradientStopTwo, GradientStop.ColorProperty, new Binding(DistalValuePath) { Source = refPoint });
            //add the gradient stop to the gradient brush
            GradientBrush.GradientStops.Add(GradientStopTwo);
            // TopToBottom runs the gradient from the bottom edge (0,1) up to (0,0), so the origin
            // colour is at the bottom.
            if (chartStyle == ChartStyle.LineChart_TopToBottom)
            {
                GradientBrush.StartPoint = new System.Windows.Point(0, 1);
                GradientBrush.EndPoint = new System.Windows.Point(0, 0);
            }
            else if (chartStyle == ChartStyle.LineChart_LeftToRight)
            {
                GradientBrush.StartPoint = new System.Windows.Point(0, 0);
                GradientBrush.EndPoint = new System.Windows.Point(1, 0);
            }
            else if (chartStyle == ChartStyle.LineChart_Hidden)
            {
                // The gradient built above is thrown away for hidden lines; any other style keeps
                // the brush's default diagonal direction.
                return new SolidColorBrush(System.Windows.Media.Colors.LightGray);
            }
            return GradientBrush;
        }

        /// <summary>
        /// Converts a value into a gradient stop offset: below the split value the first offset is returned, otherwise the second.
        /// </summary>
        /// <param name="value">value compared against the split value</param>
        /// <param name="targetType">implicitly double</param>
        /// <param name="parameter">array of split value, lower offset and upper offset</param>
        /// <param name="culture"></param>
        /// <returns>offset, 0.5 if the input is not valid</returns>
        [ValueConversion(typeof(Double), typeof(Double))]
        protected class Offset_Converter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Mid-bar fallback used when the value isn't a double or the parameter isn't a
                // three-element double array.
                double result = 0.5;
                try
                {
                    // The unboxing cast needs an actual double; a boxed int or float throws and so
                    // yields 0.5.
                    double currValue = (double)value;
                    double[] parArray = (double[])parameter;
                    if (currValue < parArray[0])
                    {
                        result = parArray[1];
                    }
                    else
                    {
                        result = parArray[2];
                    }
                }
                catch
                {

                }
                return result;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Never used by one-way bindings; the return value is not an offset.
                return "error";
            }
        }
    }
}
