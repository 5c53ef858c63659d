namespace Cal.CalIO
{
    public class XML_MeterInit : XML_HardwareInit
    {
    }
}
