using Cal.CalIO;
namespace CalMAN_Workflow {
    /// <summary>
    /// Exposes LogVM to the logging view. Restore defers entirely to the base window.
    /// </summary>
    public class LoggingWindow : ChildWindow, ILoggingDataContext {
        public LoggingVM LogVM { get; private set; }
        public override void RestoreChildWindow2(ChildWindowSaved restoreData) {
            base.RestoreChildWindow2(restoreData);
        }
    }
}
