/*
 * Data context that exposes the gamut target editor view model.
 */
namespace CalMAN_Workflow
{
    public interface IGamutTargetDataContext
    {
        GamutTargetEditorVM GamutVM { get; }
    }
}
