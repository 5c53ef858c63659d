namespace Cal.CalIO
{
    /// <summary>
    /// A measuring mode of a meter: its device value, key and shown name.
    /// </summary>
    public class MeterMode
    {
        public int Value { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
