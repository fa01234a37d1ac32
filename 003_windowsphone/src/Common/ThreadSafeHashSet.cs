using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cyvotra.Common
{
    /// <summary>
    /// A set whose members may be called from any thread; it is enumerated over a snapshot.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public sealed class ThreadSafeHashSet<T> : ICollection<T>
    {
        /// <summary>
        /// Every member that touches items takes this lock, because the inner set is not
        /// thread-safe.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly System.Collections.Generic.HashSet<T> items = new System.Collections.Generic.HashSet<T>();

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.items.Count;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the set is read-only (it is not).
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if the item was not in the set.</returns>
        public bool Add(T item)
        {
            lock (this.syncRoot)
            {
                return this.items.Add(item);
            }
        }

        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if the item was in the set.</returns>
        public bool Remove(T item)
        {
            lock (this.syncRoot)
            {
                return this.items.Remove(item);
            }
        }

        /// <summary>
        /// Removes every item.
        /// </summary>
        public void Clear()
        {
            lock (this.syncRoot)
            {
                this.items.Clear();
            }
        }

        /// <summary>
        /// Tells whether the set holds an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if the set holds it.</returns>
        public bool Contains(T item)
        {
            // The answer can be stale once the lock is released. When a check and a change must
            // happen together, use the result of Add or Remove instead.
            lock (this.syncRoot)
            {
                return this.items.Contains(item);
            }
        }

        /// <summary>
        /// Gives a snapshot of the items, safe to enumerate while the set changes.
        /// </summary>
        /// <returns>The snapshot.</returns>
        public ReadOnlyCollection<T> ToReadOnlyCollection()
        {
            lock (this.syncRoot)
            {
                // The copy is made under the lock and enumerated outside it, so other threads can
                // change the set while callers enumerate.
                return new ReadOnlyCollection<T>(this.items.ToList());
            }
        }

        /// <summary>
        /// Copies the items to an array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index in the array of the first item.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (this.syncRoot)
            {
                // Throws as HashSet.CopyTo does if the array is too small. The count may change
                // between reading Count and this call.
                this.items.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Enumerates a snapshot of the items.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the snapshot, so later changes are not seen and a changing set never
            // makes the enumeration throw.
            return this.ToReadOnlyCollection().GetEnumerator();
        }

        /// <summary>
        /// ICollection&lt;T&gt;.Add returns void, so this explicit member drops the bool returned
        /// by Add.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            this.Add(item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
