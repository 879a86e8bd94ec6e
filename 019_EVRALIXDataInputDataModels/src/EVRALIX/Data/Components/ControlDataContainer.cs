namespace EVRALIX.Data.Components;

// This class serves as a wrapper around those control data classes that create a new control data instance.
// Enforces that control data is only accessed through ControlData property
public abstract class ControlDataContainer<U> : IControlDataContainer where U : new()
{
    object IControlDataContainer.ControlData
    {
        get
        {
            // Reads through the interface never return null: a cleared ControlData is replaced
            // with a new U here.
            return ControlData ??= new();
        }

        set
        {
            ControlData = (U)value;
        }
    }

    public virtual U ControlData { get; set; } = new();
}
