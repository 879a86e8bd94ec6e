/*
 * Builds the help page for the ship-field fill tool as one HTML string: a scoped style block, then
 * numbered sections on group mapping, field estimates, reference values, expert defaults, preview
 * columns and sources. Most figures are not typed in. They are read at build time from
 * VesselGroupDefaults, and for the cargo example they are run through ShipFieldEstimator, so the
 * page follows changes to those values. BuildHtml is the only public entry, and the small helpers
 * append to or format for one shared StringBuilder. Table headers, group names and link URLs are
 * HTML-encoded, while paragraph, list and body-cell text is inserted raw as markup.
 */
using System.Globalization;
using System.Net;
using System.Text;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The "?" help shown next to the Fill Missing Ship Fields tool: explains the vessel group mapping, the
/// estimation formulas, the reference values behind every estimate, what each field does in EFDC+, and
/// how to read the preview. Drawn from the EFDC+ Propeller Wash White Paper (EVRALIX, 2021), Section 4.5, and
/// the PIANC 2015 data set behind its regressions.
/// </summary>
public static class PropwashFillHelp
{
    /// <summary>
    /// The invariant culture formats every number on the page the same way, with a period as
    /// decimal mark and a comma as thousands separator, whatever the user's regional settings; both
    /// F and the Est helper use it.
    /// </summary>
    private static readonly CultureInfo s_ci = CultureInfo.InvariantCulture;

