namespace Cal.CalIO
{
    public class SourceDeviceInfo : HardwareDeviceInfo
    {
        public SourceDeviceInfo(string key, int value, string manufacture, string model)
            : base(key, value, manufacture, model)
        {
            Setup = new SourceSetup();
        }

        /// <summary>
        /// How the source is reached when it connects over the network.
        /// </summary>
        public SourceSetup Setup { get; private set; }
    }
}
