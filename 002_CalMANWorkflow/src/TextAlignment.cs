/*
 * Text alignments; Left is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum TextAlignment
    {
        Left, Right, Center, Justify
    }
}