    /// <summary>The help as a self-contained HTML fragment (shown in the help dialog).</summary>
    public static string BuildHtml()
    {
        StringBuilder sb = new StringBuilder();
        // Both the Section 3 header and every Row call read this one list, so each value column
        // sits under its own group's name.
        List<VesselGroupDefaults> groups = VesselGroupDefaults.All.Values.ToList();

        // Every rule is scoped under the pwhelp class of the div opened next, so these styles
        // reach only this fragment and not the rest of the dialog it is placed in.
        sb.AppendLine("<style>" +
            ".pwhelp { padding: 6px 24px 24px 24px; font-size: 13px; }" +
            ".pwhelp h1 { font-size: 20px; font-weight: 700; margin: 12px 0 14px 0; }" +
            ".pwhelp h2 { font-size: 16px; font-weight: 700; margin: 24px 0 10px 0; padding-bottom: 4px; border-bottom: 1px solid #ccc; }" +
            ".pwhelp h3 { font-size: 14px; font-weight: 700; margin: 16px 0 8px 0; }" +
            ".pwhelp p { margin: 0 0 10px 0; }" +
            ".pwhelp ol, .pwhelp ul { margin: 0 0 10px 0; padding-left: 28px; }" +
            ".pwhelp li { margin-bottom: 4px; }" +
            ".pwhelp table { border-collapse: collapse; margin: 4px 0 12px 0; }" +
            ".pwhelp th, .pwhelp td { padding: 4px 8px; vertical-align: top; text-align: left; }" +
            ".pwhelp td.num { text-align: center; }" +
            "</style>");
        sb.AppendLine("<div class=\"pwhelp\">");

        sb.AppendLine("<h1>Fill Missing Ship Fields by Vessel Group</h1>");
        P(sb, "Missing ship and propeller fields are estimated from the ship's vessel group, following " +
            "the EFDC+ Propeller Wash White Paper (EVRALIX, 2021), Section 4.5 Data Input Guidelines. " +
            "Where the White Paper gives only a range, a typical value inside that range is used for " +
            "each vessel group. Where the White Paper gives no guidance, an <b>expert default</b> is " +
            "used and marked as such in the preview.");
        P(sb, "In <b>Missing fields only</b> mode an existing value is never changed. In " +
            "<b>Also recalculate existing</b> mode existing values are proposed too, but those rows " +
            "start unchecked. Nothing is written until <b>Apply</b>.");

        // ------------------------------------------------------------------ vessel group mapping
        sb.AppendLine("<h2>1. How the vessel group is decided</h2>");
        P(sb, "The White Paper vessel groups carry the formulas. The ship's <i>Vessel Type</i> is mapped " +
            "onto them in this order:");
        sb.AppendLine("<ol>");
        Li(sb, "A specific type from the ship database or VesselFinder (e.g. <i>Bulk Carrier</i>, " +
            "<i>Container Ship</i>, <i>Crude Oil Tanker</i>, <i>Ro-Ro Cargo Ship</i>, <i>Tug</i>) decides " +
            "the group directly.");
        Li(sb, "Otherwise the AIS vessel type code or AIS group " +
            "(Data\\VesselTypeCodes.csv, NOAA Marine Cadastre) is mapped as in the table below.");
        Li(sb, "The group can always be changed per ship in the preview. This is the only way to choose " +
            "Carrier, Container or Roll-on/Roll-off Cargo for a ship known " +
            "only from AIS: the AIS code cannot tell cargo subtypes apart (its second digit is the " +
            "hazardous-cargo category).");
        sb.AppendLine("</ol>");

        // "&lt;" is written as an entity because body cells are not encoded.
        Table(sb,
            new[] { "AIS group", "AIS codes (examples)", "White Paper group" },
            new[]
            {
                new[] { "Tanker", "80–89", "Tanker" },
                new[] { "Passenger", "60–69", "Passenger" },
                new[] { "Cargo", "70–79", "General Cargo <i>(assumed — see Cargo subtypes below)</i>" },
                new[] { "Tug Tow", "31, 32, 52", "Tugboat (any length)" },
                new[] { "Fishing, Pleasure Craft/Sailing, Military, Other", "30, 35–37, 50–59, 90–99…",
                    $"{N(PropwashVesselGroup.SmallBoat)} if length &lt; {F(100)} m, " +
                    $"otherwise {N(PropwashVesselGroup.AllVessels)}" },
                new[] { "Not Available", "0, blank", N(PropwashVesselGroup.AllVessels) },
            });

        // Cargo subtypes get their own sub-section here, right after the mapping table whose Cargo
        // row points the reader to it.
        CargoSubtypes(sb);

        P(sb, "Barges, pontoons, FPSO/FSO and other vessels without their own propulsion are flagged: " +
            "by default only hull fields are estimated, because their prop wash comes from the towing vessel.");

        // ------------------------------------------------------------------ how each field is estimated
        sb.AppendLine("<h2>2. How each field is estimated</h2>");
        // The "Section 3" anchor jumps to the h2 with id "ref" further down, so that heading must
        // keep that id for the link to work.
        P(sb, "L = length overall (m), B = beam (m), DWT = deadweight tonnage (t), P = max power (hp), " +
            $"Dp = propeller diameter (m). Each ratio has one value per vessel group, listed in " +
            "<a href=\"#ref\">Section 3</a>. Fields are estimated in this order, so a later field may use " +
            "an earlier estimate; such values are marked \"derived from estimated …\".");

        // The ranges here come from Span, which scans all groups on each call, and the tugboat
        // hull-depth ratio is read from its defaults, so that text follows the data; the literal
        // 0.068, 30 m, 0.6 and 50 m figures are fixed text.
        Table(sb, new[] { "Field", "Estimate", "Source" }, new[]
        {
            new[] { "Max draft",
                $"Tugboat with a known hull depth: hull depth ÷ " +
                $"{F(VesselGroupDefaults.Get(PropwashVesselGroup.Tugboat).HullDepthToDraft)}, ahead of the AIS draft. " +
                $"Otherwise the largest AIS draft of the ship's track points; otherwise draft ratio × L, " +
                $"{Span(g => g.DraftToLength)} (fishing boats {F(0.068)}). " +
                $"A stored max draft ≥ {F(30)} m is treated as missing.",
                "AIS track / White Paper 4.5.1.1, Fig 4.2 (fit per vessel type)" },
            new[] { "Min draft", $"min draft ratio × max draft, {Span(g => g.MinToMaxDraft)}",
                "White Paper 4.5.1.1 (45–70 %)" },
            new[] { "Hull depth", $"hull depth ratio × max draft, {Span(g => g.HullDepthToDraft)}",
                "White Paper 4.5.1.2, Fig 4.3 (fit per vessel type)" },
            new[] { "AIS to stern", $"AIS position ratio × L, {Span(g => g.AisToSternToLength)}",
                "White Paper 4.5.1.3" },
            new[] { "Propeller from stern",
                $"propeller position ratio × L; tractor tug {F(0.6)} × L",
                "White Paper 4.5.1.4" },
            new[] { "Deadweight tonnage",
                "Eq 4.1: DWT = a × L<sup>b</sup>. <b>Unchecked by default:</b> Estimated with Eq 4.1 for " +
                "information; EFDC+ does not use it. Once applied it is treated as a known DWT: max power is " +
                "then computed from it and no longer changes with the vessel group.",
                "White Paper 4.5.1.6" },
            new[] { "Max power",
                "Tugboat: Eq 4.3 P = 828.31 × e<sup>0.1587 × B</sup> (requires beam).<br>" +
                "Other vessels with a known DWT: Eq 4.2.<br>" +
                $"Otherwise: Eq 4.1 → Eq 4.2. Below L = {F(50d)} m these are flagged: the regressions have no data there.<br>" +
                "Eq 4.2: P = 0.0326 × DWT<sup>1.3167</sup> for DWT &lt; 50 000; " +
                "P = 64 696 × ln(DWT) − 650 483 for DWT ≥ 50 000.",
                "White Paper 4.5.1.6" },
            new[] { "Propeller diameter", "Eq 4.4: Dp = 0.1636 × (P / 1.341)<sup>0.3656</sup>",
                "White Paper 4.5.2.1" },
            new[] { "Hub diameter", $"hub ratio × Dp, {Span(g => g.HubToPropDiam)}",
                "White Paper 4.5.2.2 (15–20 %, large hub 22–30 %)" },
            new[] { "Number of blades, pitch ratio, blade area ratio",
                "Group value (Section 3)", "White Paper 4.5.2.3–4.5.2.5" },
            new[] { "Propeller offset", $"{F(-0.55)} × Dp",
                "Expert default" },
            new[] { "Number of propellers",
                "1 (single screw). Update Ship Data takes a tug's count from its Tugboat Information write-up (\"single / twin / triple screw\" gives 1 / 2 / 3) and sets 1 for a tug whose count it cannot find.",
                "Expert default" },
            new[] { "Ducted propeller",
                "1 for tugs (Tug, Tug Tow, Pusher Tug), which usually have Kort nozzles; 0 for all other vessels. The flag changes EFDC+'s thrust equation and jet diameter, so a known value from ship data should replace it.",
                "Expert default" },
        });

        P(sb, "Not estimated: length, beam, gross tonnage, max revolutions, thrust coefficient and distance " +
            "between propellers (the White Paper gives no rule, so these must come from ship data). Power " +
            "source (Horsepower / Revolutions on the Ship Info tab) and the active flag are model options, " +
            "not ship data, so they are never filled. The estimated max power is used by EFDC+ only when the " +
            "power source is Horsepower; a ship set to Revolutions is flagged in the preview.");

        // ------------------------------------------------------------------ reference values
        sb.AppendLine("<h2 id=\"ref\">3. Reference values by vessel group</h2>");
        // Lists each group that borrows another group's draft fit as "name ← source". The group
        // name is encoded, but DraftFitFrom is inserted as it stands. If no group has DraftFitFrom
        // set, the join yields an empty string and the sentence ends right after the colon.
        P(sb, "Values marked <b>*</b> are expert defaults. Draft and hull depth ratios are the per-type fits " +
            "of White Paper Fig 4.2 and Fig 4.3; the other values lie inside the White Paper range in the " +
            "last column. Fig 4.2 fits Boat, Cargo, Carrier, Container, Fishing boat, Passenger and " +
            "Tanker only; values marked <b>**</b> borrow the fit of a related type: " +
            string.Join(", ", groups.Where(g => g.DraftFitFrom != null)
                .Select(g => WebUtility.HtmlEncode(g.Name) + " ← " + g.DraftFitFrom)) + ".");

        // The header has a label column, then one column per group in list order, then the range
        // column; Row yields cells in the same shape.
        var header = new List<string> { "Value" };
        header.AddRange(groups.Select(g => g.Name));
        header.Add("White Paper");
        // Cells are rendered by F, with "*" appended for expert defaults and "**" for a borrowed
        // draft fit. For the draft ratio, DraftIsExpert wins, so a group with both flags shows
        // only "*". The Ro-Ro AIS ratio and the container blade count get "*" by a fixed group
        // check, not a flag. A group without DwtA shows "— (Eq 4.3)", pointing the reader to the
        // beam formula instead.
        var rows = new List<string[]>
        {
            Row("Eq 4.1 a", groups, g => g.DwtA.HasValue ? F(g.DwtA.Value) : "— (Eq 4.3)", "Eq 4.1"),
            Row("Eq 4.1 b", groups, g => g.DwtB.HasValue ? F(g.DwtB.Value) : "—", "Eq 4.1"),
            Row("Draft ratio (max draft ÷ L)", groups,
                g => F(g.DraftToLength) +
                    (g.DraftIsExpert ? "*" : g.DraftFitFrom != null ? "**" : ""),
                $"Fig 4.2 fit per type (fishing boats {F(0.068)}); ratio range: 0.025–0.065"),
            Row("Min draft ratio (min ÷ max draft)", groups, g => F(g.MinToMaxDraft), "0.45–0.70"),
            Row("Hull depth ratio (hull depth ÷ max draft)", groups,
                g => F(g.HullDepthToDraft) + (g.HullDepthIsExpert ? "*" : ""),
                "Fig 4.3 fit per type; ratio range: 1.2–2.4"),
            Row("AIS position ratio (AIS to stern ÷ L)", groups,
                g => F(g.AisToSternToLength) + (g.Group == PropwashVesselGroup.RoRoCargo ? "*" : ""),
                "cargo/tanker 0.15–0.30; passenger &amp; small 0.70–0.85; unknown 0.50"),
            Row("Propeller position ratio (from stern ÷ L)", groups, g => F(g.DistFromSternToLength),
                "≈ 0.02; some tugs 0.50–0.70"),
            Row("Number of blades", groups,
                g => g.NumBlades + (g.Group == PropwashVesselGroup.ContainerShip ? "*" : ""), "2–7, merchant ships mostly 4"),
            Row("Pitch ratio", groups, g => F(g.PitchRatio), "0.5–2.5, optimal 0.8–1.8"),
            Row("Blade area ratio", groups, g => F(g.BladeAreaRatio), "0.4–0.6 (4 blades), up to 1.0"),
            Row("Hub ratio (hub ÷ Dp)", groups, g => F(g.HubToPropDiam), "0.15–0.20, large hub 0.22–0.30"),
        };
        // With centreValues the group columns are centred, while the label column and the range
        // column stay left-aligned.
        Table(sb, header.ToArray(), rows, centreValues: true);

        // ------------------------------------------------------------------ expert defaults
        sb.AppendLine("<h2>4. Expert defaults (not given by the White Paper)</h2>");
        sb.AppendLine("<ul>");
        // Traced for Dp = 4 m: the shaft sits 2.2 m above the hull bottom and the blade radius is
        // 2 m, so the tip is 0.2 m, or 5 % of Dp, above the keel. The field table shows the same
        // value as F(-0.55) under the sign rule stated here.
        Li(sb, "<b>Propeller offset:</b> the White Paper only says a merchant ship's propeller must not extend " +
            "below the hull bottom, with a small margin. The shaft is placed " +
            $"{F(0.55)} × Dp above the hull bottom, so the blade tip clears the keel by 5 % of " +
            "Dp (negative = shaft above the hull bottom).");
        Li(sb, "<b>Ro-Ro AIS to stern (0.80 × L):</b> the White Paper lumps Ro-Ro into cargo ships " +
            "(0.15–0.30), but car carriers and most Ro-Ro ships have the bridge, and so the AIS antenna, at the bow.");
        // Lists the groups whose hull depth ratio is an expert default, leaving out Tugboat
        // because the sentence gives the tug its own value at the end; the All-Vessels draft and
        // hull depth ratios are read live from its defaults.
        Li(sb, "<b>Draft and hull depth ratios not given in Fig 4.2 / 4.3:</b> tugs use the boat draft ratio " +
            $"(tugs usually draw more for their length); {N(PropwashVesselGroup.AllVessels)} uses a draft ratio " +
            $"of {F(VesselGroupDefaults.Get(PropwashVesselGroup.AllVessels).DraftToLength)}; " +
            string.Join(", ", VesselGroupDefaults.All.Values
                .Where(g => g.HullDepthIsExpert && g.Group != PropwashVesselGroup.Tugboat)
                .Select(g => WebUtility.HtmlEncode(g.Name))) +
            " use a hull depth ratio of " +
            $"{F(VesselGroupDefaults.Get(PropwashVesselGroup.AllVessels).HullDepthToDraft)}, the middle of the " +
            $"White Paper's 1.2–2.4; {N(PropwashVesselGroup.Tugboat)} uses " +
            $"{F(VesselGroupDefaults.Get(PropwashVesselGroup.Tugboat).HullDepthToDraft)}, the low end of that " +
            "range, since tugs draw deep for their size and have little freeboard.");
        Li(sb, "<b>Container ship blades (5):</b> large container ships commonly use 5–6 blades.");
        Li(sb, "<b>Non-propelled vessels:</b> propeller fields are skipped unless you choose otherwise in the preview.");
        sb.AppendLine("</ul>");

        // ------------------------------------------------------------------ reading the preview
        sb.AppendLine("<h2>5. Reading the preview</h2>");
        Table(sb, new[] { "Column value", "Meaning" }, new[]
        {
            new[] { "Status: Missing", "The field has no value (or 0, or an impossible value); checked by default." },
            new[] { "Status: Default?", "The value looks like a default written when the ship was loaded " +
                "(e.g. propeller from stern = 0); shown unchecked." },
            new[] { "Status: Existing", "A real value, shown only in recalculate mode; unchecked." },
            new[] { "Source: AIS track", "Observed in the ship's own AIS track records." },
            new[] { "Source: White Paper", "Formula or range of White Paper Section 4.5." },
            new[] { "Source: Expert default", "Not covered by the White Paper; typical value for the vessel group." },
            new[] { "Source: Cannot estimate", "An input is missing (e.g. length or beam); nothing will be written." },
        });
        // The tractor figure is formatted with F just as in the field table, so both places read
        // "0.6".
        P(sb, "Tug arrangement: <i>Conventional / ASD</i> (propellers at the stern, the common modern " +
            $"harbour tug) or <i>Tractor</i> (Voith or forward azimuth propellers, {F(0.6)} × L from the " +
            "stern).");

        // ------------------------------------------------------------------ references
        sb.AppendLine("<h2>6. References</h2>");
        // Link encodes only the URL; the citation text is inserted raw so its italics survive, and
        // target _blank asks for the source to open outside the help view.
        Table(sb, new[] { "Source", "Used for" }, new[]
        {
            new[] { Link("EVRALIX (2021). <i>EFDC+ Propeller Wash</i> White Paper, Section 4.5 Data Input " +
                "Guidelines.", "https://downloads.papers.example/technical-papers/" +
                "2021-08-17_EFDC%2B_Propwash_WhitePaper-Final.pdf"),
                "All formulas (Eq 4.1–4.4) and ratio ranges." },
            new[] { Link("PIANC (2015). Guidelines for Protecting Berthing Structures from Scour Caused by " +
                "Ships, MarCom WG 180.", "https://www.pianc.org/publication/guidelines-for-protecting-" +
                "berthing-structures-from-scour-caused-by-ships/"),
                "Ship data behind the White Paper regressions (length–draft, length–DWT, DWT–power, " +
                "power–propeller diameter)." },
            new[] { Link("NOAA Marine Cadastre (2018). AIS Vessel Type and Group Codes.",
                "https://coast.noaa.gov/data/marinecadastre/ais/VesselTypeCodes2018.pdf"),
                "Data\\VesselTypeCodes.csv: AIS vessel type code → AIS group." },
            new[] { Link("ITU-R M.1371. Technical characteristics for an automatic identification system " +
                "(AIS).", "https://www.itu.int/rec/R-REC-M.1371"),
                "Meaning of the AIS ship-type code; its second digit is the hazardous-cargo category, which " +
                "is why cargo subtypes cannot be read from it." },
            new[] { Link("MarineTraffic – AIS Shiptype number.", "https://support.marinetraffic.com/en/" +
                "articles/9552866-what-is-the-significance-of-the-ais-shiptype-or-vessel-type-number"),
                "Plain-language list of the AIS shiptype numbers and the vessel types they stand for." },
            new[] { Link("IHS Markit. StatCode 5 Shiptype Coding System.",
                "https://cdn.ihs.com/www/pdf/Statcode-Shiptype-Coding-System.pdf"),
                "Specific ship types (Bulk Carrier, Container Ship, Ro-Ro Cargo Ship…) → White Paper vessel group." },
        });

        // Closes the pwhelp div opened at the start; every section sits inside it so the scoped
        // styles apply to all of them.
        sb.AppendLine("</div>");
        // The result is a fragment holding only the style block and the div, with no html, head or
        // body element.
        return sb.ToString();
    }

