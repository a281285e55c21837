using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telvibex.MVVM
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, so every item raises its own CollectionChanged.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
