using System.Xml.Serialization;

namespace Cal.CalIO
{
    public class XML_SourceInit : XML_HardwareInit
    {
        [XmlAttribute]
        public string SourceKey { get; set; }

        public SourceInitObject GetSourceInitObject()
        {
            // Unlike display and meter, the source is always set up for the UI application, with
            // SourceKey as both keys.
            SourceInitObject init = new SourceInitObject(SourceKey, hardwareApp.HARDWARE_APPLICATION_UI, new SourceDeviceInfo(SourceKey, 1, "", Name));
            init.Restore(this);
            return init;
        }
    }
}
