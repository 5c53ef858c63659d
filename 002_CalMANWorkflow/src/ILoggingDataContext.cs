/*
 * Data context that exposes the logging view model.
 */
namespace CalMAN_Workflow
{
    public interface ILoggingDataContext
    {
        LoggingVM LogVM { get; }
    }
}
