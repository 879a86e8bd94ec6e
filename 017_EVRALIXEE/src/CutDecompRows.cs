namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;

    using EVRALIX.Data.InputDataModels.Decomposition;
    using EVRALIX.EFDC;


    /// <summary>
    /// Text and small edits for the cut-decomposition rows of the inspector.
    /// </summary>
    public static class CutDecompRows
    {
        /// <summary>
        /// What a column shows for a cut that is not active.
        /// </summary>
        public const string NotApplicable = "—";

        /// <summary>
        /// A name followed by its <see cref="CutSubDomain.Id"/> in brackets, or the id alone when
        /// the domain has no name.
        /// </summary>
        public static string Describe(CutSubDomain domain)
        {
            if (domain == null)
            {
                return "";
            }

            // An empty name is treated like no name, so the result never ends in empty brackets.
            string name = string.IsNullOrEmpty(domain.Name) ? null : domain.Name;
            return name == null ? domain.Id.ToString() : $"{domain.Id} ({name})";
        }

        /// <summary>
        /// The hover line for a region, with its cell and halo counts when they are known.
        /// </summary>
        public static string HoverText(CutSubDomain domain, CutSubDomainStats stats)
        {
            string text = "Sub-domain " + Describe(domain);
            return stats == null ? text : $"{text}\nCells: {stats.CellCount:N0}\nHalo: {stats.HaloCells:N0}";
        }

        /// <summary>
        /// Whether a cut is meant to keep two regions apart.
        /// </summary>
        public static bool SeparatesRegions(CutLine cut)
        {
            // The list pattern matches exactly two entries, so a null cut, a null list, or one or
            // three entries all count as not separating.
            return cut?.Separates is [_, _];
        }

        /// <inheritdoc cref="SeparatesRegions(CutLine)"/>
        public static bool SeparatesRegions(CutSealDiagnostic seal)
        {
            return seal?.Separates is [_, _];
        }

        /// <summary>
        /// The seal column text for a cut.
        /// </summary>
        public static string SealText(CutLine cut, CutSealDiagnostic seal)
        {
            if (cut == null)
            {
                return "";
            }

            // An inactive cut shows the dash even when its segments are missing or misaligned.
            if (!cut.Active)
            {
                return NotApplicable;
            }

            if (cut.Segments == null || cut.Segments.Count == 0)
            {
                return "no segments";
            }

            // Any null or misaligned segment takes precedence over the diagnostic, so "misaligned"
            // shows even when no seal result exists yet.
            foreach (CutSegment segment in cut.Segments)
            {
                if (segment == null || !segment.IsAligned)
                {
                    return "misaligned";
                }
            }

            if (seal == null)
            {
                return "";
            }

            // Slack appears only when positive, and it is appended to every outcome below.
            string slack = seal.Slack > 0 ? $", slack {seal.Slack}" : "";
            if (seal.Seals)
            {
                return $"seals{slack}";
            }

            if (seal.Holds)
            {
                return $"gapped{slack}";
            }

            string leak = LeakText(cut, seal);
            // An empty leak text means nothing leaks, so the cut is reported as sealing.
            return (leak.Length == 0 ? "seals" : leak) + slack;
        }

        /// <summary>
        /// Which end of a line leaks and what run that end needs, in the words the grid shows, or
        /// <c>""</c> when nothing leaks.
        /// </summary>
        static string LeakText(CutLine cut, CutSealDiagnostic seal)
        {
            // A single segment with two end results is reported as one chord rather than per end.
            if (cut.Segments.Count == 1 && seal.Ends.Count == 2)
            {
                // The West end is taken first so that the needed range reads from that side to the
                // other.
                CutEndSeal chordA = seal.Ends[0].Side == CutSide.Low ? seal.Ends[0] : seal.Ends[1];
                CutEndSeal chordB = seal.Ends[0].Side == CutSide.Low ? seal.Ends[1] : seal.Ends[0];

                // If either end has no needed run, the line is reported as on land before open
                // faces are looked at.
                return chordA.Needs == null || chordB.Needs == null
                    ? "on land"
                    : seal.OpenFaces == 0 ? "" : $"leaks {seal.OpenFaces}, needs {chordA.Needs}..{chordB.Needs}";
            }

            List<string> ends = new List<string>();
            int leaking = 0;
            foreach (CutEndSeal end in seal.Ends)
            {
                // An end that leaks but has no needed run still counts towards the number of
                // leaking ends.
                if (end.Leak > 0)
                {
                    leaking++;

                    if (end.Needs != null)
                    {
                        // Segment indices are shown one-based.
                        ends.Add($"segment {end.Segment + 1} to {end.Needs}");
                    }
                }
            }

            // If every leaking end lacks a needed run, the result is "on land". For example, two
            // leaking ends where only the first has a needed run give "2 free ends leak, needs
            // segment 1 to …".
            return leaking == 0
                ? ""
                : ends.Count == 0
                    ? "on land"
                    : $"{leaking} free end{(leaking == 1 ? "" : "s")} leak{(leaking == 1 ? "s" : "")}, needs {string.Join(", ", ends)}";
        }

        /// <summary>
        /// The summary line of a result. <c>Spec</c> is only used for the region count.
        /// </summary>
        public static string SummaryText(CutDecomposition spec, CutDecompositionResult result)
        {
            if (result == null)
            {
                return "";
            }

            int regions = spec == null || spec.Subdomains == null ? 0 : spec.Subdomains.Count;
            // The percent format scales by 100 and signs the value: 0.125 shows "+12.5%", -0.04
            // shows "-4%", and zero shows "0%".
            return $"{regions} regions · {result.Subdomains.Count} ranks · {result.Imbalance:+0.#%;-0.#%;0%} imbalance · {result.HaloCells:N0} halo cells · {Count(result, CheckSeverity.Error)} errors, {Count(result, CheckSeverity.Warning)} warnings";
        }

        /// <summary>
        /// The summary line of a block decomposition measure, or <c>""</c> when it has no regions.
        /// </summary>
        public static string SummaryText(BlockDecompMeasure measure)
        {
            return measure == null || measure.Regions == 0
                ? ""
                : $"{measure.Regions} regions · {measure.Ranks} ranks · " +
                $"{measure.Imbalance:+0.#%;-0.#%;0%} imbalance · {measure.HaloCells:N0} halo cells";
        }

        /// <summary>
        /// The number of checks with the given severity, or zero when there is no result.
        /// </summary>
        public static int Count(CutDecompositionResult result, CheckSeverity severity)
        {
            if (result == null)
            {
                return 0;
            }

            int count = 0;
            foreach (DecompCheck check in result.Checks)
            {
                if (check.Severity == severity)
                {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// The result's errors, newline-separated and indented.
        /// </summary>
        public static string ErrorList(CutDecompositionResult result)
        {
            if (result == null)
            {
                return "";
            }

            List<string> lines = new List<string>();
            foreach (DecompCheck check in result.Checks)
            {
                if (check.Severity == CheckSeverity.Error)
                {
                    lines.Add("  - " + check.Text);
                }
            }

            return string.Join("\n", lines);
        }

        /// <summary>
        /// The errors of a plan's result followed by its notes, newline-separated and indented.
        /// </summary>
        public static string PlanRefusalText(CutPlan plan)
        {
            List<string> lines = new List<string>();

            // The errors arrive already indented and joined, so they are added as one block ahead
            // of the notes.
            string errors = ErrorList(plan.Result);
            if (errors.Length > 0)
            {
                lines.Add(errors);
            }

            foreach (string note in plan.Notes)
            {
                lines.Add("  - " + note);
            }

            return string.Join("\n", lines);
        }

        /// <summary>
        /// The face coordinate of a segment.
        /// </summary>
        public static int FaceOf(CutSegment segment)
        {
            return CutGeometry.Face(segment);
        }

        /// <summary>
        /// Moves both ends of the segment onto <paramref name="face"/>, keeping it straight.
        /// </summary>
        /// <returns>
        /// <c>false</c> when <paramref name="face"/> lies outside the grid on the segment's axis.
        /// </returns>
        public static bool SetFace(CutSegment segment, int face, int ic, int jc)
        {
            bool row = segment.Orientation == FaceOrientation.Row;
            int grid = row ? jc : ic;
            if (face < 1 || face > grid)
            {
                return false;
            }

            if (row)
            {
                segment.Start.J = face;
                segment.End.J = face;
            }
            else
            {
                segment.Start.I = face;
                segment.End.I = face;
            }

            return true;
        }

        /// <summary>
        /// Moves one end of the segment along its run, keeping the face it crosses.
        /// </summary>
        /// <returns>
        /// <c>false</c> when <paramref name="value"/> lies outside the grid along the run.
        /// </returns>
        public static bool SetRun(CutSegment segment, CutEnd which, int value, int ic, int jc)
        {
            // Along a row the run is in I, bounded by ic; otherwise it is in J, bounded by jc.
            bool sideways = segment.Orientation == FaceOrientation.Row;
            int extent = sideways ? ic : jc;
            if (value < 1 || value > extent)
            {
                return false;
            }

            var end = which == CutEnd.Start ? segment.Start : segment.End;
            if (sideways)
            {
                end.I = value;
            }
            else
            {
                end.J = value;
            }

            return true;
        }

        /// <summary>
        /// Moves the entry at <paramref name="index"/> by <paramref name="delta"/> places.
        /// </summary>
        /// <param name="list">The list to reorder.</param>
        /// <param name="index">The entry to move.</param>
        /// <param name="delta">
        /// -1 to swap with the entry above it, 1 for below.
        /// </param>
        /// <returns>
        /// The entry's index after the move, which is <paramref name="index"/> plus
        /// <paramref name="delta"/>, or the unchanged <paramref name="index"/> when the move would
        /// pass an end of the list.
        /// </returns>
        public static int Move<T>(IList<T> list, int index, int delta)
        {
            // A null list or an index outside the list leaves everything untouched.
            if (list == null || index < 0 || index >= list.Count)
            {
                return index;
            }

            int other = index + delta;
            if (other < 0 || other >= list.Count)
            {
                return index;
            }

            // Removing and then inserting at the target places the entry there; with delta 1,
            // index 2 ends at 3.
            T entry = list[index];
            list.RemoveAt(index);
            list.Insert(other, entry);

            return other;
        }
    }
}
