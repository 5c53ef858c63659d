/*
 * Sets up a delta E line chart window with nine error-metric subtypes over six run types and a Y
 * axis rooted at zero. The signed-dE, colored-lines and luminance-error checkboxes are restored
 * and registered. Changes to the signed-dE, luminance-error and single-point checkboxes each
 * re-run SetScale. SetScale picks the Y axis logic from the signed-dE checkbox before the base
 * class applies it, and the constructor calls it once so the restored checkbox state shapes the
 * first scale.
 */
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	public class DeltaEWindow : BaseLineChartWindow
	{
		public DeltaEWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.DELTAE, parent, new AxisProperty(false, true, new ZeroRootedAxis(15d)), restoreData,
				new ChartSubType[] { ChartSubType.DE2000, ChartSubType.DE1976, ChartSubType.DE1976_LAB, ChartSubType.DE1994, ChartSubType.DEUV, ChartSubType.MAX, ChartSubType.DELTAL, ChartSubType.DELTAC, ChartSubType.DELTAH },
				new RunType[] { RunType.GRAYSCALE, RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S, RunType.COLORCHECKER, RunType.CUBE }, new RunType[0], new ChartSubType[0])
		{
			foreach (CheckBoxProperty checkBox in new CheckBoxProperty[] { SignedDeBox, ShowColoredLines, IncludeLuminanceError })
			{
				checkBox.RestoreData(restoreData);
				CheckBoxProps.CheckBoxes.Add(checkBox);
			}
			// Handlers are attached after RestoreData, so restoring saved state does not fire
			// these re-scales.
			SignedDeBox.PropertyChanged += SignedDeBox_PropertyChanged;
			IncludeLuminanceError.PropertyChanged += IncludeLuminanceError_PropertyChanged;
			SinglePoint.PropertyChanged += SinglePoint_PropertyChanged;
			SetScale();
		}

        private CheckBoxProperty _SignedDeBox = new CheckBoxProperty(CheckBoxTypes.SHOWSIGNED_dE);
        public CheckBoxProperty _ShowColoredLines = new CheckBoxProperty(CheckBoxTypes.SHOWTARGETLINES);
        public CheckBoxProperty _IncludeLuminanceError = new CheckBoxProperty(CheckBoxTypes.INCLUDE_LUMINANCE_ERROR);
        
        public CheckBoxProperty SignedDeBox { get { return _SignedDeBox; } }
        
        public CheckBoxProperty ShowColoredLines { get { return _ShowColoredLines; } }

        public CheckBoxProperty IncludeLuminanceError { get { return _IncludeLuminanceError; } }

	    #region Event Handlers
	    private void IncludeLuminanceError_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            { SetScale(); }
        }
        
        private void SignedDeBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            { SetScale(); }
        }
        #endregion
		

    	#region Protected methods
        protected override IBarLineColumnVM GetLineChartVM()
        { return new DeltaEVM(this, childWindowContext); }
    	
        private void SinglePoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            { SetScale(); }
		}
    	
        protected override void SetScale()
        {
        	// Signed mode uses TargetZeroAxis; otherwise ZeroRootedAxis with step-down values 15,
        	// 10, 5 and 3 and increments of 5 above the maximum. A new axis object replaces the
        	// old one on every call.
        	if (SignedDeBox.EffectiveCheck)
        	{ AxisProp.YAxisLogic = new TargetZeroAxis(15d); }
        	else
        	{ 
        		AxisProp.YAxisLogic = new ZeroRootedAxis(15d) 
	        	{
					StepDownValues = new double[] {15d, 10d, 5d, 3d},
					IncrementsAboveMax = 5d 
				};
        	}

        	// Runs after YAxisLogic is replaced, so the base scaling uses the newly chosen logic.
        	base.SetScale();
        }
    	#endregion
	}
}
