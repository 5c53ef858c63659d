namespace Cal.CalIO
{
    public class MeterHardwareResponse : HardwareResponse
    {
        /// <summary>
        /// A null device gives a simulated response with no name, whose Meter and XMLInit stay
        /// null.
        /// </summary>
        public MeterHardwareResponse(IMeterDevice device)
            : base(device == null ? null : device.Name, device == null || device.IsSimulated)
        {
            if (device != null)
            {
                Meter = new CalMeter(device);
                XMLInit = new XML_MeterInit() { Name = device.Name, Serial = device.Serial };
            }
        }

        public CalMeter Meter { get; private set; }

        public XML_MeterInit XMLInit { get; private set; }
    }
}
