/*
 * Names the four camera location choices; Fixed is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum CameraLocationType
    {
        Fixed,
        Auto_Target,
        Auto_Measured,
        Manual
    }
}
