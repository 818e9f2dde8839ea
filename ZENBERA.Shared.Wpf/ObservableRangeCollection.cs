using Shared.MvvmHelpers;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ZENBERA.Shared.Wpf.Mvvm
{
    /// <summary>
    /// The ZENBERA name of RangeObservableCollection: a batch is announced as one Reset.
    /// </summary>
    public class ObservableRangeCollection<T> : RangeObservableCollection<T>
    {
        public ObservableRangeCollection(IEnumerable<T> collection)
        {
            AddRange(collection);
        }

        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode)
        {
            AddRange(collection);
        }
    }
}
