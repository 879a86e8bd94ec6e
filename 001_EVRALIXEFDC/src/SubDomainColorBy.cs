/*
 * Two coloring choices, with fixed values 0 and 1.
 */
namespace EVRALIX.EFDC
{
    public enum SubDomainColorBy
    {
        SubDomain = 0,
        CellCount = 1
    }
}
