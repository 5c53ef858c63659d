namespace Cal.CalIO
{
    /// <summary>
    /// One named value of a display control with a list of choices.
    /// </summary>
    public class DisplayControlValue
    {
        public DisplayControlValue(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public double Value { get; private set; }
    }
}
