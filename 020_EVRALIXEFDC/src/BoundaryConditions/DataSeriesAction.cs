/*
 * Names four data series actions, valued 0 to 3 in declaration order.
 */
namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum DataSeriesAction
    {
        Import = 0,
        Merge,
        Smooth,
        Delete
    }
}
