namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

/// <summary>
/// The kind of boundary set a <see cref="Boundary"/> holds. The numbers follow the EFDC
/// boundary types (1 flow, 2 structure, 7 withdrawal/return, 8 jet/plume).
/// </summary>
public enum BoundaryType
{
    None = 0,
    PointSource = 1,
    Structure = 2,
    WRBoundary = 7,
    JetPlume = 8
}
