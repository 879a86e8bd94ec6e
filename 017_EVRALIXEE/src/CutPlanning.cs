using System;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.EFDC;
using Newtonsoft.Json;

namespace EVRALIX.EE
{
    /// <summary>
    /// Shared design-time evaluate / accept-reject cycle for cut-design previews:
    /// a preview pass either keeps the planned spec or restores the pre-run snapshot.
    /// </summary>
    public static class CutPlanning
    {
        /// <summary>Immutable record of a modeless cut-design Preview pass for accept/reject.</summary>
        public sealed record PlanOutcome(bool Accepted, CutPlan Plan);

        /// <summary>
        /// A record of pre-preview state: the JSON round-trip snapshot of the spec together
        /// with the fingerprint it was taken from. <see cref="Copy"/> takes it;
        /// <see cref="Adopt"/> applies it only to a spec that has not drifted from it.
        /// </summary>
        public readonly record struct SpecCopy(CutDecomposition Spec, string Fingerprint);

        /// <summary>
        /// Runs one modeless Preview pass. The injected planner may overwrite the spec and
        /// returns the preview; invalid plans are rejected by restoring the spec from its
        /// pre-run fingerprint.
        /// </summary>
        /// <param name="spec">The working — not yet persisted — decomposition spec.</param>
        /// <param name="plan">The planning call; exceptions it throws are propagated unchanged.</param>
        public static PlanOutcome Run(CutDecomposition spec, Func<CutDecomposition, CutPlan> plan)
        {
            ArgumentNullException.ThrowIfNull(spec);
            ArgumentNullException.ThrowIfNull(plan);

            // The fingerprint is taken before the planner runs because the planner may overwrite
            // the spec, and a rejected pass must return it to exactly this state.
            string before = Fingerprint(spec);
            CutPlan preview = plan(spec);
            // An exception thrown by the planner leaves this method before any restore.
            if (!preview.Result.IsValid)
            {
                Restore(spec, Parse(before));
                return new PlanOutcome(false, preview);
            }
            return new PlanOutcome(true, preview);
        }

        /// <summary>Acceptance-boundary fingerprint: the spec's canonical JSON round trip.</summary>
        public static string Fingerprint(CutDecomposition spec)
        {
            ArgumentNullException.ThrowIfNull(spec);
            return JsonConvert.SerializeObject(spec);
        }

        /// <summary>Takes a pre-preview record of <paramref name="spec"/>.</summary>
        public static SpecCopy Copy(CutDecomposition spec)
        {
            string snapshot = Fingerprint(spec);
            // The snapshot is parsed into a separate object, so later edits to the working spec do
            // not change the stored copy.
            return new SpecCopy(Parse(snapshot), snapshot);
        }

        /// <summary>
        /// Applies <paramref name="taken"/> ONLY when <paramref name="spec"/> is byte-for-byte the
        /// spec <paramref name="taken"/> was taken from — a no-op (returns <c>false</c>) after
        /// any drift.
        /// </summary>
        public static bool Adopt(CutDecomposition spec, SpecCopy taken)
        {
            ArgumentNullException.ThrowIfNull(spec);
            ArgumentNullException.ThrowIfNull(taken.Spec);
            // This is a plain string comparison of the JSON, so any change since the copy was
            // taken, however small, returns false and leaves the spec untouched.
            if (Fingerprint(spec) != taken.Fingerprint)
                return false;
            Restore(spec, taken.Spec);
            return true;
        }

        /// <summary>
        /// The <see cref="BalanceMetric"/>-matched per-cell work model: the wet-cell metric uses
        /// <see cref="MPI_WorkBalance.WorkOf"/>; any other metric weighs every cell equally.
        /// </summary>
        public static Func<Cell, double> WeightFor(BalanceMetric metric, Model model)
            => metric switch
            {
                BalanceMetric.WetCellCount => MPI_WorkBalance.WorkOf(model),
                _ => _ => 1.0,
            };

        /// <summary>
        /// The rank count for a design-time Preview: the number of active
        /// (<c>Active</c>) sub-domain rows in the decomposition data, or the local
        /// processor count when fewer than two are active.
        /// </summary>
        public static int DefaultRanks(CutDecomposition spec)
        {
            int active = 0;
            if (spec?.Subdomains != null)
            {
                foreach (var row in spec.Subdomains)
                    if (row != null && row.Active)
                        active++;
            }
            // Zero or one active row, a null spec or a null row list all fall back to the
            // processor count.
            return active > 1 ? active : Environment.ProcessorCount;
        }

        private static CutDecomposition Parse(string json)
            => JsonConvert.DeserializeObject<CutDecomposition>(json);

        /// <summary>
        /// Only these four properties are put back, onto the existing object, so any reference a
        /// caller holds to the spec sees the restored values.
        /// </summary>
        private static void Restore(CutDecomposition spec, CutDecomposition snapshot)
        {
            spec.SchemaVersion = snapshot.SchemaVersion;
            spec.Options = snapshot.Options;
            spec.CutLines = snapshot.CutLines;
            spec.Subdomains = snapshot.Subdomains;
        }
    }
}
