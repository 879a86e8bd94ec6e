/*
 * Checks the series counts declared in a model's input data against the collections actually
 * loaded, using a fixed table with one binding per series file. Capture takes a snapshot of the
 * declared counts, stored by position in that table. Reconcile later compares that snapshot, not
 * the model's current counts, with each loaded collection's size. For each disagreement it checks
 * whether the file is in the model's work folder, reports the mismatch, and writes the loaded
 * count back through the binding.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Time-series files referenced by an input file must match the declared counts.
    /// When a declared count disagrees with what was loaded from the files on disk, the
    /// mismatch is recorded as a QA error and the count is set to what the files contain,
    /// so the model in memory is left as it will be written back out.
    /// </summary>
    public static class SeriesFileConsistency
    {
        // One entry per series file: how to read the declared count, the size of the
        // loaded collection, and how to set the count.
        private static readonly Binding[] Bindings =
        {
            new Binding("open boundary surface elevation", "pser.inp",
                m => m.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries,
                m => m.PSER?.Count ?? 0,
                (m, n) => m.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = n),
            new Binding("flow", "qser.inp",
                m => ((Boundary)m.JsonInputData.boundary_conditions.psbc).NumberOfTimeSeries,
                m => m.QSER?.Count ?? 0,
                (m, n) => ((Boundary)m.JsonInputData.boundary_conditions.psbc).NumberOfTimeSeries = n),
            new Binding("withdrawal/return", "qwrs.inp",
                m => ((Boundary)m.JsonInputData.boundary_conditions.wrbc).NumberOfTimeSeries,
                m => m.QWRSR?.Count ?? 0,
                (m, n) => ((Boundary)m.JsonInputData.boundary_conditions.wrbc).NumberOfTimeSeries = n),
            new Binding("hydraulic structure rating table", "qctl.inp",
                m => m.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables,
                m => m.FLOWTABLE?.Count ?? 0,
                (m, n) => m.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = n),
            new Binding("hydraulic structure control", "qctlser.inp",
                m => ((Boundary)m.JsonInputData.boundary_conditions.structurebc).NumberOfTimeSeries,
                m => m.QCTLSER?.Count ?? 0,
                (m, n) => ((Boundary)m.JsonInputData.boundary_conditions.structurebc).NumberOfTimeSeries = n),
            new Binding("groundwater", "gwser.inp",
                m => m.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.NumberOfSeries,
                m => m.GWSER?.Count ?? 0,
                (m, n) => m.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.NumberOfSeries = n),
            new Binding("wind", "wser.inp",
                m => m.WindModule?.ControlData?.NumberOfSeries ?? 0,
                m => m.WindModule?.WSER?.Count ?? 0,
                (m, n) => { if (m.WindModule?.ControlData != null) m.WindModule.ControlData.NumberOfSeries = n; },
                m => m.WindModule?.Enabled == false),
            new Binding("atmospheric", "aser.inp",
                m => m.AtmModule?.ControlData?.NumberOfSeries ?? 0,
                m => m.AtmModule?.ASER?.Count ?? 0,
                (m, n) => { if (m.AtmModule?.ControlData != null) ((TwoDBoundariesSeries)m.AtmModule.ControlData).NumberOfSeries = n; },
                m => m.AtmModule?.Enabled == false),
            new Binding("salinity", "sser.inp",
                m => m.SaltModule?.ControlData?.NumberOfTimeSeries ?? 0,
                m => m.SSER?.Count ?? 0,
                (m, n) => { if (m.SaltModule?.ControlData != null) m.SaltModule.ControlData.NumberOfTimeSeries = n; }),
            new Binding("temperature", "tser.inp",
                m => m.TempModule?.ControlData?.NumberOfTimeSeries ?? 0,
                m => m.TSER?.Count ?? 0,
                (m, n) => { if (m.TempModule?.ControlData != null) m.TempModule.ControlData.NumberOfTimeSeries = n; }),
            new Binding("ice cover", "iser.inp",
                m => m.TempModule?.ControlData?.Ice?.NumberOfTimeSeries ?? 0,
                m => m.IceModule?.ISER?.Count ?? 0,
                (m, n) => { if (m.TempModule?.ControlData?.Ice != null) m.TempModule.ControlData.Ice.NumberOfTimeSeries = n; }),
            new Binding("dye", "dser.inp",
                m => m.TracerModule?.ControlData?.NumberOfTimeSeries ?? 0,
                m => m.TracerModule?.DataSeries?.Count ?? 0,
                (m, n) => { if (m.TracerModule?.ControlData != null) m.TracerModule.ControlData.NumberOfTimeSeries = n; }),
            new Binding("shellfish larvae", "sfser.inp",
                m => m.SFLModule?.ControlData?.NumberOfTimeSeries ?? 0,
                m => m.SFLSR?.Count ?? 0,
                (m, n) => { if (m.SFLModule?.ControlData != null) m.SFLModule.ControlData.NumberOfTimeSeries = n; }),
            new Binding("toxic contaminant", "txser.inp",
                m => m.ChemFate?.ControlData?.NumberOfTimeSeries ?? 0,
                m => m.TXSER?.Count ?? 0,
                (m, n) => { if (m.ChemFate?.ControlData != null) m.ChemFate.ControlData.NumberOfTimeSeries = n; }),
            new Binding("cohesive sediment", "sdser.inp",
                m => m.SedimentModule?.ControlData?.SedOrg?.Cohesives?.NumberOfTimeSeries ?? 0,
                m => m.SDSER?.Count ?? 0,
                (m, n) =>
                {
                    // The cohesive count is written to two places, the SedOrg cohesive settings
                    // and SedZlj, each only when present, while Declared reads only the SedOrg
                    // one.
                    var sed = m.SedimentModule?.ControlData;
                    if (sed?.SedOrg?.Cohesives != null) sed.SedOrg.Cohesives.NumberOfTimeSeries = n;
                    if (sed?.SedZlj != null) sed.SedZlj.NumberOfTimeSeries = n;
                }),
            new Binding("non-cohesive sediment", "snser.inp",
                m => m.SedimentModule?.ControlData?.SedOrg?.NonCohesives?.NumberOfTimeSeries ?? 0,
                m => m.SNSER?.Count ?? 0,
                (m, n) => { if (m.SedimentModule?.ControlData?.SedOrg?.NonCohesives != null) m.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = n; })
        };

        /// <summary>
        /// For the module-based bindings, Declared and Found fall back to 0 and Apply does nothing
        /// when the module or its control data is missing. Only wind and atmospheric supply
        /// SwitchedOff, and they are skipped only for an explicit Enabled of false; a missing
        /// module gives null rather than false, so it is still checked.
        /// </summary>
        private sealed record Binding(string Label, string FileName, Func<Model, int> Declared,
            Func<Model, int> Found, Action<Model, int> Apply,
            Func<Model, bool> SwitchedOff = null);

        /// <summary>
        /// Code outside this assembly can neither build nor read this, so there it only carries
        /// what Capture produced over to Reconcile.
        /// </summary>
        public sealed class DeclaredCounts
        {
            /// <summary>
            /// Indexed like Bindings: position i holds what Bindings[i].Declared returned when
            /// Capture ran.
            /// </summary>
            internal readonly int[] Values;
            internal DeclaredCounts(int[] values) => Values = values;
        }

        /// <summary>
        /// A null model gives a snapshot of all zeros rather than null.
        /// </summary>
        public static DeclaredCounts Capture(Model model)
        {
            // Sized from Bindings, so Reconcile's index i always lands on the matching binding.
            var values = new int[Bindings.Length];
            if (model != null)
            {
                for (int i = 0; i < Bindings.Length; i++)
                    values[i] = Bindings[i].Declared(model);
            }
            return new DeclaredCounts(values);
        }

        /// <summary>
        /// For example, declared 3 with qser.inp present and 2 series loaded is reported and set to
        /// 2. Declared 3 with qser.inp absent and nothing loaded is reported and set to 0. Declared
        /// 0 with the file absent is passed over.
        /// </summary>
        public static void Reconcile(Model model, DeclaredCounts declared)
        {
            // A null model or snapshot makes the call a no-op: nothing is reported or changed.
            if (model == null || declared == null) return;

            // A null WorkPath becomes empty, so Path.Combine yields the bare file name and
            // File.Exists resolves it against the process's current directory.
            string folder = model.WorkPath ?? string.Empty;
            for (int i = 0; i < Bindings.Length; i++)
            {
                var binding = Bindings[i];
                // Skipped bindings are neither reported nor changed.
                if (binding.SwitchedOff?.Invoke(model) == true) continue;

                // The captured value is used, so a count changed on the model after Capture does
                // not affect the comparison.
                int declaredCount = declared.Values[i];
                int actual = binding.Found(model);
                // Equal counts, including both being 0, need no action.
                if (declaredCount == actual) continue;

                if (!File.Exists(Path.Combine(folder, binding.FileName)))
                {
                    // With the file absent, a declared count of 0 or less is left alone even if
                    // Found returned something.
                    if (declaredCount <= 0) continue;      // absent and unused
                    // Bring the count down to what was loaded, so memory matches the disk.
                    Report($"{binding.FileName} is not in the model folder but the control file declares {declaredCount} {binding.Label} series.  The count has been reset to 0 - boundary conditions referencing those series have no forcing.");
                }
                else
                {
                    // A present file that yielded no series is not reported and keeps its count;
                    // declared 4 with 0 loaded stays 4.
                    if (actual == 0) continue;             // nothing loaded, keep the declared count
                    Report($"{binding.FileName} holds {actual} {binding.Label} series but the control file declares {declaredCount}.  The count has been reset to {actual}.");
                }

                // Reached only after one of the two reports; both cases write Found's size, not
                // the declared one, back through the binding.
                binding.Apply(model, actual);
            }
        }

        /// <summary>
        /// Each mismatch goes to two places: a log line prefixed with "QA: " and the diagnostic
        /// error list, which receives the message without that prefix.
        /// </summary>
        private static void Report(string message)
        {
            LimitedLogger.Log("QA: " + message);
            IODiagnostic.Instance.AddError(message);
        }
    }
}
