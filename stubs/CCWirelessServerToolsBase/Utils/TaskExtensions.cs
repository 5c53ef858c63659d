// Stand-in for the outside tools library: reports the failure of a task that nobody awaits.
using System.Diagnostics;
using System.Threading.Tasks;

namespace CCWirelessServerToolsBase.Utils
{
    public static class TaskExtensions
    {
        public static Task HandleExceptions(this Task task, string context)
        {
            return task.ContinueWith(t => Trace.TraceError("{0}: {1}", context, t.Exception.GetBaseException().Message),
                                     TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
