namespace Cyvotra.Extensions
{
    using System.Collections;
    using System.Collections.Generic;
    using Cyvotra.Common;

    /// <summary>
    /// Extensions to the <see cref="ICollection"/> interface.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Returns the SyncRoot associated with the specified <paramref name="collection"/>.
        /// </summary>
        /// <param name="collection">The collection to return the SyncRoot from.</param>
        /// <returns>The SyncRoot associated with the specified <paramref name="collection"/>.</returns>
        public static object SyncRoot(this ICollection collection)
        {
            // Hands out the collection's own lock object, so callers can lock the same object as
            // other code that uses it.
            VerifyArgument.IsNotNull(collection, "collection");

            return collection.SyncRoot;
        }

        /// <summary>
        /// Adds an instance to the <paramref name="collection"/> if the instance type is compatible.
        /// </summary>
        /// <typeparam name="T">The item type of the <paramref name="collection"/>.</typeparam>
        /// <param name="collection">The collection to which to add an instance.</param>
        /// <param name="maybeInstance">The possibly compatible object instance to add.</param>
        public static void AddIfAllowedType<T>(this ICollection<T> collection, object maybeInstance) where T : class
        {
            VerifyArgument.IsNotNull(collection, "collection");
            VerifyArgument.IsNotNull(maybeInstance, "maybeInstance");

            // Items that are not a T are skipped silently; only null throws.
            T instance = maybeInstance as T;
            if (instance != null)
            {
                collection.Add(instance);
            }
        }

        /// <summary>
        /// 2D rectangular array (conversion from List&lt;List&lt;T>> to T[,])
        /// </summary>
        /// <typeparam name="T">Array element type.</typeparam>
        /// <param name="collectionOfCollections">List of arrays to be placed in the rows of the array.</param>
        /// <returns>The 2D rectangular array representation of collections.</returns>
        public static T[,] ConvertCollectionOfCollectionsToArray<T>(this List<List<T>> collectionOfCollections) where T : class
        {
            // The column count comes from the first row; for example, 3 rows of 2 items give a
            // T[3,2], and no rows give a T[0,0].
            T[,] twoDimensionalArray = new T[collectionOfCollections.Count, collectionOfCollections.Count == 0 ? 0 : collectionOfCollections[0].Count];

            for (int i = 0; i < collectionOfCollections.Count; i++)
            {
                // Each row must have at least as many items as the first, or indexing throws;
                // extra items are dropped.
                for (int j = 0; j < collectionOfCollections[0].Count; j++)
                {
                    twoDimensionalArray[i, j] = collectionOfCollections[i][j];
                }
            }

            return twoDimensionalArray;
        }
    }
}
