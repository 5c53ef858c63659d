using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Cal.CalIO;

namespace Cal.CalDB
{
    /// <summary>
    /// Base of the stored records. A record read from or added to a store saves through that
    /// store; a copy that belongs to no store has nothing to save to.
    /// </summary>
    public abstract class CalDB_Record : ICalDataSourceProvider
    {
        internal CalDB_XML_Source Owner;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The fields reports can show (CalDB_PropertyNames).
        /// </summary>
        [XmlIgnore]
        public string[] PropertyNames
        {
            get { return FieldNames; }
        }

        protected abstract string[] FieldNames { get; }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }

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

        /// <summary>
        /// Adds a record below this one, joins it to this record's store and writes the store.
        /// </summary>
        protected T AddChild<T>(List<T> children, T child, string collectionName) where T : CalDB_Record
        {
            children.Add(child);
            child.Attach(Owner);
            OnPropertyChanged(collectionName);
            SaveChanges();
            return child;
        }

        /// <summary>
        /// The record at a stored selection index; null for no selection.
        /// </summary>
        internal static T ItemAt<T>(List<T> list, int index) where T : class
        {
            return index >= 0 && index < list.Count ? list[index] : null;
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
