using Cal.CalIO;
using System.Xml.Serialization;
namespace CalMAN_Workflow {
    /// <summary>
    /// Exposes GamutVM to the editor view and disposes it after the base window.
    /// </summary>
    public class GamutTargetEditorWindow : ChildWindow, IGamutTargetDataContext {
        public GamutTargetEditorVM GamutVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
            GamutVM.Dispose();
        }
    }
}
