/*
 * Factory that creates a field layer carrier for a given id.
 */
namespace EVRALIX.EFDC.FieldData
{
    public interface IViewLayerSource
    {
        IFieldLayer CreateCarrier(int id);
    }
}
