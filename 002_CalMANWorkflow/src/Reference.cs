/*
 * Reference modes; Relative is zero and the default, then Absolute.
 */
namespace CalMAN_Workflow
{
    public enum Reference
    {
        Relative, Absolute
    }
}
