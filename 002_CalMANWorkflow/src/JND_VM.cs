/*
 * Builds the chart series for a JND window, where the selected subtype (JND, DE_JND, D_GSDF or
 * JND_DDL) decides which LuminanceMeasurementDataPoint property is plotted. SetMeasured and
 * SetTargets read the window's SinglePoint check, subtype and chart style, then replace
 * MeasuredBindings or TargetBindings with a fresh list. GetTargetBinding chooses the data path and
 * display style for each single series. Subtype changes switch the Y axis between log and range,
 * and the ShowColoredLines check adds or removes two trend lines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq.Expressions;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class JND_VM : BaseChartVM, IBarLineColumnVM
    {
        /// <summary>
        /// Both window accessors cast the same ChartWindow with as, so each yields null instead of
        /// throwing when the window is of another type.
        /// </summary>
        public IBaseLineChartWindow LineChartWindow { get { return ChartWindow as BaseLineChartWindow; } }

        public JND_Window WindowData { get { return ChartWindow as JND_Window; } }

        /// <summary>
        /// Starts as an empty read-only list and is not reassigned in this class, so
        /// FilteredInteractive hands out an empty collection.
        /// </summary>
        protected ReadOnlyCollection<MeasureDataPoint> _FilteredInteractive = new ReadOnlyCollection<MeasureDataPoint>(new List<MeasureDataPoint>());

        /// <summary>
        /// ShowColoredLines is subscribed before the first build, so later changes to its
        /// EffectiveCheck rebuild the trend lines.
        /// </summary>
        public JND_VM(JND_Window ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
        {
            this.WindowData.ShowColoredLines.PropertyChanged += ShowColoredLines_PropertyChanged;
            SetTrendLines();
            SetMeasured();
        }

        /// <summary>
        /// The base handling runs first. On a SelectedSubType change, D_GSDF gets a log Y axis and
        /// every other subtype gets a range axis.
        /// </summary>
        protected override void SubTypeProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.SubTypeProps_PropertyChanged(sender, e);

            if (e.PropertyName == "SelectedSubType")
            {
                if (this.WindowData.SubTypeProps.SelectedSubType == ChartSubType.D_GSDF)
                {
                    this.YAxisType = AxisType.Log;
                }
                else
                {
                    this.YAxisType = AxisType.Range;
                }
            }
        }

        /// <summary>
        /// Only EffectiveCheck changes matter; other notifications from ShowColoredLines are
        /// ignored.
        /// </summary>
        void ShowColoredLines_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                SetTrendLines();
            }
        }

        /// <summary>
        /// When checked, draws green trend lines at -2 and +2; when unchecked, assigns an empty
        /// list rather than null, which clears them.
        /// </summary>
        private void SetTrendLines()
        {
            if (WindowData.ShowColoredLines.EffectiveCheck)
            {
                this.TrendLines = new List<TrendLineInfo>()
                {
                    new TrendLineInfo(-2, Color.Green),
                    new TrendLineInfo(2, Color.Green)
                };
            }
            else
            {
                this.TrendLines = new List<TrendLineInfo>();
            }
        }

        /// <summary>
        /// The X axis is a range axis for every subtype; for D_GSDF the X values come from
        /// Target_JND instead of UnitStimulusPercent.
        /// </summary>
        protected override AxisType GetXAxisType()
        {
            return AxisType.Range;
        }

        /// <summary>
        /// Puts the measured data bindings in MeasuredBindings.
        /// </summary>
        public override void SetMeasured()
        {
            // Every subtype starts with x from UnitStimulusPercent and omitPost true. Only D_GSDF
            // overrides both, plotting Delta_GSDF against Target_JND with omitPost false.
            Expression<Func<LuminanceMeasurementDataPoint, double>> depPath = null;
            string indepPath = "UnitStimulusPercent";
            bool isSingle = WindowData.SinglePoint.EffectiveCheck;
            bool omitPost = true;

            ISeriesColorBindInfo solidColor = new SeriesColorByMeasuredPointColor(Color.LightGray);

            ChartStyle lineStyle = ChartStyle.LINE;

            if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND)
            {
                depPath = point => point.JND;
            }
            else if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.DE_JND)
            {
                depPath = point => point.Delta_JND;
            }
            else if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.D_GSDF)
            {
                indepPath = "Target_JND";
                depPath = point => point.Delta_GSDF;
                omitPost = false;
            }
            else if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND_DDL)
            {
                depPath = point => point.AVG_JNDperDDL;
            }

            // A subtype outside the four handled leaves depPath null, so MeasuredBindings becomes
            // an empty list.
            List<SeriesBindingInfo> measuredBindings = new List<SeriesBindingInfo>();
            if (depPath != null)
            {
                // JND_DDL measured data is one light-gray series built through GetTargetBinding,
                // so it follows that method's path and style rules (a bar display when the chart
                // style is BAR). The other subtypes go through GetSeriesByRunType with the
                // selected chart style.
                if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND_DDL)
                {
                    measuredBindings = new List<SeriesBindingInfo>()
                    {
                        GetTargetBinding(depPath, indepPath, isSingle, Color.LightGray, lineStyle)
                    };
                }
                else
                {
                    measuredBindings = GetSeriesByRunType(ChildWindowContext, indepPath, depPath, isSingle, solidColor, LineChartWindow.ChartStyleProp.SelectedChartStyle, omitPost);
                }

            }

            this.MeasuredBindings = measuredBindings;
        }

        /// <summary>
        /// Puts the target data bindings in TargetBindings.
        /// </summary>
        public override void SetTargets()
        {
            // The list is rebuilt from scratch. It stays empty for bar charts and for DE_JND,
            // which has no target series.
            Expression<Func<LuminanceMeasurementDataPoint, double>> depPath = null;
            string indepPath = "UnitStimulusPercent";
            bool isSingle = WindowData.SinglePoint.EffectiveCheck;

            ChartStyle lineStyle = ChartStyle.LINE;

            List<SeriesBindingInfo> measuredBindings = new List<SeriesBindingInfo>();

            if (LineChartWindow.ChartStyleProp.SelectedChartStyle != ChartStyle.BAR)
            {
                if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND)
                {
                    depPath = point => point.Target_JND;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Yellow, lineStyle));
                }
                else if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.D_GSDF)
                {
                    // D_GSDF gets five series against Target_JND: the yellow target, green p10/n10
                    // lines and red p20/n20 lines.
                    indepPath = "Target_JND";
                    depPath = point => point.Target_GSDF;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Yellow, lineStyle));
                    depPath = point => point.Target_GSDF_p10;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Green, lineStyle));
                    depPath = point => point.Target_GSDF_n10;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Green, lineStyle));
                    depPath = point => point.Target_GSDF_p20;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Red, lineStyle));
                    depPath = point => point.Target_GSDF_n20;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Red, lineStyle));          
                }
                else if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND_DDL)
                {
                    // JND_DDL gets the yellow average target plus green p2 and n2 lines.
                    depPath = point => point.Target_AVG_JNDperDDL;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Yellow, lineStyle));
                    depPath = point => point.Target_AVG_JNDperDDL_p2;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Green, lineStyle));
                    depPath = point => point.Target_AVG_JNDperDDL_n2;
                    measuredBindings.Add(GetTargetBinding(depPath, indepPath, isSingle, Color.Green, lineStyle));   
                }
            }

            this.TargetBindings = measuredBindings;
        }

        /// <summary>
        /// A line chart uses the run-type path for JND and the fixed Measurements_NoBlack
        /// collection for other subtypes. A bar chart uses the run-type path and forces a bar
        /// display over targetStyle; SetTargets skips bar charts, so only SetMeasured's JND_DDL
        /// branch reaches that case. Any other style uses the run-type path with the passed style.
        /// </summary>
        private SeriesBindingInfo GetTargetBinding(Expression<Func<LuminanceMeasurementDataPoint, double>> depPath, string indepPath, bool isSingle, Color solidColor, ChartStyle targetStyle)
        {
            string runTypePath = "";
            switch (LineChartWindow.ChartStyleProp.SelectedChartStyle)
            {
                case ChartStyle.LINE:
                    if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.JND)
                    {
                        runTypePath = GetRunTypeDataPath(isSingle);
                    }
                    else
                    {
                        runTypePath = "ChildCalContext.Data.GrayScaleData.Measurements_NoBlack";
                    }
                    break;
                case ChartStyle.BAR:
                    runTypePath = GetRunTypeDataPath(isSingle);
                    targetStyle = ChartStyle.BAR;
                    break;
                default:
                    runTypePath = GetRunTypeDataPath(isSingle);
                    break;
            }

            ISeriesColorBindInfo color = new UniformSeriesColor(solidColor);

            return new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, depPath, color) 
            {
                SeriesDisplayType = targetStyle 
            };
        }

        /// <summary>
        /// Updates InteractiveBindings(not supported in this chart)
        /// </summary>
        public void SetInteractive()
        {

        }

        public ReadOnlyCollection<MeasureDataPoint> FilteredInteractive { get { return _FilteredInteractive; } }

    }
}
