/*
 * Keeps an ObservableCollection ordered by an integer key taken from the supplied function. Each
 * insertion is redirected to sit before the first item with a larger key. When the collection is
 * built with a property name, it listens to each INotifyPropertyChanged item and moves that item
 * to its sorted place whenever the named property changes. Removal drops the listener again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace CalUI
{
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Set only by the constructor that takes a property name; the other constructors leave
        /// resorting off.
        /// </summary>
        private readonly bool usesINotify;
        private readonly Func<T, Int32> func;
        private readonly String propertyName;

        public SortedObservableCollection(Func<T, Int32> func)
        {
            this.func = func;
        }

        public SortedObservableCollection(Func<T, Int32> func, string propertyName)
        {
            this.func = func;

            this.usesINotify = true;
            this.propertyName = propertyName;
        }

        public SortedObservableCollection(Func<T, Int32> func, IEnumerable<T> collection)
            : base(collection)
        {
            this.func = func;
        }

        public SortedObservableCollection(Func<T, Int32> func, List<T> list)
            : base(list)
        {
            this.func = func;
        }

        protected override void InsertItem(Int32 index, T item)
        {
            Boolean isInserted = false;

            // Equal keys go after existing ones: inserting key 3 into keys 1, 3, 5 stops at 5 and
            // lands at position 2.
            for (Int32 i = 0; i < Count; i++)
            {
                if (func(item) < func(Items[i]))
                {
                    base.InsertItem(i, item);
                    isInserted = true;
                    break;
                }
            }

            // When no larger key is found, the caller's index is used; Add passes Count, which
            // appends the item.
            if (!isInserted)
            {
                base.InsertItem(index, item);
            }

            if (item is INotifyPropertyChanged && this.usesINotify)
            {
                (item as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(SortedObservableCollection_PropertyChanged);
            }
        }

        protected override void RemoveItem(int index)
        {
            T item = Items[index];

            if (item is INotifyPropertyChanged && this.usesINotify)
            {
                (item as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(SortedObservableCollection_PropertyChanged);
            }

            base.RemoveItem(index);
        }

        private void SortedObservableCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == this.propertyName && sender is T) 
            {
                T sortingItem = (T)sender;

                Int32 oldIndex = Items.IndexOf(sortingItem);

                // OrderBy is stable. For keys 1, 3, 5 where the middle item's key becomes 6, the
                // new order is 1, 5, 6, which gives newIndex 2 from oldIndex 1 and a single Move.
                IEnumerable<T> sequence = Items.OrderBy(func);

                Int32 newIndex = sequence.ToList().IndexOf(sortingItem);

                if (oldIndex >= 0 && newIndex >= 0 && newIndex != oldIndex)
                {
                    Move(oldIndex, newIndex);
                }
            }
        }
    }
}
