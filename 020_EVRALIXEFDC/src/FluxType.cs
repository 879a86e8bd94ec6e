/*
 * Names four flux choices with fixed integer values from 0 to 3.
 */
namespace EVRALIX.EFDC
{
    public enum FluxType
    {
        Dominant = 0,
        DirectionI = 1,
        DirectionJ = 2,
        Total = 3
    }
}
