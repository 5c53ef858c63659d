using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests of 002 share one application and its static UI provider and localizer, so they
    /// run one at a time, apart from the other tests.
    /// </summary>
    [CollectionDefinition("CalMAN_Workflow", DisableParallelization = true)]
    public class WorkflowCollection
    {
    }
}
