namespace Cal.CalIO
{
    public class MeterDeviceInfo : HardwareDeviceInfo
    {
        /// <summary>
        /// The number the simulated meter has in the supported list.
        /// </summary>
        public const int SimulatedMeterID = 11;

        public MeterDeviceInfo(string key, int value, string manufacture, string model)
            : base(key, value, manufacture, model)
        {
        }
    }
}
