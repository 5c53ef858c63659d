using System.ComponentModel;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// A value read from and written to a property of its owner, following the owner's changes
    /// of that property until ClearListen.
    /// </summary>
    public abstract class BaseBoundDataFieldValue : IFieldValue
    {
        private readonly object owner;
        private readonly PropertyInfo property;
        /// <summary>
        /// Two decimal places by default in ValueAsString.
        /// </summary>
        private int precision = 2;

        /// <summary>
        /// The owner's event holds a reference to this object until ClearListen is called.
        /// </summary>
        protected BaseBoundDataFieldValue(object owner, PropertyInfo property)
        {
            this.owner = owner;
            this.property = property;
            INotifyPropertyChanged notifier = owner as INotifyPropertyChanged;
            if (notifier != null)
            {
                notifier.PropertyChanged += Owner_PropertyChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FieldToolTip { get; set; }

        public object Value
        {
            // A null owner reads as null and ignores writes; a read-only property also ignores
            // writes.
            get { return owner == null ? null : property.GetValue(owner, null); }
            set
            {
                if (owner != null && property.CanWrite)
                {
                    property.SetValue(owner, value, null);
                }
            }
        }

        public int Precision
        {
            get { return precision; }
            set
            {
                precision = value;
                // Only the text changes with precision, so only ValueAsString is announced.
                OnPropertyChanged("ValueAsString");
            }
        }

        public virtual string ValueAsString
        {
            get { return StringFieldValue.Format(Value, Precision); }
        }

        public void ClearListen()
        {
            INotifyPropertyChanged notifier = owner as INotifyPropertyChanged;
            if (notifier != null)
            {
                notifier.PropertyChanged -= Owner_PropertyChanged;
            }
        }

        private void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty name means all properties changed, so both values refresh then too.
            if (e.PropertyName == property.Name || string.IsNullOrEmpty(e.PropertyName))
            {
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueAsString");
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
