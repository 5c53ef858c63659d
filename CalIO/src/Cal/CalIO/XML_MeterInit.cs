using System.Xml.Serialization;

namespace Cal.CalIO
{
    public class XML_MeterInit : XML_HardwareInit
    {
        [XmlAttribute]
        public int MeterID { get; set; }

        public MeterInitObject GetMeterInitObj()
        {
            // Name fills both the first and the last device-info argument, and MeterID appears in
            // both objects.
            MeterInitObject init = new MeterInitObject(MeterID, Serial, new MeterDeviceInfo(Name, MeterID, "", Name));
            init.Restore(this);
            return init;
        }
    }
}
