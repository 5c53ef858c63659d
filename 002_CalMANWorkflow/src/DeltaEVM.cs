/*
 * Builds the chart bindings for a dE view whose points sit on a category axis labelled by Label,
 * with no target series. The constructor subscribes to three window options and builds trend lines
 * and measured bindings once. Changes to ShowColoredLines rebuild the trend lines, and changes to
 * SignedDeBox or IncludeLuminanceError rebuild the measured bindings. SetMeasured gets a field
 * selector and a colour binding from SubTypeToDataFieldKey. It then passes both to the inherited
 * GetSeriesByRunType together with the single-point flag and the selected chart style.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Drawing;

using Cal.CalIO;
using System.ComponentModel;
using System.Reflection;


namespace CalMAN_Workflow
{
	public class DeltaEVM : BaseChartVM, IBarLineColumnVM
	{
		#region Wrapper Properties
		/// <summary>
		/// Both wrappers cast the same ChartWindow with as, so each returns null instead of
		/// throwing when the window is not of that type. WindowData relies on the DeltaEWindow the
		/// constructor hands to the base.
		/// </summary>
		public IBaseLineChartWindow LineChartWindow
		{
			get
			{
				return ChartWindow as BaseLineChartWindow;
			}
		}


		public DeltaEWindow WindowData
		{
			get
			{
				return ChartWindow as DeltaEWindow;
			}
		}
		
		#endregion


		#region Private Fields
		
		#endregion

		#region Constructor




		
		/// <summary>
		/// Handlers are attached before the first build so that later toggles rebuild the chart.
		/// The two calls then fill TrendLines and MeasuredBindings from the window's current
		/// settings.
		/// </summary>
		public DeltaEVM(DeltaEWindow ownerWindow, ChildWindowBaseVM windowContext)
			: base(ownerWindow, windowContext)
		{
            WindowData.SignedDeBox.PropertyChanged += new PropertyChangedEventHandler(SignedDeBox_PropertyChanged);
            WindowData.ShowColoredLines.PropertyChanged += new PropertyChangedEventHandler(ShowColoredLines_PropertyChanged);
			WindowData.IncludeLuminanceError.PropertyChanged += new PropertyChangedEventHandler(IncludeLuminanceError_PropertyChanged);
			SetTrendLines();
            SetMeasured();
		}

		/// <summary>
		/// Unlike the other two handlers, this one does not check PropertyName, so any property
		/// change on IncludeLuminanceError rebuilds the measured bindings.
		/// </summary>
		void IncludeLuminanceError_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetMeasured();
		}

        /// <summary>
        /// Only EffectiveCheck changes matter here; other notifications from ShowColoredLines are
        /// ignored.
        /// </summary>
        void ShowColoredLines_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                SetTrendLines();
            }
        }

        /// <summary>
        /// With the option on, six reference lines are placed symmetrically about zero: green at -3
        /// and 3, yellow at -5 and 5, red at -10 and 10. With it off, an empty list replaces them,
        /// so TrendLines is never null after this runs.
        /// </summary>
        private void SetTrendLines()
        {
            if (WindowData.ShowColoredLines.EffectiveCheck)
            {
                TrendLines = new List<TrendLineInfo>()
                {
                    new TrendLineInfo(-3, System.Drawing.Color.Green),
                    new TrendLineInfo(-5, System.Drawing.Color.Yellow),
                    new TrendLineInfo(-10, System.Drawing.Color.Red),
                    new TrendLineInfo(3, System.Drawing.Color.Green),
                    new TrendLineInfo(5, System.Drawing.Color.Yellow),
                    new TrendLineInfo(10, System.Drawing.Color.Red),
                };
            }
            else
            {
                TrendLines = new List<TrendLineInfo>();
            }
        }

        /// <summary>
        /// The signed setting changes both the selected field and the colour binding in
        /// SubTypeToDataFieldKey, so the measured bindings are rebuilt whenever its EffectiveCheck
        /// changes.
        /// </summary>
        private void SignedDeBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                SetMeasured();
            }
        }
		#endregion

        #region Protected Methods
        /// <summary>
        /// Each point gets its own category slot instead of a position on a numeric range.
        /// </summary>
        protected override AxisType GetXAxisType()
        {
            return AxisType.Category;
        }
        /// <summary>
        /// This chart has no target series; each call assigns a new empty list.
        /// </summary>
        public override void SetTargets()
        {
            TargetBindings = new List<SeriesBindingInfo>();
        }
        /// <summary>
        /// Rebuilds MeasuredBindings from the current subtype, the luminance flag, the signed flag
        /// (read inside SubTypeToDataFieldKey), the single-point flag and the chart style.
        /// </summary>
        public override void SetMeasured()
        {
            Expression<Func<MeasureDataPoint, double>> depTypePath;
            string targHolderPath;
            if (ChartWindow.RunTypeProp.CurrentRunType == RunType.MEASURED)
            {
                targHolderPath = "Label";
            }
            else
            {
                targHolderPath = "Label";
            }

            bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
            string depHolderPath = GetRunTypeDataPath(singlePoint);
            ISeriesColorBindInfo colorInfo;
            // The colour binding returned through colorInfo is passed on below, so the chart
            // colours points according to the signed setting.
            Expression<Func<MeasureDataPoint, double>> depPath = SubTypeToDataFieldKey(WindowData.SubTypeProps.SelectedSubType, WindowData.IncludeLuminanceError.EffectiveCheck, out  colorInfo);


            //Finally,set the depTypePath
            depTypePath = depPath;

            // The selector and colour binding are passed on together. If the subtype was not
            // handled, the null selector from SubTypeToDataFieldKey reaches GetSeriesByRunType
            // unchanged.
            MeasuredBindings = GetSeriesByRunType(ChildWindowContext, targHolderPath, depTypePath,
                singlePoint, colorInfo, LineChartWindow.ChartStyleProp.SelectedChartStyle);
        }
        public void SetInteractive()
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Maps a subtype and the luminance flag to a selector over MeasureDataPoint; the signed
        /// flag is read directly from WindowData, not passed in. colorInfo starts as a
        /// SeriesColorByMeasuredPointColor built with LightGray and is replaced only in the signed
        /// DELTAC, DELTAH and DELTAL branches. Example: DE2000 with includesLuminance false yields
        /// point =&gt; point.dE2000_LuminanceCompensated.
        /// </summary>
        public Expression<Func<MeasureDataPoint, double>> SubTypeToDataFieldKey(ChartSubType st, bool includesLuminance, out ISeriesColorBindInfo colorInfo)
        {
            colorInfo = new SeriesColorByMeasuredPointColor(Color.LightGray);

            IEnumerable<PropertyInfo> memberInfos = typeof(MeasureDataPoint).GetProperties();
            
            
            
            Expression<Func<MeasureDataPoint, double>> ret = null;
            // In the flag-aware cases, includesLuminance true picks the plain field and false
            // picks its _LuminanceCompensated variant.
            switch (st)
            {
                case ChartSubType.DE1976:
                    //Look at the includes luminance flag
                    if (includesLuminance)
                    {
                        ret = point => point.dE76_LUV;
                    }
                    else
                    {
                        ret = point => point.dE76_LUV_LuminanceCompensated;
                    }
                    break;
                case ChartSubType.DE1976_LAB:
                    //Look at the includes luminance flag
                    if (includesLuminance)
                    {
                        ret = point => point.dE76_Lab;
                    }
                    else
                    {
                        ret = point => point.dE76_Lab_LuminanceCompensated;
                    }
                    break;
                case ChartSubType.DE1994:
                    //Look at the includes luminance flag
                    if (includesLuminance)
                    {
                        ret = point => point.dE94;
                    }
                    else
                    {
                        ret = point => point.dE94_LuminanceCompensated;
                    }
                    break;
                case ChartSubType.DE2000:
                    //Look at the includes luminance flag
                    if (includesLuminance)
                    {
                        ret = point => point.dE2000;
                    }
                    else
                    {
                        ret = point => point.dE2000_LuminanceCompensated;
                    }
                    break;
                // When signed, the selector switches to the Signed_ field, and colorInfo becomes a
                // BindingDataPointColor built from the lower and higher colour property names, the
                // signed field name and 0. The unsigned branches keep the default colour binding.
                case ChartSubType.DELTAC:
                    //Look at signed dE flag
                    if (WindowData.SignedDeBox.EffectiveCheck)
                    {
                        if (includesLuminance)
                        {
                            ret = point => point.Signed_dE94_C;
                        }
                        else
                        {
                            ret = point => point.Signed_dE94_C_LuminanceCompensated;
                        }
                        colorInfo = new BindingDataPointColor("Lower_C_Color", "Higher_C_Color", "Signed_dE94_C",0);
                    }
                    else if (includesLuminance)
                    {
                        ret = point => point.dE94_C;
                    }
                    else
                    {
                        ret = point => point.dE94_C_LuminanceCompensated;
                    }                                        
                    
                    break;
                // Same pattern as DELTAC, using the H fields and H colour names.
                case ChartSubType.DELTAH:
                    //Look at signed dE flag
                    if (WindowData.SignedDeBox.EffectiveCheck)
                    {

                        if (includesLuminance)
                        {
                            ret = point => point.Signed_dE94_H;
                        }
                        else
                        {
                            ret = point => point.Signed_dE94_H_LuminanceCompensated;
                        }
                        colorInfo = new BindingDataPointColor("Lower_H_Color", "Higher_H_Color", "Signed_dE94_H",0);
                    }
                    else if (includesLuminance)
                    {
                        ret = point => point.dE94_H;
                    }
                    else
                    {
                        ret = point => point.dE94_H_LuminanceCompensated;
                    }
                    break;
                // Same pattern again, using the L fields and L colour names.
                case ChartSubType.DELTAL:
                    //Look at signed dE flag
                    if (WindowData.SignedDeBox.EffectiveCheck)
                    {
                        if (includesLuminance)
                        {
                            ret = point => point.Signed_dE94_L;
                        }
                        else
                        {
                            ret = point => point.Signed_dE94_L_LuminanceCompensated;
                        }
                        colorInfo = new BindingDataPointColor("Lower_L_Color", "Higher_L_Color", "Signed_dE94_L",0);
                    }
                    else if (includesLuminance)
                    {
                        ret = point => point.dE94_L;
                    }
                    else
                    {
                        ret = point => point.dE94_L_LuminanceCompensated;
                    }
                    break;
                // MAX and DEUV ignore both the luminance flag and the signed flag.
                case ChartSubType.MAX:
                    ret = point => point.dEMax;
                    break;
                case ChartSubType.DEUV:
                    ret = point => point.dEuv;
                    break;
                // DE_JND honours only the signed flag; includesLuminance is ignored here, and
                // colorInfo keeps its default even in the signed case.
                case ChartSubType.DE_JND:
					if (WindowData.SignedDeBox.EffectiveCheck)
					{
						ret = point => point.Signed_dE_JND;
					}
					else
					{
                    ret = point => point.dE_JND;
					}
                    break;
                // Any subtype not listed, for example POINT, leaves ret null, so the caller gets a
                // null selector along with the default colour binding.
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns the filtered interactive data points for the chart.
        /// </summary>
        public ReadOnlyCollection<MeasureDataPoint> FilteredInteractive
        {
            get
            {
                return _FilteredInteractive;
            }
        }

        #endregion

        
        #region Protected Fields
		/// <summary>
		/// Starts as an empty read-only wrapper, so FilteredInteractive returns an empty
		/// collection, not null, until something in this class or a subclass assigns a new one.
		/// </summary>
		protected ReadOnlyCollection<MeasureDataPoint> _FilteredInteractive = new ReadOnlyCollection<MeasureDataPoint>(new List<MeasureDataPoint>());
        #endregion

    }
    
}
