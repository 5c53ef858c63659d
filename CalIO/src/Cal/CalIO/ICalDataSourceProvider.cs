using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// Something data fields can show properties of, by name.
    /// </summary>
    public interface ICalDataSourceProvider : INotifyPropertyChanged
    {
        string[] PropertyNames { get; }

        IFieldValue GetPropertyValue(string propertyName);
    }
}