    /// <summary>
    /// AIS cargo subtyping and an example of how it changes the estimates, estimated with the same
    /// Eq 4.1 → Eq 4.2 path as a vessel with no known DWT.
    /// </summary>
    private static void CargoSubtypes(StringBuilder sb)
    {
        // Runs the DWT-from-length then power-from-deadweight chain for a group's defaults, the
        // path the page describes for ships without a known DWT. Both values are formatted with
        // "#,0" as whole numbers with comma grouping, e.g. 12345.6 becomes "12,346".
        string Est(PropwashVesselGroup group, double length)
        {
            double dwt = ShipFieldEstimator.DeadweightFromLength(VesselGroupDefaults.Get(group), length);
            double power = ShipFieldEstimator.PowerFromDeadweight(dwt);
            return dwt.ToString("#,0", s_ci) + " t / " + power.ToString("#,0", s_ci) + " hp";
        }

        sb.AppendLine("<h3>Cargo subtypes</h3>");
        P(sb, "An AIS cargo ship is assumed to be General Cargo: it is the most common cargo subtype, and for " +
            "ships longer than about 120 m it gives the highest DWT and power of the four, the safe side for " +
            "scour. Choose another subtype in the preview when the ship is known. Example estimates without a " +
            "known DWT (Eq 4.1 → 4.2):");

        // These headers contain "\n", which Table turns into <br> after encoding, so the L value
        // sits on its own line under "DWT / power,"; F(100) renders as "100".
        Table(sb, new[] { "Subtype", "Typical ships", "DWT / power,\nL = " + F(100) + " m",
            "DWT / power,\nL = " + F(200) + " m", "Other differences from General Cargo" }, new[]
        {
            new[] { N(PropwashVesselGroup.GeneralCargo),
                "Break-bulk, multipurpose, reefer, heavy-lift, livestock",
                Est(PropwashVesselGroup.GeneralCargo, 100), Est(PropwashVesselGroup.GeneralCargo, 200),
                "—" },
            new[] { N(PropwashVesselGroup.BulkCarrier),
                "Ore, coal, grain, cement, aggregates",
                Est(PropwashVesselGroup.BulkCarrier, 100), Est(PropwashVesselGroup.BulkCarrier, 200),
                DifferencesFromGeneralCargo(PropwashVesselGroup.BulkCarrier) },
            new[] { N(PropwashVesselGroup.ContainerShip),
                "Feeder to ultra-large container ships",
                Est(PropwashVesselGroup.ContainerShip, 100), Est(PropwashVesselGroup.ContainerShip, 200),
                DifferencesFromGeneralCargo(PropwashVesselGroup.ContainerShip) },
            new[] { N(PropwashVesselGroup.RoRoCargo),
                "Car carriers, trailer and ro-ro ships",
                Est(PropwashVesselGroup.RoRoCargo, 100), Est(PropwashVesselGroup.RoRoCargo, 200),
                DifferencesFromGeneralCargo(PropwashVesselGroup.RoRoCargo) },
        }, centreValues: true);
    }

