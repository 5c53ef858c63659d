using Cal.CalIO;
using Cal.CalIO.ICC;
namespace CalMAN_Workflow {
    public class ICC_CreatorWindow : ChildWindow, IiccCreatorDataContext {
        public ICC_CreatorVM ICC_VM { get; private set; }
        /// <summary>
        /// ICC_VM is disposed in the native dispose path, after the base.
        /// </summary>
        protected override void DisposeNative() {
            base.DisposeNative();
            ICC_VM.Dispose();
        }
    }
}
