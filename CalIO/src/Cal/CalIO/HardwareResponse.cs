using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// What the application sees of a connected device: its state and its settable properties.
    /// </summary>
    public abstract class HardwareResponse : INotifyPropertyChanged
    {
        private HardwareConnectionStatus status;

        protected HardwareResponse(string displayName, bool isSimulated)
        {
            DisplayName = displayName;
            IsSimulated = isSimulated;
            // A null display name starts the response as NotConnected, and any other name as
            // Connected.
            status = displayName == null ? HardwareConnectionStatus.NotConnected : HardwareConnectionStatus.Connected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName { get; private set; }

        public bool IsSimulated { get; private set; }

        public HardwareConnectionStatus Status
        {
            get { return status; }
            set
            {
                if (status != value)
                {
                    status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Sets a public property by name from text; false when there is no such writable
        /// property or the text does not convert.
        /// </summary>
        public bool TrySetProperty(string name, string value)
        {
            // Matches public instance properties without case. More than one match throws
            // AmbiguousMatchException, which is not caught here.
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite)
            {
                return false;
            }
            try
            {
                // Enums parse by name or number and ignore case. Other types convert with the
                // invariant culture, so "1.5" reads the same in any locale.
                object converted = property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, value, true)
                    : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(this, converted, null);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException)
            {
                return false;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
