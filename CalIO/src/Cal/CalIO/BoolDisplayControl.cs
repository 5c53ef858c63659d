namespace Cal.CalIO
{
    /// <summary>
    /// An on/off display control: the value 1 is on, 0 off.
    /// </summary>
    public class BoolDisplayControl : DynamicControl
    {
        public BoolDisplayControl(string key, string displayName, string group, double defaultValue)
            : base(key, displayName, group, defaultValue, 0, 1)
        {
            Type = DisplayControlTypes.Bool;
        }

        public bool BoolValue
        {
            get { return Value != 0; }
            set { Value = value ? 1 : 0; }
        }
    }
}
