using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cal.CalDB
{
    /// <summary>
    /// Base of the stored records. A record read from or added to a store saves through that
    /// store; a copy that belongs to no store has nothing to save to.
    /// </summary>
    public abstract class CalDB_Record : INotifyPropertyChanged
    {
        internal CalDB_XML_Source Owner;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes the store that holds this record; false when the record belongs to no store.
        /// </summary>
        public bool SaveChanges()
        {
            if (Owner == null)
            {
                return false;
            }
            Owner.Save();
            return true;
        }

        /// <summary>
        /// Joins this record and the records below it to a store.
        /// </summary>
        internal virtual void Attach(CalDB_XML_Source owner)
        {
            Owner = owner;
        }

        protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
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
