/*
 * Child window for editing gamut targets. It creates the editor view model from the window context
 * and restores saved window state; on disposal it disposes the view model after the base window's
 * managed cleanup.
 */
using Cal.CalIO;
using System.Xml.Serialization;
namespace CalMAN_Workflow {
    public class GamutTargetEditorWindow : ChildWindow, IGamutTargetDataContext {
        public GamutTargetEditorWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.GAMUT_EDITOR, parent, restoreData, new ChartSubType[] { ChartSubType.COLOR_EDITOR }, new RunType[0])
        {

            GamutVM = new GamutTargetEditorVM(newContext);
            RestoreChildWindow2(restoreData);
        }

        public GamutTargetEditorVM GamutVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
            GamutVM.Dispose();
        }
    }
}
