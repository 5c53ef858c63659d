using System.Xml.Serialization;

namespace Cal.CalIO
{
    public class XML_DisplayInit : XML_HardwareInit
    {
        [XmlAttribute]
        public string DisplayKey { get; set; }

        public DisplayInitObject GetDisplayInitObject()
        {
            // DisplayKey serves both as the init key and as the device-info key.
            DisplayInitObject init = new DisplayInitObject(DisplayKey, 1, new DisplayDeviceInfo(DisplayKey, 0, "", Name));
            init.Restore(this);
            return init;
        }
    }
}
