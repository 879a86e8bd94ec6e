/*
 * Builds a nested model's inputs from a coarse model's grid and saved results. MapCell pairs each
 * fine cell with the coarse cell that holds its centroid, and that map drives everything else.
 * Generate copies bathymetry, water level and per-layer constituent initial conditions through it.
 * GenerateBoundaryConditions reads coarse output one time step at a time, interpolates velocities
 * and concentrations to the layer centres of fine boundary cells, and then replaces the fine
 * model's boundary groups and series. GenerateOpenBC and GenerateFlowBC are alternative builders;
 * the second integrates flux across transects made from boundary cells. Each reader helper opens a
 * coarse output file, reads an inclusive span of time indices and closes the file again, also when
 * the user escapes.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Static routines only. The one shared state they touch is Utilities.isEscape, which each long
    /// read loop resets before starting so that an earlier escape does not cancel a new run.
    /// </summary>
    public class EFDC_Nesting
    {
        /// <summary>
        /// Map coarse cells to the nested grid
        /// </summary>
        public static int[] MapCell(Model coarse, Model fine)
        {
            // The result is indexed by zero-based fine cell and holds the zero-based coarse cell
            // index, or -1 where no match was found. The search is brute force, with fine LC times
            // coarse LC Contains tests, and it keeps the first coarse cell whose outline holds the
            // centroid.
            int LC = fine.Grid.LC;
            int[] map = new int[LC];
            int errCnt;
            Cell cell;
            for (int i = 0; i < LC; i++)
            {
                // -1 marks a cell as unmapped and stays there when no coarse cell contains the
                // centroid, for example a fine cell whose centre lies just outside the coarse
                // grid.
                map[i] = -1;
                var centroid = fine.Grid.Cells[i].Centroid;
                for (int j = 0; j < coarse.Grid.LC; j++)
                {
                    var bc = coarse.Grid.Cells[j];
                    if (bc.Contains(centroid.X, centroid.Y, false))
                    {
                        map[i] = j;
                        break;
                    }
                }
            }

            // fix some zeros cells
            for (int i = 0; i < LC; i++)
            {
                // First fill pass, in forward order: an unmapped cell borrows the coarse index of
                // its first mapped neighbour among the eight neighbour slots. Because the scan
                // runs upward, a cell can inherit a value assigned earlier in this same pass, so a
                // gap several cells wide is filled when its mapped edge lies at lower indices.
                if (map[i] < 0)
                {
                    cell = fine.Grid.Cells[i];
                    if (cell != null && cell.Neighbors != null)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            if (cell.Neighbors[j] != null)
                            {
                                // Neighbour IDs are treated as one-based, so ID - 1 indexes the
                                // map.
                                if (map[cell.Neighbors[j].ID - 1] >= 0)
                                {
                                    map[i] = map[cell.Neighbors[j].ID - 1];
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // fix zero cells from outside in
            errCnt = 0;
            // The second pass runs in reverse so that gaps whose mapped side lies at higher
            // indices are filled too. Example: cells 10 and 11 are unmapped, only cell 12 is
            // mapped, 11 neighbours 12 and 10 neighbours 11. The forward pass finds nothing for 10
            // or 11. This pass gives 11 the value of 12, then gives 10 the value of 11.
            for (int i = LC - 1; i >= 0; i--)
            {
                if (map[i] < 0)
                {
                    cell = fine.Grid.Cells[i];
                    if (cell != null && cell.Neighbors != null)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            if (cell.Neighbors[j] != null)
                            {
                                if (map[cell.Neighbors[j].ID - 1] >= 0)
                                {
                                    map[i] = map[cell.Neighbors[j].ID - 1];
                                    break;
                                }
                            }
                        }
                        // Only cells that are still unmapped after both passes, and that have a
                        // neighbour array, are counted. They keep -1, and the callers in this
                        // class test for negative entries and skip them.
                        if (map[i] < 0)
                        {
                            errCnt++;
                        }
                    }
                }
            }
            if (errCnt > 0)
            {
                // The message is informational only; the map is still returned with its -1
                // entries.
                Console.WriteLine(string.Format("Error mapping grids: Cannot map {0} cells.", errCnt));
            }
            return map;
        }

        /// <summary>
        /// Generate IC, RS, BC data for the  nested model
        /// </summary>
        /// <param name="coarse"> Base model</param>
        /// <param name="fine"> Nested model</param>
        public static void Generate(Model coarse, Model fine,
            bool getBathy = false, bool getIC = false, bool getRS = false, bool getBC = false, ProgressBar prog = null)
        {
            int LC = fine.Grid.LC;
            // The map is built once and shared by every extraction below.
            int[] cellmap = MapCell(coarse, fine);

            // bctime is the fine model's start, given in days since the coarse base date, which is
            // the time axis the coarse results use. For example, a fine start 2.5 days after the
            // coarse base date gives bctime = 2.5.
            double bctime = fine.Timing.DateBegin.Subtract(coarse.Timing.DateBase).TotalDays;
            // idxTime is the coarse output index for that time. The constituent blocks below treat
            // index 0 as the coarse start and copy the coarse modules' own initial conditions
            // instead of reading output.
            int idxTime = coarse.Results.TimeIndex(bctime);

            // Generate initial bathy
            float HJ;
            float[] data2D;
            // Starts as null so that the first GenerateIC2D call allocates it. The water-level
            // step reuses the same array and overwrites only the mapped cells.
            float[] newData2D = null;
            if (getBathy)
            {
                Console.WriteLine("Extracting initial bathymetry...");
                data2D = coarse.Results.GetBottomElevation(bctime, idxTime, null, false);
                GenerateIC2D(coarse, fine, cellmap, data2D, ref newData2D);
                for (int i = 0; i < fine.Grid.LC; i++)
                {
                    var cell = fine.Grid.Cells[i];
                    // HJ holds the current water-surface elevation, so replacing the bottom keeps
                    // the surface fixed. Example: BELV -3 and Depth 5 give HJ 2; a new BELV of -4
                    // then gives Depth 6. A new bottom at or above the surface leaves less than
                    // HOFF, so the depth is raised to HOFF.
                    HJ = cell.BELV + cell.Depth;
                    // A NaN from the coarse data leaves this cell's bottom and depth as they were.
                    if (!float.IsNaN(newData2D[i]))
                    {
                        cell.BELV = newData2D[i];
                        cell.Depth = HJ - cell.BELV;
                        if (cell.Depth < fine.HOFF)
                        {
                            cell.Depth = fine.HOFF;
                        }
                    }
                };
            }

            // Generate initial conditions
            if (getIC)
            {
                Console.WriteLine("Extracting initial water surface elevation...");
                data2D = coarse.Results.GetWaterElevation(bctime, idxTime, false, false);
                GenerateIC2D(coarse, fine, cellmap, data2D, ref newData2D);
                for (int i = 0; i < fine.Grid.LC; i++)
                {
                    var cell = fine.Grid.Cells[i];
                    // Depth is the coarse surface elevation minus the fine bottom. A NaN, or
                    // anything below HOFF (for example a surface below the bottom), is set to
                    // HOFF.
                    cell.Depth = newData2D[i] - cell.BELV;
                    if (float.IsNaN(cell.Depth) || cell.Depth < fine.HOFF)
                        cell.Depth = (float)fine.HOFF;
                };

                // Laid out as [class][coarse cell][layer], which is the shape GenerateClassIC
                // expects. The same variable is reused for each constituent below.
                float[][][] baseIC;
                if (coarse.IsSalinityOn && fine.IsSalinityOn)
                {
                    Console.WriteLine("Extracting initial salinity...");
                    // At index 0 the coarse module's stored IC is used; at any other index the
                    // water column is read from output at idxTime.
                    if (idxTime == 0)
                        baseIC = coarse.SaltModule.IC;
                    else
                        baseIC = coarse.Results.ReadWaterColumn(Parameters.Salinity, idxTime, null);
                    fine.SaltModule.ControlData.TransportOption = 1;
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref fine.SaltModule.IC, 1);
                }

                if (coarse.IsTemperatureOn && fine.IsTemperatureOn)
                {
                    Console.WriteLine("Extracting initial temperature...");
                    if (idxTime == 0)
                        baseIC = coarse.TempModule.IC;
                    else
                        baseIC = coarse.Results.ReadWaterColumn(Parameters.Temperature, idxTime, null);
                    // A positive TEMOCompat has its sign flipped, so 12 becomes -12. Zero or
                    // negative values are left unchanged.
                    if (fine.TempModule.ControlData.TEMOCompat > 0d) fine.TempModule.ControlData.TEMOCompat = -1f * fine.TempModule.ControlData.TEMOCompat;
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref fine.TempModule.IC, 1);
                }

                if (coarse.IsShellfishOn && fine.IsShellfishOn)
                {
                    Console.WriteLine("Extracting initial shell fish...");
                    if (idxTime == 0)
                        baseIC = coarse.SFLModule.IC;
                    else
                        baseIC = coarse.Results.ReadWaterColumn(Parameters.SFL, idxTime, null);
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref fine.SFLModule.IC, 1);
                }

                if (coarse.TracerModule.Enabled && fine.TracerModule.Enabled)
                {
                    Console.WriteLine("Extracting initial dye...");
                    if (idxTime == 0) baseIC = coarse.TracerModule.IC;
                    else baseIC = coarse.Results.ReadWaterColumn(Parameters.Dye, idxTime, null);
                    fine.TracerModule.ControlData.TransportOption = 1;
                    // The dye IC is staged in a local variable and handed back through SetIC. This
                    // way an array that GenerateClassIC allocates, when the fine IC is null, still
                    // reaches the module.
                    var dyeIC = fine.TracerModule.IC;
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref dyeIC, fine.NDYE);
                    fine.TracerModule.SetIC(dyeIC);
                }

                if (coarse.ChemFate.Enabled && fine.ChemFate.Enabled)
                {
                    Console.WriteLine("Extracting initial contaminants...");
                    if (idxTime == 0) baseIC = coarse.ChemFate.ICWater;
                    else baseIC = coarse.Results.ReadWaterColumn(Parameters.Toxics, idxTime, null);
                    // Staged in a local variable in the same way as dye, then stored through
                    // SetWaterInitialConditions.
                    var toxIC = fine.ChemFate.ICWater;
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref toxIC, fine.NTOX);
                    fine.ChemFate.SetWaterInitialConditions(toxIC);
                }

                if (coarse.IsSedimentOn && fine.IsSedimentOn)
                {
                    Console.WriteLine("Extracting initial sediment...");
                    // Cohesive classes come first and non-cohesive classes follow, so SND class i
                    // lands at slot NSED + i. For example, NSED 2 and NSND 3 give five slots, with
                    // SND class 0 at slot 2.
                    int clsCnt = coarse.NSED + coarse.NSND;
                    if (idxTime == 0) baseIC = coarse.SedimentModule.IC;
                    else
                    {
                        float[][][] sed = coarse.Results.ReadWaterColumn(Parameters.SED, idxTime, null);
                        float[][][] snd = coarse.Results.ReadWaterColumn(Parameters.SND, idxTime, null);
                        baseIC = new float[clsCnt][][];
                        for (int i = 0; i < coarse.NSED; i++)
                        {
                            baseIC[i] = sed[i];
                        }
                        for (int i = 0; i < coarse.NSND; i++)
                        {
                            baseIC[i + coarse.NSED] = snd[i];
                        }
                    }
                    // Staged in a local variable and then assigned back, so a newly allocated
                    // array replaces the module's IC.
                    var sedIC = fine.SedimentModule.IC;
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref sedIC, clsCnt);
                    fine.SedimentModule.IC = sedIC;
                }

                if (coarse.IsWaterQualityOn && fine.IsWaterQualityOn)
                {
                    Console.WriteLine("Extracting initial water quality...");
                    // read all output
                    var wqParam = (Parameter.WaterQuality.WaterQuality)coarse.GetParameter(Parameters.WaterQuality);
                    // The water-quality parameter returns all its classes in one array, so the
                    // class count passed on is that array's length rather than a module count.
                    baseIC = wqParam.GetValues(bctime, idxTime);
                    GenerateClassIC(coarse, fine, cellmap, baseIC, ref fine.WQModule.IC, baseIC.Length);
                    fine.WQModule.IWQICI = 2;
                }

            }

            if (getRS)
            {
                Console.WriteLine("Extracting hot start data...");
            }

            if (getBC)
            {
                Console.WriteLine("Extracting boundary conditions...");
                GenerateBoundaryConditions(coarse, fine, cellmap, prog);
            }

        }

        /// <summary>
        /// Copies one value per fine cell from its mapped coarse cell. Entries that are unmapped or
        /// out of range keep whatever nestedIC already holds, which is zero in a freshly allocated
        /// array.
        /// </summary>
        public static void GenerateIC2D(Model baseModel, Model nestedModel, int[] cellmap, float[] baseIC, ref float[] nestedIC)
        {
            int LCB = baseModel.Grid.LC;
            int LCC = nestedModel.Grid.LC;
            int pL;
            // The array is allocated only when null, so an array the caller passes in is updated
            // in place.
            if (nestedIC == null) nestedIC = new float[LCC];

            for (int i = 0; i < LCC; i++)
            {
                pL = cellmap[i];
                if (pL >= 0 && pL < LCB)
                {
                    nestedIC[i] = baseIC[pL];
                }
            }

        }

        public static void GenerateLayerIC(Model baseModel, Model nestedModel, int[] cellmap, float[][] baseIC, ref float[][] nestedIC)
        {
            // Fills nestedIC[cell][layer] from the mapped coarse cell. When the layer counts are
            // equal, values are copied layer by layer. Otherwise the coarse active layers are
            // resampled onto the fine cell's layers by one-dimensional interpolation.
            int LCB = baseModel.Grid.LC;
            int KCB = baseModel.Grid.KC;
            int LCC = nestedModel.Grid.LC;
            int KCC = nestedModel.Grid.KC;
            int K;
            int pL;
            float[] baseDZC = baseModel.Grid.ControlData.GridVertical.GlobalDzc;
            float[] nestedDZC = nestedModel.Grid.ControlData.GridVertical.GlobalDzc;
            float[] nestedCellDZC;

            if (nestedIC == null) nestedIC = new float[LCC][];
            for (int i = 0; i < LCC; i++)
            {
                Cell cell = nestedModel.Grid.Cells[i];
                // A cell's own DZC overrides the global layer fractions when it has one; the same
                // rule is applied to the coarse cell.
                nestedCellDZC = cell.DZC == null ? nestedDZC : cell.DZC;
                // Rows are allocated only when missing. Existing rows are overwritten in place,
                // and rows for unmapped cells keep their old values.
                if (nestedIC[i] == null) nestedIC[i] = new float[KCC];
                pL = cellmap[i];
                if (pL >= 0 && pL < LCB)
                {
                    if (KCB == KCC)
                    {
                        for (K = 0; K < KCC; K++)
                        {
                            nestedIC[i][K] = baseIC[pL][K];
                        }
                    }
                    else
                    {
                        Cell baseCell = baseModel.Grid.Cells[pL];
                        // KLB is the coarse cell's zero-based bottom active layer, and KLD counts
                        // the active layers from there up to the top. For example, KC 5 and KL 2
                        // give KLB 1 and KLD 4.
                        int KLB = baseCell.KL - 1;
                        int KLD = KCB - KLB;
                        // Two extra slots hold end points: slot 0 pairs abscissa 0 with the bottom
                        // active value, and slot KLD + 1 pairs 1 with the top value. The interior
                        // slots pair each active layer's DZC with its value.
                        float[] Fx = new float[KLD + 2];
                        float[] Dx = new float[KLD + 2];
                        Array.Copy(baseCell.DZC == null ? baseDZC : baseCell.DZC, KLB, Dx, 1, KLD);
                        Array.Copy(baseIC[pL], KLB, Fx, 1, KLD);
                        Dx[0] = 0; Fx[0] = baseIC[pL][KLB];
                        Dx[KLD + 1] = 1; Fx[KLD + 1] = baseIC[pL][KCB - 1];
                        for (K = 0; K < KCC; K++)
                        {
                            // Each fine layer is sampled at its own DZC value on that abscissa.
                            nestedIC[i][K] = Interpolation1D.Interpolate(Dx, Fx, nestedCellDZC[K], false);
                        }
                    }
                }
            }
        }

        public static void GenerateClassIC(Model baseModel, Model nestedModel, int[] cellmap, float[][][] baseIC, ref float[][][] nestedIC, int clsCnt)
        {
            // A null source leaves nestedIC untouched, including when it is null.
            if (baseIC == null) return;
            if (nestedIC == null)
            {
                // Allocated as [clsCnt][LC][KC] only when null. Each class index below is used on
                // both arrays, so clsCnt must not exceed the class count of either.
                nestedIC = ArrayResize.New<float>(clsCnt, nestedModel.Grid.LC, nestedModel.Grid.KC);
            }
            for (int i = 0; i < clsCnt; i++)
            {
                GenerateLayerIC(baseModel, nestedModel, cellmap, baseIC[i], ref nestedIC[i]);
            }
        }

        /// <summary>
        /// Find the open face of a flow boundary group from the adjacent flow boundary groups
        /// </summary>
        private static BoundaryType FindFlowBoundaryGroupType(PointSourceBcGroup grp, List<PointSourceBcGroup> flowBCs)
        {
            // Only the group's first cell is tested. A cell in another group counts as adjacent
            // when it sits in the same column one row away, or in the same row one column away;
            // diagonals do not count. The first adjacent group whose type is not Flow supplies the
            // type, which is also written to grp.Type. The caller passes a group typed Flow, so
            // the group skips itself.
            BcPtSrcCell first = grp.Cells[0];
            foreach (var other in flowBCs)
            {
                if (other.Type == BoundaryType.Flow) continue;
                foreach (BcPtSrcCell bc in other.Cells)
                {
                    bool adjacentJ = bc.Options.column_idx == first.Options.column_idx && (bc.Options.row_idx == first.Options.row_idx - 1 || bc.Options.row_idx == first.Options.row_idx + 1);
                    bool adjacentI = bc.Options.row_idx == first.Options.row_idx && (bc.Options.column_idx == first.Options.column_idx - 1 || bc.Options.column_idx == first.Options.column_idx + 1);
                    if (adjacentJ || adjacentI)
                    {
                        grp.Type = other.Type;
                        return other.Type;
                    }
                }
            }
            return BoundaryType.Flow;
        }

        /// <summary>
        /// Points a boundary group's series indices at concentration series idx for each enabled
        /// constituent. Slots are salinity 1, temperature 2, dye 3, shellfish 4, toxics 5, cohesive
        /// 6 and non-cohesive 7. Slot 8 is not touched here.
        /// </summary>
        private static void SetICSER(Model model, Dictionary<SeriesKey, int> seriesIndices, int idx)
        {
            // Tests the flags of the model passed in, which the callers here always pass as the
            // fine model. Keys of disabled modules are neither added nor changed. For enabled
            // ones, the dictionary indexer adds the key if it is missing.
            if (model.IsSalinityOn)
            {
                seriesIndices[SeriesKey.Salinity] = idx;
            }
            if (model.IsTemperatureOn)
            {
                seriesIndices[SeriesKey.Temperature] = idx;
            }
            if (model.TracerModule.Enabled)
            {
                seriesIndices[SeriesKey.Tracer] = idx;
            }
            if (model.IsShellfishOn)
            {
                seriesIndices[SeriesKey.Shellfish] = idx;
            }
            if (model.ChemFate.Enabled)
            {
                seriesIndices[SeriesKey.Toxic] = idx;
            }
            if ((model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled))
            {
                seriesIndices[SeriesKey.Cohesive] = idx;
            }
            if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                seriesIndices[SeriesKey.NonCohesive] = idx;
            }
        }

        /// <summary>
        /// Generate Boundary Conditions for the nested grid
        /// This step is done after the nested model is created, but before some boundary data has been filled
        /// In which including QSER, TSER, SSER, DSER, etc.
        /// </summary>
        /// <param name="coarse">The base model</param>
        /// <param name="fine">The nested model</param>
        /// <param name="cellmap">The cell mapping based on the MapCell function</param>
        /// <param name="prog">The progress in percent</param>
        public static void GenerateBoundaryConditions( Model coarse, Model fine, int[] cellmap, System.Windows.Forms.ProgressBar prog = null)
        {
            // Coarse output times are read on demand when they have not been loaded yet.
            double[] baseTimes = coarse.Results.Times;
            if (baseTimes == null)
            {
                coarse.Results.ReadTimes(false);
                baseTimes = coarse.Results.Times;
            }
            // Each of the three checks that follow returns after a message, before any fine
            // boundary data has been touched.
            if (baseTimes == null || baseTimes.Length == 0)
            {
                DialogService.Show("The coarse model has no output!");
                return;
            }

            // Here LCB counts coarse output times, not cells.
            int LCB = baseTimes.Length;
            if (fine.Timing.DateBegin > coarse.Timing.DateEnd || fine.Timing.DateEnd < coarse.Timing.DateBegin)
            {
                DialogService.Show("There is no overlapping time between the models!");
                return;
            }
            double t0 = fine.Timing.DateBegin.Subtract(coarse.Timing.DateBase).TotalDays;
            double t1 = fine.Timing.DateEnd.Subtract(coarse.Timing.DateBase).TotalDays;
            int baseTimeStartIdx = -1;
            int baseTimeEndIdx = -1;
            for (int k = 0; k < LCB; k++)
            {
                // baseTimeStartIdx ends as the last output at or before t0, and baseTimeEndIdx as
                // the first output at or after t1, so the span brackets the fine period. For
                // example, outputs at days 0, 1, 2, 3 and 4 with t0 = 1.5 and t1 = 3.2 give
                // indices 1 and 4.
                if (baseTimes[k] <= t0) baseTimeStartIdx = k;
                if (baseTimeEndIdx == -1 && baseTimes[k] >= t1) baseTimeEndIdx = k;
            }

            if (baseTimeStartIdx == -1 || baseTimeEndIdx == -1)
            {
                DialogService.Show(string.Format("The coarse model outputs are unfulfilled the detail model simulation period!\n"+
                    "The detail model simulation period is from {0} to {1}\nwhile the coarse model output is from {2} to {3}.", 
                    fine.Timing.DateBegin.ToString(StringConstants.FormatDateTime),
                    fine.Timing.DateEnd.ToString(StringConstants.FormatDateTime),
                    coarse.Timing.DateBegin.ToString(StringConstants.FormatDateTime),
                    coarse.Timing.DateEnd.ToString(StringConstants.FormatDateTime)));
                return;
            }

            // In that example LCT is 4. LCT is the row count of every series built below and the
            // number of time steps read.
            int LCT = baseTimeEndIdx - baseTimeStartIdx + 1;

            // indices, jaws and lcv collect coarse cells to read: each mapped cell plus its north
            // and east neighbours. uaws collects the one-based fine cell of each boundary in
            // series order, flow first and then level. seaws gets one entry per flow boundary
            // cell.
            List<int> indices = new List<int>();
            List<int> jaws = new List<int>();
            List<int> uaws = new List<int>();
            List<int> lcv = new List<int>();
            List<int> seaws = new List<int>();
            List<PointSourceBcGroup> lstFlowBCs = new List<PointSourceBcGroup>();
            List<float> lstFlowWidth = new List<float>();
            List<FlowDataSeries> lstFlowSeries = new List<FlowDataSeries>();
            List<bool> lstFlowBndry = new List<bool>();
            // f numbers the flow series from 1, in the order their cells are met.
            int f = 0;
            // Each mapped fine point-source cell becomes a new group of its own with its own flow
            // series, so a group with several cells is split into single-cell groups.
            foreach (var bcFlow in fine.BoundaryConditionRepository.BcGroupPointSource)
            {
                bool findSeries = false;
                // The open face is found once per source group and applied to each of that group's
                // cells.
                BoundaryType type = bcFlow.FindOpenFace();

                foreach (BcPtSrcCell bcCell in bcFlow.Cells)
                {
                    var L = fine.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                    // Cells that are outside the grid or have no coarse match are dropped and get
                    // no series.
                    if (L > 0 && L <= fine.Grid.LC && cellmap[L - 1] >= 0)
                    {
                        int pL = cellmap[L - 1];
                        uaws.Add(L);
                        f++;
                        bcCell.Options.FlowSeriesId = f;
                        float qWidth = CellFlowWidth( fine.Grid.Cells[L - 1], type);
                        bcCell.Options.FlowFraction = 1f;
                        FlowDataSeries ser = null;
                        // If the coarse model has a point source at the mapped cell, its flow
                        // fraction is copied and the coarse QSER entry for its group is put in the
                        // list itself, so the same instance appears in both models' series.
                        var baseBC = FindFlowBoundaryCell(coarse, pL);
                        if (baseBC != null)
                        {
                            bcCell.Options.FlowFraction = baseBC.Options.FlowFraction;
                            ser = coarse.QSER[baseBC.Group.PrimaryId - 1];
                            findSeries = true;
                        }
                        else
                        {
                            // The name records the fine column and row; for example, column 7 and
                            // row 12 give Q_007_012.
                            ser = new FlowDataSeries(fine.Grid.KC, f)
                            {
                                Name = string.Format("Q_{0:D3}_{1:D3}", bcCell.Options.column_idx, bcCell.Options.row_idx),
                                RowCnt = LCT,
                            };
                        }
                        ser.ColCnt = fine.Grid.KC;
                        lstFlowSeries.Add(ser);
                        var bcGrp = new PointSourceBcGroup(fine, f);
                        bcGrp.Name = ser.Name;
                        bcGrp.Type = type;
                        bcGrp.Cells.Add(bcCell);
                        // The new group's constituent series indices all point at this flow number
                        // f.
                        SetICSER(fine, bcGrp.Options.SeriesIndices, f);
                        lstFlowBCs.Add(bcGrp);
                        lstFlowWidth.Add(qWidth);


                        // The mapped cell and its existing north and east neighbours go to all
                        // three read lists. No duplicate check is made, so a coarse cell shared by
                        // boundaries is listed more than once.
                        if (pL >= 0 && pL < coarse.Grid.LC)
                        {
                            Cell bc = coarse.Grid.Cells[pL];
                            indices.Add(pL);
                            jaws.Add(pL);
                            lcv.Add(pL);
                            var tmp = bc.North;
                            if (tmp != null)
                            {
                                int i = tmp.ID - 1;
                                indices.Add(i);
                                jaws.Add(i);
                                lcv.Add(i);
                            }

                            tmp = bc.East;
                            if (tmp != null)
                            {
                                int i = tmp.ID - 1;
                                indices.Add(i);
                                jaws.Add(i);
                                lcv.Add(i);
                            }

                        }
                        seaws.Add(pL);
                        // Records whether a coarse series was found; this is consulted in the next
                        // loop to decide whether the face needs to be inferred.
                        lstFlowBndry.Add(findSeries);
                    }
                }
            }


            int k1 = 0;
            foreach (var bcGroup in lstFlowBCs)
            {
                // Only groups without a coarse counterpart whose type is still Flow borrow a face
                // from an adjacent group. If that fails, a message is logged and the group stays
                // Flow.
                if (!lstFlowBndry[k1])
                {
                    // Not found the boundary
                    BoundaryType type = BoundaryType.Flow;
                    if (bcGroup.Type == type)
                    {
                        bcGroup.Type = FindFlowBoundaryGroupType(bcGroup, lstFlowBCs);
                    }
                    if (bcGroup.Type == type)
                    {
                        Console.WriteLine("Cannot determine the open face for the flow boundary group {0}.", bcGroup.Name);
                    }
                }
                k1++;
            }

            // indexUA and indexWC refer to the same array. indexWS and indexWQ start as separate
            // copies of the flow read list and grow below by one entry for each mapped level cell.
            int[] indexWS = indices.ToArray();
            int[] indexUA = jaws.ToArray();
            int[] indexWC = indexUA;
            int[] indexWQ = lcv.ToArray();

            // One entry per flow cell, so this equals the number of flow groups and flow series
            // created.
            int BCCountFlow = seaws.Count;
            List<int> aws = new List<int>();

            var lstLevelBCs = new List<OpenBcGroup>();
            var lstLevelSeries = new List<WSELDataSeries>();
            // f2 starts at the flow read-list length so that level entries are appended after it.
            int f2 = indexWS.Length;
            f = 0;
            
            // Level cells are grouped by coarse cell. The first fine cell mapped to a given coarse
            // cell creates a new group and WSEL series, and later fine cells mapped to the same
            // coarse cell join that group. aws holds the coarse cell for each level series, in
            // creation order.
            foreach (var bcLvl in fine.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (BcLevelCell bcCell in bcLvl.Cells)
                {
                    var L = fine.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                    if (L > 0 && L <= fine.Grid.LC && cellmap[L - 1] >= 0)
                    {
                        int pL = cellmap[L - 1];
                        f2 = f2 + 1;
                        // The read arrays grow by one for every mapped level cell, including
                        // repeats, so indexWS and indexWQ hold a duplicate coarse index for each
                        // extra fine cell.
                        ArrayResize.Resize1D<int>(ref indexWS, f2);
                        ArrayResize.Resize1D<int>(ref indexWQ, f2);
                        indexWS[f2 - 1] = pL;
                        indexWQ[f2 - 1] = pL;

                        f = aws.IndexOf(pL);
                        if (f < 0)
                        {
                            // Only the first fine cell of each level group goes to uaws, so uaws
                            // ends with BCCountFlow + BCCountLevel entries that line up with the
                            // concentration series.
                            uaws.Add(L);
                            f = aws.Count;
                            aws.Add(pL);
                            var ser = new WSELDataSeries(f + 1)
                            {
                                Name = string.Format("P_{0:D3}_{1:D3}", bcCell.Options.column_idx, bcCell.Options.row_idx),
                                RowCnt = LCT
                            };
                            lstLevelSeries.Add(ser);
                            var bcGrp = new OpenBcGroup(fine, f + 1);
                            bcGrp.Name = ser.Name;
                            bcGrp.Type = bcCell.Type;
                            // The new group takes the face of the source level group that its
                            // first cell came from.
                            bcGrp.Options.Face = bcLvl.Options.Face;
                            bcGrp.Cells.Add(bcCell);
                            lstLevelBCs.Add(bcGrp);
                        }
                        else
                        {
                            var bcGrp = lstLevelBCs[f];
                            bcGrp.Cells.Add(bcCell);
                        }

                        // pressure boundary conditions
                        bcCell.Options.PrimaryId = f + 1;
                        // PrimaryId links the cell to its one-based level series. The constituent
                        // index is offset by BCCountFlow because the concentration series list
                        // flow boundaries first. For example, 3 flow series and level group f = 0
                        // give PrimaryId 1 and constituent index 4.
                        SetICSER(fine, lstLevelBCs[f].Options.SeriesIndices, f + BCCountFlow + 1);
                    }
                }
            }

            // update the number of pressure and flow boundary conditions
            int BCCountLevel = aws.Count; 
            int BCTotal = BCCountLevel + BCCountFlow;
            // With neither flow nor level boundaries there is nothing to fill, so the routine
            // stops after a message. Cell options already set above keep their values.
            if (BCTotal == 0)
            {
                DialogService.Show("Flow and open boundaries have not been defined for the detail model!");
                return;
            }

            List<TransportDataSeries> lstSal = new List<TransportDataSeries>();
            List<TransportDataSeries> lstTemp = new List<TransportDataSeries>();
            List<ConcentrationDataSeries> lstSFL = new List<ConcentrationDataSeries>();
            List<ConcentrationDataSeries> lstDYE = new List<ConcentrationDataSeries>();
            List<ConcentrationDataSeries> lstTOX = new List<ConcentrationDataSeries>();
            List<ConcentrationDataSeries> lstSDS = new List<ConcentrationDataSeries>();
            List<ConcentrationDataSeries> lstSNS = new List<ConcentrationDataSeries>();
            List<WaterQualityDataSeries> lstWQ = new List<WaterQualityDataSeries>();

            // create the boundary series
            bool hasSal = false, hasTemp = false, hasSFL = false, hasDye = false, hasToxic = false,
                hasSediment = false, hasSNDS = false;
            if (coarse.IsSalinityOn && fine.IsSalinityOn)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new TransportDataSeries(DataSeriesType.Salinity, fine.Grid.KC, i + 1);
                    // One series per boundary, flow first and then level, named after the matching
                    // flow or level series, so series i lines up with uaws[i].
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    lstSal.Add(ser);
                }
                hasSal = true;
            }

            if (coarse.IsTemperatureOn && fine.IsTemperatureOn)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new TransportDataSeries(DataSeriesType.Temp, fine.Grid.KC, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    lstTemp.Add(ser);
                }
                hasTemp = true;
            }

            if (coarse.IsShellfishOn && fine.IsShellfishOn)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new ConcentrationDataSeries(DataSeriesType.SFL, fine.Grid.KC,
                        fine.SFLModule == null ? 0 : fine.SFLModule.NSF, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    lstSFL.Add(ser);
                }
                hasSFL = true;
            }

            if (coarse.TracerModule.Enabled && fine.TracerModule.Enabled)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new ConcentrationDataSeries(DataSeriesType.Dye, fine.Grid.KC, fine.NDYE, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    // Scale and offset are sized by the coarse class count. The series is built
                    // even when class counts differ, but hasDye is then false, so it is neither
                    // filled nor stored.
                    ser.ValueScale = ArrayResize.Assign<float>(coarse.NDYE, 1f);
                    ArrayResize.Resize1D(ref ser.ValueOffset, coarse.NDYE);
                    ser.RowCnt = LCT;
                    lstDYE.Add(ser);
                }
                // Dye boundaries are filled only when both models carry the same number of dye
                // classes.
                hasDye = coarse.NDYE == fine.NDYE;
            }

            if (coarse.ChemFate.Enabled && fine.ChemFate.Enabled)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new ConcentrationDataSeries(DataSeriesType.Toxics, fine.Grid.KC, fine.NTOX, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    ser.ValueScale = ArrayResize.Assign<float>(coarse.NTOX, 1f);
                    ArrayResize.Resize1D(ref ser.ValueOffset, coarse.NTOX);
                    lstTOX.Add(ser);
                }
                // As with dye, a class-count mismatch keeps the series from being filled or
                // stored.
                hasToxic = coarse.NTOX == fine.NTOX;
            }

            if ((coarse.SedimentModule.SedZLJ.Enabled || coarse.SedimentModule.SedOrg.Cohesives.Enabled) && (fine.SedimentModule.SedZLJ.Enabled || fine.SedimentModule.SedOrg.Cohesives.Enabled))
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new ConcentrationDataSeries(DataSeriesType.Cohesive, fine.Grid.KC, fine.NSED, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    ser.ValueScale = ArrayResize.Assign<float>(coarse.NSED, 1f);
                    ArrayResize.Resize1D(ref ser.ValueOffset, coarse.NSED);
                    lstSDS.Add(ser);
                }
                // Cohesive series are used only when NSED matches in both models.
                hasSediment = coarse.NSED == fine.NSED;
            }

            if (coarse.SedimentModule.SedOrg.NonCohesives.Enabled && fine.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new ConcentrationDataSeries(DataSeriesType.NonCohesive, fine.Grid.KC, fine.NSND, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    ser.ValueScale = ArrayResize.Assign<float>(coarse.NSND, 1f);
                    ArrayResize.Resize1D(ref ser.ValueOffset, coarse.NSND);
                    lstSNS.Add(ser);
                }
                // Non-cohesive series are used only when NSND matches in both models.
                hasSNDS = coarse.NSND == fine.NSND;
            }

            // For water quality the class-count match is part of the condition, so no series are
            // built when the counts differ.
            bool hasWQ = coarse.IsWaterQualityOn && fine.IsWaterQualityOn && coarse.WQModule != null && fine.WQModule != null && 
                coarse.WQModule.NWQV == fine.WQModule.NWQV;
            if (hasWQ)
            {
                for (int i = 0; i < BCTotal; i++)
                {
                    var ser = new WaterQualityDataSeries(fine.Grid.KC, fine.WQModule.NWQV, i + 1);
                    ser.Name = i < BCCountFlow ? lstFlowSeries[i].Name : lstLevelSeries[i - BCCountFlow].Name;
                    ser.RowCnt = LCT;
                    ser.ValueScale = ArrayResize.Assign<float>(coarse.WQModule.NWQV, 1f);
                    ArrayResize.Resize1D(ref ser.ValueOffset, coarse.WQModule.NWQV);
                    lstWQ.Add(ser);
                }
            }
            // read data
            OutputWC wc = null;
            OutputWQ wq = null;

            // The water-surface and velocity files are always opened. The column and water-quality
            // files are opened only when some constituent will use them, and both the escape path
            // and the normal end close whatever was opened.
            OutputWS wsel = coarse.Results.OutputWS;
            OutputVel vel = coarse.Results.OutputVel;
            wsel.Open(false);
            vel.Open(false);
            if (hasSal || hasTemp || hasSFL || hasDye || hasToxic || hasSediment || hasSNDS)
            {
                wc = coarse.Results.OutputWC;
                wc.Open(false);
            }
            if(hasWQ)
            {
                wq = coarse.Results.OutputWQ;
                wq.Open(false);
            }
            

            float[][][] depth = null;
            float[][][] loadata = null;
            float[][][] transdata = null;
            // offSetTime converts days since the coarse base into days since the fine base. For
            // example, a coarse base two days after the fine base gives 2, so coarse output time
            // 10 becomes 12 in the fine series.
            double offSetTime = coarse.Timing.DateBase.Subtract(fine.Timing.DateBase).TotalDays;
            Utilities.isEscape = false;
            for (int k = 0; k < LCT; k++)
            {
                // Progress is an integer percentage of time steps done.
                if (prog != null) prog.Value = 100 * k / LCT;
                // Escaping returns before any new series list is assigned to the fine model,
                // though boundary cell options changed in the loops above keep their new values.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    vel.Close();
                    wsel.Close();
                    if (wc != null && wc.IsOpened) wc.Close();
                    if (wq != null && wq.IsOpened) wq.Close();
                    return;
                }
                // Row k of every series corresponds to coarse output index baseTimeStartIdx + k.
                double t = offSetTime + baseTimes[baseTimeStartIdx + k];

                // Depth is read at this step for the indexWS cell list only.
                depth = wsel.ReadData(Parameters.WaterDepth, baseTimeStartIdx + k, indexWS);
                if (BCCountFlow > 0)
                {
                    #region Read flow BC time series

                    loadata = vel.ReadCellData(Parameters.VelVec, baseTimeStartIdx + k, indexWC);
                    // The velocity points carry as many values as the read returned, and each
                    // point is placed at a coarse layer centre.
                    var flowData = GetDataPoints(coarse, indexUA, depth, loadata, loadata.Length);
                    UpdateFlowBCs(fine, cellmap, lstFlowBCs, lstFlowWidth, lstFlowSeries, depth, flowData, k, t);
                    #endregion
                }

                #region Read level BC time series
                if (BCCountLevel > 0)
                {
                    for (int i = 0; i < BCCountLevel; i++)
                    {
                        int iCell = aws[i];
                        Cell cell = coarse.Grid.Cells[iCell];
                        WSELDataSeries ser = lstLevelSeries[i];
                        ser.Times[k] = t;
                        // Level is the coarse cell's bottom elevation plus the depth value taken
                        // at index iCell.
                        ser.Values[k, 0] = (float)(cell.BELV + depth[0][iCell][0]);
                    }
                }
                #endregion

                if (hasSal || hasTemp || hasDye || hasToxic || hasSediment || hasSNDS || hasSFL || hasWQ)
                {
                    if (hasSal)
                    {
                        #region Read Salinity time series

                        transdata = wc.ReadData(Parameters.Salinity, baseTimeStartIdx + k, indexWQ);
                        // Salinity points carry one value each and are interpolated into the
                        // transport series at every layer of each boundary cell.
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, 1);
                        UpdateTransportBCs(fine, cellmap, uaws, lstSal, 1, depth, ss, k, t);
                        #endregion
                    }

                    if (hasTemp)
                    {
                        #region Read Temperature

                        transdata = wc.ReadData(Parameters.Temperature, baseTimeStartIdx + k, indexWQ);
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, 1);
                        UpdateTransportBCs(fine, cellmap, uaws, lstTemp, 1, depth, ss, k, t);
                        #endregion
                    }

                    if (hasSFL)
                    {
                        #region Read ShellFish

                        transdata = wc.ReadData(Parameters.SFL, baseTimeStartIdx + k, indexWQ);
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, 1);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstSFL, fine.SFLModule == null ? 0 : fine.SFLModule.NSF, depth, ss, k, t);
                        #endregion
                    }

                    if (hasDye)
                    {
                        #region Read Dye

                        transdata = wc.ReadData(Parameters.Dye, baseTimeStartIdx + k, indexWQ);
                        // Points carry the coarse class count, while the series is filled with the
                        // fine count; the two are equal whenever hasDye is set.
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, coarse.NDYE);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstDYE, fine.NDYE, depth, ss, k, t);

                        #endregion
                    }
                    if (hasToxic)
                    {
                        #region Read Toxics
                        transdata = wc.ReadData(Parameters.Toxics, baseTimeStartIdx + k, indexWQ);
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, coarse.NTOX);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstTOX, fine.NTOX, depth, ss, k, t);
                        #endregion
                    }

                    if (hasSediment)
                    {
                        #region Read Cohesive Sediment
                        transdata = wc.ReadData(Parameters.SED, baseTimeStartIdx + k, indexWQ);
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, coarse.NSED);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstSDS, fine.NSED, depth, ss, k, t);
                        #endregion
                    }

                    if (hasSNDS)
                    {
                        #region Read Non-cohesive Sediment
                        transdata = wc.ReadData(Parameters.SND, baseTimeStartIdx + k, indexWQ);
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, coarse.NSND);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstSNS, fine.NSND, depth, ss, k, t);
                        #endregion
                    }

                    if (hasWQ)
                    {
                        #region Read Water quality
                        transdata = wq.ReadData(Parameters.WaterQuality, baseTimeStartIdx + k, indexWQ);
                        // Water-quality values come from their own output file but follow the same
                        // interpolation as the other constituents.
                        var ss = GetDataPoints(coarse, indexWQ, depth, transdata, coarse.WQModule.NWQV);
                        UpdateConcentrationBCs(fine, cellmap, uaws, lstWQ, fine.WQModule.NWQV, depth, ss, k, t);
                        #endregion
                    }
                }
            }
            vel.Close();
            wsel.Close();
            if (wc != null && wc.IsOpened) wc.Close();
            if(wq != null && wq.IsOpened) wq.Close();
            // sync result to fine model
            if (BCCountFlow > 0)
            {
                // The series lists and groups replace the fine model's own only here, after every
                // time step has been read. Each flow group's type is then set from its first
                // cell's type.
                fine.QSER = lstFlowSeries;
                fine.BoundaryConditionRepository.BcGroupPointSource = lstFlowBCs;
                foreach (var gp in fine.BoundaryConditionRepository.BcGroupPointSource) gp.Type = gp.Cells[0].Type;
            }

            if (BCCountLevel > 0)
            {
                fine.PSER = lstLevelSeries;
                fine.BoundaryConditionRepository.BcGroupLevel = lstLevelBCs;
            }

            if (hasSal)
            {
                fine.SSER = lstSal;
            }

            if (hasTemp)
            {
                fine.TSER = lstTemp;
            }

            if (hasSFL)
            {
                fine.SFLSR = lstSFL;
            }

            if (hasDye)
            {
                fine.TracerModule.DataSeries = lstDYE;
            }

            if (hasToxic)
            {
                fine.TXSER = lstTOX;
            }

            if (hasSediment)
            {
                fine.SDSER = lstSDS;
            }

            if (hasSNDS)
            {
                fine.SNSER = lstSNS;
            }

            if (hasWQ)
            {
                fine.WQModule.CWQSR = new List<ConcentrationDataSeries>(lstWQ);
            }

            // The series counts of the control data follow the new series lists.
            fine.UpdateNCSER();
        }

        /// <summary>
        /// Find the flow boundary cell of the coarse model located at the given cell
        /// </summary>
        private static BcPtSrcCell FindFlowBoundaryCell(Model coarse, int L)
        {
            // L is zero-based while Sub2Ind is treated as one-based, hence the L + 1 comparison. A
            // linear scan over all groups returns the first matching cell.
            if (L < 0 || L >= coarse.Grid.LC) return null;
            foreach (var bcGroup in coarse.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (BcPtSrcCell bcCell in bcGroup.Cells)
                {
                    int bcL = coarse.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                    if (bcL == L + 1) return bcCell;
                }
            }
            return null;
        }

        private static void UpdateFlowBCs(Model fine, int[] cellmap, List<PointSourceBcGroup> flowBCs, List<float> flowWidths, List<FlowDataSeries> QSER,
            float[][][] depth, List<float[]> data, int i, double time)
        {
            // Series n, group n and width n share one index. Each group is used through its first
            // cell only, and the groups built above hold one cell each.
            int serCnt = QSER.Count;
            for (int n = 0; n < serCnt; n++)
            {
                BoundaryType type = flowBCs[n].Type;
                BcPtSrcCell bcCell = flowBCs[n].Cells[0];
                int L = fine.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                Cell cell = fine.Grid.Cells[L - 1];
                int pL = cellmap[L - 1];
                FlowDataSeries ser = QSER[n];
                ser.Times[i] = time;
                double x = cell.Xc;
                double y = cell.Yc;
                double z = cell.BELV;
                // Layers below the cell's bottom active layer KL get zero flow.
                for (int k = 0; k < cell.KL; k++)
                {
                    ser.Values[i, k] = 0f;
                }
                // Layer centres are stacked from the bed: z starts at BELV, each sample is taken
                // at z + dz/2, and then z rises by dz.
                for (int k = cell.KL - 1; k < fine.Grid.KC; k++)
                {
                    // The layer thickness comes from the fine grid for this cell and layer, with
                    // the depth value taken from the depth array at the mapped coarse index.
                    double dz = fine.Grid.DZCK(cell.ID - 1, k, depth[0][pL][0]);
                    float[] v = Interpolation3D.Interpolate_XYZ(x, y, z + 0.5 * dz, data, 3, 3d, 3);
                    double speed = 0d;
                    switch (type)
                    {
                        case BoundaryType.West:
                            // For face types, the interpolated velocity is projected with the
                            // cell's CUE/CVE or CUN/CVN coefficients. East and South use the
                            // opposite signs of West and North.
                            speed = v[0] * cell.CUE - v[1] * cell.CVE;
                            break;
                        case BoundaryType.East:
                            speed = -v[0] * cell.CUE + v[1] * cell.CVE;
                            break;
                        case BoundaryType.South:
                            speed = -v[0] * cell.CUN + v[1] * cell.CVN;
                            break;
                        case BoundaryType.North:
                            speed = v[0] * cell.CUN - v[1] * cell.CVN;
                            break;
                        // A Flow type uses the magnitude of all three interpolated components, so
                        // its discharge is never negative.
                        case BoundaryType.Flow:
                            for (int m = 0; m < 3; m++)
                            {
                                speed += v[m] * v[m];
                            }
                            speed = Math.Sqrt(speed);
                            break;
                    }
                    // Layer discharge is face width times layer thickness times speed. For
                    // example, width 50, dz 0.4 and speed 0.25 give 5.
                    ser.Values[i, k] = (float)(flowWidths[n] * dz * speed);
                    z += dz;
                }
            }
        }

        private static void UpdateTransportBCs(Model fine, int[] cellmap, List<int> lstConcBCs, List<TransportDataSeries> SER,
            int NC, float[][][] depth, List<float[]> data, int i, double time)
        {
            // lstConcBCs gives the one-based fine cell for series n and must have at least as many
            // entries as SER. The series layout is [time, layer].
            int serCnt = SER.Count;
            for (int n = 0; n < serCnt; n++)
            {
                int L = lstConcBCs[n];
                Cell cell = fine.Grid.Cells[L - 1];
                int pL = cellmap[L - 1];
                TransportDataSeries ser = SER[n];
                ser.Times[i] = time;
                double x = cell.Xc;
                double y = cell.Yc;
                double z = cell.BELV;
                // Layers below the bottom active layer are zeroed, then the active layers are
                // sampled at their centres, stacked from BELV exactly as for flow.
                for (int k = 0; k < cell.KL; k++)
                {
                    ser.Values[i, k] = 0f;
                }
                for (int k = cell.KL - 1; k < fine.Grid.KC; k++)
                {
                    double dz = fine.Grid.DZCK(cell.ID - 1, k, depth[0][pL][0]);
                    float[] v = Interpolation3D.Interpolate_XYZ(x, y, z + 0.5 * dz, data, NC, 3d, 3);
                    for (int m = 0; m < NC; m++)
                    {
                        ser.Values[i, k] = v[m];
                    }
                    z += dz;
                }
            }
        }

        private static void UpdateConcentrationBCs<T>(Model fine, int[] cellmap, List<int> lstConcBCs, List<T> SER,
            int NC, float[][][] depth, List<float[]> data, int i, double time) where T : ConcentrationDataSeries
        {
            // Same layer stacking as the transport version, but values are stored per class as
            // Values[class, time, layer].
            int serCnt = SER.Count;
            for (int n = 0; n < serCnt; n++)
            {
                int L = lstConcBCs[n];
                Cell cell = fine.Grid.Cells[L - 1];
                int pL = cellmap[L - 1];
                T ser = SER[n];
                ser.Times[i] = time;
                double x = cell.Xc;
                double y = cell.Yc;
                double z = cell.BELV;
                for (int m = 0; m < NC; m++)
                {
                    // Inactive bottom layers are zeroed for every class before the active layers
                    // are filled.
                    for (int k = 0; k < cell.KL; k++)
                    {
                        ser.Values[m, i, k] = 0f;
                    }
                }
                for (int k = cell.KL - 1; k < fine.Grid.KC; k++)
                {
                    double dz = fine.Grid.DZCK(cell.ID - 1, k, depth[0][pL][0]);
                    float[] v = Interpolation3D.Interpolate_XYZ(x, y, z + 0.5 * dz, data, NC, 3d, 3);
                    for (int m = 0; m < NC; m++)
                    {
                        ser.Values[m, i, k] = v[m];
                    }
                    z += dz;
                }
            }
        }

        private static float CellFlowWidth(Cell cell, BoundaryType type)
        {
            // A south or north face spans the cell's DX, and an east or west face its DY. Any
            // other type, such as Flow, uses the geometric mean; for example, DX 40 and DY 90 give
            // 60.
            if (cell == null) return 0f;
            switch (type)
            {
                case BoundaryType.South:
                case BoundaryType.North:
                    return cell.DX;
                case BoundaryType.East:
                case BoundaryType.West:
                    return cell.DY;
                default:
                    return (float)Math.Sqrt(cell.DX * cell.DY);
            }
        }

        /// <summary>
        /// Build the points (x, y, z, values) of the layer centers of the given cells
        /// </summary>
        private static List<float[]> GetDataPoints(Model model, int[] cellIdx, float[][][] depth, float[][][] values, int NC)
        {
            // Each point is [x, y, z, value_0 ... value_NC-1] at a layer centre, and a null
            // cellIdx means all cells. depth and values are indexed by position n in cellIdx
            // rather than by grid cell, so they must have been read with the same list.
            int cellCnt = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            int KC = model.Grid.KC;
            List<float[]> points = new List<float[]>();
            for (int n = 0; n < cellCnt; n++)
            {
                int L = cellIdx == null ? n : cellIdx[n];
                Cell cell = model.Grid.Cells[L];
                double z = cell.BELV;
                // Only active layers from KL - 1 upward produce points, so a cell contributes KC -
                // KL + 1 points.
                for (int k = cell.KL - 1; k < KC; k++)
                {
                    double dz = model.Grid.DZCK(L, k, depth[0][n][0]);
                    float[] point = new float[NC + 3];
                    point[0] = (float)cell.Xc;
                    point[1] = (float)cell.Yc;
                    point[2] = (float)(z + 0.5 * dz);
                    for (int m = 0; m < NC; m++)
                    {
                        // values is laid out [class][listed cell][layer].
                        point[3 + m] = values[m][n][k];
                    }
                    points.Add(point);
                    z += dz;
                }
            }
            return points;
        }

        /// <summary>
        /// Generate Boundary Conditions for the nested grid based on WSEL only
        /// This step is done after the nested model is created, but before some boundary data has been filled
        /// In which including QSER, TSER, SSER, DSER, etc.
        /// </summary>
        /// <param name="coarse">The base model</param>
        /// <param name="fine">The nested model</param>
        /// <param name="cellmap">The cell mapping based on the MapCell function</param>
        /// <param name="prog">The progress in percent</param>
        public static void GenerateOpenBC(Model coarse, Model fine, int[] cellmap,
            List<Polyline3D> outlines, System.IProgress<int> prog = null)
        {
            Cell cell;
            // The first pass collects the distinct coarse cells behind mapped level cells, in
            // first-seen order. Each one becomes one WSEL series, and the fine model's PSER list
            // is replaced.
            List<int> indexWS = new List<int>();
            foreach (var bcLvl in fine.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (BcLevelCell bcCell in bcLvl.Cells)
                {
                    var L = fine.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                    if (L > 0 && L <= fine.Grid.LC && cellmap[L - 1] >= 0)
                    {
                        int pL = cellmap[L - 1];
                        if (!indexWS.Contains(pL)) indexWS.Add(pL);
                    }
                }
            }


            int BCCountLevel = indexWS.Count;
            fine.PSER = new List<WSELDataSeries>();
            for (int i = 0; i < BCCountLevel; i++)
            {
               var ser = new WSELDataSeries(i + 1);
               fine.PSER.Add(ser);
            }


            foreach (var bcLvl in fine.BoundaryConditionRepository.BcGroupLevel)
            {
                foreach (BcLevelCell bcCell in bcLvl.Cells)
                {
                    var L = fine.Grid.Sub2Ind(bcCell.Options.column_idx, bcCell.Options.row_idx);
                    if (L > 0 && L <= fine.Grid.LC && cellmap[L - 1] >= 0)
                    {
                        int pL = cellmap[L - 1];
                        // Gives the one-based series for the cell's coarse cell, so fine cells
                        // that share a coarse cell also share a series.
                        int ind = indexWS.IndexOf(pL) + 1;
                        if (ind > 0 && ind <= BCCountLevel)
                        {
                            bcCell.Options.PrimaryId = ind;
                            // Series indices are written on the cell's group, so a group whose
                            // cells map to different coarse cells ends with the index of the last
                            // cell processed.
                            SetICSER(fine, bcCell.Group.Options.SeriesIndices, ind);
                        }
                    }
                }
            }

            // data is indexed [time][coarse cell]. Series times are copied from the coarse output
            // times as they are.
            float[][] data = coarse.Results.GetTSWaterDepth();
            int LCT = data.Length;
            for (int i = 0; i < BCCountLevel; i++)
            {
                var ser = fine.PSER[i];
                ser.RowCnt = LCT;
            }

            for (int i = 0; i < LCT; i++)
            {
                for (int j = 0; j < BCCountLevel; j++)
                {
                    var ser = fine.PSER[j];
                    int L = indexWS[j];
                    cell = coarse.Grid.Cells[L];
                    float wsel = (float)(cell.BELV + data[i][L]);
                    ser.Times[i] = coarse.Results.Times[i];
                    ser.Values[i, 0] = wsel;

                }
            }
        }

        /// <summary>
        /// Generate Flow Conditions for the nested grid
        /// This step is done after the nested model is created, but before some boundary data has been filled
        /// In which including QSER, TSER, SSER, DSER, etc.
        /// </summary>
        /// <param name="coarse">The base model</param>
        /// <param name="fine">The nested model</param>
        /// <param name="cellmap">The cell mapping based on the MapCell function</param>
        /// <param name="prog">The progress in percent</param>
        public static void GenerateFlowBC(Model coarse, Model fine, int[] cellmap,
            List<Polyline3D> outlines, System.IProgress<int> prog = null)
        {
            Console.WriteLine("Generating transects at boundary locations...");
            // Each point-source group with mapped cells yields one transect built from those fine
            // cells, numbered L1 from 1. cells collects the coarse cells of all those groups, in
            // order, for the output reads.
            List<Polyline3D> lines = new List<Polyline3D>();
            int[] cells = new int[0];
            int L1 = 0;
            int L2 = 0;
            foreach (var bcGroup in fine.BoundaryConditionRepository.BcGroupPointSource)
            {
                List<Cell> lst = new List<Cell>();
                foreach (BcPtSrcCell bc in bcGroup.Cells)
                {
                    int lfine = fine.Grid.Sub2Ind(bc.Options.column_idx, bc.Options.row_idx);
                    if (lfine > 0 && lfine <= fine.Grid.LC && cellmap[lfine - 1] >= 0)
                    {
                        L2++;
                        lst.Add(fine.Grid.Cell(lfine));
                        ArrayResize.Resize1D<int>(ref cells, L2);
                        cells[L2-1] = cellmap[lfine - 1];
                    }
                }

                // create transects for flow boundary
                if (lst.Count > 0)
                {
                    var line = Transect.CreateTransectFromCells(lst);
                    lines.Add(line);
                    L1++;
                    foreach (BcPtSrcCell bc in bcGroup.Cells)
                    {
                        // add transect to group
                        bc.Options.FlowSeriesId = L1;

                        // Every series key of the group is pointed at the transect number, whether
                        // or not its module is enabled.
                        foreach (var key in bc.Group.Options.SeriesIndices.Keys.ToList())
                            bc.Group.Options.SeriesIndices[key] = L1;
                    }

                }
            }


            double[] baseTimes = coarse.Results.Times;
            if (baseTimes == null)
            {
                coarse.Results.ReadTimes(false);
                baseTimes = coarse.Results.Times;
            }
            if (baseTimes == null || baseTimes.Length == 0)
            {
                DialogService.Show("The model has no output!");
                return;
            }

            int LCB = baseTimes.Length;

            Console.WriteLine("Extracting water depth for flow boundary conditions...");
            // Depth and velocity are read for every coarse output time, indices 0 to LCB - 1,
            // limited to the collected coarse cells. An escape in either read yields null.
            float[][][][] depth = GetDepthTimeSeries(coarse, 0, LCB - 1, cells, prog);
            Console.WriteLine("Extracting velocity for flow boundary conditions...");
            float[][][][] vel = GetVelocityTimeSeries(coarse, 0, LCB - 1, cells, prog);
            if (depth == null || vel == null)
            {
                DialogService.Show("The model has no hydrdynamic output!");
                return;
            }

            // Despite its name, LC holds the fine layer count KC here.
            int LC = fine.Grid.KC;

            Console.WriteLine("Extracting flow boundary conditions...");
            Parameters par;
            for (int k = 0; k < lines.Count; k++)
            {
                // create / assign ser
                FlowDataSeries ser;
                // Existing QSER entries are reused in transect order, and extra transects append
                // new series.
                if (k < fine.QSER.Count)
                    ser = fine.QSER[k];
                else
                {
                    ser = new FlowDataSeries(fine.Grid.KC, fine.QSER.Count + 1);
                    fine.QSER.Add(ser);
                }

                Transect t = new Transect(coarse, lines[k]);
                par = Parameters.VelFlow;
                // The total flow across the transect for each output time goes into the series'
                // first column.
                float[] values = ComputeFlowTimeSeries(coarse, par, t, depth, vel, 0, LCB - 1, prog);
                ser.RowCnt = LCB;
                for (int i = 0; i < LCB; i++)
                {
                    ser.Times[i] = baseTimes[i];
                    ser.Values[i, 0] = values[i];
                }
            }

            // transport variables
            if(coarse.IsSalinityOn && fine.IsSalinityOn)
            {
                Console.WriteLine("Extracting salinity series for flow boundary conditions...");
                int ibc = fine.SSER.Count;
                float[][][][] conc;
                par = Parameters.Salinity;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    // The flux-weighted value of the first class is copied into every fine layer
                    // of the new salinity series.
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    TransportDataSeries ser = new TransportDataSeries(DataSeriesType.Salinity, LC, ibc + 1);
                    fine.SSER.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < LC; j++)
                            ser.Values[i, j] = values[i][0];
                    }

                }
            }


            if (coarse.IsTemperatureOn && fine.IsTemperatureOn)
            {
                Console.WriteLine("Extracting temperature series for flow boundary conditions...");
                int ibc = fine.TSER.Count;
                float[][][][] conc;
                par = Parameters.Temperature;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    TransportDataSeries ser = new TransportDataSeries(DataSeriesType.Temp, fine.Grid.KC, ibc + 1);
                    fine.TSER.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < LC; j++)
                            ser.Values[i, j] = values[i][0];
                    }
                }
            }

            if (coarse.IsShellfishOn &&  fine.IsShellfishOn)
            {
                Console.WriteLine("Extracting shellfish series for flow boundary conditions...");
                int ibc = fine.SFLSR.Count;
                float[][][][] conc;
                int numClass = fine.SFLModule == null ? 0 : fine.SFLModule.NSF;
                par = Parameters.SFL;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    ConcentrationDataSeries ser =
                        new ConcentrationDataSeries(DataSeriesType.SFL, fine.Grid.KC, numClass, ibc + 1);
                    fine.SFLSR.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        // Each class's flux-weighted value is copied into all layers for that
                        // class and time.
                        for (int j = 0; j < numClass; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }

            if (coarse.TracerModule.Enabled && fine.TracerModule.Enabled)
            {
                Console.WriteLine("Extracting dye series for flow boundary conditions...");
                int ibc = fine.TracerModule.DataSeries.Count;
                float[][][][] conc;
                par = Parameters.Dye;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    ConcentrationDataSeries ser = 
                        new ConcentrationDataSeries(DataSeriesType.Dye, fine.Grid.KC, fine.NDYE, ibc + 1);
                    fine.TracerModule.DataSeries.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < fine.NDYE; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }

            if (coarse.ChemFate.Enabled && fine.ChemFate.Enabled)
            {
                Console.WriteLine("Extracting contaminant series for flow boundary conditions...");
                int ibc = fine.TXSER.Count;
                float[][][][] conc;
                par = Parameters.Toxics;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    ConcentrationDataSeries ser =
                        new ConcentrationDataSeries(DataSeriesType.Toxics, fine.Grid.KC, fine.NTOX, ibc + 1);
                    fine.TXSER.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < fine.NTOX; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }

            if ((coarse.SedimentModule.SedZLJ.Enabled || coarse.SedimentModule.SedOrg.Cohesives.Enabled) && (fine.SedimentModule.SedZLJ.Enabled || fine.SedimentModule.SedOrg.Cohesives.Enabled))
            {
                Console.WriteLine("Extracting cohesive sediment series for flow boundary conditions...");
                int ibc = fine.SDSER.Count;
                float[][][][] conc;
                par = Parameters.SED;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    ConcentrationDataSeries ser =
                        new ConcentrationDataSeries(DataSeriesType.Cohesive, fine.Grid.KC, fine.NSED, ibc + 1);
                    fine.SDSER.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < fine.NSED; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }
            if (coarse.SedimentModule.SedOrg.NonCohesives.Enabled && fine.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                Console.WriteLine("Extracting non-cohesive sediment series for flow boundary conditions...");
                int ibc = fine.SNSER.Count;
                float[][][][] conc;
                par = Parameters.SND;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    ConcentrationDataSeries ser =
                        new ConcentrationDataSeries(DataSeriesType.NonCohesive, fine.Grid.KC, fine.NSND, ibc + 1);
                    fine.SNSER.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < fine.NSND; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }

            if (coarse.IsWaterQualityOn && fine.IsWaterQualityOn && coarse.WQModule != null && fine.WQModule != null)
            {
                Console.WriteLine("Extracting water quality series for flow boundary conditions...");
                int ibc = fine.WQModule.CWQSR.Count;
                float[][][][] conc;
                par = Parameters.WaterQuality;
                conc = GetConcentrationTimeSeries(coarse, par, 0, LCB - 1, cells, prog);
                for (int k = 0; k < lines.Count; k++)
                {
                    Transect t = new Transect(coarse, lines[k]);
                    float[][] values = ComputeConcentrationTimeSeries(coarse, par, t, depth, vel, conc, 0, LCB - 1, -1, prog);
                    WaterQualityDataSeries ser = new WaterQualityDataSeries(LC, fine.WQModule.NWQV, ibc + 1);
                    fine.WQModule.CWQSR.Add(ser);
                    ser.RowCnt = LCB;

                    for (int i = 0; i < LCB; i++)
                    {
                        ser.Times[i] = baseTimes[i];
                        for (int j = 0; j < fine.WQModule.NWQV; j++)
                            for (int l = 0; l < LC; l++)
                                ser.Values[j, i, l] = values[i][j];
                    }
                }
            }
        }

        public static float[] ComputeFluxTimeSeries(Model model,
            Parameters parId, Transect transect, float[][][][] depth, float[][][][] vel, float[][][][] conc,
            int timeStartIdx, int timeEndIdx, int clsIdx = -1, IProgress<int> progress = null)
        {
            int k, j, L, pL;
            // For each time step, sums the segment flux times a factor over the transect segments
            // and their active layers. The factor is 1 for VelFlow, the chosen class when clsIdx
            // is valid, and otherwise the sum of all classes. For example, fluxes 2 and 3 with
            // factors 0.5 and 1 give 4.
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            Parameter.Parameter par = model.GetParameter(parId);
            int KC = model.Grid.KC;

            float h, deltaZ, flux, fd;
            float[] values = new float[timeCnt];
            Utilities.isEscape = false;
            for (k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                // Escaping returns null instead of a partial series.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { return null; }
                values[k] = 0;
                // With no depth or velocity data, every step stays 0.
                if (depth == null || vel == null) continue;
                foreach (var tranSeg in transect.Segments)
                {
                    pL = tranSeg.CellId;
                    Cell cell = model.Grid.Cells[pL];
                    h = depth[k][0][pL][0];
                    int kz = cell.KL - 1;
                    for (j = kz; j < KC; j++)
                    {
                        deltaZ = model.Grid.DZCK(pL, j, h);
                        flux = (float)tranSeg.Flux(vel[k][0][pL][j], vel[k][1][pL][j], vel[k][2][pL][j], deltaZ);
                        fd = 1;
                        if (parId != Parameters.VelFlow)
                        {
                            if (clsIdx >= 0 && clsIdx < par.Classes)
                                fd = conc[k][clsIdx][pL][j];
                            else
                            {
                                fd = 0;
                                for (L = 0; L < par.Classes; L++)
                                    fd += conc[k][L][pL][j];
                            }
                        }
                        values[k] += flux * fd;
                    }
                }
            }
            return values;
        }


        public static float[] ComputeFlowTimeSeries(Model model,
            Parameters parId, Transect transect, float[][][][] depth, float[][][][] vel,
            int timeStartIdx, int timeEndIdx, IProgress<int> progress = null)
        {
            int k, j, pL;
            // Same traversal as ComputeFluxTimeSeries, with the factor fixed at 1, so each step is
            // the net water flux across the transect.
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            Parameter.Parameter par = model.GetParameter(parId);
            int numClass = par.Classes;
            int KC = model.Grid.KC;
            float h, deltaZ, flux;
            float[] values = new float[timeCnt];
            Utilities.isEscape = false;
            for (k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { return null; }
                values[k] = 0;
                if (depth == null || vel == null) continue;
                foreach (var tranSeg in transect.Segments)
                {
                    pL = tranSeg.CellId;
                    Cell cell = model.Grid.Cells[pL];
                    h = depth[k][0][pL][0];
                    int kz = cell.KL - 1;
                    for (j = kz; j < KC; j++)
                    {
                        deltaZ = model.Grid.DZCK(pL, j, h);
                        flux = (float)tranSeg.Flux(vel[k][0][pL][j], vel[k][1][pL][j], vel[k][2][pL][j], deltaZ);
                        values[k] += flux;
                    }
                }
            }
            return values;
        }

        public static float[][] ComputeConcentrationTimeSeries(Model model,
            Parameters parId, Transect transect, float[][][][] depth, float[][][][] vel, float[][][][] conc,
            int timeStartIdx, int timeEndIdx, int clsIdx = -1, IProgress<int> progress = null)
        {
            int i, j, k, L, pL;
            // lastq and lastq2 act as anchor time steps for the gap filling that follows the main
            // loop.
            int lastq = -1;
            int lastq2 = -1;
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            Parameter.Parameter par = model.GetParameter(parId);
            int numClass =  par.Classes;
            int KC = model.Grid.KC;
            float first, h, deltaZ, flux, fd;
            // totalFlux is cleared and reused for each time step.
            float[] totalFlux = new float[numClass];
            float[][] values = new float[timeCnt][];
            Utilities.isEscape = false;
            for (k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { return null; }
                values[k] = new float[numClass];
                // first accumulates the net water flux across the transect for this step.
                first = 0;
                Array.Clear(totalFlux, 0, numClass);
                if (depth == null || vel == null) continue;
                foreach (var tranSeg in transect.Segments)
                {
                    pL = tranSeg.CellId;
                    Cell cell = model.Grid.Cells[pL];
                    h = depth[k][0][pL][0];
                    int kz = cell.KL - 1;
                    for (j = kz; j < KC; j++)
                    {
                        deltaZ = model.Grid.DZCK(pL, j, h);                        
                        flux = (float)tranSeg.Flux(vel[k][0][pL][j], vel[k][1][pL][j], vel[k][2][pL][j], deltaZ);
                        for (L = 0; L < numClass; L++)
                        {
                            fd = conc[k][L][pL][j];
                            totalFlux[L] += flux * fd;
                        }
                        first += flux;
                    }
                }

                // A near-zero net flow (below 1E-9 in magnitude) gives NaN for every class.
                // Otherwise the value is the flux-weighted mean; for example, fluxes 2 and 6 with
                // concentrations 10 and 30 give (20 + 180) / 8 = 25.
                if (Math.Abs(first) < 1E-9)
                {
                    for (L = 0; L < numClass; L++)
                        values[k][L] = float.NaN;
                } else
                {
                    for (L = 0; L < numClass; L++)
                        values[k][L] = totalFlux[L] / first;

                    // Records the first and second time steps that have a defined value.
                    if(lastq > -1 && lastq2 == -1)
                    {
                        lastq2 = k;
                    }else if(lastq == -1)
                    {
                        lastq = k;
                    }    
                }                
            }

            //Interpolation for the none values
            for (k = 0; k < timeCnt; k++)
            {
                // The first class marks a step as defined for all classes. A defined step becomes
                // the left anchor lastq, and lastq2 is set to the nearest defined step before it.
                if(!float.IsNaN(values[k][0]))
                {
                    lastq = k;
                    for (i = k - 1; i >= 0; i--)
                    {
                        if (!float.IsNaN(values[i][0]))
                        {
                            lastq2 = i;
                            break;
                        }
                    }

                    continue; 
                }

                // First, find the available values before and after
                for (i = k + 1; i < timeCnt; i++)
                {
                    if (!float.IsNaN(values[i][0]))
                    {
                        lastq2 = i;
                        // f is the fraction of the way from lastq to the next defined step lastq2.
                        // For example, lastq 2 holding 10, lastq2 5 holding 16 and k = 3 give f =
                        // 1/3 and 12. A gap with no later defined step stays NaN.
                        float f = (float)(k - lastq) / (lastq2 - lastq);
                        for (j = 0; j < numClass; j++)
                        {
                            values[k][j] = values[lastq][j] + (values[lastq2][j] - values[lastq][j]) * f;
                        }
                        break;
                    }
                }

            }

            return values;
        }

        public static float[][][][] GetDepthTimeSeries(Model model,
            int timeStartIdx, int timeEndIdx, int[] cellIdx, IProgress<int> progress = null)
        {
            // Returns one ReadData result per index from timeStartIdx to timeEndIdx inclusive, in
            // the shape the output reader gives. On escape it returns null, and the file is closed
            // either way.
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            var output = model.Results.OutputWS;
            output.Open(false);
            float[][][][] values = new float[timeCnt][][][];
            Utilities.isEscape = false;
            for (int k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { output.Close(); return null; }
                values[k] = output.ReadData(Parameters.WaterDepth, timeStartIdx + k, cellIdx);
            }
            output.Close();
            return values;
        }

        public static float[][][][] GetVelocityTimeSeries(Model model,
            int timeStartIdx, int timeEndIdx, int[] cellIdx, IProgress<int> progress = null)
        {
            // Same pattern as the depth reader, reading velocity vectors per cell. Slot k holds
            // output index timeStartIdx + k.
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            var output = model.Results.OutputVel;
            output.Open(false);
            float[][][][] values = new float[timeCnt][][][];
            Utilities.isEscape = false;
            for (int k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { output.Close(); return null; }
                values[k] = output.ReadCellData(Parameters.VelVec, timeStartIdx + k, cellIdx);
            }
            output.Close();
            return values;
        }

        public static float[][][][] GetConcentrationTimeSeries(Model model,
            Parameters parId, int timeStartIdx, int timeEndIdx, int[] cellIdx, IProgress<int> progress = null)
        {
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            OutputWC wcOutput = null;
            OutputWQ wqOutput = null;
            var par = model.GetParameter(parId);
            // The file is chosen by the parameter's output type. A parameter that belongs to
            // neither leaves every time slot null.
            if (par.Output is OutputWC)
            {
                wcOutput = model.Results.OutputWC;
                wcOutput.Open(false);
            }
            else if (par.Output is OutputWQ)
            {
                wqOutput = model.Results.OutputWQ;
                wqOutput.Open(false);
            }
            Utilities.isEscape = false;
            float[][][][] values = new float[timeCnt][][][];

            for (int k = 0; k < timeCnt; k++)
            {
                if (progress != null) progress.Report(100 * k / timeCnt);
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    if (wcOutput != null && wcOutput.IsOpened) wcOutput.Close();
                    if (wqOutput != null && wqOutput.IsOpened) wqOutput.Close();
                    return null;
                }
                
                if(par.Output is OutputWC)
                {
                    values[k] = wcOutput.ReadData(parId, timeStartIdx + k, cellIdx);
                } else if (par.Output is OutputWQ)
                {
                    values[k] = wqOutput.ReadData(parId, timeStartIdx + k, cellIdx);
                }
            }
            if (wcOutput != null && wcOutput.IsOpened) wcOutput.Close();
            if (wqOutput != null && wqOutput.IsOpened) wqOutput.Close();
            return values;
        }

        public static float[][][] ComputeFlux(Model model,
           Parameters parId, double time, int timeIdx, int clsIdx, int[] cellIdx)
        {
            // Returns [2][grid LC][KC] per-layer fluxes for the listed cells. Rows for cells not
            // in cellIdx stay null.
            int KC = model.Grid.KC;
            int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;

            // Depth is read for all cells and indexed by grid cell number, while velocity and
            // concentration are read for cellIdx and indexed by position i.
            float[] depth = model.Results.GetWaterDepth(time, timeIdx, null);
            var velVec = model.Results.OutputVel.ReadData(Parameters.VelVec, timeIdx, cellIdx);
            if (depth == null || velVec == null) return null;
            float[][] conc = null;
            var par = model.GetParameter(parId);
            // Concentration is used only for a parameter other than velocity or None with a valid
            // class. Otherwise ct is 1, so the result is a water flux.
            if (parId != Parameters.VelVec && parId != Parameters.None)
            {
                if (par != null)
                {
                    var concValues = par.GetValues(time, timeIdx, cellIdx);
                    if(concValues != null)
                    {
                        if (clsIdx >= 0 && clsIdx < concValues.Length)
                        {
                            conc = concValues[clsIdx];
                        }
                    }
                }
            }
            float[][][] results = new float[2][][];
            for (int j = 0; j < 2; j++) results[j] = new float[model.Grid.LC][];
            for (int i = 0; i < LC; i++)
            {
                int pL = cellIdx == null ? i : cellIdx[i];
                var cell = model.Grid.Cells[pL];
                if (cell == null) continue;
                // next compute the face velocity
                float dxu = cell.DX, dyu = cell.DY; // x faced is a box long in Y direction
                float dxv = cell.DX, dyv = cell.DY; // y faced is a box long in X direction
                // Each face averages this cell with its west neighbour (for u) or south neighbour
                // (for v): widths and water volumes are averaged, and the volume is then divided
                // by the averaged area to give a face depth. For example, depths 2 and 4 on equal
                // 10 by 10 cells give volumes 200 and 400, a mean of 300, and a face depth of 3.
                float voluX = depth[pL] * cell.DX * cell.DY, voluY = depth[pL] * cell.DX * cell.DY;
                Cell c1 = cell.West;    // cell east of u
                if (c1 != null)
                {
                    int cid = c1.ID - 1;
                    dxu = (dxu + c1.DX) / 2;
                    dyu = (dyu + c1.DY) / 2;
                    voluX = (voluX + depth[cid] * c1.DX * c1.DY) / 2;
                }
                Cell c2 = cell.South;   // cell north of v
                if (c2 != null)
                {
                    int cid = c2.ID - 1;
                    dxv = (dxv + c2.DX) / 2;
                    dyv = (dyv + c2.DY) / 2;
                    voluY = (voluY + depth[cid] * c2.DX * c2.DY) / 2;
                }
                voluX = voluX / (dxu * dyu);
                voluY = voluY / (dxv * dyv);
                results[0][pL] = new float[KC];
                results[1][pL] = new float[KC];
                Array.Clear(results[0][pL], 0, KC);
                Array.Clear(results[1][pL], 0, KC);
                for (int j = cell.KL - 1; j < KC; j++)
                {
                    // Called with depth 1.0, so the actual depth enters only through the face
                    // depths voluX and voluY.
                    float deltaZ = model.Grid.DZCK(pL, j, 1.0f);
                    float ct = conc == null ? 1 : conc[i][j];

                    // utmp and vtmp are the velocity components combined with the cell's CUE/CVE
                    // and CUN/CVN coefficients. Each face flux is that velocity times face width,
                    // face depth, layer thickness and ct.
                    float utmp = cell.CUE * velVec[0][i][j] - cell.CVE * velVec[1][i][j];
                    float vtmp = -cell.CUN * velVec[0][i][j] + cell.CVN * velVec[1][i][j];
                    float flux = (utmp * dyu * voluX) * deltaZ * ct;
                    float flux2 = (vtmp * dxv * voluY) * deltaZ * ct;
                    // The two face fluxes are combined with the same coefficients to give the two
                    // output components.
                    results[0][pL][j] = cell.CUE * flux + cell.CVE * flux2;
                    results[1][pL][j] = cell.CUN * flux + cell.CVN * flux2;
                }
            }
            return results;
        }
    }
}
