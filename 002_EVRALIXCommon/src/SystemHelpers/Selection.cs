/*
 * Ordered list of selected items, usually SelectedObject instances, tagged with a layer and layer
 * type, and enumerable as objects. Most mutators raise OnChanged afterwards, passing null sender
 * and args. Clear raises it only when asked, RemoveAt only when an index was valid, and the
 * indexer setter never does. Count, Last, IsSelectionObject and ToString treat a null list as
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.Common.SystemHelpers
{
    public class Selection : IEnumerable<object>
    {
        public Layer Layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }
        public LayerType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Only Changed forwards a real sender and EventArgs. Every other raise passes null for
        /// both.
        /// </summary>
        public event EventHandler<EventArgs> OnChanged;

        /// <summary>
        /// Out-of-range reads return null instead of throwing, and out-of-range writes are ignored.
        /// Neither path raises OnChanged.
        /// </summary>
        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= m_objects.Count)
                    return null;
                return m_objects[index];
            }
            set
            {
                if (index >= 0 && index < m_objects.Count)
                    m_objects[index] = value;
            }
        }

        public object Last
        {
            get 
            {
                if (m_objects != null && m_objects.Count > 0)
                    return m_objects[m_objects.Count - 1];
                return null;
            }
        }

        public List<object> Objects
        {
            get
            {
                return m_objects;
            }

            // Stores the caller's list reference itself. Later edits made through that list show
            // up here without any event.
            set
            {
                m_objects = value;
                if (OnChanged != null)
                    OnChanged(null, null);
            }
        }

        public int Count
        {
            get
            {
                if (m_objects != null)
                    return m_objects.Count;
                return 0;
            }
        }
        /// <summary>
        /// True only when an item exists at idx and it is a SelectedObject. The default checks the
        /// first item.
        /// </summary>
        public bool IsSelectionObject(int idx = 0)
        { return m_objects != null && m_objects.Count > idx && m_objects[idx] is SelectedObject; }

        protected List<object> m_objects = new List<object>();
        protected Layer m_layer;
        protected LayerType m_type;

        /// <summary>
        /// handle defaults to false, so a plain Clear() empties the list silently.
        /// </summary>
        public void Clear(bool handle = false)
        {
            m_objects.Clear();
            if (handle && OnChanged != null)
                OnChanged(null, null);
        }

        /// <summary>
        /// Nulls and items already present (by Contains) are skipped, but OnChanged is raised
        /// anyway.
        /// </summary>
        public void Add(object item)
        {
            if (item != null && !m_objects.Contains(item))
                m_objects.Add(item);
            if (OnChanged != null)
                OnChanged(null, null);
        }
        /// <summary>
        /// Unlike Add, the AddRange overloads keep nulls and duplicates.
        /// </summary>
        public void AddRange(object[] objects)
        {
            m_objects.AddRange(objects);
            if (OnChanged != null)
                OnChanged(null, null);
        }
        public void AddRange(List<object> objects)
        {
            m_objects.AddRange(objects);
            if (OnChanged != null)
                OnChanged(null, null);
        }
        public void AddRange(Selection objects)
        {
            // Selection implements IEnumerable<object>, so the other selection's items are copied
            // by enumerating it.
            m_objects.AddRange(objects);
            if (OnChanged != null)
                OnChanged(null, null);
        }
        public void Insert(int index, object layer)
        {
            m_objects.Insert(index, layer);
            if (OnChanged != null)
                OnChanged(null, null);
        }

        public void Remove(object layer)
        {
            // Raised even when the item was not in the list.
            m_objects.Remove(layer);
            if (OnChanged != null)
                OnChanged(null, null);
        }

        public void RemoveAt(int index)
        {
            if (index >= 0 && index < m_objects.Count)
            {
                m_objects.RemoveAt(index);
                if (OnChanged != null)
                    OnChanged(null, null);
            }
        }

        /// <summary>
        /// Matches the EventHandler signature, so it can be subscribed to another event and forward
        /// it with the original sender and args.
        /// </summary>
        public void Changed(object sender, EventArgs e)
        {
            if (OnChanged != null)
                OnChanged(sender, e);
        }

        public IEnumerator<object> GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public override string ToString()
        {
            // Returns the item count as text, e.g. "3".
            if (m_objects != null)
                return m_objects.Count.ToString();
            return "";
        }
    }
}
