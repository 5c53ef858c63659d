/*
 * Option actions on targets and white points; SetTargetBlackToAmbientRatio is zero, so the
 * default.
 */
namespace CalMAN_Workflow
{
    public enum OptionActions
    {
        SetTargetBlackToAmbientRatio,
        LoadTargetsFromWorkstation,
        ExportTargets,
        ImportTargets,
        EditTargets,
        AutoCreateCustomTargets,
        SetUseMeasuredWhite,
        SetUseTargetWhite,
        SetProperty
    }
}
