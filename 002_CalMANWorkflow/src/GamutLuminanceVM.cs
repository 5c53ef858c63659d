/*
 * Builds bindings for a gamut luminance chart whose points sit on a category axis labelled by
 * Label. AbsoluteRelProp switches between absolute and relative luminance. Absolute mode plots
 * Y_Absolute, has no target series, and adds an interactive series filtered by the gamut
 * interactive controls. Relative mode plots Yn against a Target_Yn target series and has no
 * interactive series. The constructor subscribes to reference changes and builds all three binding
 * sets once, and each later SelectedRefType change rebuilds all three.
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
	public class GamutLuminanceVM : BaseInteractiveChartVM, IBarLineColumnVM
	{
        #region Wrapper Properties
		public IBaseLineChartWindow LineChartWindow
		{
			get
			{
				return ChartWindow as BaseLineChartWindow;
			}
		}


		public GamutLuminanceWindow WindowData
		{
			get
			{
				return ChartWindow as GamutLuminanceWindow;
			}
		}
		
		#endregion
		#region Constructor
		
		public GamutLuminanceVM(GamutLuminanceWindow ownerWindow, ChildWindowBaseVM windowContext)
            : base(ownerWindow, windowContext)
		{
			WindowData.AbsoluteRelProp.PropertyChanged += new PropertyChangedEventHandler(AbsoluteRelProp_PropertyChanged);
            SetMeasured();
            SetTargets();
            SetInteractive();

        }

		/// <summary>
		/// Other property notifications from AbsoluteRelProp are ignored.
		/// </summary>
		void AbsoluteRelProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "SelectedRefType")
			{
                SetMeasured();
                SetTargets();
                SetInteractive();
			}
		}
		#endregion


        protected override AxisType GetXAxisType()
        {
            return AxisType.Category;
        }
        #region OT Methods
        /// <summary>
        /// With Interactive off, there are no series. Otherwise the filtered list is refreshed
        /// before the reference check, so it is updated in relative mode too, even though no series
        /// uses it there.
        /// </summary>
        public override void SetInteractive()
        {
            if(WindowData.Interactive.EffectiveCheck == false)
            {
                InteractiveBindings = new List<SeriesBindingInfo>();
            }
            else
            {

                string dataPath = "";
                Expression<Func<MeasureDataPoint, double>> depPath = null;
                string targHolderPath = "Label";
                bool singlePoint = WindowData.SinglePoint.EffectiveCheck;

                dataPath = GetRunTypeDataPath(singlePoint);

                CalContext calContext = ChildWindowContext.ChildCalContext as CalContext;
                // Without a CalContext, the filtered list is reset to empty instead of keeping the
                // list from a previous build.
                if (calContext != null)
                {
                    if (WindowData.Interactive.EffectiveCheck)
                    {
                        SetFileterdInteractiveList(GetIndependantValsFromCMSControls(
                            InteractiveControls.GamutLumininace, ChildWindowContext.ChildCalContext.Data.GamutData.Measurements.ToList<MeasureDataPoint>()));
                    }
                    else
                    {
                        SetFileterdInteractiveList(new List<MeasureDataPoint>());
                    }
                }
                else
                {
                    SetFileterdInteractiveList(new List<MeasureDataPoint>());
                }


                // The absolute series takes its FilteredPoints from FilteredInteractive, which is
                // why the filtered list is stored above, before this binding is created.
                if (Reference.Absolute == WindowData.AbsoluteRelProp.SelectedRefType)
                {
                    depPath = point => point.Y_Absolute;
                    InteractiveBindings = new List<SeriesBindingInfo>()
			{
                new SeriesBindingInfo(ChildWindowContext, dataPath, targHolderPath, depPath)
                {FilteredPoints = FilteredInteractive}
            };
                }
                else
                {
                    InteractiveBindings = new List<SeriesBindingInfo>();
                }
            }

        }
        /// <summary>
        /// Sets the target bindings for the gamut luminance chart.
        /// </summary>
        public override void SetTargets()
        {
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string targHolderPath = "Label";
            bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
            ChartStyle st = LineChartWindow.ChartStyleProp.SelectedChartStyle;
            // Example: LINE style gives a yellow target series; any other style gives gray.
            Color c = st == ChartStyle.LINE ? Color.Yellow : Color.Gray;
            // Only relative mode has targets; in absolute mode TargetBindings is an empty list.
            if(WindowData.AbsoluteRelProp.SelectedRefType == Reference.Relative)
            {
                depPath = point => point.Target_Yn;
                TargetBindings = GetSeriesByRunType(ChildWindowContext, targHolderPath, depPath, singlePoint, new UniformSeriesColor(c), st);
            }
            else
            {
                depPath = point => point.Target_Yn;
                TargetBindings = new List<SeriesBindingInfo>();
            }
        }
        /// <summary>
        /// Sets the measured bindings for the gamut luminance chart.
        /// </summary>
        public override void SetMeasured()
        {
            Expression<Func<MeasureDataPoint, double>> depPath = null;
            string targHolderPath = "Label";
            bool singlePoint = WindowData.SinglePoint.EffectiveCheck;
            ChartStyle st = LineChartWindow.ChartStyleProp.SelectedChartStyle;
            
			// Absolute mode reads Y_Absolute and relative mode reads Yn. No colour binding is
			// passed (null) in either case.
			if(Reference.Absolute == WindowData.AbsoluteRelProp.SelectedRefType)
			{
				depPath = point => point.Y_Absolute;
			}
			else
			{
            depPath = point => point.Yn;
			}
            MeasuredBindings = GetSeriesByRunType(ChildWindowContext, targHolderPath, depPath,singlePoint, null, st);
            
        }
        #endregion
        #region Properties Not Exposed to XML


        #endregion
    }
    
}
