/*
 * Profiler runs: target, reference, both, or validate.
 */
namespace CalMAN_Workflow
{
    public enum ProfilerRun
    {
        Target, Reference, Both, Validate
    }
}
