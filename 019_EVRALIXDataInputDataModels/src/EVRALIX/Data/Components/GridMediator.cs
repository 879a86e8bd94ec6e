namespace EVRALIX.Data.Components
{
    /// <summary>
    /// What a grid needs of its mediator: a way to tell the registered components about a grid
    /// event such as "GridSizeUpdated".
    /// </summary>
    public interface IGridMediator
    {
        void Notify(object sender, string eventName, GridSizeEventArgs args);
    }

    /// <summary>
    /// Keeps the components that follow the grid's size (the initial-condition grids of the
    /// modules) and passes grid events on to them. The last size sent is kept, so a module that
    /// registers new components later can bring them to size with Notify(eventName).
    /// </summary>
    public class GridMediator : IGridMediator
    {
        private readonly List<INotifiable> _components = new();
        private readonly object _lock = new();
        private GridSizeEventArgs _lastArgs;

        /// <summary>
        /// A null component is ignored, and one already registered is not added twice.
        /// </summary>
        public void RegisterComponent(INotifiable component)
        {
            if (component == null)
                return;
            lock (_lock)
            {
                if (!_components.Contains(component))
                    _components.Add(component);
            }
        }

        /// <summary>
        /// Registers a grid that follows the bed layer count (KB) rather than the water column's.
        /// </summary>
        public void RegisterBedComponent<T>(GridData<T> component) where T : IConvertible, IFormattable
        {
            if (component == null)
                return;
            component.DimensionType = GridDimensionType.Bed;
            RegisterComponent(component);
        }

        public void UnregisterComponent(INotifiable component)
        {
            if (component == null)
                return;
            lock (_lock)
            {
                _components.Remove(component);
            }
        }

        /// <summary>
        /// Sends the event with the last size the grid sent; nothing happens before the grid
        /// has sent one.
        /// </summary>
        public void Notify(string eventName)
        {
            if (_lastArgs != null)
                Send(eventName, _lastArgs);
        }

        public void Notify(object sender, string eventName, GridSizeEventArgs args)
        {
            if (args != null)
                _lastArgs = args;
            Send(eventName, args ?? _lastArgs);
        }

        private void Send(string eventName, GridSizeEventArgs args)
        {
            if (args == null)
                return;
            INotifiable[] components;
            lock (_lock)
            {
                components = _components.ToArray();
            }
            foreach (var component in components)
                component.UpdateDimensions(eventName, args);
        }
    }
}
