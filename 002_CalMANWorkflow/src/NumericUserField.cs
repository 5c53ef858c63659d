/*
 * Holds a keyed numeric user field and exposes its number both as a double and as text. Value is a
 * string view over NumericValue: reading formats the double and writing parses text into it. Each
 * real change notifies both names.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using Cal.CalIO;

    public class NumericUserField : IUserFields, INotifyPropertyChanged
    {
        #region Properties

        private string _Key;
        public string Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    OnPropertyChanged("Key");
                }
            }
        }
        public DataFieldTypes ValueType { get { return DataFieldTypes.Numeric; } }

        public string Value 
        { 
            get
            {
                return NumericValue.ToString();
            }
            set
            {
                double val;

                // Double.TryParse uses the current culture, so "3.5" gives 3.5 only where the
                // decimal separator is a dot. Text that fails leaves the number unchanged and only
                // re-raises Value, so a bound editor shows it again.
                if (Double.TryParse(value, out val))
                    NumericValue = val;
                else
                    OnPropertyChanged("Value");
            }
        }

        private double _NumericValue;
        public double NumericValue
        {
            get { return _NumericValue; }
            set
            {
                if (value != _NumericValue)
                {
                    _NumericValue = value;
                    OnPropertyChanged("NumericValue");
                    OnPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region Static Data Used for Binding
        /// <summary>
        /// Resolved at type initialization; First throws if NumericValue is renamed.
        /// </summary>
        public static readonly PropertyInfo NumericProp = typeof(NumericUserField).GetProperties().First(prop => prop.Name == "NumericValue");
        #endregion

        #region Ctor
        public NumericUserField(string Key)
        {
            this.Key = Key;
            // Empty text does not parse, so NumericValue starts at 0 and only Value is raised.
            Value = "";
        }
        #endregion

        #region INotify
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
