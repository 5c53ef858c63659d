/*
 * Data context that exposes the display matching view model.
 */
namespace CalMAN_Workflow
{
    public interface IDisplayMatchingDataContext
    {
        DisplayMatchingVM MatchingVM { get; }
    }
}
