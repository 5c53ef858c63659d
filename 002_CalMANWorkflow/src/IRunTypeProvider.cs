/*
 * Provides the RunTypeProperty; IActivate extends this interface.
 */
namespace CalMAN_Workflow
{
    public interface IRunTypeProvider
    {
        RunTypeProperty RunTypeProp { get; }
    }
}
