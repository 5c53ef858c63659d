using CalBinding;
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Base for objects that expose one chosen property of a data source provider as a field value.
    /// It also keeps a cached list of pairs, each holding a key and a display name.
    /// </summary>
    public abstract class BaseCalDataSource : SimpleDependencyObject
    {
        private KeyValuePair<String, String> _CurrentPropertyName;
        protected List<KeyValuePair<String, String>> _PropertyNames;
        
        /// <summary>
        /// PropertySource: ICalDataSourceProvider that defines the sources of the data fields.  For intance 
        /// The Data source in a CalDataFieldControl uses the 
        /// current CurrentXYZDataSet as the source.  Or the calibrations_db search control needs to track searched
        /// values from the database manager.  Formerly this was defined in CalDataFieldControl, but can be recycled
        /// into two hierarchys so it makes sense to place it here, removing the theCalXYZDataSetReference declaration
        /// and variable.
        /// </summary>
        public static SimpleDependencyProperty CalDataSourceProviderProperty = SimpleDependencyProperty.Register("CurrentDataSource", typeof(ICalDataSourceProvider), typeof(BaseCalDataSource), PropertySourceChagned, null);

        protected abstract void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e);

        public ICalDataSourceProvider CurrentDataSource
        {
            get
            {
                return (ICalDataSourceProvider)GetValue(CalDataSourceProviderProperty);
            }
            set
            {
                SetValue(CalDataSourceProviderProperty, value);
            }
        }

        public string RestoreKey { get; set; }

        public KeyValuePair<String, String> CurrentPropertyName
        {
            get
            {
                return _CurrentPropertyName;
            }
            set
            {
                // Pairs with an empty key or an empty display name are silently ignored, so the
                // current property can never be cleared through this setter.
                if (!String.IsNullOrEmpty(value.Key) && !String.IsNullOrEmpty(value.Value))
                {
                    if (CurrentPropertyName.Key != value.Key || CurrentPropertyName.Value != value.Value)
                    {
                        SetCurrentProperty(value);
                    }
                }
            }

        }
        /// <summary>
        /// The field value is recomputed before the change is signalled, so listeners never see the
        /// new name next to a stale value.
        /// </summary>
        protected void SetCurrentProperty(KeyValuePair<String, String> newProperty)
        {
            _CurrentPropertyName = newProperty;
            SetFieldValue();
            OnPropertyChanged("CurrentPropertyName");
            //Handle the situation where the data fields are bound directly to a property
            //name.  This happens for ie in the CalDataFieldControl.
            //since we don't have explicit control of the datafields, we signal that a data
            //binding property has changed that they need to listen for.
        }

        /// <summary>
        /// The old value stops listening only after the new one has been published.
        /// </summary>
        protected void SetFieldValue()
        {
            IFieldValue currentPV = _PropertyValue;
            _PropertyValue = GetFieldValue();
            OnPropertyChanged("PropertyValue");
            if (currentPV is BaseBoundDataFieldValue) //The bound field value needs to clear the its listen on the owner.
                (currentPV as BaseBoundDataFieldValue).ClearListen();
        }

        /// <summary>
        /// With no source, or a blank key, the result is an empty string field. The display
        /// precision is copied onto each value fetched from the source.
        /// </summary>
        protected virtual IFieldValue GetFieldValue()
        {
            IFieldValue newValue = new StringFieldValue("");
            if (CurrentDataSource != null)
            {
                if (!String.IsNullOrWhiteSpace(CurrentPropertyName.Key))
                {
                    newValue = CurrentDataSource.GetPropertyValue(CurrentPropertyName.Key);
                    newValue.Precision = (int)Precision;
                }
            }
            return newValue;
        }

        /// <summary>
        /// The list is built lazily. While no source is set it returns a fresh empty list that is
        /// not cached, so the next read tries to build it again.
        /// </summary>
        public virtual List<KeyValuePair<String, String>> PropertyNames
        {
            get
            {
                if (_PropertyNames == null)
                {
                    _PropertyNames = GenereatePropertyNames();
                }
                if (_PropertyNames != null)
                    return _PropertyNames;
                return new List<KeyValuePair<String, String>>();
            }
        }

        private List<KeyValuePair<String, String>> GenereatePropertyNames()
        {
            if (CurrentDataSource != null)
            {
                var ps_names = new List<KeyValuePair<String, String>>();
                foreach (var pn in CurrentDataSource.PropertyNames)
                {
                    ps_names.Add(new KeyValuePair<string, string>(pn, Localizer.LOC(pn)));
                }
                return ps_names;
            }
            return null;
        }

        private UInt32 _Precision = 4;
        public UInt32 Precision
        {
            get { return _Precision; }
            set
            {
                if (_Precision != value)
                {
                    _Precision = value;
                    // Precision is pushed onto the current value immediately, not only onto values
                    // fetched later.
                    PropertyValue.Precision = (int)value;
                    OnPropertyChanged("Precision");
                }
            }

        }

        private IFieldValue _PropertyValue = new StringFieldValue("");
        public IFieldValue PropertyValue
        {
            get
            {
                return _PropertyValue;
            }
        }

        /// <summary>
        /// Runs when the data source property changes. The subclass hook runs first, then the
        /// shared resubscription and rebuild of the names.
        /// </summary>
        private static void PropertySourceChagned(SimpleDependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is BaseCalDataSource)
            {
                (propertyOwner as BaseCalDataSource).DoPropertySourceChagned(e);
                (propertyOwner as BaseCalDataSource).DoAttachSourceChanged(e);
            }
        }
        

        private void DoAttachSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue as ICalDataSourceProvider != null)
            {
                (e.OldValue as ICalDataSourceProvider).PropertyChanged -= HandlePropertyNamesChanged;
            }
            if (e.NewValue as ICalDataSourceProvider != null)
            {
                (e.NewValue as ICalDataSourceProvider).PropertyChanged += HandlePropertyNamesChanged;
            }
            // The names are rebuilt eagerly here. Because this calls the base builder directly, it
            // bypasses subclass overrides of PropertyNames for this initial fill.
            _PropertyNames = GenereatePropertyNames();
            OnPropertyChanged("PropertyNames");
            // RestoreKey selects a saved property once the new source lists it. It is cleared only
            // on a match, so it is retried on every later source change until it matches.
            if (!string.IsNullOrWhiteSpace(this.RestoreKey))
            {
                var prop = this.PropertyNames.FirstOrDefault(pair => pair.Key == this.RestoreKey);
                if (prop.Key == this.RestoreKey)
                {
                    this.CurrentPropertyName = prop;
                    this.RestoreKey = null;
                }
            }
        }

        /// <summary>
        /// When the provider reports a change to its name list, the cache is dropped and rebuilt on
        /// the next read.
        /// </summary>
        private void HandlePropertyNamesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PropertyNames")
            {
                _PropertyNames = null;
                OnPropertyChanged("PropertyNames");
            }
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
        }
    }
}
