namespace Cal.CalIO
{
    /// <summary>
    /// What a meter is set up from: its ID, serial and device info.
    /// </summary>
    public class MeterInitObject : HardwareInitObject
    {
        public MeterInitObject(int meterID, string serial, MeterDeviceInfo meterInfo)
        {
            MeterID = meterID;
            Serial = serial;
            MeterInfo = meterInfo;
        }

        public int MeterID { get; private set; }

        public string Serial { get; private set; }

        public MeterDeviceInfo MeterInfo { get; private set; }
    }
}
