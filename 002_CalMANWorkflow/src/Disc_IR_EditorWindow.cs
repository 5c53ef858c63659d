using Cal.CalIO;
using Cal.CalIO.CalCubeCore;

namespace CalMAN_Workflow {
    /// <summary>
    /// Child window that exposes Disc_IR_EditorVM as the data context for the editor view.
    /// </summary>
    public class Disc_IR_EditorWindow : ChildWindow, IDisc_IR_EditorDataContext {
        public Disc_IR_EditorVM DiscEditorVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
        }
    }
}
