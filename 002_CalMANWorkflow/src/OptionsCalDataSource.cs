/*
 * Exposes an IOptions provider as a selectable field. After the provider's own names, the name
 * list adds fixed entries from a static map of options property names to field names. The change
 * handler uses the same map, so a change to an options property can refresh a field with a
 * different name.
 */
using Cal.CalIO;
using CalBinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class OptionsCalDataSource : BaseCalDataSource
    {
        /// <summary>
        /// The map holds one entry: the options property LumaUnit is tied to the field name Units.
        /// </summary>
        private static Dictionary<string, string> OptionsPropsToDataFieldProp = new Dictionary<string, string>() { { "LumaUnit", "Units" } };

        public OptionsCalDataSource(AppContext mainAppContext)
        {
            MainAppContext = mainAppContext;
        }

        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
            // Any non-null old value is taken as IOptions when detaching.
            if (e.OldValue != null)
            {
                (e.OldValue as IOptions).PropertyChanged -= GenericCalDataSourcePropertyChanged;
            }
            if (e.NewValue is IOptions && e.NewValue != null)
            {
                (e.NewValue as IOptions).PropertyChanged += GenericCalDataSourcePropertyChanged;
            }
            SetFieldValue();
        }
        private AppContext MainAppContext;

        public override List<KeyValuePair<String, String>> PropertyNames
        {
            get
            {
                if (_PropertyNames == null)
                {
                    if (CurrentDataSource != null)
                    {
                        _PropertyNames = new List<KeyValuePair<String, String>>();
                        foreach (var pn in CurrentDataSource.PropertyNames)
                        {
                            _PropertyNames.Add(new KeyValuePair<string, string>(pn, Localizer.LOC(pn)));
                        }
                        // Map entries are appended with the options name as key and the mapped
                        // name as display text, e.g. key LumaUnit shown as Units.
                        foreach (var pn in OptionsPropsToDataFieldProp)
                        {
                            _PropertyNames.Add(new KeyValuePair<string, string>(pn.Key, pn.Value));
                        }

                    }
                    else return new List<KeyValuePair<String, String>>();
                }
                return _PropertyNames;
            }

        }

        /// <summary>
        /// There is no blank-key check, so before a field is selected the provider is asked for the
        /// default null key.
        /// </summary>
        protected override IFieldValue GetFieldValue()
        {
            IFieldValue newValue = new StringFieldValue("");


            if (CurrentDataSource != null)
            {
                newValue = CurrentDataSource.GetPropertyValue(CurrentPropertyName.Key);
                newValue.Precision = (int)Precision;
            }

            return newValue;
        }

        private void GenericCalDataSourcePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // A mapped notification is matched against the mapped name: a LumaUnit change
            // refreshes the value only when the selected key is Units, and it never reaches the
            // plain name comparison below.
            if (OptionsPropsToDataFieldProp.ContainsKey(e.PropertyName))
            {
                var prop = this.CurrentPropertyName;
                if (prop.Key == OptionsPropsToDataFieldProp[e.PropertyName])
                {
                    SetFieldValue();
                    OnPropertyChanged("PropertyValue");
                }
            }
            else if (e.PropertyName == CurrentPropertyName.Key)
            {
                SetFieldValue();
                OnPropertyChanged("PropertyValue");
            }
        }
    }
}
