using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// Brings the sources used for ship particulars together: the ship's own data,
    /// the tugboat information page, VesselFinder and the vessel tracker. The ship's
    /// own values are kept; a missing value is drawn, in fixed priority, from the
    /// secondaries that agree on identity. A source that conflicts with the ship's
    /// identity is not used.
    /// </summary>
    public static class ShipSourceMerge
    {
        /// <summary>Relative agreement accepted between length/beam figures from different sources.</summary>
        public const double DimensionAgreement = 0.05;

        /// <summary>
        /// Highest gross tonnage per square metre of length × beam that is accepted as
        /// fitting a pair of dimensions.
        /// </summary>
        public const double MaxTonnagePerArea = 15;

        /// <param name="replaceable">
        /// Particulars the registered tugboat page may overwrite where its value differs
        /// from the ship's own. Null: the tugboat fills gaps only.
        /// </param>
        public static ShipMerge Merge(ShipInfoData ship, ShipInfoData vesselTracker, ShipInfoData vesselFinder,
            ShipInfoData tugboat = null, bool tugboatRegistered = false, IReadOnlyCollection<ShipParticular> replaceable = null)
        {
            // Holds the ship's identity plus everything accepted so far. A later source is
            // therefore checked against what earlier sources filled, not just the ship's own
            // values. The ship itself is not filled until the cleaned data is ready.
            ShipMerge merge = new();
            ShipInfoData kept = ShipParticulars.CopyOf(ship);
            List<(string Source, ShipInfoData Data)> found = [];

            // The order of this array is the priority order: tugboat page, then VesselFinder, then
            // vesseltracker. Earlier sources win both gap filling and identity checks.
            foreach ((string source, ShipInfoData data) in new (string, ShipInfoData)[]
            {
                ("Tugboat Information", tugboat),
                ("VesselFinder", vesselFinder),
                ("vesseltracker", vesselTracker),
            })
            {
                if (data == null)
                    continue;
                string conflict = ShipIdentity.Conflict(kept, data);
                if (conflict != null)
                {
                    merge.Notes.Add($"{source}: not used, {conflict}");
                    continue;
                }
                ShipParticulars.FillMissing(kept, data);
                found.Add((source, data));
            }

            // The type is read after filling, so a type supplied only by a secondary still guides
            // the cleaning.
            string type = ShipParticulars.Type.HasValue(kept) ? kept.type : null;
            // Found holds the cleaned data; found keeps the raw data only for this step.
            foreach ((string source, ShipInfoData data) in found)
                merge.Found.Add((source, ShipPlausibility.Clean(source, data, type, merge.Notes)));

            // Length and beam come in agreeing pairs. Where the measured sources
            // disagree and the tugboat page gives no pair of its own, the gross
            // tonnage says which pair fits the ship.
            ShipInfoData tug = Of(merge, "Tugboat Information");
            if (tug == null || !ShipParticulars.Length.HasValue(tug) || !ShipParticulars.Beam.HasValue(tug))
                Arbitrate(merge, tug);

            // Found is in priority order, so the first source that has a missing particular fills
            // it. A pair cleared by Arbitrate is taken from the other source.
            foreach ((string source, ShipInfoData data) in merge.Found)
                foreach (ShipParticular particular in ShipParticulars.FillMissing(ship, data))
                    merge.FilledBy[particular] = source;

            if (tug != null)
            {
                // Propulsion counts come from the tug page.
                if (ShipParticulars.NumProps.HasValue(tug) && ship.num_props != tug.num_props)
                {
                    ship.num_props = tug.num_props;
                    merge.FilledBy[ShipParticulars.NumProps] = "Tugboat Information";
                }

                // A registered tugboat page replaces the ship's replaceable measurements
                // where it differs from them, unless another source filled them.
                if (tugboatRegistered)
                {
                    merge.Authority = ("Tugboat Information", tug);
                    // A null replaceable makes the Contains test false, so nothing is replaced.
                    // Particulars already filled from any source are left alone.
                    foreach (ShipParticular particular in ShipParticulars.Measurements
                        .Where(p => replaceable?.Contains(p) == true
                            && p.HasValue(tug) && !merge.FilledBy.ContainsKey(p)
                            && !Equals(p.ValueOf(ship), p.ValueOf(tug))))
                    {
                        particular.Copy(tug, ship);
                        merge.FilledBy[particular] = "Tugboat Information";
                        merge.Replaced.Add(particular);
                    }
                }
            }

            // Particulars that DropInconsistent returns are taken off Replaced, so Replaced lists
            // only replacements that survived.
            foreach (ShipParticular particular in ShipPlausibility.DropInconsistent(ship, merge.FilledBy, ShipSources.Priority, merge.Notes))
                merge.Replaced.Remove(particular);

            // Warnings are raised only when length, beam or gross tonnage came from another
            // source. The ship's own untouched figures get none.
            if (merge.FilledBy.ContainsKey(ShipParticulars.Length) || merge.FilledBy.ContainsKey(ShipParticulars.Beam) || merge.FilledBy.ContainsKey(ShipParticulars.GrossTonnage))
                merge.Notes.AddRange(ShipPlausibility.Warnings(ship));

            return merge;
        }

        /* VesselFinder and the vessel tracker disagree on length and beam. The gross
           tonnage (the tugboat page's, else VesselFinder's) breaks the tie: when only
           VesselFinder's pair fits it, the vessel tracker's pair is cleared; otherwise
           VesselFinder's pair is cleared. */
        private static void Arbitrate(ShipMerge merge, ShipInfoData tug)
        {
            ShipInfoData fromVesselFinder = Of(merge, "VesselFinder");
            ShipInfoData fromVesselTracker = Of(merge, "vesseltracker");
            // Arbitration needs a full length and beam pair from both sources.
            if (fromVesselFinder == null || fromVesselTracker == null || !HasDimensions(fromVesselFinder) || !HasDimensions(fromVesselTracker))
                return;
            // Both figures must agree for the pairs to count as the same. For example, 30 and 31.5
            // m differ by 1.5, which is within 0.05 × 31.5 = 1.575.
            if (Agree(fromVesselFinder.length.Value, fromVesselTracker.length.Value) && Agree(fromVesselFinder.beam.Value, fromVesselTracker.beam.Value))
                return;

            // The vessel tracker's tonnage is never used here, so it cannot vouch for its own
            // pair.
            float? tonnage = tug != null && ShipParticulars.GrossTonnage.HasValue(tug) ? tug.gross_tonnage
                : ShipParticulars.GrossTonnage.HasValue(fromVesselFinder) ? fromVesselFinder.gross_tonnage : null;
            bool vesselFinderFits = FitsTonnage(fromVesselFinder, tonnage);
            bool vesselTrackerFits = FitsTonnage(fromVesselTracker, tonnage);

            // The tracker's pair is cleared only when VesselFinder alone fits. When both fit, or
            // neither does, VesselFinder's pair is cleared.
            ShipInfoData chosen = vesselFinderFits && !vesselTrackerFits ? fromVesselTracker : fromVesselFinder;
            string basis = vesselFinderFits != vesselTrackerFits ? "fits the gross tonnage" : "nothing tells them apart";
            string pair(ShipInfoData data) => string.Format(CultureInfo.InvariantCulture, "{0} × {1} m", data.length, data.beam);
            string because = $"VesselFinder {pair(fromVesselFinder)} and vesseltracker {pair(fromVesselTracker)} disagree";
            merge.Notes.Add($"Length and beam: {because}; {(chosen == fromVesselTracker ? "VesselFinder" : "vesseltracker")} used ({basis})");
            ClearDimensions(chosen);
        }

        /// <summary>
        /// How much VesselFinder is needed for this vessel.
        /// </summary>
        /// <param name="known">The ship as filled from the sources other than VesselFinder.</param>
        /// <param name="tugboat">The tugboat information page, if any.</param>
        /// <returns>
        /// 0 when no other source gives length and beam, 1 when gross tonnage and deadweight
        /// are missing, 2 when only the build year is missing; <c>null</c> when not a ship's
        /// MMSI, when the tugboat page gives dimensions and gross tonnage, or when nothing is missing.
        /// </returns>
        public static int? VesselFinderPriority(long mmsi, ShipInfoData known, ShipInfoData tugboat)
        {
            // A lower number means VesselFinder is needed more. The checks run from least to most
            // complete data.
            if (!ShipParticulars.IsShipMmsi(mmsi))
                return null;
            if (tugboat != null && HasDimensions(tugboat) && ShipParticulars.GrossTonnage.HasValue(tugboat))
                return null;

            if (!HasDimensions(known))
                return 0;

            if (!ShipParticulars.GrossTonnage.HasValue(known) && !ShipParticulars.Deadweight.HasValue(known))
                return 1;

            return ShipParticulars.YearBuilt.HasValue(known) ? null : 2;
        }

        /// <summary>
        /// When the source is absent, FirstOrDefault yields a default tuple whose Data is null.
        /// </summary>
        private static ShipInfoData Of(ShipMerge merge, string source) => merge.Found.FirstOrDefault(f => f.Source == source).Data;

        private static bool HasDimensions(ShipInfoData d) => ShipParticulars.Length.HasValue(d) && ShipParticulars.Beam.HasValue(d);

        /// <summary>
        /// The tolerance is taken from the larger figure, so the test is symmetric in a and b.
        /// </summary>
        private static bool Agree(float a, float b) => Math.Abs(a - b) <= DimensionAgreement * Math.Max(a, b);

        private static bool FitsTonnage(ShipInfoData d, float? gt)
        {
            // Without a tonnage every pair fits, so Arbitrate falls back to clearing
            // VesselFinder's pair.
            if (gt == null)
                return true;
            // Both callers check HasDimensions first. For example, 300 GT on 30 × 10 m gives 1
            // t/m², which is inside 0.1 to 15.
            double ratio = gt.Value / ((double)d.length.Value * d.beam.Value);
            return ratio >= 0.1 && ratio <= MaxTonnagePerArea;
        }

        private static void ClearDimensions(ShipInfoData d)
        {
            ShipParticulars.Length.Clear(d);
            ShipParticulars.Beam.Clear(d);
        }
    }
}
