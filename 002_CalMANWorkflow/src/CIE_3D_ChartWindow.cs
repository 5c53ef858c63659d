/*
 * Sets up a 3D CIE gamut chart window. The base constructor gets the 3D gamut window type, an
 * auto-ranging axis, seven selectable coordinate subtypes and six run types, with no interactive
 * run types or subtypes. The constructor then builds an outline property and a camera property,
 * restores each from the saved window data, and adds both to _Properties. The window's chart view
 * model comes from GetChartVMObj as a CIE_3D_ChartVM.
 */
using System.Linq.Expressions;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	public class CIE_3D_ChartWindow : BaseChartWindow
	{
		public CIE_3D_ChartWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
			: base(newContext, ChildWindowTypes.GAMUT_CIE_3D, parent, restoreData, new AxisProperty(true, true, new AutoRangeAxis()),
				new ChartSubType[] { ChartSubType.XY, ChartSubType.UV, ChartSubType.AB, ChartSubType.LUV, ChartSubType.XYZ, ChartSubType.RGB_Linear, ChartSubType.RGB_Stimulus },
				new RunType[] { RunType.GAMUT, RunType.GAMUT_L, RunType.GAMUT_S, RunType.COLORCHECKER, RunType.GRAYSCALE, RunType.CUBE }, new RunType[0], new ChartSubType[0])
		{
			ChildWindowContext = newContext;
			OutlineProp = new Gamut_3D_OutlineProperty();
			OutlineProp.RestoreData(restoreData);
			_Properties.Add(OutlineProp);
			// The cast throws if CurrentChartVM is not a CIE_3D_ChartVM, which is the type
			// GetChartVMObj creates for this window.
			CameraProp = new Gamut_3D_CameraProperty(this, (CIE_3D_ChartVM)CurrentChartVM);
			CameraProp.RestoreData(restoreData);
			_Properties.Add(CameraProp);
		}

        public Gamut_3D_OutlineProperty OutlineProp { get; private set; }
		public Gamut_3D_CameraProperty CameraProp { get; private set; }
        
        public ChildWindowBaseVM ChildWindowContext { get; private set; }

	    #region Protected Methods

        /// <summary>
        /// Only UV, XY and AB get a localized title; LUV, XYZ and both RGB subtypes fall through
        /// and return an empty string.
        /// </summary>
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
        /// Base restore runs first, then this window's own restore step.
        /// </summary>
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        private void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;

            InRestore = false;
        }
        
		protected override BaseChartVM GetChartVMObj()
		{ return new CIE_3D_ChartVM(this, childWindowContext); }
	    
		protected override void SetScale()
		{ }
	    #endregion
	}
}
