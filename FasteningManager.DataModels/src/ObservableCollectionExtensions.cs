/*
 * Adds a sequence to an observable collection one item at a time, so each Add raises its own
 * change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// ObservableCollection（ReactiveCollection含む）の拡張
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// 要素を順に追加する
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> source, IEnumerable<T> items)
        {
            // An empty sequence leaves the collection unchanged, and items are added in
            // enumeration order.
            foreach (var item in items)
            {
                source.Add(item);
            }
        }
    }
}
