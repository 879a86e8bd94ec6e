using System.Collections.ObjectModel;

namespace EVRALIX.Common.Observables
{
    /// <summary>
    /// A list that raises CollectionChanged when items are added, removed or replaced.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public ObservableList() { }

        public ObservableList(IEnumerable<T> items) : base(items) { }
    }
}
