/*
 * Label placements; Left is zero and so the default, and None comes last.
 */
namespace CalMAN_Workflow
{
    public enum LabelPosition
    {
        Left, Top, Right, Bottom, None
    }
}
