/*
 * Supplies a stored DateTime as text under five fixed property names, each mapped to a standard
 * .NET date or time format string that follows the current culture. StoredTime raises
 * PropertyChanged only when the value actually changes.
 */
using Cal.CalIO;
using System;
using System.ComponentModel;

namespace CalUI
{
    public class DateTimeSource : ICalDataSourceProvider, INotifyPropertyChanged
    {
        // INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
     
        public DateTime StoredTime
        {
            get { return _StoredTime; }
            set 
            { 
                if(value != _StoredTime)
                {
                    _StoredTime = value;
                    OnPropertyChanged("StoredTime");
                }
            }
        }
        public string[] PropertyNames
        {
            get { return _PropertyNames; }
        }
        /// <summary>
        /// A name outside the five in _PropertyNames returns an empty StringFieldValue rather than
        /// failing. Names must match exactly, including case.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            switch(propertyName)
            {
                case "Short Date":
                    return new StringFieldValue(StoredTime.ToString("d"));
                case "Long Date":
                    return new StringFieldValue(StoredTime.ToString("D"));
                case "Short Date and Time":
                    return new StringFieldValue(StoredTime.ToString("g"));
                case "Long Date and Time":
                    return new StringFieldValue(StoredTime.ToString("f"));
                case "Time Only":
                    return new StringFieldValue(StoredTime.ToString("t"));
            }
            return new StringFieldValue("");
        }

        /// <summary>
        /// The null check lets the event be raised safely when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts at the time the instance is created.
        /// </summary>
        DateTime _StoredTime = DateTime.Now;
        /// <summary>
        /// One static array is shared by every instance and returned as it is by PropertyNames.
        /// </summary>
        static string[] _PropertyNames = {"Short Date", "Long Date", "Short Date and Time", "Long Date and Time", "Time Only"};
    }
}
