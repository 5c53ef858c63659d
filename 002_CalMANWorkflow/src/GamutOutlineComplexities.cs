/*
 * Four outline detail levels, ordered from Low at 0 to VeryHigh at 3.
 */
namespace CalMAN_Workflow
{
    public enum GamutOutlineComplexities
    {
        Low,
        Medium,
        High,
        VeryHigh
    }
}