    /// <summary>The fields in which a vessel group differs from General Cargo.</summary>
    private static string DifferencesFromGeneralCargo(PropwashVesselGroup group)
    {
        // g is the group being described and gc is the General Cargo baseline every comparison
        // uses; called for General Cargo itself, every comparison matches and the result is "—".
        VesselGroupDefaults g = VesselGroupDefaults.Get(group);
        VesselGroupDefaults gc = VesselGroupDefaults.Get(PropwashVesselGroup.GeneralCargo);

        var diffs = new List<string>();
        // Nr adds one "name: value unit" entry when the group value differs from the baseline. The
        // name is capitalised whenever the list is still empty, so the first entry actually added
        // starts with a capital and later ones stay lower case. If only hull depth 1.8 and pitch
        // 1.1 differ, the result is "<b>Hull depth</b>: 1.8 × draft; <b>pitch ratio</b>: 1.1".
        void Nr(string name, double v, double vc, string unit = "")
        {
            if (diffs.Count == 0) name = char.ToUpperInvariant(name[0]) + name.Substring(1);
            // The 1e-9 tolerance treats tiny floating-point differences as equal. Only the group's
            // own value is printed, not the baseline's.
            if (Math.Abs(v - vc) > 1e-9) diffs.Add($"<b>{name}</b>: {F(v)}{unit}");
        }

        // The order of these calls sets the order of the entries in the cell text.
        Nr("max. draft", g.DraftToLength, gc.DraftToLength, " × L");
        Nr("hull depth", g.HullDepthToDraft, gc.HullDepthToDraft, " × draft");
        Nr("min draft", g.MinToMaxDraft, gc.MinToMaxDraft, " × max. draft");
        Nr("AIS to stern", g.AisToSternToLength, gc.AisToSternToLength, " × L");
        Nr("number of blades", g.NumBlades, gc.NumBlades);
        Nr("pitch ratio", g.PitchRatio, gc.PitchRatio);
        Nr("blade area ratio", g.BladeAreaRatio, gc.BladeAreaRatio);
        Nr("hub diameter", g.HubToPropDiam, gc.HubToPropDiam, " × Dp");

        // A dash is returned when no field differs, matching the dash in the General Cargo row.
        return diffs.Count == 0 ? "—" : string.Join("; ", diffs);
    }

