namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// What happens to cells that no subdomain claims: refuse the layout, or give them to the
/// nearest subdomain.
/// </summary>
public enum OrphanPolicy
{
    Error = 0,
    AssignNearest = 1,

    AssignToNearest = AssignNearest
}
