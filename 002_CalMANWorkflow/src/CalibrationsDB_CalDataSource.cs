/*
 * Presents a calibrations database provider as a selectable field whose display names come from an
 * optional IDB_Localizer. A change of localizer or of its selected definition clears the cached
 * name list and raises PropertyNames, and the getter rebuilds the list lazily through
 * BuildLocalizerList. Provider notifications that name the selected field recompute PropertyValue.
 */
using Cal.CalDB;
using Cal.CalIO;
using CalBinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class CalibrationsDB_CalDataSource : BaseCalDataSource
    {
        public IDB_Localizer Localizer
        {
            get
            {
                return (IDB_Localizer)GetValue(LocalizerProperty);
            }
            set
            {
                SetValue(LocalizerProperty, value);
            }
        }

        /// <summary>
        /// Registered with LocalizerChanged as its callback, which moves the
        /// SelectedDefinitionChanged subscription to the new localizer.
        /// </summary>
        public static readonly SimpleDependencyProperty LocalizerProperty = 
            SimpleDependencyProperty.Register("Localizer", 
                typeof(IDB_Localizer), 
                typeof(CalibrationsDB_CalDataSource), 
                LocalizerChanged, 
                null);

        private void DatabasePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only a notification for the selected key refreshes the value; SetFieldValue already
            // raises PropertyValue, so that notification goes out twice.
            if (e.PropertyName == CurrentPropertyName.Key)
            {
                SetFieldValue();
                OnPropertyChanged("PropertyValue");
            }
        }

        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                (e.OldValue as ICalDataSourceProvider).PropertyChanged -= DatabasePropertyChanged;
            }
            if (e.NewValue is ICalDataSourceProvider && e.NewValue != null)
            {
                (e.NewValue as ICalDataSourceProvider).PropertyChanged += DatabasePropertyChanged;
            }
            SetFieldValue();
        }

        /// <summary>
        /// The callback receives the owning object as a parameter, so the subscription is wired to
        /// that instance's handler, and that instance's name cache is dropped so the next read
        /// picks up the new localizer's names.
        /// </summary>
        private static void LocalizerChanged(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is CalibrationsDB_CalDataSource)
            {
                var differentObj = obj as CalibrationsDB_CalDataSource;
                IDB_Localizer old = e.OldValue as IDB_Localizer;
                IDB_Localizer New = e.NewValue as IDB_Localizer;
                if (old != null)
                {
                    old.SelectedDefinitionChanged -= differentObj.UpdateSelectedDefinition;
                }
                if (New != null)
                {
                    New.SelectedDefinitionChanged += differentObj.UpdateSelectedDefinition;
                }
                differentObj._PropertyNames = null;
                differentObj.OnPropertyChanged("PropertyNames");
            }
        }

        private void UpdateSelectedDefinition(Object sender, EventArgs e)
        {
            _PropertyNames = null;
            OnPropertyChanged("PropertyNames");
        }

        public override List<KeyValuePair<String, String>> PropertyNames
        {
            get
            {
                // The list is rebuilt only while the cache is null and a provider exists;
                // otherwise the cached list is returned, or null if no list was ever built.
                if (_PropertyNames == null && CurrentDataSource != null)
                {
                    BuildLocalizerList();
                }
                return _PropertyNames;
            }

        }

        /// <summary>
        /// Needs CurrentDataSource to be non-null, which the getter checks. Without a localizer
        /// each raw name doubles as its display text, e.g. a name X becomes the pair (X, X).
        /// </summary>
        private void BuildLocalizerList()
        {
            _PropertyNames = new List<KeyValuePair<string, string>>();
            if (Localizer != null)
            {
                foreach (var pn in CurrentDataSource.PropertyNames)
                {
                    _PropertyNames.Add(new KeyValuePair<string, string>(pn, this.Localizer.Localize(pn)));
                }
            }
            else
            {
                foreach (var pn in CurrentDataSource.PropertyNames)
                {
                    _PropertyNames.Add(new KeyValuePair<string, string>(pn, pn));
                }
            }
        }
    }

}
