/*
 * Logical operators And and Or; And is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum LogicalOperators
    {
        And,
        Or
    }
}
