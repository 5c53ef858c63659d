/*
 * Six comparison operators; Equal is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum ComparisonOperators
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        EqualGreaterThan,
        EqualLessThan
    }
}
