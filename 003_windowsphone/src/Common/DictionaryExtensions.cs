using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyvotra.Common
{
    /// <summary>
    /// Extensions of dictionaries: values created on first use, and dictionaries of sets.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets the value of <paramref name="key"/>, adding a new one first if there is none.
        /// </summary>
        /// <typeparam name="TKey">Type of the keys.</typeparam>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            return dictionary.GetOrCreate(key, () => new TValue(), null);
        }

        /// <summary>
        /// Gets the value of <paramref name="key"/>, adding one made by <paramref name="creator"/> first if there is none.
        /// </summary>
        /// <typeparam name="TKey">Type of the keys.</typeparam>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="creator">Makes the value.</param>
        /// <returns>The value.</returns>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> creator)
        {
            return dictionary.GetOrCreate(key, creator, null);
        }

        /// <summary>
        /// Gets the value of <paramref name="key"/>, adding one made by <paramref name="creator"/> first if there is none,
        /// and then calling <paramref name="onCreated"/> with it.
        /// </summary>
        /// <typeparam name="TKey">Type of the keys.</typeparam>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="creator">Makes the value.</param>
        /// <param name="onCreated">Called with a value that was made (may be null).</param>
        /// <returns>The value.</returns>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> creator, Action<TValue> onCreated)
        {
            VerifyArgument.IsNotNull(dictionary, "dictionary");
            VerifyArgument.IsNotNull(creator, "creator");

            TValue value;
            // Locks the dictionary's SyncRoot when it has one, else the dictionary itself; this
            // only guards against writers that take the same lock.
            lock (SyncRootOf(dictionary))
            {
                if (dictionary.TryGetValue(key, out value))
                {
                    return value;
                }

                // The creator runs under the lock, so it should not wait on another thread that
                // uses this dictionary.
                value = creator();
                dictionary.Add(key, value);
            }

            // Only the caller that created the value gets onCreated, outside the lock; another
            // thread may already be using the value before it has run.
            if (onCreated != null)
            {
                onCreated(value);
            }

            return value;
        }

        /// <summary>
        /// Sets the value of <paramref name="key"/> to a new one made by <paramref name="creator"/>.
        /// </summary>
        /// <typeparam name="TKey">Type of the keys.</typeparam>
        /// <typeparam name="TValue">Type of the values.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="creator">Makes the value.</param>
        /// <returns>The new value.</returns>
        public static TValue Create<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> creator)
        {
            VerifyArgument.IsNotNull(dictionary, "dictionary");
            VerifyArgument.IsNotNull(creator, "creator");

            // The creator runs outside the lock, and any value already under the key is replaced,
            // not disposed.
            var value = creator();
            lock (SyncRootOf(dictionary))
            {
                dictionary[key] = value;
            }

            return value;
        }

        /// <summary>
        /// Removes <paramref name="value"/> from the set of <paramref name="key"/>, and the key when its set becomes empty.
        /// </summary>
        /// <typeparam name="TKey">Type of the keys.</typeparam>
        /// <typeparam name="TSet">Type of the sets.</typeparam>
        /// <typeparam name="TValue">Type of the sets' items.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The item to remove.</param>
        /// <returns>True if the item was removed.</returns>
        public static bool RemoveHashSetValueAndClearIfEmpty<TKey, TSet, TValue>(this IDictionary<TKey, TSet> dictionary, TKey key, TValue value)
            where TSet : ICollection<TValue>
        {
            VerifyArgument.IsNotNull(dictionary, "dictionary");

            lock (SyncRootOf(dictionary))
            {
                TSet set;
                // A missing key and a null set both count as not removed.
                if (!dictionary.TryGetValue(key, out set) || set == null)
                {
                    return false;
                }

                var removed = set.Remove(value);
                // The key goes whenever the set ends up empty, even if the item was not in it; for
                // example, removing "a" from {"a"} removes the key and returns true.
                if (set.Count == 0)
                {
                    dictionary.Remove(key);
                }

                return removed;
            }
        }

        /// <summary>
        /// Dictionary&lt;TKey, TValue&gt; implements ICollection, so its SyncRoot is used; other
        /// dictionaries are locked on themselves.
        /// </summary>
        private static object SyncRootOf(object dictionary)
        {
            var collection = dictionary as ICollection;
            return collection != null ? collection.SyncRoot : dictionary;
        }
    }
}
