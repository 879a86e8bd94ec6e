
namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The form's `groupCategories` / `groupDefaults` (qsi-modern.html lines 3029-3075) — the
/// per-group anchors in one literal array drive the whole computation instead of
/// per-field special cases.
/// </summary>
public sealed class VesselGroupDefaults
{
    public const double FishingBoatDraftToLength = 0.068;
    public const double TractorTugDistFromStern = 0.6;

    /// <summary>
    /// propOffset is stored as negative-aft (speat.py convention), so propOffset =
    /// −0.55 × propDiam puts the prop well aft of the stern.
    /// </summary>
    public const double PropOffsetToPropDiam = -0.55;
    /// <summary>
    /// This is the key in All, so it must match the group the entry describes.
    /// </summary>
    public required PropwashVesselGroup Group { get; init; }
    public string Name { get; init; } = "";

    /// <summary>true keeps this group in the cargo forecast; tugs, small boats and the all-vessels group get false.</summary>
    public bool IsMerchant { get; init; }
    /// <summary>
    /// No entry in All overrides this, so every group uses 0.02.
    /// </summary>
    public double DistFromSternToLength { get; init; } = 0.02;
    /// <summary>
    /// Only ContainerShip overrides this, with 5.
    /// </summary>
    public int NumBlades { get; init; } = 4;
    /// <summary>
    /// RoRoCargo, Passenger and Tugboat override this with 0.25. All other groups use 0.18.
    /// </summary>
    public double HubToPropDiam { get; init; } = 0.18;

    /// <summary>
    /// DWT = A·L^B. Groups without these set neither — DWT comes from elsewhere instead.
    /// </summary>
    public double? DwtA { get; init; }
    /// <summary>
    /// Tugboat is the only entry that leaves both DwtA and DwtB null. Set both or neither, since
    /// A·L^B needs the pair.
    /// </summary>
    public double? DwtB { get; init; }

    /// <summary>avgDraft = draftToLength × L.</summary>
    public double DraftToLength { get; init; }
    /// <summary>
    /// Each entry sets this in the 0.55–0.70 range, and the default of 0 applies only when an entry
    /// omits it.
    /// </summary>
    public double MinToMaxDraft { get; init; }
    /// <summary>
    /// For example, HullDepthToDraft = 1.301 on a 12 m draft gives about 15.6 m.
    /// </summary>
    public double HullDepthToDraft { get; init; }

    /// <summary>When true the cargo forecast won't overwrite this group's typical draft.</summary>
    public bool DraftIsExpert { get; init; }

    /// <summary>
    /// Which level the draft is fitted from (`"Cargo"` or `"Boat"`); null when none.
    /// </summary>
    public string? DraftFitFrom { get; init; }

    /// <summary>min/max-draft via hulldepth: maintain depth-to-draft (hulldepth)</summary>
    public bool HullDepthIsExpert { get; init; }

    /// <summary>AIS→prop: dist_from_ais_to_prop = AisToSternToLength × L.</summary>
    public double AisToSternToLength { get; init; }
    /// <summary>
    /// PitchRatio and BladeAreaRatio have no default, so an entry that omits them gets 0. Every
    /// entry shown sets both.
    /// </summary>
    public double PitchRatio { get; init; }
    public double BladeAreaRatio { get; init; }

    /// <summary>
    /// The indexer throws KeyNotFoundException for any group that has no entry in All, so adding an
    /// enum member needs a matching entry.
    /// </summary>
    public static VesselGroupDefaults Get(PropwashVesselGroup group) => All[group];

    public override string ToString() => Name;

