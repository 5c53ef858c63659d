namespace Cal.CalIO
{
    public class XML_SourceInit : XML_HardwareInit
    {
    }
}
