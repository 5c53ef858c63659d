/*
 * Child window for creating ICC profiles. It builds its view model from the application context
 * and restores saved state, and it disposes the view model during native cleanup, after the base
 * class's cleanup.
 */
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class ICC_CreatorWindow : ChildWindow, IiccCreatorDataContext {
        public ICC_CreatorWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.ICC_CREATOR, parent, restoreData, new ChartSubType[] { ChartSubType.ICC_Creator }, new RunType[0])
        {

            ICC_VM = new ICC_CreatorVM(newContext.TheAppContext);
            RestoreChildWindow2(restoreData);
        }

        public ICC_CreatorVM ICC_VM { get; private set; }
        protected override void DisposeNative() {
            base.DisposeNative();
            ICC_VM.Dispose();
        }
    }
}
