/*
 * Holds a keyed yes/no user field and exposes its state both as a bool and as text. Value is a
 * string view over BoolValue: reading formats the bool and writing parses text into it. Every real
 * change raises notifications for both names, so bindings on either one stay in step.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using Cal.CalIO;

    public class BoolUserField : IUserFields, INotifyPropertyChanged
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
        public DataFieldTypes ValueType { get { return DataFieldTypes.Boolean; } }

        public string Value 
        { 
            get
            {
                return BoolValue.ToString();
            }
            set
            {
                bool val;

                // Boolean.TryParse accepts "true" or "false" in any letter case; text such as
                // "yes" or "1" fails and only re-raises Value, so a bound editor reads back the
                // unchanged state.
                if (Boolean.TryParse(value, out val))
                    BoolValue = val;
                else
                    OnPropertyChanged("Value");
            }
        }

        private bool _BoolValue;
        public bool BoolValue
        {
            get { return _BoolValue; }
            set
            {
                if (value != _BoolValue)
                {
                    _BoolValue = value;
                    OnPropertyChanged("BoolValue");
                    OnPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region Static Data Used for Binding
        /// <summary>
        /// Resolved once at type initialization; if BoolValue is renamed, First throws and the type
        /// cannot be initialized.
        /// </summary>
        public static readonly PropertyInfo BoolProp = typeof(BoolUserField).GetProperties().First(prop => prop.Name == "BoolValue");
        #endregion

        #region Ctor
        public BoolUserField(string Key)
        {
            this.Key = Key;
            // An empty string fails to parse, so this leaves BoolValue at false and only raises
            // Value.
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
