namespace Cal.CalIO
{
    /// <summary>
    /// A display control set within a range, in steps of Increment.
    /// </summary>
    public class RangedDisplayControl : DynamicControl
    {
        public RangedDisplayControl(string key, string displayName, string group, double defaultValue, double minimum, double maximum, double increment)
            : base(key, displayName, group, defaultValue, minimum, maximum)
        {
            Increment = increment;
        }

        public double Min
        {
            get { return Minimum; }
        }

        public double Max
        {
            get { return Maximum; }
        }

        public double Increment { get; private set; }
    }
}
