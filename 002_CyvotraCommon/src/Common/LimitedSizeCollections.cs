/*
 * Keeps a capped list of key/value pairs in insertion order and creates values on demand.
 * GetOrAppend finds a key with a linear scan; on a miss with the list full, it asks the caller's
 * remover predicate which pair to evict, runs the removal callback for that pair, then appends the
 * new one. If the predicate accepts no pair, an InvalidOperationException is thrown and nothing is
 * added.
 */
namespace Cyvotra.Common
{
    using System;
    using System.Collections.Generic;

    public class FixedSizeKeyValueList<TKey, TValue>
    {
        private readonly List<KeyValuePair<TKey, TValue>> keyValueList = new List<KeyValuePair<TKey, TValue>>();
        private readonly Func<TKey, TValue, bool> itemRemoverForSingleItem;
        private readonly Action<TKey, TValue> onSingleItemRemoved;
        private readonly uint maximumNumberOfItemInList;

        /// <summary>
        /// Uses a no-op removal callback.
        /// </summary>
        public FixedSizeKeyValueList(uint maximumNumberOfItems, Func<TKey, TValue, bool> itemRemover)
            : this(maximumNumberOfItems, itemRemover, (key, value) => { })
        {
        }

        public FixedSizeKeyValueList(uint maximumNumberOfItems, Func<TKey, TValue, bool> itemRemover, Action<TKey, TValue> onItemRemoved)
        {
            VerifyArgument.IsNotNull(itemRemover);
            VerifyArgument.IsNotNull(onItemRemoved);

            maximumNumberOfItemInList = maximumNumberOfItems;
            itemRemoverForSingleItem = itemRemover;
            this.onSingleItemRemoved = onItemRemoved;
        }

        internal int Count => keyValueList.Count;

        internal KeyValuePair<TKey, TValue> this[int i] => this.keyValueList[i];

        public TValue GetOrAppend(TKey key, Func<TValue> valueCreator)
        {
            VerifyArgument.IsNotNull(key);
            VerifyArgument.IsNotNull(valueCreator);

            TValue value;
            if (TryGetValue(key, out value))
            {
                return value;
            }

            // With a cap of zero every miss reaches eviction on an empty list and throws. Eviction
            // runs before valueCreator, so a creator that throws leaves the list one pair shorter.
            if (keyValueList.Count >= maximumNumberOfItemInList)
            {
                RemoveSingleItem();
            }

            value = valueCreator();
            keyValueList.Add(new KeyValuePair<TKey, TValue>(key, value));
            return value;
        }

        private bool TryGetValue(TKey key, out TValue value)
        {
            foreach (KeyValuePair<TKey, TValue> keyValuePair in keyValueList)
            {
                // The first stored pair whose key Equals the argument wins; keys in the list are
                // non-null because GetOrAppend checks them.
                if (keyValuePair.Key.Equals(key))
                {
                    value = keyValuePair.Value;
                    return true;
                }
            }

            value = default(TValue);
            return false;
        }

        private void RemoveSingleItem()
        {
            for (int i = 0; i < keyValueList.Count; i++)
            {
                // Pairs are offered oldest first, and only the first accepted one is removed. The
                // callback runs before RemoveAt, while index i still points at that pair.
                if (itemRemoverForSingleItem(keyValueList[i].Key, keyValueList[i].Value))
                {
                    this.onSingleItemRemoved(keyValueList[i].Key, keyValueList[i].Value);
                    keyValueList.RemoveAt(i);
                    return;
                }
            }

            throw new InvalidOperationException("TryRemoveItem for FixedSizeKeyValueList didn't remove an item");
        }
    }
}
