using System;

namespace IxroRo
{
    /// <summary>
    /// Which fields are set depends on the constructor: ReplacedWith and InsertIndex are never both
    /// assigned, so the other stays null or zero.
    /// </summary>
    public class ChangedEventArgs<T> : EventArgs where T : class
    {
        public readonly ChangeType ChangeType;
        public readonly T ChangedItem, ReplacedWith;
        public readonly int InsertIndex;

        public ChangedEventArgs(ChangeType change, T item, T replacement)
        {
            this.ChangeType = change;
            ChangedItem = item;
            ReplacedWith = replacement;
        }

        public ChangedEventArgs(ChangeType change, T item, int index)
        {
            this.ChangeType = change;
            ChangedItem = item;
            InsertIndex = index;
        }

    }
}
