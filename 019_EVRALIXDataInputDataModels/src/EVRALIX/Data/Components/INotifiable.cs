namespace EVRALIX.Data.Components
{
    /// <summary>
    /// A component that is told of grid events (such as "GridSizeUpdated") by the grid mediator.
    /// </summary>
    public interface INotifiable
    {
        void UpdateDimensions(string eventName, GridSizeEventArgs args);
    }
}
