/*
 * Pattern source commands; NOACTION is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum SourceActions
    {
        NOACTION,
        NEXT,
        PATTERN,
        PREVIOUS,
        FIRST,
        LAST,
        HIDE,
        SYNC,
        SetProperty
    }
}
