/*
 * Provides the DDC_VM display control wrapper.
 */
namespace CalMAN_Workflow
{
    public interface I_DDC_Provider
    {
        DisplayControlWrapper DDC_VM { get; }
    }
}
