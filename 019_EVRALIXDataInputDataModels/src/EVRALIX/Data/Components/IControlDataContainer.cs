namespace EVRALIX.Data.Components
{
    /// <summary>
    /// A module seen only through its control data, whatever its type.
    /// </summary>
    public interface IControlDataContainer
    {
        object ControlData { get; set; }
    }
}
