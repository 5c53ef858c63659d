/*
 * Link actions; NOACTION, at zero, is the only member.
 */
namespace CalMAN_Workflow
{
    public enum LinkActions
    {
        NOACTION
    }
}
