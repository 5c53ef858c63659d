namespace Cal.CalIO
{
    /// <summary>
    /// A display control that is usable only while another control holds (or, with Enables
    /// false, does not hold) a value.
    /// </summary>
    public class DisplayControlDependency
    {
        public DisplayControlDependency(string key, double value, bool enables)
        {
            Key = key;
            Value = value;
            Enables = enables;
        }

        public string Key { get; private set; }

        public double Value { get; private set; }

        public bool Enables { get; private set; }
    }
}
