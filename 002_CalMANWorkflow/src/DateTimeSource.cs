/*
 * Provides one stored timestamp, taken when the object is created, as five fixed named fields,
 * each formatted in the current culture on request. Setting StoredTime raises a StoredTime
 * notification, a name that matches none of the field names.
 */
using Cal.CalIO;
using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class DateTimeSource : ICalDataSourceProvider, INotifyPropertyChanged
    {
        
        private DateTime _StoredTime = DateTime.Now;

        public DateTime StoredTime
        {
            get
            {
                return _StoredTime;
            }
            set
            {
                if (value != _StoredTime)
                {
                    _StoredTime = value;
                    OnPropertyChanged("StoredTime");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public String[] PropertyNames
        {
            get { return _PropertyNames; }
        }
        /// <summary>
        /// Static, so every instance hands out the same array.
        /// </summary>
        private static String[] _PropertyNames = new String[]
                {
                    "Short Date",
                    "Long Date",
                    "Short Date and Time",
                    "Long Date and Time",
                    "Time Only"
                };

        public IFieldValue GetPropertyValue(string propertyName)
        {
            // These are standard .NET format strings: D is the long date, g the short date with
            // short time, f the long date with short time, and t the short time.
            switch (propertyName)
            {
                case "Short Date":
                    return new StringFieldValue(StoredTime.ToShortDateString());

                case "Long Date":
                    return new StringFieldValue(StoredTime.ToString("D"));

                case "Short Date and Time":
                    return new StringFieldValue(StoredTime.ToString("g"));

                case "Long Date and Time":
                    return new StringFieldValue(StoredTime.ToString("f"));

                case "Time Only":
                    return new StringFieldValue(StoredTime.ToString("t"));
            }
            // An unknown or null name falls through to an empty string value instead of throwing.
            return new StringFieldValue("");
        }


        private void OnPropertyChanged(String propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
