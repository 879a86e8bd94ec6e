using System;

using Newtonsoft.Json;

using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.Linkages;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Data.InputDataModels.RunControl;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// Contains EFDC input types and data model sections for 'Model Driver' file types.
/// </summary>
public class InputData : ICloneable
{
    /// <summary>
    /// Every section must be non-null, or this throws. Call EnsureSections first after loading.
    /// Records are copied with "with", which copies only their top-level values.
    /// </summary>
    public object Clone()
    {
        return new InputData
        {
            VersionId = VersionId with { },
            Titles = Titles with { },
            RunControl = RunControl.Clone(),
            GridSettings = GridSettings.Clone(),
            CoordinateSystems = new CoordinateSystems
            {
                Horizontal = CoordinateSystems.Horizontal with { },
                Vertical = CoordinateSystems.Vertical with { }
            },
            Linkages = Linkages.Clone(),
            Hydrodynamics = Hydrodynamics.Clone(),
            MarineHydrokinetic = MarineHydrokinetic.Clone(),
            Propwash = Propwash.Clone(),
            Constituents = Constituents.Clone(),
            boundary_conditions = boundary_conditions.Clone()
        };
    }

    /// <summary>
    /// The &amp;= operator does not short-circuit, so both sections are validated and all failures
    /// are reported. A null section counts as passing.
    /// </summary>
    public bool Validate()
    {
        var passed = true;

        if (Hydrodynamics is not null)
            passed &= Hydrodynamics.Validate();

        if (Constituents is not null)
            passed &= Constituents.Validate();

        return passed;
    }

    /// <summary>
    /// Ensures all required objects are populated prior to use.
    /// </summary>
    /// <returns></returns>
    public void EnsureSections()
    {
        // Only null sections are replaced, so loaded values are kept. This covers sections given
        // as null in JSON, which overwrite the property defaults.
        VersionId ??= new VersionId();
        Titles ??= new Titles();

        RunControl ??= new RunControl.RunControl();

        GridSettings ??= new GridSettings();

        CoordinateSystems ??= new CoordinateSystems();

        Linkages ??= new Linkages.Linkages();

        Hydrodynamics ??= new Hydrodynamics.Hydrodynamics();

        MarineHydrokinetic ??= new MarineHydrokinetic.MarineHydrokinetic();

        Propwash ??= new Propwash.Propwash();

        Constituents ??= new Constituents();

        boundary_conditions ??= new boundary_conditions();

        // Nested coordinate systems are filled only after the parent is guaranteed to exist.
        var coord = CoordinateSystems;

        coord.Horizontal ??= new CoordinateSystem();
        coord.Vertical ??= new VerticalCoordSys();
    }

    /// <summary>
    /// Gets the version string.
    /// </summary>
    [JsonProperty("version_id")] 
    public VersionId VersionId { get; set; } = new();

    /// <summary>
    /// Gets the model plane <see cref="Titles"/>.
    /// </summary>
    [JsonProperty("titles")] 
    public Titles Titles { get; set; } = new();

    /// <summary>
    /// Gets the <see cref="RunControl"/>.
    /// </summary>
    [JsonProperty("run_control")] 
    public RunControl.RunControl RunControl { get; set; } = new();

    /// <summary>
    /// Gets the <see cref="GridSettings"/>.
    /// </summary>
    [JsonProperty("grid")] 
    public GridSettings GridSettings { get; set; } = new();

    /// <summary>
    /// Gets the definitions for the <see cref="CoordinateSystem"/>s.
    /// </summary>
    [JsonProperty("coordinate_systems")] 
    public CoordinateSystems CoordinateSystems { get; set; } = new();

    /// <summary>
    /// Gets the sediment and toxic <see cref="Linkages"/>.
    /// </summary>
    [JsonProperty("linkages")] 
    public Linkages.Linkages Linkages { get; set; } = new();

    /// <summary>
    /// Gets the <see cref="Hydrodynamics"/>.
    /// </summary>
    [JsonProperty("hydrodynamics")] 
    public Hydrodynamics.Hydrodynamics Hydrodynamics { get; set; } = new();

    /// <summary>
    /// Gets the <see cref="MarineHydrokinetic"/> object.
    /// </summary>
    [JsonProperty("marine_hydrokinetic")] 
    public MarineHydrokinetic.MarineHydrokinetic MarineHydrokinetic { get; set; } = new();
    
    /// <summary>
    /// Gets the <see cref="Propwash.Propwash"/> object.
    /// </summary>
    [JsonProperty("propwash")] 
    public Propwash.Propwash Propwash { get; set; } = new();

    /// <summary>
    /// Gets the <see cref="Constituents"/>.
    /// </summary>
    [JsonProperty("constituents")] 
    public Constituents Constituents { get; set; } = new();

    /// <summary>
    /// Gets child properties for boundary condition parameters.
    /// </summary>
    [JsonProperty("boundary_conditions")] 
    public boundary_conditions boundary_conditions { get; set; } = new(); 
}
