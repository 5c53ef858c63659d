using System.Linq.Expressions;
using Cal;
using Cal.AssistPatterns;
using Cal.CalIO;

namespace CalMAN_Workflow
{
	/// <summary>
	/// Window for the 3D CIE chart; its title follows the selected UV, XY or AB sub type.
	/// </summary>
	public class CIE_3D_ChartWindow : BaseChartWindow
	{
        public Gamut_3D_OutlineProperty OutlineProp { get; private set; }
		public Gamut_3D_CameraProperty CameraProp { get; private set; }
        
        public ChildWindowBaseVM ChildWindowContext { get; private set; }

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

            // Sub types other than UV, XY and AB give an empty title.
            return result;
        }
        
        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }
        private void RestoreLocalData(ChildWindowSaved restoreData)
        {
            // InRestore is raised only around local restore so handlers can tell restored values
            // from user changes; nothing is restored here yet.
            InRestore = true;

            InRestore = false;
        }
        
		protected override BaseChartVM GetChartVMObj()
		{ return new CIE_3D_ChartVM(this, childWindowContext); }
	    
		/// <summary>
		/// Scaling is left empty; this chart sets no zoom from the data.
		/// </summary>
		protected override void SetScale()
		{ }
	    #endregion
	}
}