    /// <summary>The smallest and largest value of one ratio over all vessel groups, with a link to Section 3.</summary>
    private static string Span(Func<VesselGroupDefaults, double> value)
    {
        // OrderBy and OrderByDescending are stable, so on a tie the group met first in All.Values
        // is named. First throws InvalidOperationException if All is empty. For ratios 0.03, 0.05,
        // 0.03 the result reads "from 0.03 (first group) to 0.05 (second group) — see Section 3".
        VesselGroupDefaults lo = VesselGroupDefaults.All.Values.OrderBy(value).First();
        VesselGroupDefaults hi = VesselGroupDefaults.All.Values.OrderByDescending(value).First();
        return $"from {F(value(lo))} ({WebUtility.HtmlEncode(lo.Name)}) to {F(value(hi))} " +
            $"({WebUtility.HtmlEncode(hi.Name)}) — " + "<a href=\"#ref\">see Section 3</a>";
    }

    /// <summary>
    /// One Section 3 row: the label, one value per group in the order of groups, then the range
    /// text. Its length is the group count plus two, matching the header built in BuildHtml.
    /// </summary>
    private static string[] Row(string label, List<VesselGroupDefaults> groups,
        Func<VesselGroupDefaults, string> value, string range) =>
        new List<string> { label }.Concat(groups.Select(value)).Append(range).ToArray();

