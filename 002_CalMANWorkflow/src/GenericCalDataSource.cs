/*
 * Binds a field to any ICalDataSourceProvider: it follows the provider's PropertyChanged events
 * and recomputes PropertyValue only when an event names the currently selected key.
 */
using CalBinding;
using Cal.CalIO;
using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class GenericCalDataSource : BaseCalDataSource
    {
        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
            // Any non-null old value is assumed to be an ICalDataSourceProvider.
            if (e.OldValue != null)
            {
                (e.OldValue as ICalDataSourceProvider).PropertyChanged -= GenericCalDataSourcePropertyChanged;
            }
            if (e.NewValue is ICalDataSourceProvider && e.NewValue != null)
            {
                (e.NewValue as ICalDataSourceProvider).PropertyChanged += GenericCalDataSourcePropertyChanged;
            }
            SetFieldValue();
        }

        private void GenericCalDataSourcePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CurrentPropertyName.Key)
            {
                SetFieldValue();
                OnPropertyChanged("PropertyValue");
            }
        }

        protected override void DisposeManaged()
        {
            // Unsubscribes before the base disposal, so a provider that is still live no longer
            // calls into this object.
            var source = CurrentDataSource as INotifyPropertyChanged;
            if (source != null)
                source.PropertyChanged -= GenericCalDataSourcePropertyChanged;
            base.DisposeManaged();
        }
    }
}