    /// <summary>group defaults forms described in its table (best practice = typical in basin ≈ typical at CLS).</summary>
    public static readonly IReadOnlyDictionary<PropwashVesselGroup, VesselGroupDefaults> All =
        new[]
        {
            new VesselGroupDefaults
            {
                // Every entry must carry a distinct Group, because ToDictionary throws on a
                // repeated key. Properties an entry leaves unset keep the class defaults, for
                // example DistFromSternToLength 0.02 and NumBlades 4. For a 200 m tanker, avgDraft
                // = 0.06 × 200 = 12 m and DWT = 0.0003 × 200^3.52 ≈ 37,700.
                Group = PropwashVesselGroup.Tanker, Name = "Tanker", IsMerchant = true,
                DwtA = 0.0003, DwtB = 3.52, DraftToLength = 0.06, MinToMaxDraft = 0.55,
                HullDepthToDraft = 1.301, AisToSternToLength = 0.15,
                PitchRatio = 0.80, BladeAreaRatio = 0.45,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.BulkCarrier, Name = "Carrier", IsMerchant = true,
                DwtA = 0.0002, DwtB = 3.50, DraftToLength = 0.043, MinToMaxDraft = 0.55,
                HullDepthToDraft = 1.814, AisToSternToLength = 0.15,
                PitchRatio = 0.80, BladeAreaRatio = 0.45,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.ContainerShip, Name = "Container", IsMerchant = true,
                DwtA = 0.0335, DwtB = 2.57, DraftToLength = 0.044, MinToMaxDraft = 0.65,
                HullDepthToDraft = 1.741, AisToSternToLength = 0.25,
                NumBlades = 5, PitchRatio = 1.00, BladeAreaRatio = 0.80,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.GeneralCargo, Name = "General Cargo", IsMerchant = true,
                DwtA = 0.0028, DwtB = 3.09, DraftToLength = 0.049, DraftFitFrom = "Cargo",
                MinToMaxDraft = 0.65, HullDepthToDraft = 1.420, AisToSternToLength = 0.20,
                PitchRatio = 0.90, BladeAreaRatio = 0.55,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.RoRoCargo, Name = "Roll-on/Roll-off Cargo", IsMerchant = true,
                DwtA = 0.0160, DwtB = 2.65, DraftToLength = 0.049, DraftFitFrom = "Cargo",
                MinToMaxDraft = 0.65, HullDepthToDraft = 1.298, AisToSternToLength = 0.8,
                PitchRatio = 0.90, BladeAreaRatio = 0.65, HubToPropDiam = 0.25,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.Passenger, Name = "Passenger", IsMerchant = true,
                DwtA = 0.0037, DwtB = 2.97, DraftToLength = 0.033,
                MinToMaxDraft = 0.70, HullDepthToDraft = 1.800, HullDepthIsExpert = true,
                AisToSternToLength = 0.775,
                PitchRatio = 1.00, BladeAreaRatio = 0.65, HubToPropDiam = 0.25,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.SmallBoat, Name = "Boat under 100m in length",
                DwtA = 0.0018, DwtB = 3.15, DraftToLength = 0.074, DraftFitFrom = "Boat",
                MinToMaxDraft = 0.70, HullDepthToDraft = 1.800, HullDepthIsExpert = true,
                AisToSternToLength = 0.7,
                PitchRatio = 0.90, BladeAreaRatio = 0.55,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.Tugboat, Name = "Tugboat",
                DraftToLength = 0.074, DraftFitFrom = "Boat",
                MinToMaxDraft = 0.70, HullDepthToDraft = 1.200, HullDepthIsExpert = true,
                AisToSternToLength = 0.5,
                PitchRatio = 0.80, BladeAreaRatio = 0.65, HubToPropDiam = 0.25,
            },
            new VesselGroupDefaults
            {
                Group = PropwashVesselGroup.AllVessels, Name = "All vessels",
                DwtA = 0.0021, DwtB = 3.10, DraftToLength = 0.050, DraftIsExpert = true,
                MinToMaxDraft = 0.60, HullDepthToDraft = 1.800, HullDepthIsExpert = true,
                AisToSternToLength = 0.5,
                PitchRatio = 0.90, BladeAreaRatio = 0.55,
            },
        }.ToDictionary(d => d.Group);
}

/// <summary>
/// One proposed field, with source metadata — rendered as a check-this-row
/// (Apply checkbox + formula chip + source badge + optional warning pill)
/// before applying.
/// </summary>
public sealed class FieldEstimate
{
    /// <summary>Ship field, e.g. "Ship.LengthOverall" or "ProwAngle".</summary>
    public string Field { get; init; } = "";

    /// <summary>Display label, e.g. "Length Overall (m)".</summary>
    public string Label { get; init; } = "";

    /// <summary>Current value; null when nothing's there yet.</summary>
    public double? Current { get; init; }

    /// <summary>The estimate; null when there's nothing to estimate, in which case "—" is shown
    /// rather than a number.</summary>
    public double? Proposed { get; init; }

    /// <summary>Whether <c>Current</c> is missing, matches <c>Proposed</c>, or differs from it.</summary>
    public FieldStatus Status { get; init; }

    /// <summary>The formula chip the user reads before checking the row, e.g. "rudDepth × 2/3".</summary>
    public string Formula { get; init; } = "";

    /// <summary>Where this estimate came from — decides the source badge.</summary>
    public EstimateSource Source { get; init; }

    /// <summary>Out-of-range warning shown as an extra pill, or null.</summary>
    public string? Warning { get; init; }

    /// <summary>
    /// True when the proposed value is out of range, rendered amber even if its status says otherwise.
    /// </summary>
    public bool IsOutOfRange { get; init; }

    /// <summary>Whether the row is checked for applying. UI mutable.</summary>
    public bool Apply { get; set; }

    /// <summary>
    /// A row with no Proposed value can never be applied, even if Apply is checked.
    /// </summary>
    public bool CanApply => Proposed.HasValue;
}

/// <summary>
/// Options for <see cref="PropwashShipEstimator.Estimate"/> — every choice the UI feeds in.
/// </summary>
public sealed class ShipEstimateOptions
{
    public ShipFillMode Mode { get; init; }

    /// <summary>null → try the cohort matrix/fallback (<see cref="VesselGroupResolver.ResolveForShip"/>); non-null → use exactly this group (the page's picker override).</summary>
    public PropwashVesselGroup? GroupOverride { get; init; }
    public TugArrangement Tug { get; init; }
    public NonPropelledHandling NonPropelled { get; init; }
}

/// <summary>
/// The whole result for one ship: the resolved cohort the proposals were derived from, the
/// proposed fields, and any warnings.
/// </summary>
public sealed class ShipEstimate
{
    /// <summary>
    /// This starts as an empty resolution, so it is non-null unless a caller explicitly sets null.
    /// </summary>
    public VesselGroupResolution Resolution { get; init; } = new();
    /// <summary>
    /// These collections are get-only and always non-null, so callers add to them rather than
    /// replace them.
    /// </summary>
    public List<FieldEstimate> Fields { get; } = [];
    public List<string> Warnings { get; } = [];
}
