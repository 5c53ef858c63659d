/*
 * Gamut outline drawing modes: none, shaded or wireframe; None is the default.
 */
namespace CalMAN_Workflow
{
    public enum GamutOutlineTypes
    {
        None,
        Shaded,
        Wireframe
    }
}
