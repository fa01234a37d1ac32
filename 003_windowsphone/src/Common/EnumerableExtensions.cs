using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cyvotra.Common
{
    /// <summary>
    /// Extensions of sequences and lists.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs an action on each item of a sequence.
        /// </summary>
        /// <typeparam name="T">Type of the items.</typeparam>
        /// <param name="source">The sequence.</param>
        /// <param name="action">The action.</param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Both arguments are checked before the first item is read, so a null action throws
            // even for an empty sequence.
            VerifyArgument.IsNotNull(source, "source");
            VerifyArgument.IsNotNull(action, "action");

            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Gives a read-only snapshot of a sequence.
        /// </summary>
        /// <typeparam name="T">Type of the items.</typeparam>
        /// <param name="source">The sequence.</param>
        /// <returns>The snapshot.</returns>
        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source)
        {
            VerifyArgument.IsNotNull(source, "source");
            // ToList copies the items now, so later changes to the source do not show in the
            // result.
            return new ReadOnlyCollection<T>(source.ToList());
        }

        /// <summary>
        /// Merges a list sorted by <paramref name="comparison"/> with other items into one sorted sequence;
        /// items that compare equal keep their order, the list's first.
        /// </summary>
        /// <typeparam name="T">Type of the items.</typeparam>
        /// <param name="sorted">The sorted list.</param>
        /// <param name="other">The items to merge in (sorted here if they are not).</param>
        /// <param name="comparison">The order.</param>
        /// <returns>The merged sequence.</returns>
        public static IEnumerable<T> MergeSorted<T>(this List<T> sorted, IEnumerable<T> other, Comparison<T> comparison)
        {
            VerifyArgument.IsNotNull(sorted, "sorted");
            VerifyArgument.IsNotNull(other, "other");
            VerifyArgument.IsNotNull(comparison, "comparison");

            // OrderBy is stable, so equal items of other keep their order. other is always sorted,
            // even if already in order, and is enumerated once.
            var second = other.OrderBy(item => item, Comparer<T>.Create(comparison)).ToList();
            var merged = new List<T>(sorted.Count + second.Count);
            int i = 0, j = 0;
            while (i < sorted.Count && j < second.Count)
            {
                // Strict less-than means that on a tie the list's item goes first: list [1a] and
                // other [1b] give [1a, 1b].
                if (comparison(second[j], sorted[i]) < 0)
                {
                    merged.Add(second[j++]);
                }
                else
                {
                    merged.Add(sorted[i++]);
                }
            }

            // One side is used up here; the rest of the other side is copied as it is.
            while (i < sorted.Count)
            {
                merged.Add(sorted[i++]);
            }

            while (j < second.Count)
            {
                merged.Add(second[j++]);
            }

            return merged;
        }
    }
}
