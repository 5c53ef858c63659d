/*
 * Data context that exposes the meter profiler view model.
 */
namespace CalMAN_Workflow
{
    public interface IMeterProfilerDataContext
    {
        MeterProfilerVM ProfilerVM { get; }
    }
}
