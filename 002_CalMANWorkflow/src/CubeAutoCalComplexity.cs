/*
 * Virtual LUT sizes for cube auto-calibration, plus ramps-only and custom choices.
 */
namespace CalMAN_Workflow
{
    public enum CubeAutoCalComplexity
    {
        VirtualLUT_Small,
        VirtualLUT_Medium,
        VirtualLUT_Large,
        VirtualLUT_Full,
        VirtualLUT_RampsOnly,
        VirtualLUT_Custom
    }
}
