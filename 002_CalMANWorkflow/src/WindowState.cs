/*
 * Window states; Normal is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum WindowState
    {
        Normal,
        Minimized,
    Maximized
    }

}
