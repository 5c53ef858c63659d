/*
 * Child window for logging. It creates a logging view model from the window context and restores
 * saved state; its restore override only calls the base.
 */
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class LoggingWindow : ChildWindow, ILoggingDataContext {
        public LoggingWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.LOGGING, parent, restoreData, new ChartSubType[] { ChartSubType.LOGGING }, new RunType[0])
        {

            LogVM = new LoggingVM(newContext);
            RestoreChildWindow2(restoreData);
        }

        public LoggingVM LogVM { get; private set; }
        public override void RestoreChildWindow2(ChildWindowSaved restoreData) {
            base.RestoreChildWindow2(restoreData);
        }
    }
}
