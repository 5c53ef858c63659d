/*
 * Builds the red, green and blue series bindings for the RGB balance chart from the context's
 * gray-scale measurements. The constructor subscribes to the absolute/relative setting before
 * building the measured, target and interactive series in that order. A change of SelectedRefType
 * rebuilds only the measured and interactive series. The run type decides the x-axis path and axis
 * kind, and the reference type decides whether absolute values or percentages are plotted.
 */
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Class used for processing RBG Grays data from Cal.NET and providing it via bindings to the RGB_Balance Chart
    /// </summary>
    class RGB_BalanceVM : BaseInteractiveChartVM, IBarLineColumnVM
    {
        #region Properties
        /// <summary>
        /// Window instance pulled from the ChartWindow property with IBaseLineChartWindow interface type
        /// </summary>
        public IBaseLineChartWindow LineChartWindow
        {
            // Returns null if ChartWindow is not a BaseLineChartWindow. The chart-style reads
            // below assume it is one.
            get { return this.ChartWindow as BaseLineChartWindow; }
        }

        /// <summary>
        /// Window instance pulled from the ChartWindow property with RGB_BalanceWindow type
        /// </summary>
        public RGB_BalanceWindow WindowData
        {
            get { return this.ChartWindow as RGB_BalanceWindow; }
        }
        #endregion

        #region Constructors
        public RGB_BalanceVM(RGB_BalanceWindow ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
        {
            // The handler is attached before the first build, so any later change of reference
            // type triggers a rebuild.
            WindowData.AbsoluteRelProp.PropertyChanged += AbsoluteRelProp_PropertyChanged;
            this.SetMeasured();
            this.SetTargets();
            this.SetInteractive();
        }
        #endregion

        #region SetBindings
        void AbsoluteRelProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedRefType matters: the measured and interactive series depend on it,
            // while SetTargets builds nothing, so targets are not rebuilt.
            if (e.PropertyName == "SelectedRefType")
            {
                this.SetMeasured();
                this.SetInteractive();
            }
        }

        protected override AxisType GetXAxisType()
        {
            bool singlePoint = this.WindowData.SinglePoint.EffectiveCheck;
            bool graySweepPoint = (this.WindowData.RunTypeProp.CurrentRunType == RunType.NONE) || (this.WindowData.RunTypeProp.CurrentRunType == RunType.GraySweep);
            bool isLineChart = (this.LineChartWindow.ChartStyleProp.SelectedChartStyle == ChartStyle.LINE);
            // A numeric range axis is used only for a line chart with more than single points,
            // under a NONE or GraySweep run. For example, a bar chart on a GraySweep run gets a
            // category axis.
            if (singlePoint || !isLineChart || !graySweepPoint)
            {
                return AxisType.Category;
            }
            return AxisType.Range;
        }

        public override void SetInteractive()
        {
            // We check for the enable before lookingat the other settings so that we don't create
            // bindings that will be incorrect if the EffectiveCheck is false
            if (!this.WindowData.Interactive.EffectiveCheck)
            {
                this.InteractiveBindings = new List<SeriesBindingInfo>();
                return;
            }


            string target_path = "";
            string dataPath;
            bool usePoints;
            CalContext context;
            List<MeasureDataPoint> pointsRed, pointsGreen, pointsBlue, toAdd;
            // Only RunType.NONE goes on to build bindings, with "UnitStimulusPercent" as the x
            // path. ChipLevel and every other run type leave the interactive list empty.
            switch (this.WindowData.RunTypeProp.CurrentRunType)
            {
                case RunType.ChipLevel:
                    // NOTE: In this case we DO NOT SET ANYTHING
                    this.InteractiveBindings = new List<SeriesBindingInfo>();
                    return;
                case RunType.NONE:
                    target_path = "UnitStimulusPercent";
                    break;
                default:
                    this.InteractiveBindings = new List<SeriesBindingInfo>();
                    return;
            }

            // apply or not a filter
            usePoints = this.WindowData.SinglePoint.EffectiveCheck;
            // Determine filter
            dataPath = GetRunTypeDataPath(usePoints);

            // create filters
            context = this.ChildWindowContext.ChildCalContext as CalContext;
            // The lists start empty, so if the context is not a CalContext, every series is built
            // with no filtered points.
            pointsRed = new List<MeasureDataPoint>();
            pointsGreen = new List<MeasureDataPoint>();
            pointsBlue = new List<MeasureDataPoint>();
            toAdd = new List<MeasureDataPoint>();
            if ( context != null && this.WindowData.Interactive.EffectiveCheck)
            {
                // The base helper splits the gray-scale measurements by the context's interactive
                // controls into points to add and one list per channel. Each channel list becomes
                // that series' FilteredPoints.
                SetGrayscaleFilterLists(
                        context.InteractiveControls,
                        ((CalDataSet)this.ChildWindowContext.ChildCalContext.Data.GrayScaleData).Measurements.ToList(),
                        out toAdd,
                        out pointsRed,
                        out pointsGreen,
                        out pointsBlue
                    );
            }

            Expression<Func<MeasureDataPoint, double>> redPath, greenPath, bluePath;
            List<SeriesBindingInfo> _interactiveBindings;

            redPath = null;
            greenPath = null;
            bluePath = null;
            
            _interactiveBindings = new List<SeriesBindingInfo>();

            // Only the absolute reference produces interactive series. In relative mode the list
            // stays empty, so no interactive series are shown.
            if (this.WindowData.AbsoluteRelProp.SelectedRefType == Reference.Absolute)
            {
                redPath = (point => point.RedAbsolute);
                greenPath = (point => point.GreenAbsolute);
                bluePath = (point => point.BlueAbsolute);

                _interactiveBindings = new List<SeriesBindingInfo>()
                {
                    new SeriesBindingInfo(
                        this.ChildWindowContext,
                        dataPath,target_path, redPath,new UniformSeriesColor(Color.Red)){ 
                            // Each series takes the window's current chart style when it is built.
                            // A later style change is not picked up until this method runs again.
                            SeriesDisplayType = this.LineChartWindow.ChartStyleProp.SelectedChartStyle,
                            FilteredPoints = pointsRed
                    },
                    new SeriesBindingInfo(
                        this.ChildWindowContext,
                        dataPath,target_path, greenPath,new UniformSeriesColor(Color.Green)){ 
                            SeriesDisplayType = this.LineChartWindow.ChartStyleProp.SelectedChartStyle,
                            FilteredPoints = pointsGreen
                    }                    ,
                    new SeriesBindingInfo(
                        this.ChildWindowContext,
                        dataPath,target_path, bluePath ,new UniformSeriesColor(Color.Blue)){ 
                            SeriesDisplayType = this.LineChartWindow.ChartStyleProp.SelectedChartStyle,
                            FilteredPoints = pointsBlue
                    }
                };
            }

            this.InteractiveBindings = _interactiveBindings;
        }

        /// <summary>
        /// The RGB balance chart builds no target series here.
        /// </summary>
        public override void SetTargets()
        {
        }

        public override void SetMeasured()
        {
            // NONE and GraySweep runs plot against the stimulus percentage. ChipLevel and any
            // other run type plot against each point's Label.
            string xPath;
            switch (this.WindowData.RunTypeProp.CurrentRunType)
            {
                case RunType.NONE:
                case RunType.GraySweep:
                    xPath = "UnitStimulusPercent";
                    break;
                case RunType.ChipLevel:
                default:
                    xPath = "Label";
                    break;
            }

            bool usePoints = this.WindowData.SinglePoint.EffectiveCheck;
            string dataPath = GetRunTypeDataPath(usePoints);

            Expression<Func<MeasureDataPoint, double>> redPath = null, greenPath = null, bluePath = null;

            // Absolute mode plots the raw channel values; relative mode plots Percent_Red,
            // Percent_Green and Percent_Blue.
            if (this.WindowData.AbsoluteRelProp.SelectedRefType == Reference.Absolute)
            {
                redPath = (point => point.RedAbsolute);
                greenPath = (point => point.GreenAbsolute);
                bluePath = (point => point.BlueAbsolute);
            }
            else
            {
                redPath = (point => point.Percent_Red);
                greenPath = (point => point.Percent_Green);
                bluePath = (point => point.Percent_Blue);
            }

            var redPoints = GetSeriesByRunType(this.ChildWindowContext, xPath, redPath, usePoints, new UniformSeriesColor(Color.Red), this.LineChartWindow.ChartStyleProp.SelectedChartStyle );
            var greenPoints = GetSeriesByRunType(this.ChildWindowContext, xPath, greenPath, usePoints, new UniformSeriesColor(Color.Green), this.LineChartWindow.ChartStyleProp.SelectedChartStyle );
            var bluePoints = GetSeriesByRunType(this.ChildWindowContext, xPath, bluePath, usePoints, new UniformSeriesColor(Color.Blue), this.LineChartWindow.ChartStyleProp.SelectedChartStyle);

            List<SeriesBindingInfo> measureBindings = new List<SeriesBindingInfo>();
            // The series are appended red, then green, then blue, so that order is kept in
            // MeasuredBindings.
            measureBindings.AddRange(redPoints);
            measureBindings.AddRange(greenPoints);
            measureBindings.AddRange(bluePoints);

            this.MeasuredBindings = measureBindings;
        }

        #endregion
        #region IBarLineColumnVM Members

        public int LogBase
        {
            // A fixed base of 10 for the logarithmic axis, whatever the data.
            get { return 10; }
        }

        #endregion
    }
}