    /// <summary>
    /// Each row's first cell is bold, and with centreValues every cell strictly between the first
    /// and last gets the centred num class. Rows are written as given, without padding or checking
    /// them against the header length.
    /// </summary>
    private static void Table(StringBuilder sb, string[] header, IEnumerable<string[]> rows,
        bool centreValues = false)
    {
        sb.AppendLine("<table>");
        sb.Append("<tr>");
        // Header text is HTML-encoded and may not carry markup. A "\n" passes through encoding
        // unchanged and becomes a line break only here. Body cells are appended raw, so callers
        // must encode names themselves (see N) and write entities such as &lt; by hand.
        foreach (string h in header) sb.Append("<th>").Append(WebUtility.HtmlEncode(h).Replace("\n", "<br>")).Append("</th>");
        sb.AppendLine("</tr>");
        foreach (string[] cells in rows)
        {
            sb.Append("<tr>");
            for (int i = 0; i < cells.Length; i++)
            {
                // Testing i < cells.Length - 1 keeps the last cell left-aligned; in Section 3 that
                // is the range text.
                if (i == 0) sb.Append("<td><b>").Append(cells[i]).Append("</b></td>");
                else sb.Append(centreValues && i < cells.Length - 1 ? "<td class=\"num\">" : "<td>")
                    .Append(cells[i]).Append("</td>");
            }
            sb.AppendLine("</tr>");
        }
        sb.AppendLine("</table>");
    }

