namespace EVRALIX.EFDC.FieldData;

using System.Collections.Generic;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;

/// <summary>
/// The user's data-view / display request: exactly what to compute for
/// a <see cref="IFieldLayer"/>, separate from the layer's identity.
///
/// Two layers with the same domain but different requests (e.g. a C1
/// map vs a C2 map), or the same request but different domains
/// (waterColumn vs bottomLayer), are distinct requests. <i>How</i> a
/// given request reads its bytes is the layer's concern
/// (<see cref="IFieldLayer.Read"/>); the shape/stride of those bytes is
/// the <see cref="ILayout"/> capability.
///
/// Notes:
/// <list type="bullet">
/// <item><b>Request ⊥ domain.</b> <c>LayerOption</c>/<c>Level</c>
/// (z-position) are folded into the structured <see cref="Vertical"/>
/// member (a <see cref="VerticalMode"/>), so the <see cref="Domain"/>
/// the layer declares stays a separate, independent field. The legacy
/// int/object pairing is still delegable via
/// <see cref="LegacyLayerOption"/>/<see cref="LegacyLevel"/>.</item>
/// <item><b>The four optional layer fields are documented sub-cases,
/// kept as fields, not promoted rows.</b> (a) sample-station id (range/
/// section date-range variants), (b) block/time-slice id around a drop
/// time, (c) ice-modeling toggle (SAL/TEMP both ways), (d)
/// orthogonality-positive toggle — each refines one row's parameter
/// identity rather than being its own data-shape, so they stay
/// request-level.</item>
/// </list>
/// </summary>
public sealed record class FieldRequest
{
    // What is asked of the model.
    public Parameters ParameterId { get; init; }

    // Z-position + layer mode, previously split across LayerOption (int)
    // and Level (object).
    public VerticalMode Vertical { get; init; } = VerticalMode.DepthAveraged;

    public int ClassOption { get; init; }

    public int WQOption { get; init; }

    /// <summary>
    /// Request files store this as an integer, so a cutoff such as 2.7 reads back as 2.
    /// </summary>
    public float DOCutoff { get; init; }

    public int ToxicOption { get; init; }

    public int TimeOption { get; init; }
    public float TimeLen { get; init; }
    public bool UseTimeRelease { get; init; }

    /// <summary>
    /// Null means no tolerance; FromLayer only fills it with a width above zero.
    /// </summary>
    public float? Tolerance { get; init; }
    public IReadOnlyList<Point3D>? ToleranceLine { get; init; }

    /// <summary>Cell interpolation (propwash mesh layer).</summary>
    public bool Interpolate { get; init; } = true;

    /// <summary>Sample-station id (range/section date-range variants).</summary>
    public int StationId { get; init; }

    /// <summary>Block/time-slice id around a drop time.</summary>
    public int BlockTimeId { get; init; }

    /// <summary>Ice-modeling toggle (SAL/TEMP).</summary>
    public bool UseIce { get; init; }

    /// <summary>Orthogonality-positive toggle (propwash grid).</summary>
    public bool OrthogonalityPositive { get; init; } = true;

    public bool AverageCells { get; init; }
    /// <summary>
    /// There is no initializer, so this stays null unless a caller sets it.
    /// </summary>
    public int[] CellSubset { get; init; }

    // I/J/K index windows share one type.
    public IndexWindow KWindow { get; init; } = IndexWindow.All;

    public IndexWindow IWindow { get; init; } = IndexWindow.All;

    public IndexWindow JWindow { get; init; } = IndexWindow.All;

    public int Blanking { get; init; }

    public ValueClip Clip { get; init; } = ValueClip.None;

    /// <summary>
    /// Follows the vertical mode, so a request whose Vertical was set to null reports NotApplicable
    /// instead of throwing.
    /// </summary>
    public VerticalDomain Domain => Vertical?.Domain ?? VerticalDomain.NotApplicable;

    /// <summary>Builds a request (identity plus request shape) from an existing layer.</summary>
    public static FieldRequest FromLayer(IFieldLayer layer, Parameters parameterId, VerticalDomain domain)
    {
        // With no layer, the domain argument is ignored. Vertical stays at the DepthAveraged
        // default and every other field keeps its initializer.
        if (layer == null)
        {
            return new FieldRequest { ParameterId = parameterId };
        }

        // `with` copies every remaining field from the layer's request;
        // only the layer-derived fields are spelled out.
        FieldRequest fieldRequest = layer.Request with
        {
            ParameterId = parameterId,
            Vertical = VerticalMode.FromLegacyLayerOption(layer.LayerOption, domain, layer.Level),
            UseTimeRelease = layer is IDrifterFieldLayer drifter && drifter.UseTimeRelease,
            Tolerance = layer is IToleranceFieldLayer tolerance && tolerance.UseTolerance && tolerance.ToleranceWidth > 0
                ? tolerance.ToleranceWidth
                : null,
            Interpolate = layer is not IPropWashMeshFieldLayer mesh || mesh.IsInterp,
        };

        // The layer-derived fields overwrite whatever layer.Request held. UseTimeRelease is false
        // for non-drifter layers. Tolerance is null unless the layer enables it with a width above
        // zero. Interpolate is true for every layer that is not a propwash mesh layer.
        return fieldRequest;
    }

    /// <summary>
    /// The request as one layer-option integer — the value every reader
    /// dispatches on, and the value the legacy <c>WriteMapping</c>/
    /// <c>SaveRequestInfo</c> file formats persist. This getter is the
    /// pair-splitting's single downstream consumer, kept for
    /// byte-compatible file output.
    /// </summary>
    public int LegacyLayerOption() => Vertical?.ToLegacyLayerOption() ?? 0;

    /// <summary>The usual boxed z-position (see <see cref="VerticalMode.ToLegacyLevel"/>).</summary>
    public object LegacyLevel() => Vertical?.ToLegacyLevel() ?? 0f;
}
