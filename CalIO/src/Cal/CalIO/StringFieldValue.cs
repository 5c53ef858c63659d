using System;
using System.ComponentModel;
using System.Globalization;

namespace Cal.CalIO
{
    /// <summary>
    /// A fixed value; numbers are shown at the precision.
    /// </summary>
    public class StringFieldValue : IFieldValue
    {
        private object value;
        /// <summary>
        /// Numbers show two decimals unless Precision is set.
        /// </summary>
        private int precision = 2;

        public StringFieldValue(object value)
        {
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FieldToolTip { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
                // ValueAsString is derived, so it is raised with Value for bindings to refresh.
                OnPropertyChanged("ValueAsString");
            }
        }

        public int Precision
        {
            get { return precision; }
            set
            {
                precision = value;
                OnPropertyChanged("Precision");
                // Raised for the same reason as with Value.
                OnPropertyChanged("ValueAsString");
            }
        }

        public string ValueAsString
        {
            get { return Format(Value, Precision); }
        }

        internal static string Format(object value, int precision)
        {
            if (value is double || value is float || value is decimal)
            {
                // Converted with the invariant culture and shown in the current one, e.g. 3.14159
                // at precision 2 gives "3.14", or "3,14" where the comma is the decimal mark. A
                // negative precision counts as 0.
                return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("F" + Math.Max(0, precision), CultureInfo.CurrentCulture);
            }
            // Integers and other values ignore the precision. Null shows as empty.
            return value == null ? string.Empty : value.ToString();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
