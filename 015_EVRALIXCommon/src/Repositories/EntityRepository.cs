using EVRALIX.Common.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace EVRALIX.Common.Repositories
{
    public class EntityEventArgs<T> : EventArgs
    {
        public T Entity { get; }

        public EntityEventArgs(T entity)
        {
            Entity = entity;
        }
    }

    /// <summary>
    /// Ordered entity repository with O(1) lookup by ID. Maintains both an ordered view
    /// (IList implementation) and a Dictionary indexed by ID.
    ///
    /// ID changes of stored entities are not re-indexed. Mutating the list exposed by
    /// ClassList bypasses the ID dictionary; prefer the indexer setter.
    /// </summary>
    public class EntityRepository<T>
        : IList<T>
        where T : IIdentifiable, ICloneable
    {
        // Instances are weakly registered so FindInstanceById can search them. Dead
        // references are pruned periodically, not on every construction.
        private const int PruneInterval = 64;

        /// <summary>
        /// Static fields exist once per closed type, so each T has its own registry of
        /// repositories.
        /// </summary>
        private static readonly List<WeakReference<EntityRepository<T>>> _instances = new List<WeakReference<EntityRepository<T>>>();
        private static readonly object _instancesLock = new object();
        private static int _sinceLastPrune;

        private readonly Dictionary<string, T> _entities = new Dictionary<string, T>();
        private readonly List<T> _orderedList = new List<T>();

        public event EventHandler<EntityEventArgs<T>> EntityAdded;
        public event EventHandler<EntityEventArgs<T>> EntityRemoved;

        public EntityRepository()
        {
            lock (_instancesLock)
            {
                // Dead references are dropped on every 64th construction. Until then they stay in
                // the list and FindInstanceById skips them.
                if (++_sinceLastPrune >= PruneInterval)
                {
                    _instances.RemoveAll(reference => !reference.TryGetTarget(out _));
                    _sinceLastPrune = 0;
                }

                _instances.Add(new WeakReference<EntityRepository<T>>(this));
            }
        }

        /// <summary>
        /// Items are added in order. A repeated ID is skipped silently, while a null item or empty
        /// ID throws partway through.
        /// </summary>
        public EntityRepository(IEnumerable<T> items)
            : this()
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public int Count => _orderedList.Count;
        public bool IsReadOnly => false;

        public List<T> ClassList => _orderedList;

        public T this[int index]
        {
            get
            {
                return _orderedList[index];
            }
            set
            {
                ArgumentNullException.ThrowIfNull(value, nameof(value));
                if (string.IsNullOrEmpty(value.ID))
                {
                    throw new ArgumentException("Entity ID cannot be null or empty.", nameof(value));
                }

                // Reading the old entry first makes an out-of-range index throw before anything
                // changes.
                T oldEntity = _orderedList[index];
                // Reassigning the same instance does nothing and raises no events.
                if (ReferenceEquals(oldEntity, value))
                {
                    return;
                }

                // The ID may already belong to the entry being replaced, for example a fresh copy
                // with the same ID. Any other owner throws.
                if (_entities.TryGetValue(value.ID, out var existing) && !ReferenceEquals(existing, oldEntity))
                {
                    throw new ArgumentException("Another entity with ID '" + value.ID + "' is already in the repository.", nameof(value));
                }

                // The old ID is removed before the new one is stored. When both IDs match, the
                // reverse order would delete the entry just written.
                _entities.Remove(oldEntity.ID);
                _orderedList[index] = value;
                _entities[value.ID] = value;

                // Point any back-reference of the new entity at this repository.
                if (value is IClassRepository<T> classRepository)
                {
                    classRepository.Classes = this;
                }

                // Removal is raised before addition, and both only after the list and dictionary
                // agree.
                EntityRemoved?.Invoke(this, new EntityEventArgs<T>(oldEntity));
                EntityAdded?.Invoke(this, new EntityEventArgs<T>(value));
            }
        }

        /// <summary>
        /// Creates a new instance of type T using reflection, adds it to this repository,
        /// and returns it. Requires T to have a parameterless constructor.
        /// </summary>
        public T CreateClass(string name = "", string id = "")
        {
            // nonPublic: true also accepts a non-public parameterless constructor.
            var item = (T)Activator.CreateInstance(typeof(T), nonPublic: true);

            if (!string.IsNullOrEmpty(id))
            {
                item.ID = id;
            }
            if (!string.IsNullOrEmpty(name))
            {
                item.Name = name;
            }

            // If the ID is still empty here, Add throws. If the ID is already present, the item is
            // returned without being stored.
            Add(item);

            return item;
        }

        /// <summary>
        /// The TryAdd result is discarded, so a duplicate ID is ignored and raises no event.
        /// </summary>
        public void Add(T item)
        {
            TryAdd(item);
        }

        public bool TryAdd(T item)
        {
            ArgumentNullException.ThrowIfNull(item, nameof(item));
            if (string.IsNullOrEmpty(item.ID))
            {
                throw new ArgumentException("Entity ID cannot be null or empty.", nameof(item));
            }

            // Duplicates are judged by ID, not by reference, and the stored entity is kept.
            if (_entities.ContainsKey(item.ID))
            {
                return false;
            }

            // Wire the back reference before the item becomes visible via the repository's
            // indexes, so subscribers to EntityAdded never observe an entity whose parent
            // pointer is still unset.
            if (item is IClassRepository<T> classRepository)
            {
                classRepository.Classes = this;
            }

            _entities[item.ID] = item;
            _orderedList.Add(item);

            EntityAdded?.Invoke(this, new EntityEventArgs<T>(item));
            return true;
        }

        public void AddRange(IEnumerable<T> items)
        {
            ArgumentNullException.ThrowIfNull(items, nameof(items));
            // This is not atomic: items before a failing one stay added.
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public bool Remove(T item)
        {
            ArgumentNullException.ThrowIfNull(item, nameof(item));
            if (string.IsNullOrEmpty(item.ID))
            {
                throw new ArgumentException("Entity ID cannot be null or empty.", nameof(item));
            }

            // Matching is by ID, so another instance with the same ID removes the stored one, and
            // the event carries the stored instance.
            if (!_entities.TryGetValue(item.ID, out T stored))
            {
                return false;
            }

            // This is a reference search over the list, so removal costs O(n).
            int index = _orderedList.FindIndex(e => ReferenceEquals(e, stored));
            _entities.Remove(item.ID);
            if (index >= 0)
            {
                _orderedList.RemoveAt(index);
            }

            EntityRemoved?.Invoke(this, new EntityEventArgs<T>(stored));
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = _orderedList[index];
            Remove(item);
        }

        public void RemoveRange(int from, int to)
        {
            // from is inclusive and to is exclusive. Walking backwards keeps lower indices valid,
            // so for from 2 and to 5, indices 4, 3 and 2 are removed.
            for (int i = to - 1; i >= from; --i)
            {
                RemoveAt(i);
            }
        }

        /// <summary>
        /// Raises no EntityRemoved events and leaves the back-references of removed entities as
        /// they were.
        /// </summary>
        public void Clear()
        {
            _entities.Clear();
            _orderedList.Clear();
        }

        /// <summary>
        /// Replaces ALL entities with the given collection. The existing entities are cleared
        /// without events; <see cref="EntityAdded"/> fires for each new entity.
        /// </summary>
        public void ReplaceAll(IEnumerable<T> items)
        {
            Clear();
            AddRange(items);
        }

        public static T FindInstanceById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return default;
            }

            // Snapshot the live instances under the lock, then probe them outside it.
            List<EntityRepository<T>> live;
            lock (_instancesLock)
            {
                live = new List<EntityRepository<T>>(_instances.Count);
                foreach (var reference in _instances)
                {
                    if (reference.TryGetTarget(out var repository))
                    {
                        live.Add(repository);
                    }
                }
            }

            // Searched newest first.
            for (int i = live.Count - 1; i >= 0; i--)
            {
                // The first repository holding the ID wins, so a Clone made later shadows its
                // source.
                if (live[i]._entities.TryGetValue(id, out T entity))
                {
                    return entity;
                }
            }

            return default;
        }

        public T GetById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return default;
            }

            return _entities.TryGetValue(id, out T item) ? item : default;
        }

        /// <summary>
        /// Returns the entity with the given ID as TResult, or null if it is missing or
        /// not of that type.
        /// </summary>
        public TResult GetById<TResult>(string id) where TResult : class
        {
            return GetById(id) as TResult;
        }

        public List<T> GetAll()
        {
            // Returns a copy, so changing the returned list does not affect the repository.
            return _orderedList.ToList();
        }

        public bool Contains(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Checks the ID, not the instance. A null ID makes the dictionary throw.
            return _entities.ContainsKey(item.ID);
        }

        public bool ContainsId(string id)
        {
            return !string.IsNullOrEmpty(id) && _entities.ContainsKey(id);
        }

        public int IndexOf(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Uses Equals on the list, so unlike Contains, a different instance with the same ID
            // can give -1 unless T's Equals matches by ID.
            return _orderedList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            ArgumentNullException.ThrowIfNull(item, nameof(item));
            if (string.IsNullOrEmpty(item.ID))
            {
                throw new ArgumentException("Entity ID cannot be null or empty.", nameof(item));
            }

            // A duplicate ID is ignored silently, as in TryAdd, but there is no result to report
            // it.
            if (_entities.ContainsKey(item.ID))
            {
                return;
            }

            // Wire the back reference before the item becomes visible, same as TryAdd and
            // the indexer setter.
            if (item is IClassRepository<T> classRepository)
            {
                classRepository.Classes = this;
            }

            // The list is updated first so that an index outside 0..Count throws before the
            // dictionary is touched.
            _orderedList.Insert(index, item);
            _entities[item.ID] = item;

            EntityAdded?.Invoke(this, new EntityEventArgs<T>(item));
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _orderedList.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Adding or removing during a foreach over the repository makes the list enumerator
            // throw InvalidOperationException.
            return _orderedList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public EntityRepository<T> Clone()
        {
            // The clone registers itself like any new repository, so FindInstanceById searches it
            // before this one.
            var clone = new EntityRepository<T>();
            foreach (var item in _orderedList)
            {
                var cloned = (T)item.Clone();
                // Written straight into the indexes, so no EntityAdded events fire and the clone
                // starts with no subscribers.
                clone._entities[cloned.ID] = cloned;
                clone._orderedList.Add(cloned);

                if (cloned is IClassRepository<T> classRepository)
                {
                    // Back-references point at the clone, not at this repository.
                    classRepository.Classes = clone;
                }
            }
            return clone;
        }
    }
}
