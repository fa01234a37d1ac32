using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cyvotra.Common
{
    /// <summary>
    /// The project's hash set: a set (not thread-safe) that gives a snapshot of its items.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public class HashSet<T> : System.Collections.Generic.HashSet<T>
    {
        /// <summary>
        /// Gives a snapshot of the items, safe to enumerate while the set changes.
        /// </summary>
        /// <returns>The snapshot.</returns>
        public ReadOnlyCollection<T> ToReadOnlyCollection()
        {
            // ToList copies the items, so the snapshot does not change with the set. The copy
            // itself must not run while another thread changes the set.
            return new ReadOnlyCollection<T>(this.ToList());
        }
    }
}
