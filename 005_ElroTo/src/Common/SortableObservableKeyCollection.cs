/*
 * Inserts each new item into an observable list at its sort position by CompareTo, while a
 * dictionary indexes the same items by a caller-supplied key. The overridden insert, remove,
 * replace and clear methods update the list and the dictionary together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyvotra.Common
{    
    public class SortableObservableKeyCollection<TKey, TValue> : ObservableCollection<TValue> where TValue : IComparable<TValue>
    {
        /// <summary>
        /// Must return the same key for an item each time, since removal and replacement recompute
        /// keys to find dictionary entries.
        /// </summary>
        private readonly Func<TValue, TKey> getItemKey;
        private readonly Dictionary<TKey, TValue> internalDictionary = new Dictionary<TKey, TValue>();

        public SortableObservableKeyCollection(Func<TValue, TKey> getItemKey)
        {
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
        }

        public SortableObservableKeyCollection(Func<TValue, TKey> getItemKey, IEnumerable<TValue> collection) : base(collection)
        {
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
            // Fills the key map for the starting items.
            this.InitializeDictionary(collection);
        }

        public SortableObservableKeyCollection(Func<TValue, TKey> getItemKey, List<TValue> list) : base(list)
        {
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
            this.InitializeDictionary(list);
        }

        protected Dictionary<TKey, TValue> InternalDictionary
        {
            get
            {
                return this.internalDictionary;
            }
        }

        public TValue GetByKey(TKey key)
        {
            return InternalDictionary[key];
        }

        public bool TryGetByKey(TKey key, out TValue item)
        {
            if (this.InternalDictionary.ContainsKey(key))
            {
                item = this.InternalDictionary[key];
                return true;
            }
            item = default(TValue);
            return false;
        }

        public bool Contains(TKey key)
        {
            return InternalDictionary.ContainsKey(key);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            InternalDictionary.Clear();
        }

        protected override void InsertItem(int index, TValue item)
        {
            bool inserted = false;
            // Inserts before the first item that is not smaller than the new one; for [1, 3, 5],
            // adding 4 passes 1 and 3 and lands at index 2, and an equal value goes ahead of its
            // match.
            for (int i = 0; i < Count; i++)
            {
                if (item.CompareTo(Items[i]) < 1)
                {
                    base.InsertItem(i, item);
                    inserted = true;
                    break;
                }
            }
            // No such item exists, so the caller's index is used; Add passes Count, which appends
            // the new largest item.
            if (!inserted)
            {
                base.InsertItem(index, item);
            }
            // A repeated key overwrites the entry, mapping it to the latest item with that key.
            TKey key = getItemKey(item);
            InternalDictionary[key] = item;
        }

        protected override void RemoveItem(int index)
        {
            // The key is read before removal, while the item is still at that index.
            TValue item = this[index];
            TKey key = getItemKey(item);

            base.RemoveItem(index);
            InternalDictionary.Remove(key);
        }

        protected override void SetItem(int index, TValue item)
        {
            TValue oldItem = this[index];
            TKey oldKey = getItemKey(oldItem);

            base.SetItem(index, item);
            // Dropping the old key before writing the new one keeps a same-key replacement mapped;
            // SetItem places the item at the given index without sorting.
            InternalDictionary.Remove(oldKey);

            TKey key = getItemKey(item);
            InternalDictionary[key] = item;
        }

        private void InitializeDictionary(IEnumerable<TValue> collection)
        {
            foreach (var item in collection)
            {
                var key = this.getItemKey(item);
                this.InternalDictionary[key] = item;
            }
        }
    }
}
