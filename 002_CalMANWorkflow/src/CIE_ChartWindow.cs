/*
 * Provides a 2D CIE chromaticity chart window with XY, UV and AB subtypes, four checkbox overlays
 * (grid lines, background, gamut outline, blackbody curve) and fixed or automatic zoom.
 * GetChartVMObj creates the CIEChartVM and keeps it in GamutChartVM, which the zoom, background
 * and interactive handlers then use. Cursor moves and data changes re-run SetScale only in Auto
 * axis mode. SetScale centers the zoom on the current measurement's target and widens it so the
 * measured point fits. Gamut updates request a new background, and the chart is interactive only
 * for Gamut runs whose context has gamut coordinate controls.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	public class CIE_ChartWindow : BaseChartWindow
	{
		public CIE_ChartWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.GAMUT_CIE, parent, restoreData, new AxisProperty(true, true, new AutoRangeAxis()),
				new ChartSubType[] { ChartSubType.XY, ChartSubType.UV, ChartSubType.AB }, new RunType[] { RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S, RunType.COLORCHECKER, RunType.GRAYSCALE, RunType.CUBE },
				new RunType[] { RunType.GAMUT }, new ChartSubType[] { ChartSubType.XY, ChartSubType.UV, ChartSubType.AB })
		{
			// Each checkbox is restored from saved data before it is registered, so it joins the
			// checkbox list with its saved state.
			foreach (CheckBoxProperty checkBox in new CheckBoxProperty[] { GridLines, CIEBackground, Outline, Blackbody })
			{
				checkBox.RestoreData(restoreData);
				CheckBoxProps.CheckBoxes.Add(checkBox);
			}
		}

        #region Properties and privates
        /// <summary>
        /// Assigned in GetChartVMObj and null until then; SetScale, GamutUpdated and the
        /// value-changed handler all dereference it.
        /// </summary>
        public CIEChartVM GamutChartVM { get; private set; }

        private readonly CheckBoxProperty _GridLines = new CheckBoxProperty(CheckBoxTypes.GRIDLINES);
        public CheckBoxProperty GridLines
        {
            get { return _GridLines; }
        }

        public readonly CheckBoxProperty _CIEBackground = new CheckBoxProperty(CheckBoxTypes.BACKGROUND);
        public CheckBoxProperty CIEBackground
        {
            get { return _CIEBackground; }
        }

        private readonly CheckBoxProperty _Outline = new CheckBoxProperty(CheckBoxTypes.GAMUT_OUTLINE);
        public CheckBoxProperty Outline
        {
            get { return _Outline; }
        }

        private readonly CheckBoxProperty _Blackbody = new CheckBoxProperty(CheckBoxTypes.BLACKBODY_CURVE);
        public CheckBoxProperty Blackbody
        {
            get { return _Blackbody; }
        }
        #endregion


	    #region Protected Methods
        protected override string GetTitleOnSubTypeChange(ChartSubType newSubType)
        {
            string result = "";

            switch (newSubType)
            {
                case ChartSubType.UV: { result = Localizer.LOC("CIE_UV"); break; }
                case ChartSubType.XY: { result = Localizer.LOC("CIE_XY"); break; }
                case ChartSubType.AB: { result = Localizer.LOC("CIE_AB"); break; }
            }

            return result;
        }

        /// <summary>
        /// Re-scales when the axis mode changes, so switching to Fixed resets the zoom and
        /// switching to Auto recomputes it.
        /// </summary>
        private void AxisProp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentMode")
            { SetScale(); }
        }

        /// <summary>
        /// Only EffectiveCheck notifications trigger a re-scale; other property names are ignored.
        /// </summary>
        private void AutoZoom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            { SetScale(); }
        }
        
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        /// <summary>
        /// A null restoreData skips every checkbox restore; grid lines are restored only in the
        /// constructor, not here.
        /// </summary>
        private void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;
            
            if (restoreData != null)
            {
            	CIEBackground.RestoreData(restoreData);
            	Outline.RestoreData(restoreData);
            	Blackbody.RestoreData(restoreData);
            }

            InRestore = false;
        }
        
		protected override BaseChartVM GetChartVMObj()
		{
			GamutChartVM = new CIEChartVM(this, childWindowContext);
			return GamutChartVM;
		}

	    /// <summary>
	    /// Forwards any chart value edit to GamutChartVM.SetInteractive; the event arguments are
	    /// not read.
	    /// </summary>
	    private void gamutchart_ValueChanged(object sender, ChartValueChangedEventArgs e)
        {
		    GamutChartVM.SetInteractive();
        }

		/// <summary>
		/// In Fixed mode a cursor move leaves the zoom alone; in Auto mode the zoom follows the
		/// newly selected measurement.
		/// </summary>
		protected override void DataCursorMoved(object sender, PatternCursorEventArgs e)
		{
			if (AxisProp.CurrentMode == AxisMode.Auto)
			{ SetScale(); }
		}

		/// <summary>
		/// Base handling runs before the view model is asked for a new background.
		/// </summary>
		protected override void GamutUpdated(object sender, EventArgs e)
		{
			base.GamutUpdated(sender, e);
		    GamutChartVM.OnNewBackgroundRequest();
		}
		
		protected override void DataChanged(object sender, EventArgs e)
		{
			if (AxisProp.CurrentMode == AxisMode.Auto)
			{ SetScale(); }
		}

		/// <summary>
		/// Fixed resets the zoom; Auto zooms on the current single measurement, or resets when
		/// there is none. Any other mode leaves the zoom as it is.
		/// </summary>
		protected override void SetScale()
		{
			switch (AxisProp.CurrentMode)
			{
				case AxisMode.Fixed: { GamutChartVM.ResetZoom(); break; }
				case AxisMode.Auto:
				{
				    var currMeasure = CurrentDataset.GetCurrentSingleMeasure();
                    if (currMeasure != null)
                    {
         		    	// delta is the extent passed to SetZoom: a per-space minimum, raised to
         		    	// the larger target-to-measured gap on either axis plus a margin.
         		    	double delta = 0;
        		    	double cen_x, cen_y;
        				switch (SubTypeProps.SelectedSubType)
        				{
        				    // Lab a/b uses a minimum of 5 and a margin of 1. Example: target a 10,
        				    // measured a 16 gives 6 + 1 = 7 > 5, so delta is 7; a b gap of 2 gives
        				    // 3, which does not beat 7.
        				    case ChartSubType.AB:
        				        delta = 5;
        				        var colorInfo = new CIEInfo(CIEtypes_3D.ab);
        				        cen_x = currMeasure.Target_a;
        				        cen_y = currMeasure.Target_b;

        					    // Without IsSet the measured values are ignored and the minimum
        					    // delta is kept around the target.
        					    if (currMeasure.IsSet)
        					    {
        						    if (System.Math.Abs(currMeasure.Target_a - currMeasure.a) + 1.0 > delta)
        						    { delta = System.Math.Abs(currMeasure.Target_a - currMeasure.a) + 1.0; }
        						    
        						    if (System.Math.Abs(currMeasure.Target_b - currMeasure.b) + 1.0 > delta)
        						    { delta = System.Math.Abs(currMeasure.Target_b - currMeasure.b) + 1.0; }					    	
        					    }
        				      break;
            				   
        				    // u'v' uses a minimum of 0.025 and a margin of 0.005, the same as xy.
        				    case ChartSubType.UV: 
        				        delta = 0.025;
        				        colorInfo = new CIEInfo(CIEtypes_3D.uv);
        				        cen_x = currMeasure.Target_u;
        				        cen_y = currMeasure.Target_v;

        					    if (currMeasure.IsSet)
        					    {
        						    if (System.Math.Abs(currMeasure.Target_u - currMeasure.u) + 0.005 > delta)
        						    { delta = System.Math.Abs(currMeasure.Target_u - currMeasure.u) + 0.005; }
        						    
        						    if (System.Math.Abs(currMeasure.Target_v - currMeasure.v) + 0.005 > delta)
        						    { delta = System.Math.Abs(currMeasure.Target_v - currMeasure.v) + 0.005; }					    	
        					    }
        				      break;
            				    
        				    // Any subtype other than AB and UV, XY included, zooms in xy
        				    // coordinates.
        				    case ChartSubType.XY:
        				    default:
        				        delta = 0.025;
        				        colorInfo = new CIEInfo(CIEtypes_3D.xy);
        				        cen_x = currMeasure.Target_x;
        				        cen_y = currMeasure.Target_y;
            				      
        				        if (currMeasure.IsSet)
        				        {
        					    	// Example: target x 0.3127, measured x 0.35 gives 0.0373 +
        					    	// 0.005 = 0.0423 > 0.025, so delta becomes 0.0423.
        					    	if (System.Math.Abs(currMeasure.Target_x - currMeasure.x) + 0.005 > delta)
        					   	    { delta = System.Math.Abs(currMeasure.Target_x - currMeasure.x) + 0.005; }
        						    
        					    	if (System.Math.Abs(currMeasure.Target_y - currMeasure.y) + 0.005 > delta)
        					    	{ delta = System.Math.Abs(currMeasure.Target_y - currMeasure.y) + 0.005; }
        				        }
        				      break;
        				}

						// One delta covers both axes, with the view centered on the target rather
						// than on the measured point.
						GamutChartVM.SetZoom(cen_x, cen_y, delta);
					}
				    else
				    { GamutChartVM.ResetZoom(); }
					break;
				}
			}
		}

        /// <summary>
        /// Returns true only when the child context is a CalContext, its gamut coordinate control
        /// is not None and the current run type is Gamut; any other context gives false.
        /// </summary>
        protected override bool ChartInteractiveCheck()
        {
            var calCtxt = childWindowContext.ChildCalContext as CalContext;
			if ( calCtxt != null
				&& calCtxt.InteractiveControls.GamutCoords != CMS_ControlType.None
				&& RunTypeProp.CurrentRunType == RunType.Gamut)
			{ return true; }
            return false;
        }
        
        /// <summary>
        /// Base disposal runs first, then the chart view model is disposed if one exists.
        /// </summary>
        protected override void DisposeManaged()
        {
			base.DisposeManaged();
			if (CurrentChartVM != null)
			{ CurrentChartVM.Dispose(); }
		}
        #endregion
	}
}
