namespace Cal.CalIO
{
    public class XML_DisplayInit : XML_HardwareInit
    {
    }
}
