using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Base of the chart view models. It holds the target, measured and interactive series and
    /// the trend lines that the chart control draws, rebuilds them when the window's sub type,
    /// run type, single-point box or chart style changes, and gives the value range of its series.
    /// </summary>
    public abstract class BaseChartVM : SimpleDependencyObject
    {
        public event EventHandler ClearAllOldSeriesRequest;

        private List<SeriesBindingInfo> _TargetBindings = new List<SeriesBindingInfo>();
        private List<SeriesBindingInfo> _MeasuredBindings = new List<SeriesBindingInfo>();
        private List<SeriesBindingInfo> _InteractiveBindings = new List<SeriesBindingInfo>();
        private List<TrendLineInfo> _TrendLines = new List<TrendLineInfo>();
        private AxisType _YAxisType = AxisType.Range;
        private bool _UseLogAxis;

        public BaseChartVM(IBaseChartWindow chartWindow, ChildWindowBaseVM windowContext)
        {
            ChartWindow = chartWindow;
            ChildWindowContext = windowContext;

            ChartWindow.SubTypeProps.PropertyChanged += SubTypeProps_PropertyChanged;
            ChartWindow.RunTypeProp.PropertyChanged += RunType_PropertyChanged;
            ChartWindow.SinglePoint.PropertyChanged += SinglePoint_PropertyChanged;
            IHasChartStyle styledWindow = ChartWindow as IHasChartStyle;
            if (styledWindow != null)
            {
                styledWindow.ChartStyleProp.PropertyChanged += ChartStyleProp_PropertyChanged;
            }
        }

        public IBaseChartWindow ChartWindow { get; private set; }

        public ChildWindowBaseVM ChildWindowContext { get; private set; }

        public List<SeriesBindingInfo> TargetBindings
        {
            get { return _TargetBindings; }
            set
            {
                _TargetBindings = value;
                OnPropertyChanged("TargetBindings");
            }
        }

        public List<SeriesBindingInfo> MeasuredBindings
        {
            get { return _MeasuredBindings; }
            set
            {
                _MeasuredBindings = value;
                OnPropertyChanged("MeasuredBindings");
            }
        }

        public List<SeriesBindingInfo> InteractiveBindings
        {
            get { return _InteractiveBindings; }
            set
            {
                _InteractiveBindings = value;
                OnPropertyChanged("InteractiveBindings");
            }
        }

        public List<TrendLineInfo> TrendLines
        {
            get { return _TrendLines; }
            set
            {
                _TrendLines = value;
                OnPropertyChanged("TrendLines");
            }
        }

        public AxisType XAxisType
        {
            get { return GetXAxisType(); }
        }

        public AxisType YAxisType
        {
            get { return _YAxisType; }
            set
            {
                if (_YAxisType != value)
                {
                    _YAxisType = value;
                    OnPropertyChanged("YAxisType");
                }
            }
        }

        public bool UseLogAxis
        {
            get { return _UseLogAxis; }
            set
            {
                if (_UseLogAxis != value)
                {
                    _UseLogAxis = value;
                    OnPropertyChanged("UseLogAxis");
                }
            }
        }

        /// <summary>
        /// Bar charts draw their categories down the vertical axis.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                IHasChartStyle styledWindow = ChartWindow as IHasChartStyle;
                return styledWindow != null && styledWindow.ChartStyleProp.SelectedChartStyle == ChartStyle.BAR;
            }
        }

        protected abstract AxisType GetXAxisType();

        public abstract void SetTargets();

        public abstract void SetMeasured();

        /// <summary>
        /// Asks the chart to drop its old series, then rebuilds targets and measured series.
        /// </summary>
        protected virtual void UpdateChartsFromDatasourceUpdate()
        {
            EventHandler handler = ClearAllOldSeriesRequest;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            SetTargets();
            SetMeasured();
            OnPropertyChanged("XAxisType");
            OnPropertyChanged("IsHorizontal");
        }

        protected virtual void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedSubType")
            {
                UpdateChartsFromDatasourceUpdate();
            }
        }

        protected virtual void RunType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentRunType")
            {
                UpdateChartsFromDatasourceUpdate();
            }
        }

        protected virtual void SinglePoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                UpdateChartsFromDatasourceUpdate();
            }
        }

        protected virtual void ChartStyleProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedChartStyle")
            {
                UpdateChartsFromDatasourceUpdate();
            }
        }

        /// <summary>
        /// Path from the window context to the points of the window's run type: the whole list,
        /// or the point under the cursor in single-point mode. Run types without a data set of
        /// their own use the grayscale data, as BaseChartWindow does.
        /// </summary>
        protected string GetRunTypeDataPath(bool singlePoint)
        {
            string dataSet;
            switch (ChartWindow.RunTypeProp.CurrentRunType)
            {
                case RunType.GAMUT:
                    dataSet = "GamutData";
                    break;
                case RunType.GAMUT_L:
                    dataSet = "GamutLuminanceData";
                    break;
                case RunType.GAMUT_S:
                    dataSet = "GamutSaturationData";
                    break;
                case RunType.COLORCHECKER:
                    dataSet = "ColorCheckerData";
                    break;
                case RunType.CUBE:
                    dataSet = "CubeData";
                    break;
                case RunType.SPECTRUM:
                    dataSet = "SpectrumData";
                    break;
                default:
                    dataSet = "GrayScaleData";
                    break;
            }
            return "ChildCalContext.Data." + dataSet + (singlePoint ? ".CurrentSingleMeasure" : ".Measurements");
        }

        /// <summary>
        /// One series over the points of the window's run type. Without a colour the series
        /// takes the legend colour of the window's context.
        /// </summary>
        protected List<SeriesBindingInfo> GetSeriesByRunType(ChildWindowBaseVM source, string independentPath, Expression<Func<MeasureDataPoint, double>> dependentFunc, bool singlePoint, ISeriesColorBindInfo colorInfo = null, ChartStyle style = ChartStyle.LINE)
        {
            return SeriesList(new SeriesBindingInfo(source, GetRunTypeDataPath(singlePoint), independentPath, dependentFunc, colorInfo ?? new LegendBoundColor(source.ChildCalContext)), style);
        }

        protected List<SeriesBindingInfo> GetSeriesByRunType(ChildWindowBaseVM source, string independentPath, Expression<Func<LuminanceMeasurementDataPoint, double>> dependentFunc, bool singlePoint, ISeriesColorBindInfo colorInfo = null, ChartStyle style = ChartStyle.LINE, bool omitPost = true)
        {
            return SeriesList(new SeriesBindingInfo(source, GetRunTypeDataPath(singlePoint), independentPath, dependentFunc, colorInfo ?? new LegendBoundColor(source.ChildCalContext)), style);
        }

        private static List<SeriesBindingInfo> SeriesList(SeriesBindingInfo series, ChartStyle style)
        {
            series.SeriesDisplayType = style;
            return new List<SeriesBindingInfo>() { series };
        }

        /// <summary>
        /// Range of the target series; false when no target value was found.
        /// </summary>
        public bool GetTargetMinMax_(out double min, out double max)
        {
            return GetMinMax(TargetBindings, out min, out max, false);
        }

        /// <summary>
        /// Range of the measured series, counting only measured points when useOnlyMeasured is
        /// set; false when no value was found.
        /// </summary>
        public bool GetMeasuredMinMax_(out double min, out double max, bool useOnlyMeasured)
        {
            return GetMinMax(MeasuredBindings, out min, out max, useOnlyMeasured);
        }

        /// <summary>
        /// Range of the measured and target series. With no value at all, min stays
        /// double.MaxValue and max double.MinValue.
        /// </summary>
        public void GetDependentMinMax(out double min, out double max, bool useOnlyMeasured)
        {
            double targetMin, targetMax;
            GetMinMax(MeasuredBindings, out min, out max, useOnlyMeasured);
            if (GetMinMax(TargetBindings, out targetMin, out targetMax, false))
            {
                min = Math.Min(min, targetMin);
                max = Math.Max(max, targetMax);
            }
        }

        private static bool GetMinMax(List<SeriesBindingInfo> bindings, out double min, out double max, bool useOnlyMeasured)
        {
            min = double.MaxValue;
            max = double.MinValue;
            bool found = false;
            if (bindings != null)
            {
                foreach (SeriesBindingInfo binding in bindings)
                {
                    double seriesMin, seriesMax;
                    if (binding.GetMinMax_(out seriesMin, out seriesMax, useOnlyMeasured))
                    {
                        min = Math.Min(min, seriesMin);
                        max = Math.Max(max, seriesMax);
                        found = true;
                    }
                }
            }
            return found;
        }

        protected override void DisposeManaged()
        {
            ChartWindow.SubTypeProps.PropertyChanged -= SubTypeProps_PropertyChanged;
            ChartWindow.RunTypeProp.PropertyChanged -= RunType_PropertyChanged;
            ChartWindow.SinglePoint.PropertyChanged -= SinglePoint_PropertyChanged;
            IHasChartStyle styledWindow = ChartWindow as IHasChartStyle;
            if (styledWindow != null)
            {
                styledWindow.ChartStyleProp.PropertyChanged -= ChartStyleProp_PropertyChanged;
            }
            base.DisposeManaged();
        }
    }
}
