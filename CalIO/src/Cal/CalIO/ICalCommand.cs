using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// A unit of work the I/O manager runs. The wait handle is set when the command has run or
    /// was cancelled.
    /// </summary>
    public interface ICalCommand
    {
        CalCommandOrderPosition IsLastCommand { get; set; }

        ManualResetEvent WaitHandle { get; }

        bool WasCancled { get; }

        /// <summary>
        /// Whether the command works on the context (cancelling a context cancels these).
        /// </summary>
        bool UsesContext(CalContext context);

        void Execute();

        void Cancel();
    }
}
