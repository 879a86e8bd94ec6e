using System.Collections;

namespace EVRALIX.Common.Observables
{
    /// <summary>
    /// A set (no repeated items) that raises CollectionChanged when its contents change. Adding
    /// an item already in the set, or removing one not in it, changes nothing and raises nothing.
    /// </summary>
    public class ObservableHashSet<T> : ICollection<T>
    {
        private readonly HashSet<T> _items;

        public event Action CollectionChanged;

        public ObservableHashSet()
        {
            _items = new HashSet<T>();
        }

        public ObservableHashSet(IEnumerable<T> items)
        {
            _items = new HashSet<T>(items);
        }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public bool Add(T item)
        {
            if (!_items.Add(item))
                return false;
            CollectionChanged?.Invoke();
            return true;
        }

        void ICollection<T>.Add(T item) => Add(item);

        /// <summary>
        /// Adds the items not yet in the set, raising CollectionChanged once when any was added.
        /// </summary>
        public void UnionWith(IEnumerable<T> items)
        {
            int before = _items.Count;
            _items.UnionWith(items);
            if (_items.Count != before)
                CollectionChanged?.Invoke();
        }

        public bool Remove(T item)
        {
            if (!_items.Remove(item))
                return false;
            CollectionChanged?.Invoke();
            return true;
        }

        public void Clear()
        {
            if (_items.Count == 0)
                return;
            _items.Clear();
            CollectionChanged?.Invoke();
        }

        public bool Contains(T item) => _items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
