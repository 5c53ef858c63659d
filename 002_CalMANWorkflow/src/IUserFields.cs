/*
 * A user field: editable key and value strings, read-only value type, change notification.
 */
using System;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public interface IUserFields : INotifyPropertyChanged
    {
        String Key { get; set; }
        String Value { get; set; }
        DataFieldTypes ValueType { get; }
    }
}
