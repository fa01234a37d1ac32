using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyvotra.Common
{
    /// <summary>
    /// Extends the <see cref="ObservableCollection{T}"/> by adding support for the Dictionary class.
    /// </summary>
    /// <typeparam name="TKey">The type of the <see cref="Dictionary"/> key.</typeparam>
    /// <typeparam name="TValue">The type of the <see cref="Dictionary"/> value.</typeparam>
    public class ObservableKeyCollection<TKey, TValue> : ObservableCollection<TValue>
    {
        /// <summary>
        /// The dictionary mirrors the list under getItemKey. With two items sharing a key, both
        /// stay in the list, the key maps to the last one added, and removing either item drops the
        /// key.
        /// </summary>
        private readonly Func<TValue, TKey> getItemKey;
        private readonly Dictionary<TKey, TValue> internalDictionary = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableKeyCollection{TKey, TValue}"/> class.
        /// </summary>
        /// <param name="getItemKey">Provides a method against which the <see cref="Dictionary"/> containing the items is built.</param>
        public ObservableKeyCollection(Func<TValue, TKey> getItemKey)
        {
            // A key selector is required, because every insert, remove and replace calls it.
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableKeyCollection{TKey, TValue}"/> class.
        /// </summary>
        /// <param name="getItemKey">Provides a method against which the <see cref="Dictionary"/> containing the items is built.</param>
        /// <param name="collection">The enumerable containing the items.</param>
        public ObservableKeyCollection(Func<TValue, TKey> getItemKey, IEnumerable<TValue> collection)
            : base(collection)
        {
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
            // The sequence is enumerated twice, once by the base constructor and once here, so it
            // must yield the same items both times.
            this.InitializeDictionary(collection);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableKeyCollection{TKey, TValue}"/> class.
        /// </summary>
        /// <param name="getItemKey">Provides a method against which the <see cref="Dictionary"/> containing the items is built.</param>
        /// <param name="list">The list containing the items.</param>
        public ObservableKeyCollection(Func<TValue, TKey> getItemKey, List<TValue> list)
            : base(list)
        {
            if (getItemKey == null)
            {
                throw new ArgumentNullException("getItemKey");
            }

            this.getItemKey = getItemKey;
            this.InitializeDictionary(list);
        }

        /// <summary>
        /// The <see cref="Dictionary"/> containing key-bound items.
        /// </summary>
        protected Dictionary<TKey, TValue> InternalDictionary
        {
            get
            {
                return this.internalDictionary;
            }
        }

        /// <summary>
        /// Gets the item matching the key from the <see cref="Dictionary"/>.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>The matched item, if any.</returns>
        public TValue GetByKey(TKey key)
        {
            // Throws KeyNotFoundException when the key is absent; use TryGetByKey to avoid that.
            return InternalDictionary[key];
        }

        /// <summary>
        /// Tries to return the item associated with the key.
        /// </summary>
        /// <param name="key">The key of the <see cref="TValue"/> to retrieve.</param>
        /// <param name="item">If successful the <see cref="TValue"/> matching the key.</param>
        /// <returns>True if a <see cref="TValue"/> matching the spcified key has been retrieved; otherwise - false.</returns>
        public bool TryGetByKey(TKey key, out TValue item)
        {
            if (this.InternalDictionary.ContainsKey(key))
            {
                item = this.InternalDictionary[key];
                return true;
            }
            // On a miss the out value is the type's default.
            item = default(TValue);
            return false;
        }

        /// <summary>
        /// Determines whether the <see cref="Dictionary"/> contains the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the key has been found; otherwise, false.</returns>
        public bool Contains(TKey key)
        {
            return InternalDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Removes all items from the internal collection and the <see cref="Dictionary"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // List and dictionary are cleared together so the mirror stays in step.
            base.ClearItems();
            InternalDictionary.Clear();
        }

        /// <summary>
        /// Inserts an item into the internal collection and the <see cref="Dictionary"/>.
        /// </summary>
        /// <param name="index">The index where to insert the item.</param>
        /// <param name="item">The item to insert.</param>
        protected override void InsertItem(int index, TValue item)
        {
            base.InsertItem(index, item);
            TKey key = getItemKey(item);
            // The indexer overwrites, so a duplicate key now points at this item.
            InternalDictionary[key] = item;
        }

        /// <summary>
        /// Removes an item from the internal collection and the <see cref="Dictionary"/>.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            // The key is read while the item is still at the index, before removal shifts the
            // list.
            TValue item = this[index];
            TKey key = getItemKey(item);

            base.RemoveItem(index);
            // The key goes even if another list item still shares it.
            InternalDictionary.Remove(key);
        }

        /// <summary>
        /// Replaces an item in the internal collection and the <see cref="Dictionary"/>.
        /// </summary>
        /// <param name="index">The index of the item to be replaced.</param>
        /// <param name="item">The item to replace the old one with.</param>
        protected override void SetItem(int index, TValue item)
        {
            TValue oldItem = this[index];
            TKey oldKey = getItemKey(oldItem);

            base.SetItem(index, item);
            // The old key is removed before the new one is added, so a replacement with the same
            // key keeps its entry.
            InternalDictionary.Remove(oldKey);

            TKey key = getItemKey(item);
            InternalDictionary[key] = item;
        }
        /// <summary>
        /// Initializes a new <see cref="Dictionary"/> with the items of the specified enumerable.
        /// </summary>
        /// <param name="collection">The enumerable containing the items.</param>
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
