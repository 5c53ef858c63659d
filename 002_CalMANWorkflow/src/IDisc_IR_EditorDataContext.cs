/*
 * Data context that exposes the disc IR editor view model.
 */
namespace CalMAN_Workflow
{
    public interface IDisc_IR_EditorDataContext
    {
        Disc_IR_EditorVM DiscEditorVM { get; }
    }
}
