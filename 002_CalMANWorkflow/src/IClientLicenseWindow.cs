/*
 * Window contract with a single non-modal Show method.
 */
namespace CalMAN_Workflow
{
    public interface IClientLicenseWindow
    {
        void Show();
    }
}
