namespace Cal.CalIO
{
    /// <summary>
    /// One kind of device the I/O side can drive: its key, its number in the supported list, its
    /// maker and model.
    /// </summary>
    public abstract class HardwareDeviceInfo
    {
        protected HardwareDeviceInfo(string key, int value, string manufacture, string model)
        {
            Key = key;
            Value = value;
            Manufacture = manufacture;
            Model = model;
        }

        public string Key { get; private set; }

        public int Value { get; private set; }

        public string Manufacture { get; private set; }

        public string Model { get; private set; }
    }
}
