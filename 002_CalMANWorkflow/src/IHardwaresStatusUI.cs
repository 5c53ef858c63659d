/*
 * Hardware status UI that switches to the flyout named by a HardwareFlyoutType.
 */
namespace CalMAN_Workflow
{ 
    public interface IHardwaresStatusUI
    {
        void SetFlyOut(HardwareFlyoutType newFlyOutType);
    }
}
