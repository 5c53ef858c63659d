using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// An observable collection that adds many items with one change notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            // Throws if a change handler tries to change the collection during a notification.
            CheckReentrancy();
            foreach (T item in collection)
                Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            // "Count" and "Item[]" are the names bindings listen to, as the base class raises
            // them.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // One Reset for the whole range, so listeners must reload the collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
