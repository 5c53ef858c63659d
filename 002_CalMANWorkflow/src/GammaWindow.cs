/*
 * Configures a gamma line chart for grayscale runs with point and absolute-point subtypes and a
 * RangeTargetAxis. SetScale narrows that axis to the target values, or to measured values for bar
 * style, before the base scaling runs. The chart is interactive only for column style with the
 * POINT subtype and a CalContext whose active grayscale LUT has entries. Subtype changes
 * re-evaluate that interactive state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	public class GammaWindow : BaseLineChartWindow
	{
		public GammaWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.GAMMA, parent, new AxisProperty(false, true, new RangeTargetAxis(2.2, 1.0, 0.1)), restoreData,
				new ChartSubType[] { ChartSubType.POINT, ChartSubType.ABSOLUTE_POINT }, new RunType[] { RunType.GRAYSCALE }, new RunType[] { RunType.GRAYSCALE }, new ChartSubType[] { ChartSubType.POINT })
		{
			Breakout.RestoreData(restoreData);
			CheckBoxProps.CheckBoxes.Add(Breakout);
			// ChartInteractiveCheck depends on the selected subtype, so each subtype change
			// re-checks interactivity.
			SubTypeProps.PropertyChanged += SubTypeProps_PropertyChanged;
		}

		private readonly CheckBoxProperty _Breakout = new CheckBoxProperty(CheckBoxTypes.BREAKOUT);
		/// <summary>
		/// Shows Breakout calibrated luminance's on gamma
		/// </summary>
		public CheckBoxProperty Breakout
		{ get { return _Breakout; } }

	    #region Public Methods
        protected override IBarLineColumnVM GetLineChartVM()
        { return new GammaVM(this, childWindowContext); }

	    private void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
	        if (e.PropertyName == "SelectedSubType")
	        { SetInteractiveState(); }
        }
        
        protected override void SetScale()
        {
            double min, max;
            bool status = false;
            
            // Bar style takes measured min and max (third argument true); every other style takes
            // target min and max.
            if (ChartStyleProp.SelectedChartStyle != ChartStyle.BAR)
            { status = CurrentChartVM.GetTargetMinMax_(out min, out max); }
	       else
	       { status = CurrentChartVM.GetMeasuredMinMax_(out min, out max, true);}

            // When the lookup fails the axis keeps its previous range, and base.SetScale still
            // runs.
            if (status)
            { (AxisProp.YAxisLogic as RangeTargetAxis).SetTargetRangeMinMax(min, max); }

            base.SetScale();
        }
        
        protected override bool ChartInteractiveCheck()
        {
            var calCtxt = childWindowContext.ChildCalContext as CalContext;
			// All four conditions must hold; a non-CalContext context or an empty grayscale LUT
			// gives false.
			if ( calCtxt != null
				&& ChartStyleProp.SelectedChartStyle == ChartStyle.COLUMN
				&& SubTypeProps.SelectedSubType == ChartSubType.POINT
				&& calCtxt.DisplayResponse.ActiveGrayscaleLUT.LUT.Count > 0)
			{ return true; }
            return false;
        }

        #endregion
	    #region Private Methods
        
        protected override void InteractiveValueChanged(object sender, ChartValueChangedEventArgs e)
        {
            // Edits are passed straight to LineChartVM.SetInteractive; the event arguments are not
            // read.
            LineChartVM.SetInteractive();
        }
		/// <summary>
		/// Maps the edited series name to a luminance channel and takes the new value as the
		/// target. Unknown names keep All and NaN, so NaN marks no match. Example:
		/// "GammaPointGreen" with 2.4 gives Green and 2.4.
		/// </summary>
		private static void GetPointGammaChartAdjustments(ChartValueChangedEventArgs e, out LuminanceTypes adjType, out double target_PointGamma)
		{
			// Assume failure
			adjType = LuminanceTypes.All;
			target_PointGamma = Double.NaN;

			switch (e.DependentPathName)
			{
				case "GammaPoint":
				{
					adjType = LuminanceTypes.All;
					target_PointGamma = e.NewDependentValue;
					break;
				}
				case "GammaPointRed":
				{
					adjType = LuminanceTypes.Red;
					target_PointGamma = e.NewDependentValue;
					break;
				}
				case "GammaPointGreen":
				{
					adjType = LuminanceTypes.Green;
					target_PointGamma = e.NewDependentValue;
					break;
				}
				case "GammaPointBlue":
				{
					adjType = LuminanceTypes.Blue;
					target_PointGamma = e.NewDependentValue;
					break;
				}
			}
		}
	    #endregion
	}
}
