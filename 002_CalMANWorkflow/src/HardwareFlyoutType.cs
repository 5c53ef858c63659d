/*
 * Hardware flyouts; IHardwaresStatusUI.SetFlyOut takes one to choose which to show.
 */
namespace CalMAN_Workflow
{
    public enum HardwareFlyoutType
    {
        Meter, MeterCal, Source, Display, DDC
    }
}
