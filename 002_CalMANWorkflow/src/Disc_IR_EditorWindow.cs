/*
 * Hosts the disc IR remote editor as a child window: it creates the editor view model from the
 * window context, then restores saved window state.
 */
using Cal.CalIO;

namespace CalMAN_Workflow {
    public class Disc_IR_EditorWindow : ChildWindow, IDisc_IR_EditorDataContext {
        public Disc_IR_EditorWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.DISC_IR_EDITOR, parent, restoreData, new ChartSubType[] { ChartSubType.REMOTE_EDITOR }, new RunType[0])
        {

            DiscEditorVM = new Disc_IR_EditorVM(newContext);
            RestoreChildWindow2(restoreData);
        }

        public Disc_IR_EditorVM DiscEditorVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
        }
    }
}
