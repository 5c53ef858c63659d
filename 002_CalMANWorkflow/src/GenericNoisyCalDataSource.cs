using CalBinding;
using Cal.CalIO;
using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /*
     * Without the GenereatePropertyNames indirection the databinding framework
     * can get errors when an underlying object changes.  The remedy is to
     * give the binding framework a newvalue.  Rather than mess around with that
     * it is easier to just access GenereatePropertyNames, because that is an error
     * recycling away of the particular issue.  
     * */
    public class GenericNoisyCalDataSource : BaseCalDataSource
    {
        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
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
            OnPropertyChanged("PropertyValue");
        }
    }
}
