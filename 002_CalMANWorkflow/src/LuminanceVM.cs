/*
 * Builds the measured, target and interactive chart series for a luminance window, choosing
 * y-values such as Unit_Y, Yn or Gamut_Yn from the NormalizeY, Breakout and run-type settings.
 * Each Set method reads the current window state and replaces its binding list wholesale, so it
 * can be rerun at any time. Handlers on the Breakout, NormalizeY and UseLog checks rerun only the
 * methods whose output depends on that check. The X axis becomes categorical for single-point or
 * non-line charts, and the Y axis switches between log and range with UseLog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class LuminanceVM : BaseInteractiveChartVM, IBarLineColumnVM
    {
        /// <summary>
        /// Both accessors cast ChartWindow with as and yield null if it is not of that type.
        /// </summary>
        public IBaseLineChartWindow LineChartWindow { get { return ChartWindow as BaseLineChartWindow; } }

        public LuminanceWindow WindowData { get { return ChartWindow as LuminanceWindow; } }

        /// <summary>
        /// Handlers are attached before the first build. The calls that follow then set the Y axis
        /// and fill all three binding lists from the window's current state.
        /// </summary>
        public LuminanceVM(LuminanceWindow ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
        {
            this.WindowData.Breakout.PropertyChanged += Breakout_PropertyChanged;
            this.WindowData.NormalizeY.PropertyChanged += NormalizeY_PropertyChanged;
            this.WindowData.UseLog.PropertyChanged += UseLog_PropertyChanged;

            SetAxisType();
            SetMeasured();
            SetTargets();
            SetInteractive();
        }

        /// <summary>
        /// Reacts only to EffectiveCheck. Only the axis changes here; the bindings stay as they
        /// are.
        /// </summary>
        private void UseLog_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                SetAxisType();
            }
        }

        /// <summary>
        /// Breakout is enabled only while normalization is on. Targets and measured series are
        /// rebuilt because both choose their y-values from NormalizeY.
        /// </summary>
        void NormalizeY_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                WindowData.Breakout.IsBoxEnabled = WindowData.NormalizeY.EffectiveCheck;
                this.SetTargets();
                this.SetMeasured();
            }
        }

        /// <summary>
        /// UseLogAxis is set first and YAxisType follows it, so after this call both agree: log
        /// when UseLog is effectively checked, range otherwise.
        /// </summary>
        private void SetAxisType()
        {
            UseLogAxis = WindowData.UseLog.EffectiveCheck;
            YAxisType = UseLogAxis ? AxisType.Log : AxisType.Range;
        }

        /// <summary>
        /// Breakout affects only the measured and interactive series. SetTargets does not read
        /// Breakout, so the targets are left alone.
        /// </summary>
        void Breakout_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                this.SetMeasured();
                this.SetInteractive();
            }
        }

        /// <summary>
        /// A bar chart with SinglePoint off gives Category, and so does a line chart with
        /// SinglePoint on. Only a line chart with SinglePoint off gives Range.
        /// </summary>
        protected override AxisType GetXAxisType()
        {
            bool isTargetToOne = WindowData.SinglePoint.EffectiveCheck;
            bool isLine = LineChartWindow.ChartStyleProp.SelectedChartStyle == ChartStyle.LINE;

            if (isTargetToOne || !isLine)
            {
                return AxisType.Category;
            }
            else
            {
                return AxisType.Range;
            }
        }

        /// <summary>
        /// Updates InteractiveBindings
        /// </summary>
        public override void SetInteractive()
        {
            // With Interactive off, the interactive series are cleared and the filtering work is
            // skipped.
            if(!this.WindowData.Interactive.EffectiveCheck)
            {
                this.InteractiveBindings = new List<SeriesBindingInfo>();
                return;
            }

            // If the child context is not a CalContext, the four point lists stay empty and the
            // series below are built with no filtered points.
            CalContext context = (ChildWindowContext.ChildCalContext as CalContext);
            List<MeasureDataPoint> whitePoints = new List<MeasureDataPoint>();
            List<MeasureDataPoint> redPoints = new List<MeasureDataPoint>();
            List<MeasureDataPoint> greenPoints = new List<MeasureDataPoint>();
            List<MeasureDataPoint> bluePoints = new List<MeasureDataPoint>();

            if (context != null && WindowData.Interactive.EffectiveCheck)
            {
                // SetGrayscaleFilterLists fills the four lists through out parameters from the
                // context's InteractiveControls and a new list of the grayscale measurements.
                SetGrayscaleFilterLists(context.InteractiveControls, ChildWindowContext.ChildCalContext.Data.GrayScaleData.Measurements.ToList(),
                                        out whitePoints, out redPoints, out greenPoints, out bluePoints);
            }

            string runTypePath = "";
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string indepPath = "UnitStimulusPercent";
            bool isSingle = WindowData.SinglePoint.EffectiveCheck;
            runTypePath = GetRunTypeDataPath(isSingle);

            // Breakout puts red, green and blue linear series beside Yn, all drawn white, each
            // with its own filtered list. This branch does not look at the run type.
            if (WindowData.Breakout.EffectiveCheck)
            {
                depPath = point => point.Yn;

                Expression<Func<MeasureDataPoint, double>> redPath = point => point.Linear_Red;
                Expression<Func<MeasureDataPoint, double>> greenPath = point => point.Linear_Green;
                Expression<Func<MeasureDataPoint, double>> bluePath = point => point.Linear_Blue;

                this.InteractiveBindings = new List<SeriesBindingInfo>()
                {
                    new SeriesBindingInfo(ChildWindowContext, runTypePath, indepPath, redPath, new UniformSeriesColor(Color.White))
                    { SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = redPoints },
		            new SeriesBindingInfo(ChildWindowContext, runTypePath, indepPath, greenPath, new UniformSeriesColor(Color.White))
                    { SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = greenPoints },
                    new SeriesBindingInfo(ChildWindowContext, runTypePath, indepPath, bluePath, new UniformSeriesColor(Color.White))
                    { SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = bluePoints },
                    new SeriesBindingInfo(ChildWindowContext, runTypePath, indepPath, depPath, new UniformSeriesColor(Color.White))
                    { SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = whitePoints }
                };
            }
            else if(WindowData.RunTypeProp.CurrentRunType == RunType.GRAYSCALE)
            {
                // Without breakout, only a grayscale run gets an interactive series: one
                // light-gray Yn series with the white filtered points. Any other run type gets an
                // empty list.
                depPath = point => point.Yn;
                
                this.InteractiveBindings = new List<SeriesBindingInfo>()
                {
                    new SeriesBindingInfo(ChildWindowContext, runTypePath, indepPath, depPath, new UniformSeriesColor(Color.LightGray))
                    { SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = whitePoints }
                };
            }
            else
            {
                this.InteractiveBindings = new List<SeriesBindingInfo>(); 
            }
        }
        
        /// <summary>
        /// Updates TargetBindings
        /// </summary>
        public override void SetTargets()
        {
            // The two NormalizeY branches differ only in the y-value: Target_Gamut_Yn when
            // normalized, Target_Unit_Y otherwise. The path and display style are chosen the same
            // way in both.
            string runTypePath = "";
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string indepPath = "UnitStimulusPercent";
            bool isSingle = WindowData.SinglePoint.EffectiveCheck;

            ChartStyle targetStyle = ChartStyle.LINE;

            if (WindowData.NormalizeY.EffectiveCheck)
            {
                depPath = point => point.Target_Gamut_Yn;

                switch(LineChartWindow.ChartStyleProp.SelectedChartStyle)
                {
                    case ChartStyle.LINE:
                        // Line charts take targets from the run-type path only for GAMUT runs.
                        // Other runs read the grayscale LuminanceTargetCollection.
                        if (this.WindowData.RunTypeProp.CurrentRunType == RunType.GAMUT)
                        {
                            runTypePath = GetRunTypeDataPath(isSingle);
                        }
                        else
                        {
                            runTypePath = "ChildCalContext.Data.GrayScaleData.Measurements.LuminanceTargetCollection";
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

                
            }
            else
            {
                depPath = point => point.Target_Unit_Y;

                switch (LineChartWindow.ChartStyleProp.SelectedChartStyle)
                {
                    case ChartStyle.LINE:
                        if (this.WindowData.RunTypeProp.CurrentRunType == RunType.GAMUT)
                        {
                            runTypePath = GetRunTypeDataPath(isSingle);
                        }
                        else
                        {
                            runTypePath = "ChildCalContext.Data.GrayScaleData.Measurements.LuminanceTargetCollection";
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
            }

            // Bar charts get no target series, whatever path and style were chosen above. Every
            // other style gets a single yellow series.
            if (LineChartWindow.ChartStyleProp.SelectedChartStyle == ChartStyle.BAR)
            {
                this.TargetBindings = new List<SeriesBindingInfo>();
            }
            else
            {
                this.TargetBindings = new List<SeriesBindingInfo>()
                {
                    new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, depPath, new UniformSeriesColor(Color.Yellow))
                    {
                        SeriesDisplayType = targetStyle
                    }
                };
            }

        }

        public override void SetMeasured()
        {
            // With NormalizeY off, the y-value is Unit_Y. With NormalizeY and Breakout both on,
            // four series are built. With NormalizeY on and Breakout off, GRAY_RAMP and GAMUT runs
            // use Gamut_Yn and the rest use Yn.
            List<SeriesBindingInfo> measuredBindings = new List<SeriesBindingInfo>();
            string runTypePath = "";
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string indepPath = "UnitStimulusPercent";
            bool isSingle = WindowData.SinglePoint.EffectiveCheck;
            runTypePath = GetRunTypeDataPath(isSingle);

            if (WindowData.NormalizeY.EffectiveCheck)
            {
                if (WindowData.Breakout.EffectiveCheck)
                {
                    depPath = point => point.Yn;
                    Expression<Func<MeasureDataPoint, double>> redPath = point => point.Linear_Red;
                    Expression<Func<MeasureDataPoint, double>> greenPath = point => point.Linear_Green;
                    Expression<Func<MeasureDataPoint, double>> bluePath = point => point.Linear_Blue;

                    // Four fixed-colour series in the selected chart style: linear red, green and
                    // blue in their own colours, and Yn in mid gray (150,150,150).
                    measuredBindings = new List<SeriesBindingInfo>()
                    {
                        new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, redPath, new UniformSeriesColor(Color.Red))
                        {
                            SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle 
                        },
                        new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, greenPath, new UniformSeriesColor(Color.Green))
                        {
                            SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle 
                        },
                        new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, bluePath, new UniformSeriesColor(Color.Blue))
                        {
                            SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle 
                        },
                        new SeriesBindingInfo(this.ChildWindowContext, runTypePath, indepPath, depPath, new UniformSeriesColor(Color.FromArgb(150, 150, 150)))
                        {
                            SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle 
                        }
                    };
                }
                else if (WindowData.RunTypeProp.CurrentRunType == RunType.GRAY_RAMP || WindowData.RunTypeProp.CurrentRunType == RunType.GAMUT)
                {
                    depPath = point => point.Gamut_Yn;
                }
                else
                {
                    depPath = point => point.Yn;
                }
            }
            else
            {
                depPath = point => point.Unit_Y;
            }

            // Only the breakout branch fills the list. In every other case GetSeriesByRunType
            // builds the series from the chosen depPath, with null passed for the colour info.
            if(measuredBindings.Count == 0)
            {
                measuredBindings = GetSeriesByRunType(this.ChildWindowContext, indepPath, depPath, isSingle, null, LineChartWindow.ChartStyleProp.SelectedChartStyle);
            }

            this.MeasuredBindings = measuredBindings;
        }

        public int LogBase
        {
            get
            {
                // Returns 10 on each call.
                const int res = 10;
                return res;
            }
        }
    }
}
