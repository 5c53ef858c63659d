/*
 * Holds a keyed user field whose Value is meant to be one of a changeable list of options; Key and
 * Value serialize as XML attributes. Assigning Value stores it as the requested value and applies
 * it at once. Whenever the options list changes, the handler picks Value again from that list,
 * returning to the requested value if it has become available.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Cal.CalIO;
    using System.Reflection;
    using System.Xml.Serialization;

    public class MultiValueUserField : IUserFields, INotifyPropertyChanged
    {
        #region Properties

        private string _Key;
        [XmlAttribute]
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

        public ObservableCollection<string> ValueOptions { get; private set; }

        private string _Value;
        /// <summary>
        /// Last value assigned through Value, kept even when the options list overrides _Value.
        /// Example: with no options, set Value to "B" and then add "A", and Value becomes "A"; add
        /// "B" afterwards and Value goes back to "B".
        /// </summary>
        private string _RequestedValue;
        [XmlAttribute]
        public string Value
        {
            get { return _Value; }
            set
            {
                _RequestedValue = value;
                SetValue(value);
            }
        }

        /// <summary>
        /// Raises Value only on a real change. The options handler uses it so that an automatic
        /// pick does not overwrite _RequestedValue.
        /// </summary>
        private void SetValue(string value)
        {
            if (_Value != value)
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }
        [XmlIgnore]
        public DataFieldTypes ValueType { get { return DataFieldTypes.MultiValue; } }
        #endregion
        #region Static Data Used for Binding
        /// <summary>
        /// Both are resolved once at type initialization; First throws if either property is
        /// renamed, and the type then cannot be initialized.
        /// </summary>
        public static readonly PropertyInfo ValueProp = typeof(MultiValueUserField).GetProperties().First(prop => prop.Name == "Value");
        public static readonly PropertyInfo ValueOptionsProp = typeof(MultiValueUserField).GetProperties().First(prop => prop.Name == "ValueOptions");
        #endregion

        #region Ctor
        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs in order to create instances when
        /// reading.
        /// </summary>
        public MultiValueUserField()
        {
            Key = "";
            // Runs before the options list exists, so nothing is snapped and Value starts as an
            // empty string.
            Value = "";
            ValueOptions = new ObservableCollection<string>();
            ValueOptions.CollectionChanged += ValueOptions_CollectionChanged;
        }

        public MultiValueUserField(string Key)
        {
            this.Key = Key;
            Value = "";
            ValueOptions = new ObservableCollection<string>();
            ValueOptions.CollectionChanged += ValueOptions_CollectionChanged;
        }
        #endregion
        #region Ctor Event Handlers

        /// <summary>
        /// Any change to the options list restores the last assigned Value once it is in the list,
        /// otherwise snaps Value to the first option if it is not in the list,
        /// or to "" when the list is empty. Setting Value directly is not checked.
        /// </summary>
        void ValueOptions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ValueOptions.Count > 0)
            {
                if (ValueOptions.Contains(_RequestedValue))
                {
                    SetValue(_RequestedValue);
                }
                else if (!ValueOptions.Contains(Value))
                {
                    SetValue(ValueOptions[0]);
                }
            }
            else
            {
                SetValue("");
            }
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
