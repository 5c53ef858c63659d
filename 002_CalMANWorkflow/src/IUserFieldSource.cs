/*
 * Exposes a WorkflowUserFields source for the user field editor.
 */
namespace CalMAN_Workflow
{
    public interface IUserFieldSource
    {
        WorkflowUserFields UserFieldSource { get; }
    }
}
