using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// A value a data field shows: its text at the field's precision.
    /// </summary>
    public interface IFieldValue : INotifyPropertyChanged
    {
        object Value { get; set; }

        string ValueAsString { get; }

        int Precision { get; set; }

        string FieldToolTip { get; set; }
    }
}
