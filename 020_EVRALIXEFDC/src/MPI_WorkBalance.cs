using System;
using System.Linq;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Chops the active grid into row or column bands of roughly equal work
    /// for the rectangular decomposition.
    ///
    /// A band's work is the sum of its cells, and a cell costs 1 plus a
    /// weight per layer, plus an extra 0.5 for a hardbottom cell with bed.
    /// </summary>
    public static class MPI_WorkBalance
    {
        private const int MinCellsPerDomain = 5;

        /// <summary>
        /// Configures <paramref name="decomp"/> as a row- or column-band
        /// decomposition balanced by cell work.
        /// </summary>
        /// <returns><c>true</c> when the width and height lists were set.</returns>
        public static bool Decompose(Model model, Decomposition decomp)
        {
            if (model == null || decomp == null || model.Grid == null)
            {
                return false;
            }

            Grid grid = model.Grid;
            int nRows = decomp.NH;
            int nColumns = decomp.NV;
            int nDomains = nRows * nColumns;

            if (nDomains < 1)
            {
                return false;
            }

            // Any square layout other than 1x1 is rejected.
            if (nRows == nColumns && nDomains > 1)
            {
                // Square layouts are not balanced here.
                return false;
            }

            // The integer division truncates before the conversion to float. For example, LC 100
            // with 4 domains gives 99 / 4 = 24, not 24.75.
            float activeCellsPerDomain = (grid.LC - 1) / nDomains;
            if (activeCellsPerDomain < MinCellsPerDomain)
            {
                return false;
            }

            LimitedLogger.Log("Domain Decomposition:", Array.Empty<object>());
            LimitedLogger.Log("  Number of Domains: = " + nDomains, Array.Empty<object>());
            LimitedLogger.Log("  Active Cells per Domain: = " + activeCellsPerDomain, Array.Empty<object>());

            if (nDomains > 1 && decomp.Widths != null && decomp.Heights != null)
            {
                // The topology is built from the width and height lists as they stand, before this
                // method replaces them.
                grid.SubDomainTopology(decomp.Widths.ToArray(), decomp.Heights.ToArray(), true);
            }

            // Bands run along j when NV exceeds NH. Row sweeps weight each layer by a fixed 3.
            // Column sweeps weight it by 0.1 per transported parameter.
            bool rowBands = nColumns > nRows;
            float[] rowWork;
            float work = rowBands
                ? SweepRows(model, 3f, out rowWork)
                : SweepColumns(model, 0.1f * CountTransportedParameters(model), out rowWork);

            int[] first = new int[nDomains];
            int[] last = new int[nDomains];
            Balance(rowWork, work, nDomains, first, last);

            // The band widths must add up to JC for row bands and IC for column bands.
            string list = BuildList(first, last, nDomains, rowBands ? grid.JC : grid.IC);

            if (rowBands)
            {
                decomp.HeightList = list;
                // The other direction gets a single width covering the whole extent.
                decomp.WidthList = grid.IC.ToString();
            }
            else
            {
                decomp.WidthList = list;
                decomp.HeightList = grid.JC.ToString();
            }

            return true;
        }

        // Work of each j row: the sum of the work of its active cells.
        private static float SweepRows(Model model, float layerWeight, out float[] weight)
        {
            Grid grid = model.Grid;
            // Indexed by j. Slot 0 stays 0 because rows start at 1.
            weight = new float[grid.JC];
            float total = 0;

            for (int j = 1; j < grid.JC; j++)
            {
                float rowWork = 0;

                for (int i = 1; i < grid.IC; i++)
                {
                    Cell cell = grid.Cell(i, j);
                    if (cell != null)
                    {
                        rowWork += CellWork(model, cell, layerWeight);
                    }
                }

                weight[j] = rowWork;
                total += rowWork;
            }

            return total;
        }

        private static float SweepColumns(Model model, float layerWeight, out float[] weight)
        {
            Grid grid = model.Grid;
            weight = new float[grid.IC];
            float total = 0;

            for (int i = 1; i < grid.IC; i++)
            {
                float columnWork = 0;

                for (int j = 1; j <= grid.JC; j++)
                {
                    Cell cell = grid.Cell(i, j);
                    if (cell != null)
                    {
                        columnWork += CellWork(model, cell, layerWeight);
                    }
                }

                weight[i] = columnWork;
                total += columnWork;
            }

            return total;
        }

        /// <summary>
        /// Per-cell cost function with the column sweep's layer weight.
        /// </summary>
        public static Func<Cell, double> WorkOf(Model model)
        {
            return WorkOf(model, 0.1f * CountTransportedParameters(model));
        }

        public static Func<Cell, double> WorkOf(Model model, float layerWeight)
        {
            return cell => CellWork(model, cell, layerWeight);
        }

        /// <summary>
        /// Work of one active cell: 1 plus the layer weight for each of its
        /// layers, plus 0.5 for a hardbottom cell when sediment is on.
        /// </summary>
        /// <param name="layerWeight">Weight of each layer of the cell.</param>
        public static float CellWork(Model model, Cell cell, float layerWeight)
        {
            // For example, KC 10 and KL 3 give 8 layers. With a layer weight of 0.5 the cell costs
            // 1 + 4 = 5.
            float cellWork = 1 + layerWeight * (model.Grid.KC - cell.KL + 1);

            // Hardbottom cells with bed cost another 0.5.
            if (model.IsSedimentOn &&
                model.SedimentModule.ControlData.HardBottomOption > 0 &&
                model.SedimentBed.BedMap[cell.ID - 1] > 0)
            {
                cellWork += 0.5f;
            }

            return cellWork;
        }

        /// <summary>
        /// Each active module adds 1, or its class or variable count for tracers, toxics, sediment
        /// and water quality.
        /// </summary>
        private static float CountTransportedParameters(Model model)
        {
            float n = 0;

            if (model.JsonInputData.RunControl.RestartOptions.BathyOverwrite)
            {
                n++;
            }
            if (model.SaltModule.ControlData.IsActive)
            {
                n++;
            }
            if (model.TempModule.ControlData.IsActive)
            {
                n++;
            }
            if (model.TracerModule.Enabled)
            {
                n += model.TracerModule.ClassCount;
            }
            if (model.SFLModule.ControlData.IsActive)
            {
                n++;
            }
            if (model.ChemFate.ControlData.IsActive)
            {
                n += model.ChemFate.ClassCount;
            }
            if (model.SedimentModule.ControlData.IsActive)
            {
                n += model.NSXD;
            }
            if (model.WQModule.ControlData.IsActive)
            {
                n += model.WQModule.NWQV;
            }

            return n;
        }

        /// <summary>
        /// Splits rows <c>1 .. weight.Length-1</c> into <paramref name="nDomains"/>
        /// contiguous bands of roughly equal total weight, moving the target
        /// toward the mean band weight between passes. Each band after the
        /// first starts three rows before the end of the previous one.
        /// </summary>
        private static void Balance(float[] weight, float total, int nDomains, int[] first, int[] last)
        {
            int limit = weight.Length;
            float target = total / nDomains;
            float previousTarget = target;

            for (var done = 0; ; )
            {
                // Every pass restarts from full-range bands. Only the target carries over between
                // passes.
                for (int d = 0; d < nDomains; d++)
                {
                    first[d] = 1;
                    last[d] = limit;
                }

                float actual = 0;

                for (int domain = 0; domain < nDomains; domain++)
                {
                    float rowWork = 0;
                    int row = first[domain];

                    // Only bands before the last stop at the target. The last band runs to the end
                    // of the rows.
                    for (; row < last[domain]; row++)
                    {
                        rowWork += weight[row];

                        // Cut as soon as the band reaches its target, even if
                        // one wide row overshoots it.
                        if (rowWork >= target && domain < nDomains - 1)
                        {
                            break;
                        }
                    }

                    // Running off the end leaves row at limit, so it is pulled back to the last
                    // valid row.
                    if (row >= limit)
                    {
                        row = limit - 1;
                    }

                    // Stop one row short when that lands closer to the target.
                    if (domain < nDomains - 1)
                    {
                        // Drop the final row only if the band without half of that row still
                        // reaches the target. Keep it when dropping it would end this band on the
                        // previous band's last row.
                        bool even = target > rowWork - weight[row] / 2 ||
                                    (domain > 0 && row - 1 == last[domain - 1]);

                        if (!even)
                        {
                            rowWork -= weight[row];
                            row--;
                        }

                        // The next band starts three rows before this one ends, never before row
                        // 1. For example, an end at row 20 gives a start at 17.
                        first[domain + 1] = Math.Max(1, row - 3);
                    }

                    last[domain] = row;
                    actual += rowWork;
                }

                done++;
                actual /= nDomains;

                // Stop on an exact hit, a repeat of the previous target, within 2 after five
                // passes, or after 51 passes.
                if (actual == target || actual == previousTarget ||
                    (Math.Abs(actual - target) <= 2 && done > 5) || done > 50)
                {
                    break;
                }

                previousTarget = target;
                // Move halfway to the truncated mean. For example, a target of 100 and a mean of
                // 90.6 give 95.
                target = (target + (int)actual) / 2f;
            }
        }

        private static string BuildList(int[] first, int[] last, int nDomains, int extent)
        {
            // The widths have to span the full extent.
            var widths = new int[nDomains];
            int used = 0;

            for (int d = 0; d < nDomains; d++)
            {
                // End bands lose 2 rows and inner bands lose 4. For example, inner rows 17..40
                // give a width of 20. Every width is at least 1.
                int ghosts = d == 0 || d == nDomains - 1 ? 2 : 4;
                widths[d] = Math.Max(1, last[d] - first[d] + 1 - ghosts);
                used += widths[d];
            }

            // Any shortfall or excess is put on the last band.
            int adjust = extent - used;

            if (adjust != 0)
            {
                LimitedLogger.Log("  Cut list adjusted by " + adjust + " cells to span " + extent, Array.Empty<object>());
                widths[nDomains - 1] = Math.Max(1, widths[nDomains - 1] + adjust);
            }

            var parts = new string[nDomains];
            for (int d = 0; d < nDomains; d++)
            {
                parts[d] = widths[d].ToString();
            }

            return string.Join(", ", parts);
        }
    }
}