    /// <summary>
    /// Only the URL is encoded, which also escapes any quote that would end the href attribute; the
    /// text is treated as markup.
    /// </summary>
    private static string Link(string text, string url) =>
        $"<a href=\"{WebUtility.HtmlEncode(url)}\" target=\"_blank\">{text}</a>";

    /// <summary>
    /// Group names go into raw cells and sentences, so they are encoded here; a name containing
    /// "&amp;" comes out as "&amp;amp;".
    /// </summary>
    private static string N(PropwashVesselGroup group) =>
        WebUtility.HtmlEncode(VesselGroupDefaults.Get(group).Name);

    /// <summary>
    /// P and Li wrap their text without encoding, so it must already be valid HTML, which is why
    /// the callers write entities such as &amp;lt; and &amp;amp; by hand.
    /// </summary>
    private static void P(StringBuilder sb, string html) => sb.Append("<p>").Append(html).AppendLine("</p>");

    private static void Li(StringBuilder sb, string html) => sb.Append("<li>").Append(html).AppendLine("</li>");

    /// <summary>
    /// Gives at most four decimals, drops trailing zeros and uses no grouping: 0.068 gives "0.068",
    /// 50 gives "50", 1/3 gives "0.3333" and -0.55 gives "-0.55".
    /// </summary>
    private static string F(double v) => v.ToString("0.####", s_ci);
}
