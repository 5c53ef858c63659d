using Cal.CalIO;
namespace CalMAN_Workflow {
    /// <summary>
    /// Shows a label and a pass/fail value. Disposal adds nothing beyond the base.
    /// </summary>
    public class PassFailWindow : ChildWindow {
        public LabelProperty LabelProp { get; private set; }
        public GenericBoolLogicProperty PassFailProp { get; private set; }
        protected override void DisposeManaged() {
            base.DisposeManaged();
        }
    }
}
