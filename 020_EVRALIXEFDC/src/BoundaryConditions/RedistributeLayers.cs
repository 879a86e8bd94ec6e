/*
 * Adapts a model to a new vertical layering by re-expressing boundary-condition time series,
 * module initial conditions, and jet and withdrawal-return layer numbers on newKC layers. newKL
 * and cellDZC are indexed by position in cellIdx, or by zero-based cell index when cellIdx is
 * null. newDZC is only a fallback profile for series with no usable cell. Old layer counts and
 * thicknesses come from model.Grid (its KC and cell DZC), so the grid must still hold the old
 * layering when these methods run. RedistributeBcDataSeries, RedistributeModelIC and
 * RedistributeBCconfiguration each catch any exception, log its message and stop there, leaving
 * later items unchanged.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public static class RedistributeLayers
    {
        /// <summary>
        /// Series ids stored on cells and groups are one-based, so list position ser_idx is matched
        /// against ser_idx + 1 in the helpers. Flow series go to RedistributeFlowSeries and WQ
        /// series to RedistributeWQSeries. All others go to RedistributeTransportSeries, with the
        /// SeriesKey that picks the group's series index for that kind of series.
        /// </summary>
        public static void RedistributeBcDataSeries(Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
        {

            try
            {
                // Redistribute the QSER used by the H and Q boundary conditions
                for (int ser_idx = 0; ser_idx < model.QSER.Count; ser_idx++)
                {
                    RedistributeFlowSeries(model, model.QSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }

                // Redistribute the SSER used by Conc Transport
                for (int ser_idx = 0; ser_idx < model.SSER.Count; ser_idx++)
                {
                    RedistributeTransportSeries<TransportDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Salinity, model.SSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                // Redistribute the TSER used by Fecal modules
                for (int ser_idx = 0; ser_idx < model.TSER.Count; ser_idx++)
                {
                    RedistributeTransportSeries<TransportDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Temperature, model.TSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                // Redistribute the TracerModule Dataseries currently limited to Conc Series
                for (int ser_idx = 0; model.TracerModule != null && ser_idx < model.TracerModule.DataSeries.Count; ser_idx++)
                {
                    RedistributeTransportSeries<ConcentrationDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Tracer, model.TracerModule.DataSeries[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }

                // Redistribute the Sediment and Chem Fate Dataseries currently limited to Conc Series
                for (int ser_idx = 0; ser_idx < model.SFLSR.Count; ser_idx++)
                {
                    RedistributeTransportSeries<ConcentrationDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Shellfish, model.SFLSR[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                // Redistribute the Tox Dataseries currently limited to Conc Series
                for (int ser_idx = 0; ser_idx < model.TXSER.Count; ser_idx++)
                {
                    RedistributeTransportSeries<ConcentrationDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Toxic, model.TXSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                for (int ser_idx = 0; ser_idx < model.SDSER.Count; ser_idx++)
                {
                    RedistributeTransportSeries<ConcentrationDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.Cohesive, model.SDSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                for (int ser_idx = 0; ser_idx < model.SNSER.Count; ser_idx++)
                {
                    RedistributeTransportSeries<ConcentrationDataSeries>(model, EVRALIX.Common.Enums.SeriesKey.NonCohesive, model.SNSER[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                }

                if (model.WQModule != null)
                {
                    // Redistribute the CWQ_DataSeries currently the binary WQ has one BC data series for all constituents
                    for (int ser_idx = 0; ser_idx < model.WQModule.CWQSR.Count; ser_idx++)
                    {
                        RedistributeWQSeries(model, model.WQModule.CWQSR[ser_idx], ser_idx, newKC, newKL, newDZC, cellDZC, cellIdx);
                    }
                }

            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error in Redistributing the BC DataSeries: " + ex.Message);
            }
        }
        /// <summary>
        /// Maps a zero-based cell index to the position used for newKL and cellDZC. With cellIdx
        /// null the position is id itself; otherwise it is where id sits in cellIdx, e.g. cellIdx
        /// {4, 9, 12} and id 9 give l = 1. When id is absent it returns false with l = 0.
        /// </summary>
        private static bool GetValidCell(int[] cellIdx, int id, out int l)
        {
            l = 0;
            if (cellIdx == null)
            {
                l = id;
                return true;
            }
            for (int i = 0; i < cellIdx.Length; i++)
            {
                if (id == cellIdx[i])
                {
                    l = i;
                    return true;
                }
            }
            return false;
        }
        private static void RedistributeFlowSeries(Model model,
            FlowDataSeries ser, int series_index,
            int newKC, int[] newKL, float[] newDZC, float[][] cellDZC,
            int[] cellIdx)
        {
            // validcell starts true when every cell is relayered. With a cellIdx subset it only
            // turns true once GetMaxKL finds a matching cell inside the subset; otherwise the
            // series is left untouched.
            bool validcell = cellIdx == null;
            int l = 0;
            Cell maxcell = null;
            int maxkl = newKC;

            foreach (var group in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var c in group.Cells)
                {
                    // FlowSeriesId is one-based, hence series_index + 1.
                    if (c.Options.FlowSeriesId == series_index + 1)
                    {

                        if (c != null)
                        {
                            Cell cell = model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                            // Each call replaces maxcell, maxkl and l, so after the loops they
                            // describe the last matching cell visited. maxcell is null if that
                            // cell's new KL is not above zero, and l drops to 0 if that cell lies
                            // outside cellIdx.
                            maxcell = GetMaxKL(cell, ref validcell, newKL, cellIdx, ref l, out maxkl);

                        }
                    }
                }
            }

            float[] dzc;
            float[] dzc_new;
            // With no usable cell, newDZC becomes the new profile and the last grid cell supplies
            // the old thicknesses. Otherwise the new thicknesses stored for position l are used.
            if (maxkl < 1 || maxcell == null)
            {
                maxcell = model.Grid.Cells[model.Grid.LC - 1];
                dzc = newDZC;
            }
            else if (maxcell != null)
            {
                dzc = cellDZC[l];
            }
            else
            {
                dzc = cellDZC[model.Grid.LC - 1];
            }
            // dzc_new takes the cell's DZC, or GlobalDzc when it has none, and is passed together
            // with the current Grid.KC, while dzc is passed with newKC.
            dzc_new = maxcell != null && maxcell.DZC != null ? maxcell.DZC : model.Grid.ControlData.GridVertical.GlobalDzc;

            if (validcell)
            {
                ser.RedistributeBCSeries(model.Grid.KC, dzc_new, newKC, dzc, -1);
            }
        }
        /// <summary>
        /// A series is matched through each group's SeriesIndices entry for key, which is
        /// one-based, and groups with no entry for key are skipped. Both point-source and open
        /// (level) groups are scanned, and the layer lookup then follows RedistributeFlowSeries.
        /// </summary>
        private static void RedistributeTransportSeries<T>(
            Model model, EVRALIX.Common.Enums.SeriesKey key, T ser,
            int series_index, int newKC, int[] newKL, float[] newDZC,
            float[][] cellDZC, int[] cellIdx)
            where T : DataSeries
        {
            int l = 0;
            Cell maxcell = null;
            int maxkl = newKC;
            bool validcell = cellIdx == null;

            foreach (PointSourceBcGroup group in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                if (group != null && group.Options.SeriesIndices.TryGetValue(key, out int si) && si == series_index + 1)
                {
                    foreach (var c in group.Cells)
                    {
                        Cell cell = model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                        maxcell = GetMaxKL(cell, ref validcell, newKL, cellIdx, ref l, out maxkl);
                    }
                }
            }
            // Open groups are scanned after point sources, so when both use the series, the last
            // open-group cell decides maxcell and l.
            foreach (OpenBcGroup group in model.BoundaryConditionRepository.BcGroupLevel)
            {
                if (group != null && group.Options.SeriesIndices.TryGetValue(key, out int si) && si == series_index + 1)
                {
                    foreach (var c in group.Cells)
                    {
                        Cell cell = model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                        maxcell = GetMaxKL(cell, ref validcell, newKL, cellIdx, ref l, out maxkl);

                    }
                }
            }
            if (validcell)
            {
                float[] dzc;
                float[] dzc_new;
                // When no cell matched, maxkl still equals newKC but maxcell is null, so newDZC is
                // the new profile and dzc_new falls back to GlobalDzc.
                if (maxkl < 1 || maxcell == null)
                {
                    dzc = newDZC;
                }
                else
                {
                    dzc = cellDZC[l];
                }
                dzc_new = maxcell != null && maxcell.DZC != null ? maxcell.DZC : model.Grid.ControlData.GridVertical.GlobalDzc;
                ser.RedistributeBCSeries(model.Grid.KC, dzc_new, newKC, dzc, -1);
            }
        }
        /// <summary>
        /// Reports a cell's new bottom layer: m is newKL at the cell's position, and the cell is
        /// returned only when that value is above zero; otherwise m is 0 and null is returned.
        /// Example: newKL {1, 3}, cellIdx null and a cell with ID 2 give l = 1, m = 3. validcell is
        /// only ever raised to true, and only when a subset is given and the cell is in it.
        /// </summary>
        private static Cell GetMaxKL(Cell c, ref bool validcell, int[] newKL, int[] cellIdx, ref int l, out int m)
        {
            Cell maxcell = null;
            m = 0;
            if (c != null)
            {
                // Cell IDs are one-based, while cellIdx entries and array positions are
                // zero-based.
                int id = c.ID - 1;
                // l is overwritten here even on failure, where it becomes 0; when c is null, l
                // keeps its earlier value.
                if (GetValidCell(cellIdx, id, out l))
                {
                    if (newKL != null && newKL[l] > m)
                    {
                        m = newKL[l];
                        maxcell = c;
                    }
                    if (!validcell && cellIdx != null)
                    {
                        validcell = true;
                    }
                }

            }

            return maxcell;

        }
        /// <summary>
        /// WQ boundary cells carry their series number in IWQOB[0] and their grid location in IWQCB
        /// and JWQCB; the layer lookup otherwise matches the flow series method.
        /// </summary>
        private static void RedistributeWQSeries(
            Model model, ConcentrationDataSeries ser, int series_index,
            int newKC, int[] newKL, float[] newDZC, float[][] cellDZC,
            int[] cellIdx)
        {

            int l = 0;
            Cell maxcell = null;
            int maxkl = newKC;
            bool validcell = cellIdx == null;
            foreach (var c in model.WQModule.bcCells)
            {
                if (c.IWQOB[0] == series_index + 1)
                {

                    if (c != null)
                    {
                        Cell cell = model.Grid.Cell(c.IWQCB, c.JWQCB);


                        maxcell = GetMaxKL(cell, ref validcell, newKL, cellIdx, ref l, out maxkl);


                    }
                }
            }

            if (validcell)
            {
                float[] dzc;
                float[] dzc_new;
                // This fallback also sets maxcell to the last grid cell, so maxcell is never null
                // when its DZC is read below.
                if (maxkl < 1 || maxcell == null)
                {
                    maxcell = model.Grid.Cells[model.Grid.LC - 1];
                    dzc = newDZC;
                }
                else if (maxcell != null)
                {
                    dzc = cellDZC[l];

                }
                else
                {

                    dzc = cellDZC[model.Grid.LC - 1];
                }
                dzc_new = maxcell.DZC != null ? maxcell.DZC : model.Grid.ControlData.GridVertical.GlobalDzc;

                ser.RedistributeBCSeries(model.Grid.KC, dzc_new, newKC, dzc, -1);
            }
        }

        /// <summary>
        /// Redistributes initial conditions module by module: salt and temperature with one class;
        /// the SFL, zooplankton, sediment and WQ modules with their class counts; then WQ zone
        /// numbers. A module is skipped when it or its Classes list is null.
        /// </summary>
        public static void RedistributeModelIC(Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
        {
            try
            {

                if (model.SaltModule != null && model.SaltModule.Classes != null)
                {
                    RedistributeModuleIC(model, ref model.SaltModule.IC, 1, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                if (model.TempModule != null && model.TempModule.Classes != null)
                {
                    RedistributeModuleIC(model, ref model.TempModule.IC, 1, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                if (model.TracerModule != null)
                {
                    _ = model.TracerModule.Classes;
                }
                if (model.SFLModule != null && model.SFLModule.Classes != null)
                {
                    RedistributeModuleIC(model, ref model.SFLModule.IC, model.SFLModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                if (model.WQModule != null && model.WQModule.SubModules.Zoop != null && model.WQModule.SubModules.Zoop.Classes != null)
                {
                    RedistributeModuleIC(model, ref model.WQModule.SubModules.Zoop.IC, model.WQModule.SubModules.Zoop.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
                }
                if (model.SedimentModule != null && model.SedimentModule.Classes != null)
                {
                    // SedimentModule.IC goes through the local t and is assigned back, so the
                    // array built by RedistributeModuleIC replaces the module's IC.
                    var t = model.SedimentModule.IC;
                    RedistributeModuleIC(model, ref t, model.SedimentModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
                    model.SedimentModule.IC = t;
                }
                if (model.ChemFate != null)
                {
                    _ = model.ChemFate.Classes;
                }
                if (model.WQModule != null && model.WQModule.Classes != null)
                {
                    RedistributeModuleIC(model, ref model.WQModule.IC, model.WQModule.Classes.Count, newKC, newKL, newDZC, cellDZC, cellIdx);
                    // Zone numbers are only spread to the new layers when zones are in use.
                    if (model.WQModule.NWQZ >= 1 && model.WQModule.IWQZONES > 0)
                    {
                        // WQZone is sized to LC cells by newKC layers before any layer above 0 is
                        // written.
                        ArrayResize.Resize2D<int>(ref model.WQModule.WQZone, model.Grid.LC, newKC);
                        int count = cellIdx == null ? model.Grid.LC : cellIdx.Length;
                        int c = 0;
                        for (; c < count; c++)
                        {
                            // cellIdx entries are zero-based cell indices, so they index
                            // Grid.Cells and WQZone directly. Layers from the cell's KL up to
                            // newKC - 1 all take the zone held in layer 0.
                            int id = cellIdx == null ? c : cellIdx[c];
                            // when redistributing we have to skip this first layer
                            for (int k = model.Grid.Cells[id].KL; k < newKC; k++)
                            {
                                model.WQModule.WQZone[id][k] = model.WQModule.WQZone[id][0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error in Redistribute Model IC: " + ex.Message);
            }
        }
        /// <summary>
        /// For each class, builds a vertical profile from each listed cell's old layer values,
        /// samples it at the centres of the new layers, then rescales it so the thickness-weighted
        /// sum stays the same. IC is indexed [class][cell index][layer] and replaced through ref. A
        /// null IC is only resized to NC by LC by newKC.
        /// </summary>
        private static void RedistributeModuleIC(Model model, ref float[][][] IC, int NC, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
        {
            int count = cellIdx == null ? model.Grid.LC : cellIdx.Length;

            int oldKC = model.Grid.KC;

            float[][][] newIC = null;
            if (IC != null)
            {
                // newIC is indexed by position l, not by cell index, matching newKL and cellDZC.
                ArrayResize.Resize3D<float>(ref newIC, NC, count, newKC);
                int id = 0;
                for (int c = 0; c < NC; c++)
                {
                    for (int l = 0; l < count; l++)
                    {
                        id = cellIdx == null ? l : cellIdx[l];
                        Cell cell = model.Grid.Cells[id];
                        List<float> dp = new List<float>();
                        List<Double> vl = new List<double>();
                        float sum_conc = 0.0f;
                        float dz = 0.0f;
                        float sum_mass = 0.0f;
                        float dp_tmp = 0.0f;
                        // The profile starts at 1 at the surface and steps down by each old
                        // thickness, so it ends at 0 at the bed when the thicknesses sum to 1.
                        dp_tmp = 1;
                        float tmp;
                        // The top layer's value is repeated at the surface, so the profile also
                        // covers the upper half of the top layer.
                        float v1 = IC[c][id][oldKC - 1];
                        dp.Add(dp_tmp);
                        vl.Add(v1);
                        for (int k = oldKC - 1; k >= 0; k--)
                        {
                            tmp = model.Grid.DZCK(id, k, 1);
                            // float.Equals treats NaN as equal to NaN, unlike ==, so layers whose
                            // thickness DZCK reports as NaN are left out of the profile and of
                            // sum_mass.
                            if (!tmp.Equals(float.NaN))
                            {
                                // Half a thickness down reaches the layer centre, where the
                                // layer's value is recorded; the second half-step below reaches
                                // its bottom.
                                dp_tmp = dp_tmp - tmp / 2;
                                dp.Add(dp_tmp);
                                v1 = IC[c][id][k];
                                vl.Add(v1);
                                sum_conc += IC[c][id][k];
                                // sum_mass is the thickness-weighted total that the new profile
                                // has to reproduce.
                                sum_mass = sum_mass + tmp * IC[c][id][k];

                                dp_tmp = dp_tmp - tmp / 2;
                            }
                        }
                        // The bottom layer's value is repeated at the final depth reached, the
                        // bed.
                        dp.Add(dp_tmp);
                        vl.Add(v1);
                        // Reversing puts depths in ascending order from the bed, as
                        // InterpolateVerticalProfile needs. Example: two old layers of thickness
                        // 0.5 with 10 on top and 20 below give depths 0, 0.25, 0.75, 1, values 20,
                        // 20, 10, 10, and sum_mass 15.
                        dp.Reverse();
                        vl.Reverse();
                        float sum_dz = 0.0f;
                        float new_sum = 0.0f;
                        dp_tmp = 0.0f;
                        // When cellDZC[l] or newKL is null, this cell is neither filled nor
                        // mass-checked.
                        if (cellDZC[l] != null && newKL != null)
                        {
                            // Only layers from the new bottom layer newKL[l] - 1 upward are
                            // sampled, each at its centre measured up from the bed. Continuing the
                            // example with three new layers of 1/3: centres 1/6, 1/2 and 5/6 give
                            // 20, 15 and 10, so new_sum is 15 and no rescale happens.
                            for (int k = newKL[l] - 1; k < newKC; k++)
                            {
                                newIC[c][l][k] = (float)(InterpolateVerticalProfile(dp, vl, dp_tmp + 0.5F * cellDZC[l][k]));
                                sum_conc += newIC[c][l][k];
                                dp_tmp += cellDZC[l][k];
                                new_sum = new_sum + cellDZC[l][k] * newIC[c][l][k];
                            }
                            // ensure mass consevation
                            if (Math.Abs(new_sum - sum_mass) > sum_mass * 1.0e-6)
                            {
                                // When the totals differ by more than a relative 1e-6, every layer
                                // is multiplied by sum_mass / new_sum, e.g. 15 / 12 = 1.25. A zero
                                // new_sum gives a factor of 0.
                                dz = new_sum != 0.0 ? sum_mass / new_sum : 0;
                                new_sum = 0;
                                for (int k = 0; k < newKC; k++)
                                {
                                    newIC[c][l][k] *= dz;
                                    new_sum += cellDZC[l][k] * newIC[c][l][k];
                                }
                            }
                        }
                    }
                }
                // With every cell processed, positions equal cell indices, so newIC replaces IC
                // directly.
                if (cellIdx == null)
                {
                    IC = newIC;
                }
                else
                {
                    // For a subset, IC is resized to all LC cells and only the listed cells get
                    // their new rows. The rows are assigned by reference, so IC and newIC share
                    // them.
                    ArrayResize.Resize3D<float>(ref IC, NC, model.Grid.LC, newKC);
                    for (int j = 0; j < NC; j++)
                    {
                        for (int k = 0; k < count; k++)
                        {
                            id = cellIdx == null ? k : cellIdx[k];
                            IC[j][id] = newIC[j][k];
                        }
                    }
                }
            }
            else
            {
                ArrayResize.Resize3D<float>(ref IC, NC, model.Grid.LC, newKC);
            }


        }
        /// <summary>
        /// Returns the redistributed array rather than updating a ref argument; the caller's own
        /// variable is not changed.
        /// </summary>
        private static float[][][] RedistributeModuleIC(Model model, float[][][] IC, int NC, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
        {
            RedistributeModuleIC(model, ref IC, NC, newKC, newKL, newDZC, cellDZC, cellIdx);
            return IC;
        }
        /// <summary>
        /// Linear interpolation in a profile with ascending depths. Depths outside the range take
        /// the nearest end value, and an empty list gives 0. Between points i and i + 1 the weight
        /// is (depth - depths[i]) / (depths[i + 1] - depths[i]), e.g. depth 0.5 between 0.25 (20)
        /// and 0.75 (10) gives 15. Points closer than tol take the mean of their two values.
        /// </summary>
        public static double InterpolateVerticalProfile(List<float> depths, List<double> values, float depth, double tol = 1.0e-6)
        {
            double delta;
            double ic = 0.0f;
            int count = depths.Count;
            if (count < 1)
            {
                return 0;
            }
            if (depth <= depths[0])
            {
                return values[0];
            }
            else if (depth >= depths[count - 1])
            {
                return values[count - 1];
            }
            // The first bracketing pair wins, so a depth lying exactly on an interior point takes
            // that point's value from the pair ending there.
            for (int i = 0; i < count - 1; i++)
            {
                if (depth >= depths[i] && depth <= depths[i + 1])
                {
                    delta = depths[i + 1] - depths[i];

                    delta = (Math.Abs(delta ) < tol) ? 0.5 : (depth - depths[i]) / delta;
                    ic = values[i] + (values[i + 1] - values[i]) * (delta);
                    break;

                }
            }
            return ic;
        }
        /// <summary>
        /// Moves jet and withdrawal-return layer numbers to the new layering by elevation. The old
        /// layer's elevation comes from Grid.ZZ, and the new layer is the first whose top, summed
        /// up from the bed with the new thicknesses, reaches it. Results are one-based and kept
        /// between the cell's newKL and newKC; cells outside cellIdx keep their settings.
        /// </summary>
        public static void RedistributeBCconfiguration(Model model, int newKC, int[] newKL, float[] newDZC, float[][] cellDZC, int[] cellIdx)
        {
            try
            {

                foreach (var Jgrp in model.BoundaryConditionRepository.BcGroupJet)
                {
                    foreach (var c in Jgrp.Cells)
                    {
                        float v;
                        float sumdz;
                        int k;
                        float z;
                        // A jet's discharge layer is moved using its first grid cell, and only
                        // when a layer is set.
                        if (c.Options.layer_idx > 0)
                        {
                            Cell r = c.GetGridCell(0);
                            int id = r.ID - 1;

                            // id is replaced by the position in cellIdx, which indexes cellDZC and
                            // newKL.
                            if (GetValidCell(cellIdx, r.ID - 1, out id))
                            {
                                // z is ZZ for the old layer, scaled by the cell depth and raised
                                // by the bed elevation BELV.
                                z = model.Grid.ZZ(r, c.Options.layer_idx - 1) * ((r.Depth)) + r.BELV;
                                // don't allow jet layer.  Set it to the nearest layer
                                if (z < r.BELV)
                                {
                                    z = r.BELV;
                                }
                                if (z > r.BELV + r.Depth)
                                {
                                    z = r.BELV + r.Depth;
                                }

                                sumdz = 0.0f;
                                // Example: new thicknesses 0.2, 0.3 and 0.5 with Depth 10, BELV 0
                                // and z 4 give tops at 2 and 5, so the loop stops at k = 1 and the
                                // layer becomes 2. Without a break, k ends at newKC and is clamped
                                // to newKC. With cellDZC[id] null, every top stays at BELV.
                                for (k = 0; k < newKC; k++)
                                {
                                    if (cellDZC[id] != null)
                                        sumdz += cellDZC[id][k];
                                    v = sumdz * r.Depth + r.BELV;
                                    if (v >= z)
                                    {
                                        break;
                                    }
                                }
                                // assume new zc = new za and ice versa
                                c.Options.layer_idx = k + 1;
                                // The lower bound newKL is checked first; the upper bound newKC
                                // only applies when the lower one does not.
                                if (c.Options.layer_idx < newKL[id])
                                {
                                    c.Options.layer_idx = newKL[id];
                                }
                                else if (c.Options.layer_idx > newKC)
                                {
                                    c.Options.layer_idx = newKC;
                                }

                            }

                        }
                        // Type 2 jets also carry a withdrawal layer, taken from the second grid
                        // cell; unlike the discharge layer, its elevation is not clamped to the
                        // water column.
                        if (Jgrp.Options.Type == 2)
                        {

                            Cell r = c.GetGridCell(1);
                            int id = r.ID - 1;

                            if (GetValidCell(cellIdx, r.ID - 1, out id))
                            {

                                z = model.Grid.ZZ(r, c.Options.Withdrawal.Layer - 1) * r.Depth + r.BELV;
                                sumdz = 0.0f;
                                for (k = 0; k < newKC; k++)
                                {
                                    if (cellDZC[id] != null)
                                        sumdz += cellDZC[id][k];
                                    v = sumdz * r.Depth + r.BELV;
                                    if (v >= z)
                                    {
                                        break;
                                    }
                                }
                                // assume new zc = new za and ice versa
                                c.Options.Withdrawal.Layer = k + 1;
                                if (c.Options.Withdrawal.Layer < newKL[id])
                                {
                                    c.Options.Withdrawal.Layer = newKL[id];
                                }
                                else if (c.Options.Withdrawal.Layer > newKC)
                                {
                                    c.Options.Withdrawal.Layer = newKC;
                                }
                            }
                        }

                    }

                }
                // Withdrawal-return groups move the withdrawal layer using grid cell 0 and the
                // return layer using grid cell 1, each only when that layer is above 0, with the
                // same elevation search.
                foreach (var WRgp in model.BoundaryConditionRepository.BcGroupWR)
                {
                    foreach (var c in WRgp.Cells)
                    {
                        float v;
                        float sumdz;
                        int k;
                        float z;

                        // change the withdrawal layer
                        if (c.Options.Withdrawal.Layer > 0)
                        {
                            Cell r = c.GetGridCell(0);
                            int id = r.ID - 1;

                            if (GetValidCell(cellIdx, r.ID - 1, out id))
                            {
                                z = model.Grid.ZZ(r, c.Options.Withdrawal.Layer - 1) * r.Depth + r.BELV;
                                sumdz = 0.0f;
                                for (k = 0; k < newKC; k++)
                                {
                                    if (cellDZC[id] != null)
                                        sumdz += cellDZC[id][k];
                                    v = sumdz * r.Depth + r.BELV;
                                    if (v >= z)
                                    {
                                        break;
                                    }
                                }
                                // assume new zc = new za and ice versa
                                c.Options.Withdrawal.Layer = k + 1;
                                if (c.Options.Withdrawal.Layer < newKL[id])
                                {
                                    c.Options.Withdrawal.Layer = newKL[id];
                                }
                                else if (c.Options.Withdrawal.Layer > newKC)
                                {
                                    c.Options.Withdrawal.Layer = newKC;
                                }
                            }
                        }
                        // change the return layer
                        if (c.Options.Return.Layer > 0)
                        {

                            Cell r = c.GetGridCell(1);
                            int id = r.ID - 1;

                            if (GetValidCell(cellIdx, r.ID - 1, out id))
                            {
                                z = model.Grid.ZZ(r, c.Options.Return.Layer - 1) * r.Depth + r.BELV;
                                sumdz = 0.0f;
                                for (k = 0; k < newKC; k++)
                                {
                                    if (cellDZC[id] != null)
                                        sumdz += cellDZC[id][k];
                                    v = sumdz * r.Depth + r.BELV;
                                    if (v >= z)
                                    {
                                        break;
                                    }
                                }
                                // assume new zc = new za and ice versa
                                c.Options.Return.Layer = k + 1;
                                if (c.Options.Return.Layer < newKL[id])
                                {
                                    c.Options.Return.Layer = newKL[id];
                                }
                                else if (c.Options.Return.Layer > newKC)
                                {
                                    c.Options.Return.Layer = newKC;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error in Redistributing the BC Configuration: " + ex.Message);
            }
        }


    }
}
