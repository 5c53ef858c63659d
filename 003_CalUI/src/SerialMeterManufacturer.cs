namespace CalUI
{
    /// <summary>
    /// A group of serial meters the meter finder can search for: its name, its search flag (Value, a
    /// number as text) and whether it is searched.
    /// </summary>
    public class SerialMeterManufacturer
    {
        public SerialMeterManufacturer(string name, string value, bool enabled)
        {
            Name = name;
            Value = value;
            Enabled = enabled;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public bool Enabled { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
