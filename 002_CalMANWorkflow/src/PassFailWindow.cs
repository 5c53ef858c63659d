/*
 * Child window for pass/fail logic that holds a label and a boolean logic property. The label
 * restores its own saved data before both are added, label first, to the window's property list,
 * and the whole window state is restored last.
 */
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class PassFailWindow : ChildWindow {
        public PassFailWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.PASS_FAIL_LOGIC, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            LabelProp = new LabelProperty();
            PassFailProp = new GenericBoolLogicProperty(newContext, restoreData);
            LabelProp.RestoreData(restoreData);
            _Properties.Add(LabelProp);
            _Properties.Add(PassFailProp);
            RestoreChildWindow2(restoreData);
        }

        public LabelProperty LabelProp { get; private set; }
        public GenericBoolLogicProperty PassFailProp { get; private set; }
        protected override void DisposeManaged() {
            base.DisposeManaged();
        }
    }
}
