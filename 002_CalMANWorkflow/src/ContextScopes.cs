/*
 * Two context scopes; Global is zero and the default, then Local.
 */
namespace CalMAN_Workflow
{
    public enum ContextScopes
    {
        Global,
        Local
    }
}
