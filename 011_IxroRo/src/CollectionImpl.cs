using System;
using System.Collections.ObjectModel;

namespace IxroRo
{

    /// <summary>
    /// Raises Changed after an add, replace or clear, and both before and after a removal, so
    /// handlers can still see the item in the list.
    /// </summary>
    public class CollectionImpl<T> : Collection<T> where T : class 
    {
        public event EventHandler<ChangedEventArgs<T>> Changed;

        protected override void InsertItem(int index, T newItem)
        {
            base.InsertItem(index, newItem);

            if (this.Changed != null)
            {
                // InsertIndex is not passed here, so handlers of Added always see index zero.
                this.Changed(this, new ChangedEventArgs<T>(ChangeType.Added, newItem, default(T)));
            }
        }
        protected override void SetItem(int index, T newItem)
        {
            // Read before the base call because afterwards the slot already holds the new item.
            T oldItem = this.Items[index];

            base.SetItem(index, newItem);

            if (this.Changed != null)
            {
                this.Changed(this, new ChangedEventArgs<T>(ChangeType.Replaced, oldItem, newItem));
            }
        }
        protected override void RemoveItem(int index)
        {
            T oldItem = this.Items[index];

            if (this.Changed != null)
            {
                // Raised while the item is still in the list, so a handler that looks it up still
                // finds it at index.
                this.Changed(this, new ChangedEventArgs<T>(ChangeType.BeforeRemoved, oldItem, default(T)));
            }

            base.RemoveItem(index);

            if (this.Changed != null)
            {
                this.Changed(this, new ChangedEventArgs<T>(ChangeType.Removed, oldItem, default(T)));
            }
        }
        protected override void ClearItems()
        {
            base.ClearItems();

            if (this.Changed != null)
            {
                // Clear reports no items, so handlers cannot tell what was removed.
                this.Changed(this, new ChangedEventArgs<T>(ChangeType.Cleared, default(T), default(T)));
            }
        }
        public T[] ToArray()
        {
           T[] items = new T[this.Count];

            for (int i = 0; i < this.Count; i++)
            {
                items[i] = this[i];
            }

            return items; 
        }

        /// <summary>
        /// Each item goes through Add, so one Added event fires per element; a null array throws
        /// before any item is added.
        /// </summary>
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                this.Add(item);
            }
        }
    }
}
