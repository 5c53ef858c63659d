/*
 * Defines the brush descriptions and series-binding objects the charts use to colour and feed
 * their series. The solid brush, gradient brush and gradient stop types store their values as
 * bindable properties or raise change notices, so a colour can follow a data context.
 * LegendBoundColor builds one solid brush bound to a context's LegendColor. SeriesBindingInfo
 * stores a source object, a dotted data path and a compiled value function for one of four point
 * types. It resolves the path by reflection to reach the current data list, then scans that list
 * for the minimum and maximum of the plotted value. Its equality compares the source, series
 * object and paths, so two separately built bindings can count as the same series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Interface for the basic IBrush classes
    /// </summary>
    public interface IBrushInfo : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Readonly property that identifies the Type of brush to use when creating brushes from the interface
        /// </summary>
        BrushTypes BrushType { get; }
    }

    /// <summary>
    /// Enum that is used to identify the different types of brushes to use when creating them
    /// </summary>
    public enum BrushTypes
    { 
        /// <summary>
        /// Solid brushes use SolidBrushInfo's single Color. Gradient brushes use
        /// LinearGradientBrushInfo's stops and start and end points.
        /// </summary>
        Solid,
        Gradient
    }

    /// <summary>
    /// Class used to identify a basic Solid brush with simple UniformColor with static structure for a basic brush with a set color
    /// </summary>
    public class SolidBrushInfo : CalBinding.SimpleDependencyObject, IBrushInfo
    {
        /// <summary>
        /// Property for providing the Brush with the proper Type for that set of brushes
        /// </summary>
        public virtual BrushTypes BrushType
        {
            // This is virtual, and GradientStopInfo does not override it, so a gradient stop also
            // reports Solid.
            get { return BrushTypes.Solid; }
        }

        /// <summary>
        /// The colour is registered as a bindable property so it can be driven by a binding, as
        /// LegendBoundColor does, rather than only set directly.
        /// </summary>
        public static readonly CalBinding.SimpleDependencyProperty ColorProperty = CalBinding.SimpleDependencyProperty.Register(
                Name: "Color",
                PropertyType: typeof(System.Drawing.Color),
                OwnerType: typeof(SolidBrushInfo),
                PropertyChangedCallback: null,
                CoerceValueCallback: null,
                DefaultValue: null);

        /// <summary>
        /// Color Property defining the color to be used for this brush
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return (System.Drawing.Color)this.GetValue(ColorProperty); }
            set { this.SetValue(ColorProperty, value); }
        }
        public SolidBrushInfo()
        {
        }

        /// <summary>
        /// Constructor that takes in a Color object
        /// </summary>
        /// <param name="color">System.Drawing.Color object to set the Brush's color</param>
        public SolidBrushInfo(Color color)
        {
            this.Color = color;
        }
    }

    /// <summary>
    /// Class for defining a Linear Gradient Brush to use
    /// </summary>
    public class LinearGradientBrushInfo : CalBinding.SimpleDependencyObject , IBrushInfo
    {

        /// <summary>
        /// Property for providing the Brush with the proper Type for that set of brushes
        /// </summary>
        public BrushTypes BrushType
        {
            get { return BrushTypes.Gradient; }
        }
        /// <summary>
        /// Array of GradientStopInfo objects to make up the GradientStops to use when selecting the gradients to use 
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GradientStopInfo> GradientStopInfos
        {
            // Read-only: the collection is created once per brush and callers add or remove stops
            // in place. Observers of the collection see those changes; no property-changed notice
            // is raised for GradientStopInfos itself.
            get { return _GradientStopInfos; }
        }
        private System.Collections.ObjectModel.ObservableCollection<GradientStopInfo> _GradientStopInfos = new System.Collections.ObjectModel.ObservableCollection<GradientStopInfo>();

        /// <summary>
        /// Starting point of the Gradient to use
        /// </summary>
        public System.Drawing.Point StartPoint
        {
            get { return this._StartPoint; }
            set 
            {
                // The notice is raised only when the point really changes, so setting the same
                // value twice does not make listeners redraw.
                if (this._StartPoint != value)
                {
                    this._StartPoint = value; 
                    this.OnPropertyChanged("StartPoint"); 
                }            
            }
        }
        private System.Drawing.Point _StartPoint;
        private System.Drawing.Point _EndPoint;

        /// <summary>
        /// Ending point of the Gradient to use
        /// </summary>
        public System.Drawing.Point EndPoint
        {
            get { return this._EndPoint; }
            set 
            {
                // Same rule as StartPoint: a notice is raised only on a real change.
                if (this._EndPoint != value)
                {
                    this._EndPoint = value; 
                    this.OnPropertyChanged("EndPoint"); 
                }            
            }
        }
        public LinearGradientBrushInfo()
        {
        }
    }

    /// <summary>
    /// Class for providing the GradientStops to use with the LinearGradient Brush
    /// </summary>
    public class GradientStopInfo : SolidBrushInfo
    {
        /// <summary>
        /// Offset is stored as a bindable property, like the inherited Color, so both parts of a
        /// stop can be bound.
        /// </summary>
        public static readonly CalBinding.SimpleDependencyProperty OffsetProperty = CalBinding.SimpleDependencyProperty.Register(
                Name: "Offset",
                PropertyType: typeof (double),
                OwnerType: typeof (GradientStopInfo),
                PropertyChangedCallback: null,
                CoerceValueCallback: null,
                DefaultValue: null);
        public double Offset
        {
            get { return (double)this.GetValue(OffsetProperty); }
            set { this.SetValue(OffsetProperty, value); }
        }
        public GradientStopInfo()
        {
        }
    }

    /// <summary>
    /// Gives every point of a series the same brush, whose colour follows the context's LegendColor
    /// through a binding.
    /// </summary>
    public class LegendBoundColor : ISeriesColorBindInfo, IDisposable
    {
        public LegendBoundColor(IContextInfo context)
        {
            this.boundBrush = new SolidBrushInfo();
            // The binding is set up once here. Later changes to LegendColor on the context update
            // the colour of the brush already handed out.
            CalBinding.BindingOperations.SetBinding(this.boundBrush,SolidBrushInfo.ColorProperty, new CalBinding.Binding("LegendColor", context));
        }

        private SolidBrushInfo boundBrush;

        /// <summary>
        /// Both arguments are ignored: each call returns the same shared brush instance, whatever
        /// the point or chart style.
        /// </summary>
        public IBrushInfo GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle)
        {
            return this.boundBrush;
        }

        #region IDisposable Members
        private bool disposedValue = false;
        /// <summary>
        /// The brush is disposed only on an explicit Dispose call. When called from the finalizer
        /// (disposing false) nothing is released, and the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.boundBrush.Dispose();
                }
            }
            this.disposedValue = true;
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer is suppressed, so Dispose(false) does not
            // run later for this object.
            GC.SuppressFinalize(this);
        }

        ~LegendBoundColor()
        {
            Dispose(false);
        }
        #endregion
    }

    /// <summary>
    /// Class used to identify how to get the dependent value of the data from a series of MeasureDataPoint objects and how it should colored
    /// </summary>
    public class SeriesBindingInfo
    {
        /// <summary>
        /// Each instance sets only one of these four functions: the one matching the point type of
        /// the expression its constructor received. The others stay null.
        /// </summary>
        private System.Func<MeasureDataPoint, double> EvaluateDataPointFuncMeasure;
        private System.Func<WaveLengthData, double> EvaluateDataFuncWaveLength;
        private System.Func<SpectrumXYZ, double> EvaluateDataFuncSpectrumXYZ;
        private System.Func<LuminanceMeasurementDataPoint, double> EvalutateLuminanceDataPointFunc;

        public CalBinding.Binding DataBinding { get; private set; }
        public CalBinding.Binding DependentPathBinding { get; private set; }
        public CalBinding.Binding IndependentPathBinding { get; private set; }
        public string DependentPath { get; private set; }
        public string IndependentPath { get; private set; }
        public string DataPath { get; private set; }
        public TimeSpan TransitionDuration { get; set; }
        public ISeriesColorBindInfo SeriesColorInfo { get; private set; }
        public ChartStyle SeriesDisplayType { get; set; }
        /// <summary>
        /// Points that replace or narrow the plotted set for this series. Nothing in this class
        /// reads them; they are carried for whoever draws the series.
        /// </summary>
        public IEnumerable<MeasureDataPoint> FilteredPoints { get; set; }
        public object NativeChartSeries { get; set; }

        private object _Source;

        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<MeasureDataPoint, double>> dependentFunc)
        {
            // The constructors without a colour argument default to
            // SeriesColorByMeasuredPointColor with LightGray. The other overloads take the colour
            // rule from the caller.
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, new SeriesColorByMeasuredPointColor( Color.LightGray ));
        }
        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<MeasureDataPoint, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, seriesColorInfo);
        }

        private void SetupSeriesBinding(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<MeasureDataPoint, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            // Common setup runs first, so the path check throws before the expression is compiled.
            BasicSetup(source, dataPath, independentPath, seriesColorInfo);

            ReflectionSetupMeasureDataPoint(dependentFunc);
        }

        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<WaveLengthData, double>> dependentFunc)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, new SeriesColorByMeasuredPointColor(Color.LightGray));
        }
        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<WaveLengthData, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, seriesColorInfo);
        }

        private void SetupSeriesBinding(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<WaveLengthData, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            BasicSetup(source, dataPath, independentPath, seriesColorInfo);

            ReflectionSetupWaveLengthData(dependentFunc);
        }

        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<SpectrumXYZ, double>> dependentFunc)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, new SeriesColorByMeasuredPointColor(Color.LightGray));
        }

        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<SpectrumXYZ, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, seriesColorInfo);
        }

        private void SetupSeriesBinding(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<SpectrumXYZ, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            BasicSetup(source, dataPath, independentPath, seriesColorInfo);

            ReflectionSetupSpectrumXYZ(dependentFunc);
        }

        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<LuminanceMeasurementDataPoint, double>> dependentFunc)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, new SeriesColorByMeasuredPointColor(Color.LightGray));
        }
        public SeriesBindingInfo(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<LuminanceMeasurementDataPoint, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            SetupSeriesBinding(source, dataPath, independentPath, dependentFunc, seriesColorInfo);
        }

        private void SetupSeriesBinding(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, Expression<Func<LuminanceMeasurementDataPoint, double>> dependentFunc, ISeriesColorBindInfo seriesColorInfo)
        {
            BasicSetup(source, dataPath, independentPath, seriesColorInfo);

            ReflectionSetupLuminanceDataPoint(dependentFunc);
        }

        /// <summary>
        /// Every constructor ends up here. It stores the source used by path resolution, equality
        /// and hashing, and builds a data binding on the same dataPath. An empty or null dataPath
        /// is rejected, because GetCurrentBoundObject splits it to walk the source.
        /// </summary>
        private void BasicSetup(System.ComponentModel.INotifyPropertyChanged source, string dataPath, string independentPath, ISeriesColorBindInfo seriesColorInfo)
        {
            this._Source = source;
            if (string.IsNullOrEmpty(dataPath))
            {
                throw new Exception("dataPath cannot be null or empty");
            }

            this.DataPath = dataPath;
            this.IndependentPath = independentPath;

            // Every binding starts with the shared chart transition time. The setter stays public
            // so a caller can change it afterwards.
            this.TransitionDuration = TimeSpan.FromMilliseconds(StaticChartInfo.ChartDataTrasitionTimeMS);

            this.DataBinding = new CalBinding.Binding(dataPath);
            this.DataBinding.Source = source;

            this.SeriesColorInfo = seriesColorInfo;
        }

        private void ReflectionSetupMeasureDataPoint(Expression<Func<MeasureDataPoint, double>> dependentFunc)
        {
            System.Reflection.PropertyInfo prop = null;
            prop = Utility.GetPropertyInfo<MeasureDataPoint, double>(null, dependentFunc);

            // The expression is used twice: compiled into a delegate for GetMinMax_, and inspected
            // for its property name, which becomes DependentPath.
            this.EvaluateDataPointFuncMeasure = dependentFunc.Compile();
            this.DependentPath = prop.Name;
        }

        private void ReflectionSetupWaveLengthData(Expression<Func<WaveLengthData, double>> dependentFunc)
        {
            System.Reflection.PropertyInfo prop = null;
            prop = Utility.GetPropertyInfo<WaveLengthData, double>(null, dependentFunc);

            this.EvaluateDataFuncWaveLength = dependentFunc.Compile();
            this.DependentPath = prop.Name;
        }

        private void ReflectionSetupSpectrumXYZ(Expression<Func<SpectrumXYZ, double>> dependentFunc)
        {
            System.Reflection.PropertyInfo prop = null;
            prop = Utility.GetPropertyInfo<SpectrumXYZ, double>(null, dependentFunc);

            this.EvaluateDataFuncSpectrumXYZ = dependentFunc.Compile();
            this.DependentPath = prop.Name;
        }

        private void ReflectionSetupLuminanceDataPoint(Expression<Func<LuminanceMeasurementDataPoint, double>> dependentFunc)
        {
            System.Reflection.PropertyInfo prop = null;
            prop = Utility.GetPropertyInfo<LuminanceMeasurementDataPoint, double>(null, dependentFunc);

            this.EvalutateLuminanceDataPointFunc = dependentFunc.Compile();
            this.DependentPath = prop.Name;
        }

        public static bool operator ==(SeriesBindingInfo lhObj, SeriesBindingInfo rhObj)
        {
            // If either side is null, the result is true only when both are null, so null never
            // equals a real binding.
            if(   (object)lhObj == null 
               || (object)rhObj == null)
            {
                return (object)lhObj == (object)rhObj;
            }

            // NativeChartSeries and _Source are compared as object references. The three paths are
            // compared by string value, so two bindings built separately with equal strings over
            // the same source and series are equal.
            if( lhObj.NativeChartSeries != rhObj.NativeChartSeries )
            {
                return false;
            }

            if( lhObj._Source != rhObj._Source )
            {
                return false;
            }

            if( lhObj.DataPath != rhObj.DataPath )
            {
                return false;
            }

            if( lhObj.DependentPath != rhObj.DependentPath )
            {
                return false;
            }

            if( lhObj.IndependentPath != rhObj.IndependentPath )
            {
                return false;
            }

            return true;
        }

        public static bool operator !=(SeriesBindingInfo lhObj, SeriesBindingInfo rhObj)
        {
            return !(lhObj == rhObj);
        }

        /// <summary>
        /// The hash mixes the source hash with the hash of each non-null path by XOR.
        /// NativeChartSeries is left out, which keeps equal objects hashing alike because == also
        /// requires equal sources and paths.
        /// </summary>
        public override int GetHashCode()
        {
            int rc = _Source.GetHashCode();
            if( DataPath != null )
            {
                rc = rc ^ DataPath.GetHashCode();
            }

            if( DependentPath != null )
            {
                rc = rc ^ DependentPath.GetHashCode();
            }

            if( IndependentPath != null )
            {
                rc = rc ^ IndependentPath.GetHashCode();
            }

            return rc;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SeriesBindingInfo))
            {
                return false;
            }

            // The cast cannot fail because of the type check above, so equality always goes
            // through the == operator.
            return (obj as SeriesBindingInfo) == this;
        }


        /// <summary>
        /// Walks DataPath one dotted segment at a time from the stored source, reading each public
        /// property by name. For example "Data.Items[2]" reads Data, then Items, then element 2 of
        /// that list. It returns the final object, or throws when a name is not found or a value is
        /// null.
        /// </summary>
        public object GetCurrentBoundObject()
        {
            object rootObject = _Source;
            // Three states: null means every segment resolved; true means a property name was not
            // found; false means a property was found but its value was null.
            bool? objIsNull = null;
            System.Reflection.PropertyInfo prop = null;
            string lastPropName = null;
            // Note: Use the current raw datasource path here for the process
            string[] splitPath = DataPath.Split('.');
            if (splitPath != null)
            {
                int index;
                bool indxedProp;
                string propName;
                object newSource;

                foreach (string path in splitPath)
                {
                    indxedProp = IsPropNameIndexed(path, out propName, out index);
                    lastPropName = propName;
                    // Only the property name is matched, with no binding flags, so only public
                    // properties can be reached. The first match is used.
                    prop = rootObject.GetType().GetProperties().FirstOrDefault(tempProp => tempProp.Name == propName);
                    if (prop != null)
                    {
                        newSource = prop.GetValue(rootObject, null);
                        if( indxedProp )
                        {
                            // If the property is indexed on the value of the path then we try to get the objectat th index here
                            if( newSource is System.Collections.IList )
                            {
                                // An out-of-range index is not checked here, so the list's own
                                // indexer decides what happens.
                                newSource = ( newSource as System.Collections.IList )[ index ];
                            }
                            else
                            {
                                // An indexed segment such as Items[2] on a property whose value is
                                // not an IList stops resolution with this exception.
                                throw new System.Exception( "Indexed path " + path + " found but property is of type " + newSource.GetType() + "." );
                            }
                        }
                        if( newSource == null )
                        {
                            objIsNull = false;
                            break;
                        }
                        rootObject = newSource;
                    }
                    else
                    {
                        objIsNull = true;
                        break;
                    }
                }
            }

            if (objIsNull == null)
            {
                return rootObject;
            }

            if (objIsNull == true)
            {
                // Here rootObject is the last object that did resolve, and lastPropName is the
                // segment name that could not be found on it.
                throw new Exception(string.Format("Bound Object does not resolve. Last object Type '{0}', Last property name {1} ", rootObject.GetType(), lastPropName));
            }
            else
            {
                throw new Exception(string.Format("Bound object does not resolve. Prop '{0}' resolved to null on object type '{1}'", prop.Name, rootObject.GetType()));
            }
        }
        /// <summary>
        /// Splits one path segment into name and index. For "Points[12]" the '[' is at position 6
        /// and ']' at 9, so the name is "Points" and the text "12" parses to 12. A plain segment
        /// returns itself as the name, with index -1.
        /// </summary>
        private bool IsPropNameIndexed(string rawSegment, out string propName, out int index)
        {
            index = -1;
            // we check the segment to see if it is bracketed
            // if so we extract the property name and the index into the collection
            // I.E for the segment Measurements[0] the name is "Measurements" and the index is 0
            if (rawSegment.Contains('[') && rawSegment.Contains(']'))
            {
                int t_index_raw_open = rawSegment.IndexOf('[');
                int t_index_raw_close = rawSegment.IndexOf(']');
                string t_raw_index = rawSegment.Substring(t_index_raw_open + 1, t_index_raw_close - (t_index_raw_open + 1));
                // set our property name
                propName = rawSegment.Substring(0, t_index_raw_open);
                index = int.Parse(t_raw_index);
                return true;

            }
            propName = rawSegment;
            return false;
        }


        /// <summary>
        /// Resolves the current data list and returns the smallest and largest plotted value in it.
        /// It returns false when nothing was counted, such as an empty list or an unrecognised list
        /// type; Min then stays double.MaxValue and Max stays double.MinValue.
        /// </summary>
        public bool GetMinMax_(out double Min, out double Max, bool UseOnlyMeasuredMin)
        {
            double currentMin = double.MaxValue;
            double currentMax = double.MinValue;
            bool valueSet = false;

            object currentValue = this.GetCurrentBoundObject();
            //MeasureDataPoint
            if (currentValue is IList<MeasureDataPoint>)
            {
                double currValue;
                foreach (MeasureDataPoint dataObj in (currentValue as IList<MeasureDataPoint>))
                {
                    // NaN marks "no value" for this point. If neither function applies, the point
                    // is skipped below.
                    currValue = double.NaN;
                    // Luminance points use their own function only if this binding was built with
                    // one; otherwise the MeasureDataPoint function is used if set, else the point is skipped.
                    if ((dataObj is LuminanceMeasurementDataPoint) && (this.EvalutateLuminanceDataPointFunc != null))
                    {
                        currValue = this.EvalutateLuminanceDataPointFunc((dataObj as LuminanceMeasurementDataPoint));
                    }
                    else if (this.EvaluateDataPointFuncMeasure != null)
                    {
                        currValue = this.EvaluateDataPointFuncMeasure(dataObj);
                    }

                    // Example: values 3, NaN and 7, with only the first point set and
                    // UseOnlyMeasuredMin true. The NaN is skipped, 7 is excluded as unmeasured, so
                    // Min = Max = 3 and the result is true.
                    if (!double.IsNaN(currValue))
                    {
                        if ((UseOnlyMeasuredMin && dataObj.IsSet)
                             || !UseOnlyMeasuredMin)
                        {
                            currentMin = Math.Min(currentMin, currValue);
                            currentMax = Math.Max(currentMax, currValue);
                            valueSet = true;
                        }
                    }
                }
            }

            //WaveLengthData
            if (currentValue is IList<WaveLengthData>)
            {
                double currValue;
                foreach (WaveLengthData dataObj in (currentValue as IList<WaveLengthData>))
                {
                    // Unlike the MeasureDataPoint branch, these lists apply no NaN or IsSet
                    // filter. Every element is evaluated and counted.
                    currValue = this.EvaluateDataFuncWaveLength(dataObj);
                    currentMin = Math.Min(currentMin, currValue);
                    currentMax = Math.Max(currentMax, currValue);
                    valueSet = true;
                }
            }

            //SpectrumXYZ
            if (currentValue is IList<SpectrumXYZ>)
            {
                double currValue;
                foreach (SpectrumXYZ dataObj in (currentValue as IList<SpectrumXYZ>))
                {
                    currValue = this.EvaluateDataFuncSpectrumXYZ(dataObj);
                    currentMin = Math.Min(currentMin, currValue);
                    currentMax = Math.Max(currentMax, currValue);
                    valueSet = true;
                }
            }

            Max = currentMax;
            Min = currentMin;

            return valueSet;
        }
    }
}
