using Newtonsoft.Json;

using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;

namespace EVRALIX.Data.InputDataModels;

public class boundary_conditions
{
    /// <summary>
    /// Null sections stay null in the copy, so this tolerates partly loaded data, unlike
    /// InputData.Clone. The initializer replaces the property defaults, so a null source yields
    /// null here, not a new instance.
    /// </summary>
    public boundary_conditions Clone() =>
        new ()
        {
            TwoDBoundaries = TwoDBoundaries?.Clone(),
            psbc = psbc?.Clone(),
            openbc = openbc?.Clone(),
            structurebc = structurebc?.Clone(),
            wrbc = wrbc?.Clone(),
            jpbc = jpbc?.Clone()
        };

    /// <summary>
    /// Gets the 2D boundary values.
    /// </summary>
    [JsonProperty("2d_boundaries")]
    public TwoDBoundaries TwoDBoundaries { get; set; } = new();

    /// <summary>
    /// Gets the point source values.
    /// </summary>
    [JsonProperty("point_sources")]
    public PointSources psbc { get; set; } = new();

    /// <summary>
    /// Gets the open boundary conditions.
    /// </summary>
    [JsonProperty("open_boundaries")]
    public OpenBoundaries openbc { get; set; } = new();

    /// <summary>
    /// Gets the hydraulic structure boundary conditions.
    /// </summary>
    [JsonProperty("hydraulic_structures")]
    public StructureBoundaries structurebc { get; set; } = new();

    /// <summary>
    /// Gets the withdrawal return boundary conditions.
    /// </summary>
    [JsonProperty("withdrawal_return")]
    public WRBoundaries wrbc { get; set; } = new();

    /// <summary>
    /// Gets the jet plume boundary conditions.
    /// </summary>
    [JsonProperty("jet_plume")]
    public JetPlumeBoundaries jpbc { get; set; } = new();
}
