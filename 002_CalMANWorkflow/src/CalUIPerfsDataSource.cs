/*
 * Wraps a provider of UI preference values as a selectable field. On a source change it moves its
 * PropertyChanged subscription from the old provider to the new one and recomputes the value. It
 * lists the provider's names with Localizer.LOC display text and reads the value straight from the
 * provider.
 */
using CalBinding;
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    class CalUIPerfsDataSource : BaseCalDataSource
    {
        public CalUIPerfsDataSource(AppContext mainAppContext)
        {
            MainAppContext = mainAppContext;
        }

        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
            var oldCodec = e.OldValue as INotifyPropertyChanged;
            var newcodec = e.NewValue as INotifyPropertyChanged;
            if (oldCodec != null) // unsubscribe!
            {
                oldCodec.PropertyChanged -= GenericCalDataSourcePropertyChanged;
            }
            if (newcodec != null)
            {
                newcodec.PropertyChanged += GenericCalDataSourcePropertyChanged;
            }
            // The value is recomputed from the new source, which signals the change.
            SetFieldValue();
        }

        private AppContext MainAppContext;

        public override List<KeyValuePair<String, String>> PropertyNames
        {
            get
            {
                // With no source, a new empty list is returned and nothing is cached, so a later
                // read after a source arrives still builds the list.
                if (_PropertyNames == null)
                {
                    if (CurrentDataSource != null)
                    {
                        _PropertyNames = new List<KeyValuePair<String, String>>();
                        foreach (var pn in CurrentDataSource.PropertyNames)
                        {
                            _PropertyNames.Add(new KeyValuePair<string, string>(pn, Localizer.LOC(pn)));
                        }
                    }
                    else return new List<KeyValuePair<String, String>>();
                }
                return _PropertyNames;
            }

        }

        /// <summary>
        /// Unlike the base version this has no blank-key check, so until a field is selected the
        /// provider is asked for the default key, which is null.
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

        }
    }
}
