/*
 * Adds predicate-based bulk removal to observable collections, returning the number of items
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telvibex.Common
{
    public static class ObservableCollectionExtensions
    {
        public static int RemoveAll<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            // The matches are copied to a list first, so removing them does not change the
            // collection while the query is still enumerating it.
            List<T> itemsToRemove = collection.Where(predicate).ToList();
            foreach (T item in itemsToRemove)
            {
                collection.Remove(item);
            }

            return itemsToRemove.Count;
        }
    }
}
