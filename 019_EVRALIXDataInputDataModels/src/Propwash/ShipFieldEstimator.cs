/*
 * Proposes values for a ship's missing numeric fields and writes back the ones the user accepts.
 * Estimate resolves the vessel group, letting an options override or the ship's selected group
 * replace it, and hands it to a Run. The Run works through a fixed order: max draft first, then
 * min draft and hull depth from the draft, then length-based dimensions, then power, propeller
 * diameter, hub and offset, and finally fixed propeller defaults. Each proposal passes through
 * Add, which rounds it, classifies it against the stored value and remembers it so later formulas
 * can chain on it. Apply writes accepted rows through the same static field table and then
 * re-derives dist_between_props.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// Fills the missing numeric fields of a <see cref="ShipInfoData"/> ship from its AIS
    /// type, length, beam and the vessel-group coefficient set of the prop wash white paper
    /// (Eq 4.1–4.4).
    /// </summary>
    /// <remarks>
    /// Two concepts which must not be confused:
    /// <list type="bullet">
    /// <item><description><b>estimate</b> — a value computed by this class from ship
    /// characteristics; transient, held in <see cref="FieldEstimate.Proposed"/> until the
    /// user applies it.</description></item>
    /// <item><description><b>placeholder</b> — a value written by
    /// <see cref="ShipInfoLoader.electDefaults"/> when a field is missing from the
    /// definition files; a plausibility default, not a measurement. A field still holding a
    /// placeholder is reported as <see cref="FieldStatus.Placeholder"/>.</description></item>
    /// </list>
    /// </remarks>
    public static class ShipFieldEstimator
    {
        /// <summary>Below this length Eq 4.1/4.2 are not covered by the data.</summary>
        public const float SmallShipLength = 50f;

        /// <summary>
        /// Draft limit in metres: AIS track points are kept only when strictly below it, and
        /// CurrentValid treats a stored max_draft at or above it as missing.
        /// </summary>
        public const double ImplausibleDraft = 30d;

        public const string DeadweightNote =
            "Estimated with Eq 4.1 for information; EFDC+ does not use it. Once applied it is treated as a known DWT: max power is then computed from it and no longer changes with the vessel group.";

        /// <summary>
        /// Names absent from the field table come back unchanged, so LabelOf("length") returns
        /// "length".
        /// </summary>
        public static string LabelOf(string field) =>
            s_byName.TryGetValue(field, out FieldDef f) ? f.Label : field;

        /// <summary>
        /// Drops the unit suffix from " (" onward and lowercases the rest, so "Max draft (m)"
        /// becomes "max draft". Formula and warning texts use this form.
        /// </summary>
        private static string Plain(string field) => LabelOf(field).Split(" (")[0].ToLowerInvariant();

        // ---- main entry points ------------------------------------------------------

        /// <summary>Compute estimates for the ship's numeric fields.</summary>
        public static ShipEstimate Estimate(ShipInfoData ship, IEnumerable<ShipTrack> tracks = null,
            ShipEstimateOptions options = null, VesselTypeCatalog catalog = null)
        {
            // A null options argument gets a default ShipEstimateOptions instance.
            options ??= new ShipEstimateOptions();
            // Only a valid length (positive, not NaN, not -999) reaches the resolver; otherwise
            // null is passed so the sentinel is never treated as a size.
            VesselGroupResolution resolved = VesselGroupResolver.Resolve(ship.type, ValidOrNull(ship.length), catalog);
            // An override in the options takes precedence over the group selected on the ship. A
            // choice equal to the resolved group leaves the resolution untouched.
            var choice = options.GroupOverride ?? VesselGroupResolver.SelectedGroup(ship);
            if (choice is PropwashVesselGroup chosen && chosen != resolved.Group)
                resolved = VesselGroupResolver.Override(resolved, chosen);

            // A fresh Run per call keeps its chaining dictionaries from leaking between estimates.
            var run = new Run(ship, options, resolved);
            run.EstimateAll(tracks);
            return run.Result;
        }

        /// <summary>
        /// Apply the proposed values of the accepted, non-conflicting estimates.
        /// Returns the number of fields written.
        /// </summary>
        public static int Apply(ShipInfoData ship, IEnumerable<FieldEstimate> estimates)
        {
            int applied = 0;
            bool propellerChanged = false;
            foreach (FieldEstimate e in estimates)
            {
                // Skips rows the user left unticked, rows with no proposal (Unknown rows have
                // none) and fields outside the table.
                if (!e.Apply || !e.Proposed.HasValue || !s_byName.TryGetValue(e.Field, out FieldDef def))
                {
                    continue;
                }
                // The setter casts the already-rounded double to the field's type. Integer fields
                // truncate, so 1.0 becomes 1.
                def.Set(ship, e.Proposed.Value);
                applied++;
                // A change to either propeller input makes the derived spacing stale.
                propellerChanged |= e.Field is nameof(ShipInfoData.num_props) or nameof(ShipInfoData.prop_diam);
            }
            if (propellerChanged)
            {
                // Runs after the loop, so it sees both new values whatever their order in the
                // list. The spacing write is not counted in the returned number.
                SetDistBetweenProps(ship);
            }
            return applied;
        }

        /// <summary>
        /// <c>dist_between_props</c> is derived from <c>num_props</c> and
        /// <c>prop_diam</c>. Single-propeller ships keep the ship_def convention of 0.
        /// Returns null when the value should be left untouched.
        /// </summary>
        public static float? DistBetweenProps(int? numProps, float? propDiam)
        {
            // When either input is absent or holds the -999 sentinel, the result is the -999f
            // sentinel rather than null, so SetDistBetweenProps writes it.
            if (!numProps.HasValue || numProps == -999 ||
                !propDiam.HasValue || propDiam == -999f)
            {
                return -999f;
            }
            if (numProps == 1)
            {
                return 0f;
            }
            if (numProps > 1)
            {
                // Twin or more propellers are spaced two diameters apart: 2 propellers of 1.234 m
                // give 2.468, rounded to 2.47.
                return (float)System.Math.Round(2d * propDiam.Value, 2);
            }
            return null;    // num_props <= 0: keep the ship_def value untouched
        }

        /// <summary>Apply <see cref="DistBetweenProps"/> to a ship; returns whether it changed.</summary>
        public static bool SetDistBetweenProps(ShipInfoData ship)
        {
            // The lifted float? comparison means an equal stored value causes no write and returns
            // false.
            float? proposed = DistBetweenProps(ship.num_props, ship.prop_diam);
            if (proposed == null || ship.dist_between_props == proposed)
            {
                return false;
            }
            ship.dist_between_props = proposed;
            return true;
        }

        /// <summary>
        /// Derive the drafts from the hull depth and force them on the tug.
        /// Returns whether the ship was changed.
        /// </summary>
        /// <remarks>
        /// Only ships resolved to the tugboat group with a valid hull depth are changed;
        /// whatever draft is stored on the ship is overridden.
        /// </remarks>
        public static bool SetTugDraftsFromHullDepth(ShipInfoData ship, VesselTypeCatalog catalog = null)
        {
            // Without a usable hull depth the drafts are left as stored.
            if (ValidOrNull(ship.hull_depth) is not float hullDepth)
            {
                return false;
            }
            // The group comes from type and length alone, through Resolve. A group selected on the
            // ship does not take part here.
            if (VesselGroupResolver.Resolve(ship.type, ValidOrNull(ship.length), catalog).Group != PropwashVesselGroup.Tugboat)
            {
                return false;
            }
            VesselGroupDefaults g = VesselGroupDefaults.Get(PropwashVesselGroup.Tugboat);
            // Rounds to the table's decimals for each field, the same rounding Add applies, so a
            // later estimate compares equal to these values.
            var maxDraft = (float)Math.Round(hullDepth / g.HullDepthToDraft, s_byName[nameof(ShipInfoData.max_draft)].Decimals);
            // Min draft is derived from the rounded max draft, not from the raw quotient.
            var minDraft = (float)Math.Round(g.MinToMaxDraft * maxDraft, s_byName[nameof(ShipInfoData.min_draft)].Decimals);
            // A missing draft is read as -999, which can never match. The 1e-4 tolerance absorbs
            // float round-off, so an unchanged tug returns false without writing.
            if (Math.Abs(ship.max_draft.GetValueOrDefault(-999f) - maxDraft) < 1e-4 &&
                Math.Abs(ship.min_draft.GetValueOrDefault(-999f) - minDraft) < 1e-4)
            {
                return false;
            }
            ship.max_draft = maxDraft;
            ship.min_draft = minDraft;
            return true;
        }

        /// <summary>
        /// Kort nozzle for self-propelled tugboats, open propellers otherwise.
        /// </summary>
        public static int DefaultDucted(string type, float? length, VesselTypeCatalog catalog = null) =>
            DefaultDucted(VesselGroupResolver.Resolve(type, ValidOrNull(length), catalog));

        /// <summary>
        /// Overload that resolves the group from the whole ship record through ResolveShip.
        /// </summary>
        public static int DefaultDucted(ShipInfoData ship, VesselTypeCatalog catalog = null) =>
            DefaultDucted(VesselGroupResolver.ResolveShip(ship, catalog));

        /// <summary>
        /// Returns 1 only for a tugboat that has its own propulsion; towed tug-group vessels and
        /// every other group get 0.
        /// </summary>
        private static int DefaultDucted(VesselGroupResolution resolved) =>
            resolved.Group == PropwashVesselGroup.Tugboat && !resolved.IsNonPropelled ? 1 : 0;

        /// <summary>White paper Eq 4.1 deadweight tonnage from length.</summary>
        public static double DeadweightFromLength(VesselGroupDefaults g, double length)
        {
            // DwtA and DwtB are nullable, and .Value throws when a group has no Eq 4.1 fit. Each
            // caller here checks DwtA for null first.
            return g.DwtA.Value * Math.Pow(length, g.DwtB.Value);
        }

        /// <summary>White paper Eq 4.2.</summary>
        public static double PowerFromDeadweight(double dwt) =>
            dwt < 50000
                ? 0.0326 * Math.Pow(dwt, 1.3167)
                : 64696 * Math.Log(dwt) - 650483;

        /// <summary>White paper Eq 4.3: tugboat power from beam (m), hp.</summary>
        public static double PowerFromBeam(double beam) => 828.31 * Math.Exp(0.1587 * beam);

        /// <summary>White paper Eq 4.4: propeller diameter (m) from power (hp).</summary>
        public static double PropDiameterFromPower(double hp) => 0.1636 * Math.Pow(hp / 1.341, 0.3656);

        // ---- value helpers ----------------------------------------------------------

        private static double? ValidOrNull(double? v) =>
            v is null || double.IsNaN(v.Value) || v.Value == -999d || v.Value <= 0
                ? null
                : v;

        /// <summary>
        /// Delegates to the double overload, so NaN, -999, zero and negative values all become
        /// null. For example 0f gives null and 12.5f stays 12.5f.
        /// </summary>
        private static float? ValidOrNull(float? v) =>
            ValidOrNull((double?)v) is double d ? (float)d : null;

        // ---- field table ------------------------------------------------------------

        /// <summary>
        /// Editable & applicable numeric fields.
        /// </summary>
        private static readonly FieldDef[] s_fields = {
                new(nameof(ShipInfoData.max_draft), "Max draft (m)", 2, 0.3, 25, true,
                    s => s.max_draft, (s, v) => s.max_draft = (float)v),
                new(nameof(ShipInfoData.min_draft), "Min draft (m)", 2, 0.1, 25, true,
                    s => s.min_draft, (s, v) => s.min_draft = (float)v),
                new(nameof(ShipInfoData.hull_depth), "Hull depth (m)", 2, 0.3, 45, true,
                    s => s.hull_depth, (s, v) => s.hull_depth = (float)v),
                new(nameof(ShipInfoData.deadweight_tonnage), "Deadweight tonnage (t)", 0, 1, 600000, true,
                    s => s.deadweight_tonnage, (s, v) => s.deadweight_tonnage = (float)v),
                new(nameof(ShipInfoData.ais_to_stern), "AIS to stern (m)", 2, 0, 500, false,
                    s => s.ais_to_stern, (s, v) => s.ais_to_stern = (float)v),
                new(nameof(ShipInfoData.dist_from_stern), "Propeller from stern (m)", 2, 0, 500, false,
                    s => s.dist_from_stern, (s, v) => s.dist_from_stern = (float)v),
                new(nameof(ShipInfoData.max_power), "Max power (hp)", 0, 10, 110000, true,
                    s => s.max_power, (s, v) => s.max_power = (float)v),
                new(nameof(ShipInfoData.prop_diam), "Propeller diameter (m)", 2, 0.2, 11, true,
                    s => s.prop_diam, (s, v) => s.prop_diam = (float)v),
                new(nameof(ShipInfoData.prop_hub_diam), "Hub diameter (m)", 2, 0.02, 4, true,
                    s => s.prop_hub_diam, (s, v) => s.prop_hub_diam = (float)v),
                new(nameof(ShipInfoData.prop_offset), "Propeller offset (m)", 2, -8, 2, false,
                    s => s.prop_offset, (s, v) => s.prop_offset = (float)v),
                new(nameof(ShipInfoData.num_props), "Number of propellers", 0, 1, 6, true,
                    s => s.num_props, (s, v) => s.num_props = (int)v),
                new(nameof(ShipInfoData.num_blades), "Number of blades", 0, 2, 7, true,
                    s => s.num_blades, (s, v) => s.num_blades = (int)v),
                new(nameof(ShipInfoData.pitch_ratio), "Pitch ratio", 2, 0.5, 2.5, true,
                    s => s.pitch_ratio, (s, v) => s.pitch_ratio = (float)v),
                new(nameof(ShipInfoData.blade_area_ratio), "Blade area ratio", 2, 0.2, 1.2, true,
                    s => s.blade_area_ratio, (s, v) => s.blade_area_ratio = (float)v),
                new(nameof(ShipInfoData.ducted), "Ducted propeller (0/1)", 0, 0, 1, false,
                    s => s.ducted, (s, v) => s.ducted = (float)v),
                new(nameof(ShipInfoData.active_flag), "Active flag (0/1)", 0, 0, 1, false,
                    s => s.active_flag, (s, v) => s.active_flag = (int)v),
        };

        /// <summary>
        /// ToDictionary throws on a duplicate name, so each field appears once. The indexer lookups
        /// used elsewhere throw for names not in the table.
        /// </summary>
        private static readonly Dictionary<string, FieldDef> s_byName =
            s_fields.ToDictionary(f => f.Name);

        /// <summary>
        /// Rows reported as unknown for a vessel without its own propulsion. Their order in the
        /// preview follows the set's enumeration order, which HashSet does not promise.
        /// </summary>
        private static readonly HashSet<string> s_propulsionFields = new()
        {
            nameof(ShipInfoData.max_power), nameof(ShipInfoData.prop_diam),
            nameof(ShipInfoData.prop_hub_diam), nameof(ShipInfoData.prop_offset),
            nameof(ShipInfoData.num_props), nameof(ShipInfoData.num_blades),
            nameof(ShipInfoData.pitch_ratio), nameof(ShipInfoData.blade_area_ratio),
            nameof(ShipInfoData.ducted)
        };

        /// <summary>
        /// Built once at type initialisation and excludes active_flag, which Estimate sets only
        /// through the non-propelled Deactivate option.
        /// </summary>
        public static IReadOnlyList<string> FieldNames { get; } =
            s_fields.Where(f => f.Name != nameof(ShipInfoData.active_flag)).Select(f => f.Name).ToList();

        /// <summary>
        /// Decimals sets the rounding of proposals, and Min and Max bound the plausible range.
        /// ZeroIsMissing makes zero or negative stored values count as missing; fields without it,
        /// such as prop_offset (range −8 to 2), keep 0 as a real value. Get widens the stored value
        /// to double? and Set casts back.
        /// </summary>
        private sealed record FieldDef(string Name, string Label, int Decimals, double Min, double Max,
            bool ZeroIsMissing, Func<ShipInfoData, double?> Get, Action<ShipInfoData, double> Set);

        /// <summary>
        /// Per-call state of one estimate. EstimateAll must be called once, and Result is complete
        /// only afterwards.
        /// </summary>
        private sealed class Run
        {
            private readonly ShipInfoData m_ship;
            private readonly ShipEstimateOptions m_options;
            private readonly VesselGroupDefaults m_g;
            public ShipEstimate Result { get; }

            /// <summary>Values already decided this run (proposed or existing), for chained formulas.</summary>
            private readonly Dictionary<string, double?> m_effective = new();
            /// <summary>
            /// Fields whose effective value came from this run. Add uses it to tag values derived
            /// from other estimates.
            /// </summary>
            private readonly HashSet<string> m_estimated = new();

            public Run(ShipInfoData ship, ShipEstimateOptions options, VesselGroupResolution resolved)
            {
                m_ship = ship;
                m_options = options;
                // Coefficients come from the final resolution, which already includes any
                // override, so every ratio below follows the chosen group.
                m_g = VesselGroupDefaults.Get(resolved.Group);
                Result = new ShipEstimate { Resolution = resolved };
                // The resolver's own warning is listed before any warning raised during
                // estimation.
                if (resolved.Warning != null)
                {
                    Result.Warnings.Add(resolved.Warning);
                }
            }

            /// <summary>
            /// In Recalculate mode, fields that already hold values are re-proposed and re-chained
            /// instead of skipped.
            /// </summary>
            private bool Recalculate => m_options.Mode == ShipFillMode.Recalculate;

            public void EstimateAll(IEnumerable<ShipTrack> tracks)
            {
                // Read once from the stored ship. dwt is never replaced by this run's Eq 4.1
                // proposal, so power uses only a stored DWT or its own Eq 4.1 step.
                double? L = ValidOrNull(m_ship.length);
                double? B = ValidOrNull(m_ship.beam);
                double? dwt = ValidOrNull(m_ship.deadweight_tonnage);
                VesselGroupResolution resolved = Result.Resolution;

                // Compares the raw stored length. The estimates still use 30 m; only a warning is
                // added.
                if (m_ship.length == 30f)
                {
                    Result.Warnings.Add("Length is exactly 30 m, the default the ship loader writes when length is missing.");
                }
                // Raised only when no DWT is stored and the group was not chosen by the user.
                if (resolved.IsCargoSubtypeUnknown && dwt == null && !resolved.IsOverride)
                {
                    Result.Warnings.Add("Cargo subtype unknown: General Cargo coefficients assumed (select Carrier / Container / Roll-on/Roll-off Cargo if known).");
                }
                if (resolved.IsNonPropelled)
                {
                    Result.Warnings.Add("Vessel has no own propulsion; its prop wash comes from the towing vessel.");
                }

                // Pools the draft of every point of every track, with null tracks read as none.
                // Zero, negative and implausibly deep drafts are dropped, so points of 4.2, 6.8
                // and 31 m leave a maximum of 6.8.
                var drafts = (tracks ?? Enumerable.Empty<ShipTrack>())
                    .SelectMany(t => t.track).Select(p => p.d).Where(d => d > 0 && d < ImplausibleDraft).ToList();

                // ---- draft ------------------------------------------------------
                // Tugboats with a known hull depth derive the draft from it; otherwise the
                // max AIS draft is used, else a ratio of the length.
                double? hullDepth = m_g.Group == PropwashVesselGroup.Tugboat ? CurrentValid(s_byName[nameof(ShipInfoData.hull_depth)]) : null;
                // hullDepth is non-null only for a tug with a valid stored hull depth. The draft
                // is then depth divided by the group ratio, and hull depth itself is not
                // re-estimated below.
                if (hullDepth != null)
                {
                    Add(nameof(ShipInfoData.max_draft), hullDepth / m_g.HullDepthToDraft, EstimateSource.ExpertDefault,
                        $"hull depth ÷ {m_g.HullDepthToDraft:0.###}",
                        drafts.Count > 0 ? $"known hull depth used instead of the max AIS draft ({drafts.Max():0.00} m)" : null,
                        input: nameof(ShipInfoData.hull_depth));
                }
                else if (drafts.Count > 0)
                {
                    // An AIS-derived draft takes precedence over the length ratio.
                    Add(nameof(ShipInfoData.max_draft), drafts.Max(), EstimateSource.AisData,
                        $"max AIS draft of {drafts.Count} track points");
                }
                else if (L != null)
                {
                    // Fishing boats in the small-boat group use their own draft ratio: a 20 m boat
                    // gets 0.068 × 20 = 1.36 m.
                    bool smallBoat = m_g.Group == PropwashVesselGroup.SmallBoat && resolved.CsvGroup == "Fishing";
                    double k = smallBoat ? 0.068 : m_g.DraftToLength;
                    Add(nameof(ShipInfoData.max_draft), k * L,
                        m_g.DraftIsExpert ? EstimateSource.ExpertDefault : EstimateSource.WhitePaper,
                        $"{k:0.###} × length (Fig 4.2 \"{(smallBoat ? "Fishing boat" : m_g.DraftFitFrom ?? m_g.Name)}\" fit)",
                        m_g.Group == PropwashVesselGroup.Tugboat ? "Boat draft ratio used; tugs usually draw more for their length." : null,
                        input: "length");
                }
                else
                {
                    // Unknown lists the row only when no valid max_draft is stored.
                    Unknown(nameof(ShipInfoData.max_draft), "requires length or AIS draft");
                }

                // ---- depth and min draft, derived from draft ---------------------
                Ratio(nameof(ShipInfoData.min_draft), m_g.MinToMaxDraft, nameof(ShipInfoData.max_draft), EstimateSource.WhitePaper);
                // Skipped for tugs whose stored hull depth already fed the draft. Min draft above
                // reads max draft through Eff, so it chains on the draft just proposed when that
                // draft was missing or recalculated.
                if (hullDepth == null)
                {
                    Ratio(nameof(ShipInfoData.hull_depth), m_g.HullDepthToDraft, nameof(ShipInfoData.max_draft),
                        m_g.HullDepthIsExpert ? EstimateSource.ExpertDefault : EstimateSource.WhitePaper);
                }

                // ---- dimensions ------------------------------------------------
                if (L != null && m_g.DwtA != null)
                {
                    // Proposed unticked. As DeadweightNote says, applying it turns it into a known
                    // DWT, which then drives the power estimate on later runs.
                    Add(nameof(ShipInfoData.deadweight_tonnage), DeadweightFromLength(m_g, L.Value),
                        EstimateSource.WhitePaper, $"Eq 4.1: {m_g.DwtA} × L^{m_g.DwtB}", L < SmallShipLength ? "Eq 4.1 has no data below 50 m." : null,
                        input: nameof(ShipInfoData.length), uncheckedByDefault: true);
                }
                else
                {
                    // The reason names the group when it lacks a fit, and otherwise asks for
                    // length.
                    Unknown(nameof(ShipInfoData.deadweight_tonnage), m_g.DwtA == null ? "no Eq 4.1 fit for " + m_g.Name : "requires length");
                }

                if (L != null)
                {
                    // ais_to_stern has ZeroIsMissing off, so a stored 0 counts as an existing
                    // value and is kept unless recalculating.
                    Add(nameof(ShipInfoData.ais_to_stern), m_g.AisToSternToLength * L,
                        m_g.Group == PropwashVesselGroup.RoRoCargo ? EstimateSource.ExpertDefault : EstimateSource.WhitePaper,
                        $"{m_g.AisToSternToLength:0.###} × length",
                        input: nameof(ShipInfoData.length));
                    // Tractor tugs place the propeller at 0.6 × length from the stern; a 30 m
                    // tractor tug gets 18.00 m.
                    double dpsRatio = m_g.Group == PropwashVesselGroup.Tugboat && m_options.Tug == TugArrangement.Tractor
                        ? 0.6
                        : m_g.DistFromSternToLength;
                    Add(nameof(ShipInfoData.dist_from_stern), dpsRatio * L, EstimateSource.WhitePaper,
                        $"{dpsRatio:0.###} × length",
                        input: nameof(ShipInfoData.length));
                }
                else
                {
                    Unknown(nameof(ShipInfoData.ais_to_stern), "requires length");
                    Unknown(nameof(ShipInfoData.dist_from_stern), "requires length");
                }

                // ---- propulsion ------------------------------------------------
                if (resolved.IsNonPropelled && m_options.NonPropelled != NonPropelledHandling.Estimate)
                {
                    // A vessel without its own propulsion gets no propulsion estimates unless the
                    // options ask for them. Each field is listed only when it is missing.
                    foreach (string f in s_propulsionFields)
                    {
                        Unknown(f, "no own propulsion");
                    }
                    if (m_options.NonPropelled == NonPropelledHandling.Deactivate)
                    {
                        // force lists the row as Missing, so it is pre-ticked. It adds no row when
                        // active_flag is already 0.
                        Add(nameof(ShipInfoData.active_flag), 0, EstimateSource.ExpertDefault, "deactivate non-propelled vessel",
                            force: true);
                    }
                    // Returning here also skips the power-source warning and the
                    // propeller-versus-draft check.
                    return;
                }

                // Must run before the diameter step, which reads max power through Eff.
                EstimatePower(L, B, dwt);
                // Only a warning; the power estimate is still proposed.
                if (m_ship.power_source == 1)
                {
                    Result.Warnings.Add("Power source is Revolutions: EFDC+ uses max revolutions, so the estimated max power is not used unless the ship is switched to Horsepower.");
                }

                // This is the power proposed just above when max_power was missing or
                // recalculated, else the stored value.
                double? power = Eff(nameof(ShipInfoData.max_power));
                if (power != null)
                {
                    // For P = 6030 hp: 6030 / 1.341 ≈ 4497, raised to 0.3656 ≈ 21.65, times 0.1636
                    // ≈ 3.54 m.
                    Add(nameof(ShipInfoData.prop_diam), PropDiameterFromPower(power.Value), EstimateSource.WhitePaper,
                        $"Eq 4.4: 0.1636 × (P / 1.341)^0.3656, P = {power:0} hp", input: nameof(ShipInfoData.max_power));
                }
                else
                {
                    Unknown(nameof(ShipInfoData.prop_diam), "requires max power");
                }

                // Both are read after their own Add calls, so they reflect this run's chaining.
                double? propDiam = Eff(nameof(ShipInfoData.prop_diam));
                double? draft = Eff(nameof(ShipInfoData.max_draft));
                if (propDiam != null)
                {
                    // Hub and offset follow the effective diameter, proposed or stored.
                    Add(nameof(ShipInfoData.prop_hub_diam), m_g.HubToPropDiam * propDiam, EstimateSource.WhitePaper,
                        $"{m_g.HubToPropDiam:0.##} × prop diameter", input: nameof(ShipInfoData.prop_diam));
                    // A 3.54 m propeller gets an offset of −1.947, rounded to −1.95 m.
                    Add(nameof(ShipInfoData.prop_offset), -0.55 * propDiam, EstimateSource.ExpertDefault,
                        $"{-0.55:0.##} × prop diameter (tip 5 % Dp above hull bottom)", input: nameof(ShipInfoData.prop_diam));
                }
                else
                {
                    Unknown(nameof(ShipInfoData.prop_hub_diam), "requires propeller diameter");
                    Unknown(nameof(ShipInfoData.prop_offset), "requires propeller diameter");
                }

                // Always proposed as 1. Add shows it only if num_props is missing, or differs from
                // the stored count in Recalculate mode. Applying it triggers the spacing update in
                // Apply.
                Add(nameof(ShipInfoData.num_props), 1, EstimateSource.ExpertDefault, "single propeller (most vessels)");
                Add(nameof(ShipInfoData.num_blades), m_g.NumBlades, m_g.Group == PropwashVesselGroup.ContainerShip ? EstimateSource.ExpertDefault : EstimateSource.WhitePaper,
                    m_g.Name + " default");
                Add(nameof(ShipInfoData.pitch_ratio), m_g.PitchRatio, EstimateSource.WhitePaper, m_g.Name + " default (White Paper 0.8–1.8)");
                Add(nameof(ShipInfoData.blade_area_ratio), m_g.BladeAreaRatio, EstimateSource.WhitePaper, m_g.Name + " default (White Paper 0.4–0.6, ≤ 1.0)");
                // Same rule as DefaultDucted, except that non-propelled tugs reach this line only
                // when the options ask for estimates.
                bool ducted = m_g.Group == PropwashVesselGroup.Tugboat;
                Add(nameof(ShipInfoData.ducted), ducted ? 1 : 0, EstimateSource.ExpertDefault,
                    ducted ? "ducted (tugs usually have Kort nozzles)" : "open propeller (most vessels)");

                // Compares effective values: a 3.54 m propeller against a 3.20 m draft raises the
                // warning.
                if (draft != null && propDiam != null && propDiam > draft)
                {
                    Result.Warnings.Add($"Propeller diameter ({propDiam:0.00} m) exceeds max draft ({draft:0.00} m).");
                }
            }

            /// <summary>
            /// Tugs use the beam formula only, even when a DWT is known. For B = 10 m: 828.31 ×
            /// e^1.587 ≈ 828.31 × 4.889 ≈ 4050 hp.
            /// </summary>
            private void EstimatePower(double? L, double? B, double? dwt)
            {
                if (m_g.Group == PropwashVesselGroup.Tugboat)
                {
                    if (B != null)
                    {
                        Add(nameof(ShipInfoData.max_power), PowerFromBeam(B.Value), EstimateSource.WhitePaper,
                            $"Eq 4.3: 828.31 × exp(0.1587 × B), B = {B:0.##} m", input: nameof(ShipInfoData.beam));
                    }
                    else
                    {
                        Unknown(nameof(ShipInfoData.max_power), "tugboat power (Eq 4.3) requires beam");
                    }
                    return;
                }

                // Attached to whichever Eq 4.2 proposal is made for ships shorter than 50 m.
                string? note = L != null && L < SmallShipLength ? "Eq 4.1/4.2 has no data below 50 m and under-predicts small-ship power." : null;
                // A stored DWT goes straight into Eq 4.2: 10000 t gives 0.0326 × 10000^1.3167 ≈
                // 6030 hp. From 50000 t the log branch applies, so 60000 t gives 64696 × ln 60000
                // − 650483 ≈ 61300 hp.
                if (dwt != null)
                {
                    Add(nameof(ShipInfoData.max_power), PowerFromDeadweight(dwt.Value), EstimateSource.WhitePaper,
                        $"Eq 4.2 from DWT = {dwt:0} t", note);
                }
                else if (L != null && m_g.DwtA != null)
                {
                    // Recomputed rather than read from m_effective, so power follows the group's
                    // Eq 4.1 fit whether or not the DWT row is applied.
                    double estDwt = DeadweightFromLength(m_g, L.Value);
                    Add(nameof(ShipInfoData.max_power), PowerFromDeadweight(estDwt), EstimateSource.WhitePaper,
                        $"Eq 4.1 → 4.2: DWT = {m_g.DwtA} × L^{m_g.DwtB} = {estDwt:0} t", note,
                        input: nameof(ShipInfoData.length));
                }
                else
                {
                    Unknown(nameof(ShipInfoData.max_power), "requires length or deadweight tonnage");
                }
            }

            /// <summary>
            /// Proposes ratio × the effective input, or lists the field as unknown, e.g. "requires
            /// max draft".
            /// </summary>
            private void Ratio(string field, double ratio, string input, EstimateSource source)
            {
                double? value = Eff(input);
                if (value == null)
                {
                    Unknown(field, "requires " + Plain(input));
                    return;
                }
                Add(field, ratio * value, source, $"{ratio:0.###} × {Plain(input)}", input: input);
            }

            /// <summary>Value a formula should use: proposed earlier this run, otherwise the existing ship value.</summary>
            private double? Eff(string field)
            {
                // An entry made this run wins even over a valid stored value. Otherwise the stored
                // value is used after the missing-value checks.
                return m_effective.TryGetValue(field, out double? v) ? v : CurrentValid(s_byName[field]);
            }

            /// <summary>
            /// The field's current value on the ship, or null when it is missing.
            /// </summary>
            private double? CurrentValid(FieldDef def)
            {
                // -999 is the missing-value sentinel used throughout the ship records.
                double? v = def.Get(m_ship);
                if (v is null || double.IsNaN(v.Value) || v.Value == -999d)
                {
                    return null;
                }
                // For fields such as prop_offset, where zero or negative values are legitimate,
                // this check is off.
                if (def.ZeroIsMissing && v <= 0)
                {
                    return null;
                }
                if (def.Name == nameof(ShipInfoData.max_draft) && v >= ImplausibleDraft)
                {
                    return null;  // implausible draft, treated as missing
                }
                return v;
            }

            /// <summary>
            /// Classifies the stored value: Missing when invalid, Placeholder when it still looks
            /// like a loader default and the proposal differs, and Existing otherwise.
            /// </summary>
            private FieldStatus StatusOf(FieldDef def, double? current, double proposed)
            {
                if (CurrentValid(def) is null)
                {
                    return FieldStatus.Missing;
                }
                // dist_from_stern and prop_offset count as placeholders at exactly 0. A hub
                // diameter of one tenth of the propeller diameter (0.30 m for 3.00 m) counts as
                // one too.
                bool placeholder = def.Name switch
                {
                    nameof(ShipInfoData.dist_from_stern) or nameof(ShipInfoData.prop_offset) => current == 0,
                    // electDefaults' rough numeric placeholder, only a placeholder if the
                    // value still matches it
                    nameof(ShipInfoData.prop_hub_diam) =>
                        ValidOrNull(m_ship.prop_diam) is float d && Math.Abs(current!.Value - 0.1 * d) < 1e-3,
                    _ => false
                };
                // A placeholder equal to the proposal is reported as Existing, so no row is added
                // for it outside Recalculate mode.
                return placeholder && Math.Abs(current!.Value - proposed) > 1e-6 ? FieldStatus.Placeholder : FieldStatus.Existing;
            }

            /// <summary>
            /// Single gate for proposals. It rounds, decides whether the row is shown, sets
            /// warnings and ticks, and records the value for chained formulas.
            /// </summary>
            private void Add(string field, double? value, EstimateSource source, string formula,
                string? warning = null, string? input = null, bool force = false,
                bool uncheckedByDefault = false)
            {
                // A null value, e.g. ratio × a missing input, becomes an Unknown row with the
                // formula text as its reason.
                if (value == null)
                {
                    Unknown(field, formula);
                    return;
                }
                FieldDef def = s_byName[field];
                // Rounding to the table's decimals: 6027.7 hp becomes 6028.
                double proposed = Math.Round(value.Value, def.Decimals);
                // The raw stored value, which may still be -999 or NaN, is used for comparisons.
                double? current = def.Get(m_ship);

                // A forced field that already holds the value adds no row.
                if (force && current != null && Math.Abs(current.Value - proposed) < 1e-6)
                {
                    return; // forcing a field to a value it already holds adds nothing to the preview
                }
                // Forced rows skip classification and count as Missing, so they are pre-ticked.
                FieldStatus status = force ? FieldStatus.Missing : StatusOf(def, current, proposed);
                // Values already on the ship are left alone. Placeholder rows pass this check.
                if (!force && status == FieldStatus.Existing && !Recalculate)
                {
                    return; // keep user-set values unless recalculating
                }
                // In Recalculate mode, an existing value that equals the proposal adds no row.
                if (status == FieldStatus.Existing && current != null && Math.Abs(current.Value - proposed) < 1e-6)
                {
                    return;
                }
                // Flags a chain built on an unconfirmed estimate, e.g. a min draft computed from
                // an estimated max draft.
                if (input != null && m_estimated.Contains(input))
                {
                    warning = Join(warning, "derived from estimated " + Plain(input));
                }
                // Out-of-range proposals are still listed but left unticked, e.g. 120000 hp
                // against a maximum of 110000.
                bool outlier = proposed < def.Min || proposed > def.Max;
                if (outlier)
                {
                    warning = Join(warning, $"outside the plausible range {def.Min}–{def.Max}");
                }
                // The -999 sentinel is shown as no current value. Only Missing rows that are in
                // range and not marked unticked start ticked; placeholder and recalculated rows
                // must be ticked by the user.
                Result.Fields.Add(new FieldEstimate
                {
                    Field = field,
                    Label = def.Label,
                    Current = current == -999f ? null : current,
                    Proposed = proposed,
                    Status = status,
                    Source = source,
                    Formula = formula,
                    Warning = warning,
                    IsOutOfRange = outlier,
                    Apply = status == FieldStatus.Missing && !outlier && !uncheckedByDefault
                });
                // A placeholder kept outside Recalculate mode is not recorded here, so later
                // formulas read the stored placeholder through Eff.
                if (status == FieldStatus.Missing || Recalculate)
                {
                    m_effective[field] = proposed;
                    m_estimated.Add(field);
                }
            }

            /// <summary>
            /// Lists a field that cannot be estimated, but only when it is missing on the ship. The
            /// row has no proposal, so Apply skips it.
            /// </summary>
            private void Unknown(string field, string reason)
            {
                FieldDef def = s_byName[field];
                if (CurrentValid(def) != null)
                {
                    return;
                }
                Result.Fields.Add(new FieldEstimate
                {
                    Field = field,
                    Label = def.Label,
                    Status = FieldStatus.Missing,
                    Source = EstimateSource.Unknown,
                    Formula = reason
                });
            }

            /// <summary>
            /// Appends to an existing warning with "; " and returns b alone when there is none.
            /// </summary>
            private static string Join(string? a, string b) => string.IsNullOrEmpty(a) ? b : a + "; " + b;
        }
    }
}
