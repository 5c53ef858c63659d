namespace Cal.CalIO
{
    /// <summary>
    /// A display control holding text (a name or a note the display keeps).
    /// </summary>
    public class TextDisplayControl : DynamicControl
    {
        private string textValue;

        public TextDisplayControl(string key, string displayName, string group, string textValue)
            : base(key, displayName, group, 0, 0, 0)
        {
            Type = DisplayControlTypes.Text;
            this.textValue = textValue;
        }

        public string TextValue
        {
            get { return textValue; }
            set
            {
                if (textValue != value)
                {
                    textValue = value;
                    OnPropertyChanged("TextValue");
                    IsDirty = true;
                }
            }
        }
    }
}
