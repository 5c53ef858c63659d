namespace Cal.CalIO
{
    /// <summary>
    /// A display control pressed on and off: the value 1 is pressed, 0 released.
    /// </summary>
    public class ButtonDisplayControl : DynamicControl
    {
        public ButtonDisplayControl(string key, string displayName, string group)
            : base(key, displayName, group, 0, 0, 1)
        {
            Type = DisplayControlTypes.Button;
        }
    }
}
