/*
 * Builds the series bindings for a gamma chart plotted against UnitStimulusPercent: measured
 * gamma, a yellow target line and optional interactive series. A breakout option splits the
 * measured and interactive data into red, green, blue and gray series. PopulateGammaDepPaths
 * supplies the four selectors for both, choosing absolute or point-relative fields from the
 * selected subtype. The constructor subscribes to Breakout and builds the measured, target and
 * interactive bindings once. Later breakout changes rebuild only measured and interactive, because
 * SetTargets never reads Breakout; DisposeManaged removes the subscription.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Drawing;

using Cal.CalIO;
using System.ComponentModel;


namespace CalMAN_Workflow
{
	public class GammaVM : BaseInteractiveChartVM, IBarLineColumnVM
	{
		#region Wrapper Properties
		/// <summary>
		/// Returns null via as when ChartWindow is not a BaseLineChartWindow. Every binding method
		/// below reads the chart style through this property.
		/// </summary>
		public IBaseLineChartWindow LineChartWindow
		{
			get
			{
				return ChartWindow as BaseLineChartWindow;
			}
		}


		public GammaWindow WindowData
		{
			get
			{
				return ChartWindow as GammaWindow;
			}
		}
		
		#endregion
		#region Constructor
		public GammaVM(GammaWindow ownerWindow, ChildWindowBaseVM windowContext)
			: base(ownerWindow, windowContext)
		{
			WindowData.Breakout.PropertyChanged += new PropertyChangedEventHandler(Breakout_PropertyChanged);
            SetMeasured();
            SetTargets();
            SetInteractive();
		}

		/// <summary>
		/// Other property notifications from Breakout are ignored, and targets are left as they
		/// are.
		/// </summary>
		void Breakout_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EffectiveCheck")
			{
				SetMeasured();
				SetInteractive();
			}
		}


        /// <summary>
        /// A range axis is used only for a line chart showing full series. Example: LINE with
        /// SinglePoint off gives Range, LINE with SinglePoint on gives Category, and any style
        /// other than LINE gives Category.
        /// </summary>
        protected override AxisType GetXAxisType()
        {
            if(WindowData.SinglePoint.EffectiveCheck || LineChartWindow.ChartStyleProp.SelectedChartStyle != ChartStyle.LINE)
            {
                return AxisType.Category;
            }
            else
            {
                return AxisType.Range;
            }
        }
		#endregion
        /// <summary>
        /// With Interactive off, no interactive series exist. Otherwise the interactive controls
        /// split the grayscale measurements into four filtered lists, and each series is given only
        /// its own list through FilteredPoints.
        /// </summary>
        public override void SetInteractive()
        {
            if (WindowData.Interactive.EffectiveCheck == false)
            {
                InteractiveBindings = new List<SeriesBindingInfo>();
            }
            else
            {
                CalContext calContext = ChildWindowContext.ChildCalContext as CalContext;
                List<MeasureDataPoint> redList = new List<MeasureDataPoint>();
                List<MeasureDataPoint> greenList = new List<MeasureDataPoint>();
                List<MeasureDataPoint> blueList = new List<MeasureDataPoint>();
                List<MeasureDataPoint> grayList = new List<MeasureDataPoint>();
                // If the child context is not a CalContext, all four lists stay as the empty lists
                // created above. The series are still built, but with empty FilteredPoints.
                if (calContext != null && WindowData.Interactive.EffectiveCheck)
                {
                    // The out parameters come back in gray, red, green, blue order, unlike the
                    // red-first declarations above.
                    SetGrayscaleFilterLists(calContext.InteractiveControls, ChildWindowContext.ChildCalContext.Data.GrayScaleData.Measurements.ToList<MeasureDataPoint>(),
                        out grayList, out redList, out greenList, out blueList);
                }

                string holderPath = "";
                Expression<Func<MeasureDataPoint, double>> depPath = null;
                string targHolderPath = "UnitStimulusPercent";
                bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
                holderPath = GetRunTypeDataPath(singlePoint);
                
                Expression<Func<MeasureDataPoint, double>> redDepPath = null, greenDepPath = null, blueDepPath = null;
                PopulateGammaDepPaths(ref depPath, ref redDepPath, ref greenDepPath, ref blueDepPath);
                // The gray series uses RGB 150,150,150 and is the last entry in both layouts; with
                // breakout off it is the only series.
                if(WindowData.Breakout.EffectiveCheck)
                {
                    InteractiveBindings = new List<SeriesBindingInfo>()
					{
                        new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, redDepPath, new UniformSeriesColor(Color.Red)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = redList},
                        new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, greenDepPath, new UniformSeriesColor(Color.Green)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = greenList},
                        new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, blueDepPath, new UniformSeriesColor(Color.Blue)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = blueList},
                        new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, depPath, new UniformSeriesColor(Color.FromArgb(150, 150, 150))){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = grayList}
                    };
                }
                else
                {
                    InteractiveBindings = new List<SeriesBindingInfo>()
					{
                        new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, depPath, new UniformSeriesColor(Color.FromArgb(150, 150, 150))){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle, FilteredPoints = grayList}
                    };
                }
                
            }
        }
        /// <summary>
        /// Sets the target bindings for the gamma chart.
        /// </summary>
        public override void SetTargets()
        {
            string holderPath = "";
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string targHolderPath = "UnitStimulusPercent";
            bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
            // The target series is always drawn as a line, whatever chart style is selected,
            // because its SeriesDisplayType comes from st and not from the window.
            ChartStyle st = ChartStyle.LINE;
            // POINT uses Target_GammaPoint; every other subtype, including ABSOLUTE_POINT, uses
            // Target_GammaAbsolute.
            if(WindowData.SubTypeProps.SelectedSubType == ChartSubType.POINT)
            {
                depPath = point => point.Target_GammaPoint;
            }
            else
            {
                    depPath = point => point.Target_GammaAbsolute;
            }
           
            //Line charts read their targets from the luminance target collection
            if (LineChartWindow.ChartStyleProp.SelectedChartStyle == ChartStyle.LINE)
            {
                holderPath = "ChildCalContext.Data.GrayScaleData.Measurements.LuminanceTargetCollection";
            }
            else
            {
                holderPath = GetRunTypeDataPath(singlePoint);
            }

            // This cast expects the grayscale measurements to be a LuminanceRampCollection.
            // Otherwise as yields null, and reading LuminanceTargetCollection throws before
            // TargetBindings is assigned.
            var luminanceTargets = (ChildWindowContext.ChildCalContext.Data.GrayScaleData.Measurements as LuminanceRampCollection).LuminanceTargetCollection;
            // Bar charts get no target series at all; every other style gets one yellow series.
            if (LineChartWindow.ChartStyleProp.SelectedChartStyle != ChartStyle.BAR)
            {
                TargetBindings = new List<SeriesBindingInfo>()
                            {
                                new SeriesBindingInfo(ChildWindowContext, holderPath, targHolderPath, depPath, new UniformSeriesColor(Color.Yellow)){SeriesDisplayType = st}
                            };
            }
            else
            {
                TargetBindings = new List<SeriesBindingInfo>();
            }
        }
        /// <summary>
        /// Sets the measured bindings for the gamma chart.
        /// </summary>
        public override void SetMeasured()
        {
            string depHolderPath = "";
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string targHolderPath = "UnitStimulusPercent";
            bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
            depHolderPath = GetRunTypeDataPath(singlePoint);
            Expression<Func<MeasureDataPoint, double>> redDepPath = null, greenDepPath = null, blueDepPath = null;
            PopulateGammaDepPaths(ref depPath, ref redDepPath, ref greenDepPath, ref blueDepPath);
            // With breakout on, the four series are built directly from depHolderPath with uniform
            // colours. With it off, GetSeriesByRunType builds the series from the combined
            // selector, with no colour binding passed (null).
            if (WindowData.Breakout.EffectiveCheck)
            {
                MeasuredBindings = new List<SeriesBindingInfo>()
				{
                    new SeriesBindingInfo(ChildWindowContext, depHolderPath, targHolderPath, redDepPath, new UniformSeriesColor(Color.Red)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle},
                    new SeriesBindingInfo(ChildWindowContext, depHolderPath, targHolderPath, greenDepPath, new UniformSeriesColor(Color.Green)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle},
                    new SeriesBindingInfo(ChildWindowContext, depHolderPath, targHolderPath, blueDepPath, new UniformSeriesColor(Color.Blue)){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle},
                    new SeriesBindingInfo(ChildWindowContext, depHolderPath, targHolderPath, depPath, new UniformSeriesColor(Color.FromArgb(150, 150, 150))){SeriesDisplayType = LineChartWindow.ChartStyleProp.SelectedChartStyle}
                };  
            }
            else
            {
                MeasuredBindings = GetSeriesByRunType(ChildWindowContext, targHolderPath, depPath, singlePoint, null, LineChartWindow.ChartStyleProp.SelectedChartStyle);
            }


        }
        /// <summary>
        /// Always assigns all four ref arguments, so their incoming values are ignored.
        /// ABSOLUTE_POINT selects GammaAbsolute and the GammaPointAbsolute channels; every other
        /// subtype selects GammaPoint and the plain GammaPoint channels.
        /// </summary>
        private void PopulateGammaDepPaths(ref Expression<Func<MeasureDataPoint, double>> depPath, ref Expression<Func<MeasureDataPoint, double>> redDepPath, 
            ref Expression<Func<MeasureDataPoint, double>> greenDepPath, ref Expression<Func<MeasureDataPoint, double>> blueDepPath)
        {
            if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.ABSOLUTE_POINT)
            {
                depPath = point => point.GammaAbsolute;
                redDepPath = point => point.GammaPointAbsoluteRed;
                greenDepPath = point => point.GammaPointAbsoluteGreen;
                blueDepPath = point => point.GammaPointAbsoluteBlue;


            }
            else
            {
                depPath = point => point.GammaPoint;
                redDepPath = point => point.GammaPointRed;
                greenDepPath = point => point.GammaPointGreen;
                blueDepPath = point => point.GammaPointBlue;

            }
        }


        #region Private Methods


        #endregion
        #region Public Properties
        /// <summary>
        /// Constant 10 with no setter.
        /// </summary>
        public int LogBase { get { return 10;} }
        #endregion

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal when their
        /// target and method match. This detaches the handler added in the constructor before the
        /// base cleanup runs.
        /// </summary>
        protected override void DisposeManaged()
        {
            WindowData.Breakout.PropertyChanged -= new PropertyChangedEventHandler(Breakout_PropertyChanged);
            base.DisposeManaged();
        }
    }
    
}
