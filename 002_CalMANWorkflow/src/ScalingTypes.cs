/*
 * Content scaling modes; ShrinkToFit is zero and the default, None last.
 */
namespace CalMAN_Workflow
{
    public enum ScalingTypes
    {
        ShrinkToFit,
        FixedSize,
        ShrinkToHeight,
        ShrinkToWidth,
        MultiLineShrinkToHeight,
        None
    }
}
