using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// One control of a display (a gain, a gamma, a luminance...). Changing the value marks it
    /// dirty until the display update sends it.
    /// </summary>
    public class DynamicControl : INotifyPropertyChanged
    {
        private double value;
        private bool isDirty;
        private bool isEnabled = true;
        private DisplayControlTypes type;

        /// <summary>
        /// The value starts at the default without clamping and without being marked dirty; the
        /// type starts as Range.
        /// </summary>
        public DynamicControl(string key, string displayName, string group, double defaultValue, double minimum, double maximum)
        {
            Key = key;
            DisplayName = displayName;
            Group = group;
            DefaultValue = defaultValue;
            Minimum = minimum;
            Maximum = maximum;
            value = defaultValue;
            type = DisplayControlTypes.Range;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Key { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// What a reset clears the control with: "1D", "CMS", "3D" or "Picture".
        /// </summary>
        public string Group { get; private set; }

        public object DefaultValue { get; private set; }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public bool IsReadOnly { get; set; }

        public bool IsFastUpdate { get; set; }

        /// <summary>
        /// Type and IsEnabled notify only when the value actually differs.
        /// </summary>
        public DisplayControlTypes Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Values outside the range are clamped.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // For example, with a range of 0 to 100, setting 130 stores 100, and setting 100
                // again then raises nothing.
                double clamped = value < Minimum ? Minimum : (value > Maximum ? Maximum : value);
                if (this.value != clamped)
                {
                    this.value = clamped;
                    OnPropertyChanged("Value");
                    // Only a real change marks the control dirty; the Value notification goes out
                    // before the IsDirty one.
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Takes a boxed bool. Another type throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        public object IsDirty
        {
            get { return isDirty; }
            set
            {
                bool dirty = (bool)value;
                if (isDirty != dirty)
                {
                    isDirty = dirty;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied so that an unsubscribe between the check and the call cannot
            // leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
