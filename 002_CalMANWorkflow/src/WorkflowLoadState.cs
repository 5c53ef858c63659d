/*
 * Workflow load states; Layout, at zero, is the only member.
 */
namespace CalMAN_Workflow
{
    public enum WorkflowLoadState
    {
        Layout
    }
}
