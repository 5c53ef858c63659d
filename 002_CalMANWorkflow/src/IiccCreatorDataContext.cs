/*
 * Data context that exposes the ICC creator view model.
 */
namespace CalMAN_Workflow
{
    public interface IiccCreatorDataContext
    {
        ICC_CreatorVM ICC_VM { get; }
    }
}
