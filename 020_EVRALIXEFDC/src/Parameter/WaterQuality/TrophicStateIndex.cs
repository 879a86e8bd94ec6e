/*
 * Computes two derived water quality outputs for each cell and layer from stored model results: a
 * trophic state index taken logarithmically from summed chlorophyll, and total suspended solids
 * that combine suspended sediment classes with particulate and algal terms. Each public entry
 * point picks a 103 or 102 path by IsVer103. The 103 paths loop over the model's algae classes and
 * count only those whose mobility_flag is 1, while the 102 paths use three fixed groups that each
 * have their own ratio. Values come from the output reader once the resolved time index is past
 * zero, and otherwise from initial conditions through GetWQIC. Grid results are shaped
 * [component][cell][layer] and high-frequency results [component][layer], and the loops write only
 * layers from the cell's KL-1 up to m_NK.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
/// <summary>
	/// Trophic State Index
	/// </summary>
	public class TrophicStateIndex : WaterQuality
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="model"></param>
        public TrophicStateIndex(Model model): base(model, Parameters.TSI)
        {
            // The display name, description and abbreviation are set here after the base
            // constructor has bound the model and the TSI parameter id.
            this.Name = "Trophic State Index";
            this.Desc = "Trophic State Index (TSI) (Derived)";
            this.Abbr = "TSI";
            // One output component, so every result array below has a single leading slot, r[0].
            this.m_NC = 1;

            // The index has no physical unit, so both unit slots are dimensionless.
            this.m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            // Dispatches on the model version: version 103 output keeps chlorophyll per algae
            // class, while older output keeps three separate chlorophyll groups.
            if (this.IsVer103())
                return this.GetValues103(time, timeIdx, cellList);
            else
                return this.GetValues102(time, timeIdx, cellList);
        }
        /// <summary>
        /// Returns the output for specified cells
        /// </summary>
        /// <param name="time">simulation time, double, required</param>
        /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
        /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
        /// <returns></returns>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int cc;
            // Without a cell list every grid cell (Grid.LC of them) is produced in order, and
            // position nCIdx is then also the cell index; with a list the result is in list order.
            int nCell = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;

            float[][][] r = null;
            float[][][] chlaAll = null;

            // Resolves the time index from the simulation time, so a caller that passes -1 still
            // gets a usable index.
            timeIdx = this.GetTimeIdx(time, timeIdx);

            // Index 0 and anything below it fall through to the initial conditions, so output is
            // read only for later records.
            if (timeIdx > 0)
                chlaAll = m_out.ReadData(Parameters.CHLA, timeIdx, cellList);
            else
                chlaAll = this.GetWQIC(Parameters.CHLA, cellList);

            // Result buffer for one component, nCell cells and m_NK layers; layers below a cell's
            // bottom layer are never written by the loop below.
            r = ArrayResize.New<float>(1, nCell, m_NK);

            for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
            {
                float chla = 0.0f;

                cc = cellList == null ? nCIdx : cellList[nCIdx];

                // KL is treated as 1-based, so KL-1 is the first 0-based layer written for this
                // cell; for KL = 3 and m_NK = 5, layers 2, 3 and 4 are filled.
                for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                {
                    chla = 0.0f;

                    // Classes with mobility_flag other than 1 add nothing; if no chlorophyll data
                    // was found the sum stays 0 and is then raised to the floor.
                    if (chlaAll != null)
                        for (int i = 0; i < m_model.NALGAE; i++)
                            if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 1)
                                chla += chlaAll[i][nCIdx][k] / (float)wq.SubModules.Phyto.Classes[i].carbon_to_chla_ratio;

                    // Chla already scaled by extinction factor
                    if (chla <= 1E-5)
                        chla = (float)1E-5;

                    // Logarithmic mapping: chla = 1 gives 30.6, chla = 10 gives 9.81 × 2.3026 +
                    // 30.6 ≈ 53.19, and the floor 1E-5 gives about -82.3.
                    chla = (float)(9.81 * Math.Log(chla) + 30.6);

                    // Negative indices are clipped to 0, which happens when chla is below about
                    // 0.0442; the floored value of -82.3 is therefore stored as 0.
                    r[0][nCIdx][k] = (chla < 0.0f ? 0.0f : chla);
                }
            }

            return r;
        }

        /// <summary>
        /// Returns the output for specified cells
        /// </summary>
        /// <param name="time">simulation time, double, required</param>
        /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
        /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
        /// <returns></returns>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int cc;
            // Cell count and cell mapping follow the same rules as the 103 path.
            int nCell = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;

            float[][][] r = null;
            // Three slots for the cyanobacteria, diatom and green groups read by this older
            // format; a slot stays null when its parameter returns nothing.
            float[][][] chlaAll = new float[3][][];

            timeIdx = this.GetTimeIdx(time, timeIdx);

            // Each group is read on its own, and only its first component (r[0]) is kept, shaped
            // [cell position][layer].
            if (timeIdx > 0)
            {
                r = m_out.ReadData(Parameters.CHLA_C, timeIdx, cellList);
                if (r != null)
                    chlaAll[0] = r[0];

                r = m_out.ReadData(Parameters.CHLA_D, timeIdx, cellList);
                if (r != null)
                    chlaAll[1] = r[0];

                r = m_out.ReadData(Parameters.CHLA_G, timeIdx, cellList);
                if (r != null)
                    chlaAll[2] = r[0];
            }
            else
            {
                // With no usable output record the same three groups are taken from the initial
                // conditions.
                r = this.GetWQIC(Parameters.CHLA_C, cellList);
                if (r != null)
                    chlaAll[0] = r[0];

                r = this.GetWQIC(Parameters.CHLA_D, cellList);
                if (r != null)
                    chlaAll[1] = r[0];

                r = this.GetWQIC(Parameters.CHLA_G, cellList);
                if (r != null)
                    chlaAll[2] = r[0];
            }

            // The variable r is reused here: from this point it is the fresh result buffer, no
            // longer a read buffer.
            r = ArrayResize.New<float>(1, nCell, m_NK);

            for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
            {
                float chla = 0.0f;

                cc = cellList == null ? nCIdx : cellList[nCIdx];

                for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                {
                    chla = 0.0f;
                    // The first group assigns rather than adds, which is the same as adding to 0
                    // because chla was just reset; a null group leaves the sum unchanged.
                    if (chlaAll[0] != null)
                        chla = chlaAll[0][nCIdx][k] / (float)wq.CChlc;

                    if (chlaAll[1] != null)
                        chla += chlaAll[1][nCIdx][k] / (float)wq.CChld;

                    if (chlaAll[2] != null)
                        chla += chlaAll[2][nCIdx][k] / (float)wq.CChlg;

                    // Chla already scaled by extinction factor
                    if (chla <= 1E-5)
                        chla = (float)1E-5;

                    // The mapping, floor and clipping match the 103 path, so both versions give
                    // the same index for the same total chlorophyll.
                    chla = (float)(9.81 * Math.Log(chla) + 30.6);

                    r[0][nCIdx][k] = (chla < 0.0f ? 0.0f : chla);
                }
            }

            return r;
        }

        /// <summary>
        /// Returns the output for specified horizontal cells
        /// </summary>
        /// <param name="time">simulation time, double, required</param>
        /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
        /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
        /// <returns></returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF,
            Cell cell = null)
        {
            // Same version dispatch as GetValues, but for a single high-frequency point; isub is
            // not passed on to either TSI variant.
            if (this.IsVer103())
                return this.GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF,
                    cell);
            else
                return this.GetValuesHF102(time, timeIdx, nPts, iPt, outputHF,
                    cell);
        }

        /// <summary>
        /// Produces one column of values for a single cell; cell is dereferenced without a check,
        /// so callers must pass one even though it defaults to null.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF,
            Cell cell = null)
        {
            WaterQualityModule wq = m_model.WQModule;
            float[][] r = null;
            float[][] chlaAll = null;

            // HF output is read when the index is past zero, or when it is zero but the time lies
            // after the run start time; in every other case initial conditions are used.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
                chlaAll = outputHF.ReadDataHF(Parameters.CHLA, timeIdx, nPts, iPt, cell);
            else
            {
                // Cell.ID is 1-based while GetWQIC takes 0-based cell ids, so ID 7 is requested as
                // 6.
                int[] ls = { cell.ID - 1 };
                float[][][] rr = this.GetWQIC(Parameters.CHLA, ls);
                if (rr != null)
                    chlaAll = rr.Select(c => c[0]).ToArray();
            }

            // One component with m_NK layers.
            r = ArrayResize.New<float>(1, m_NK);

            // Same layer range as the grid version: from the cell's KL-1 to the top layer.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                float chla = 0.0f;

                // Summation over mobile classes, each divided by its own ratio, matching the 103
                // grid path but indexed [class][layer].
                if (chlaAll != null)
                    for (int i = 0; i < m_model.NALGAE; i++)
                        if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 1)
                            chla += chlaAll[i][k] / (float)wq.SubModules.Phyto.Classes[i].carbon_to_chla_ratio;

                // Chla already scaled by extinction factor
                if (chla <= 1E-5)
                    chla = (float)1E-5;

                // Same logarithmic mapping as the grid paths, with the same floor and clipping to
                // zero.
                chla = (float)(9.81 * Math.Log(chla) + 30.6);

                r[0][k] = (chla < 0.0f ? 0.0f : chla);
            }

            return r;
        }

        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF,
            Cell cell = null)
        {
            float chla = 0.0f;
            WaterQualityModule wq = m_model.WQModule;
            float[][] r;
            // Three group slots, each a single layer column.
            float[][] chlaAll = new float[3][];

            // The read-or-initial-condition test matches the 103 HF path.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                float[][] rr = outputHF.ReadDataHF(Parameters.CHLA_C, timeIdx, nPts, iPt, cell);
                // Only the first component of each HF read is kept; a null read leaves that group
                // out of the sum.
                chlaAll[0] = rr == null ? null : rr[0];

                rr = outputHF.ReadDataHF(Parameters.CHLA_D, timeIdx, nPts, iPt, cell);
                chlaAll[1] = rr == null ? null : rr[0];

                rr = outputHF.ReadDataHF(Parameters.CHLA_G, timeIdx, nPts, iPt, cell);
                chlaAll[2] = rr == null ? null : rr[0];
            }
            else
            {
                int[] ls = { cell.ID - 1 };
                float[][][] rr = null;

                rr = this.GetWQIC(Parameters.CHLA_C, ls);
                // rr[0][0] takes component 0 for the single requested cell, which is a layer
                // column.
                if (rr != null)
                    chlaAll[0] = rr[0][0];

                rr = this.GetWQIC(Parameters.CHLA_D, ls);
                if (rr != null)
                    chlaAll[1] = rr[0][0];

                rr = this.GetWQIC(Parameters.CHLA_G, ls);
                if (rr != null)
                    chlaAll[2] = rr[0][0];
            }

            r = ArrayResize.New<float>(1, m_NK);

            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                chla = 0.0f;

                // Same group ratios as the 102 grid path, applied per layer.
                if (chlaAll[0] != null)
                    chla = chlaAll[0][k] / (float)wq.CChlc;

                if (chlaAll[1] != null)
                    chla += chlaAll[1][k] / (float)wq.CChld;

                if (chlaAll[2] != null)
                    chla += chlaAll[2][k] / (float)wq.CChlg;

                // Chla already scaled by extinction factor
                if (chla <= 1E-5)
                    chla = (float)1E-5;

                // The result uses the floor, mapping and clipping shared by every TSI path.
                chla = (float)(9.81 * Math.Log(chla) + 30.6);

                r[0][k] = (chla < 0.0f ? 0.0f : chla);
            }

            return r;
        }
     }
        /// <summary>
        /// Total suspended solid
        /// </summary>
        public class TSSio : WaterQuality
        {
            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="model"></param>
            public TSSio(Model model): base(model, Parameters.TSS)
            {
                // TSS here is the sum of inorganic sediment classes and organic water quality
                // terms.
                this.Name = "Total Suspended Solid (Inorganics + Organics)";
                this.Desc = "Total Suspended Solid (Inorganics + Organics) (Derived)";
                this.Abbr = "TSS";
                this.m_NC = 1;

                // Both unit slots are milligrams per liter.
                this.m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            }

            /// <summary>
            /// Dispatches on the model version in the same way as TrophicStateIndex.
            /// </summary>
            public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null) 
            {
                if(this.IsVer103())
                    return this.GetValues103(time, timeIdx, cellList);
                else
                    return this.GetValues102(time, timeIdx, cellList);
            }

            /// <summary>
            /// Returns the output for specified cells
            /// </summary>
            /// <param name="time">simulation time, double, required</param>
            /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
            /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
            /// <returns></returns>
            public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
            {
                // The sediment parameter is looked up and cast; a null result only skips the
                // sediment part, and the water quality terms are still added.
                SuspendedSediment specs = (SuspendedSediment)m_model.GetParameter(Parameters.SSED);

                // With no water column output, the index is forced to -1.
                if (this.m_model.Results.OutputWC == null)
                    timeIdx = -1;
                
                // For any non-negative time the index is re-resolved against the water column
                // output, so the caller's index is replaced before the sediment totals are
                // fetched.
                if (time >= 0)
                    timeIdx = this.m_model.Results.OutputWC == null ? -1 : this.m_model.Results.OutputWC.TimeIndex(time, timeIdx);

                // Sediment totals are indexed [cell position][layer] and hold the sum over
                // sediment classes.
                float[][] totSpecs = specs == null ? null : specs.GetTotalClasses(time, timeIdx, cellList);

                int nCell = cellList == null ? m_model.Grid.LC : cellList.Length;
                int cc;
                // Result buffer that the sediment totals seed and the water quality terms add to.
                float[][][] r = ArrayResize.New<float>(1, nCell, m_NK);

                if (totSpecs != null)
                {
                    for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
                    {
                        cc = cellList == null ? nCIdx : cellList[nCIdx];

                        // Copies the sediment total only for layers the cell has, keeping the same
                        // cell position and layer indices.
                        for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                            r[0][nCIdx][k] = totSpecs[nCIdx][k];
                    }
                }

                // When water quality is off, the result holds the sediment totals alone (or only
                // the untouched buffer if the sediment lookup failed).
                if (!m_model.IsWaterQualityOn)
                    return r;

                WaterQualityModule wq = m_model.WQModule;
                float[][][] rr;
                // Two slots for the PSED1 and PSED2 particulate species.
                float[][][] spcs = new float[2][][];
                float[][][] chla = null;

                // The index is resolved again, this time through GetTimeIdx, for the water quality
                // output, which can differ from the water column index above.
                timeIdx = this.GetTimeIdx(time, timeIdx);

                if (timeIdx > 0)
                {
                    rr = m_out.ReadData(Parameters.PSED1, timeIdx, cellList);
                    if (rr != null)
                        spcs[0] = rr[0];

                    rr = m_out.ReadData(Parameters.PSED2, timeIdx, cellList);
                    if (rr != null)
                        spcs[1] = rr[0];

                    // Chlorophyll per algae class, [class][cell position][layer], is read in full
                    // so the mobility filter can be applied per class below.
                    chla = m_out.ReadData(Parameters.CHLA, timeIdx, cellList);
                }
                else
                {
                    rr = this.GetWQIC(Parameters.PSED1, cellList);
                    if (rr != null)
                        spcs[0] = rr[0];

                    rr = this.GetWQIC(Parameters.PSED2, cellList);
                    if (rr != null)
                        spcs[1] = rr[0];

                    // The initial condition path mirrors the output path, including the full
                    // per-class chlorophyll.
                    chla = this.GetWQIC(Parameters.CHLA, cellList);
                }

                // Adds to the sediment values already in r; the additions are not cleared first,
                // so r must come straight from the seeding step above.
                for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
                {
                    cc = cellList == null ? nCIdx : cellList[nCIdx];

                    for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                    {
                        // 1 -- for PIP and PON as count in TSS
                        for (int nC = 0; nC < 2; nC++)
                        {
                            if (spcs[nC] != null)
                                r[0][nCIdx][k] += (float)(spcs[nC][nCIdx][k] * wq.C2DW);
                        }

                        // Algae classes with mobility_flag 1 are scaled by the same C2DW factor;
                        // for example, values 0.5 and 0.3 with C2DW = 2.5 add 1.25 + 0.75 = 2.0.
                        if (chla != null)
                            for (int i = 0; i < m_model.NALGAE; i++)
                                if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 1)
                                    r[0][nCIdx][k] += (float)(chla[i][nCIdx][k] * wq.C2DW);
                    }
                }

                return r;
            }

            /// <summary>
            /// Returns the output for specified cells
            /// </summary>
            /// <param name="time">simulation time, double, required</param>
            /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
            /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
            /// <returns></returns>
            public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
            {
                // The 102 path seeds sediment totals exactly as the 103 path does; only the water
                // quality terms differ.
                SuspendedSediment specs = (SuspendedSediment)m_model.GetParameter(Parameters.SSED);

                if (this.m_model.Results.OutputWC == null)
                    timeIdx = -1;

                if (time >= 0)
                    timeIdx = this.m_model.Results.OutputWC == null ? -1 : this.m_model.Results.OutputWC.TimeIndex(time, timeIdx);

                // Sediment totals come from the index resolved against the water column output,
                // not the water quality index below.
                float[][] totSpecs = specs == null ?  null : specs.GetTotalClasses(time, timeIdx, cellList);
                int nCell = cellList == null ? m_model.Grid.LC : cellList.Length;
                int cc;
                float[][][] r = ArrayResize.New<float>(1, nCell, m_NK);

                if (totSpecs != null)
                {
                    for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
                    {
                        cc = cellList == null ? nCIdx : cellList[nCIdx];

                        for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                            r[0][nCIdx][k] = totSpecs[nCIdx][k];
                    }
                }

                if (!m_model.IsWaterQualityOn)
                    return r;

                WaterQualityModule wq = m_model.WQModule;
                float[][][] rr;
            
                // Five slots: three chlorophyll groups followed by the two particulate species, in
                // the order the comment in the loop relies on.
                float[][][] ccs = new float[5][][];

                // GetTimeIdx resolves the water quality index separately from the sediment index
                // used above.
                timeIdx = this.GetTimeIdx(time, timeIdx);

                if (timeIdx > 0)
                {
                    rr = m_out.ReadData(Parameters.CHLA_C, timeIdx, cellList);
                    if (rr != null)
                        ccs[0] = rr[0];
                    rr = m_out.ReadData(Parameters.CHLA_D, timeIdx, cellList);
                    if (rr != null)
                        ccs[1] = rr[0];
                    rr = m_out.ReadData(Parameters.CHLA_G, timeIdx, cellList);
                    if (rr != null)
                        ccs[2] = rr[0];

                    rr = m_out.ReadData(Parameters.PSED1, timeIdx, cellList);
                    if (rr != null)
                        ccs[3] = rr[0];

                    rr = m_out.ReadData(Parameters.PSED2, timeIdx, cellList);
                    if (rr != null)
                        ccs[4] = rr[0];
                }
                else
                {
                    rr = this.GetWQIC(Parameters.CHLA_C, cellList);
                    if (rr != null)
                        ccs[0] = rr[0];
                    rr = this.GetWQIC(Parameters.CHLA_D, cellList);
                    if (rr != null)
                        ccs[1] = rr[0];
                    rr = this.GetWQIC(Parameters.CHLA_G, cellList);
                    if (rr != null)
                        ccs[2] = rr[0];

                    rr = this.GetWQIC(Parameters.PSED1, cellList);
                    if (rr != null)
                        ccs[3] = rr[0];

                    rr = this.GetWQIC(Parameters.PSED2, cellList);
                    if (rr != null)
                        ccs[4] = rr[0];
                }

                // Every non-null slot is scaled by the single factor C2DW and added on top of the
                // sediment values.
                for (int nCIdx = 0; nCIdx < nCell; nCIdx++)
                {
                    cc = cellList == null ? nCIdx : cellList[nCIdx];

                    for (int k = m_model.Grid.Cells[cc].KL - 1; k < m_NK; k++)
                    {
                        // 0--2 for phyto-3 groups
                        // 3--4 for PIP and PON as count in TSS
                        for (int nC = 0; nC < 5; nC++)
                        {
                            if (ccs[nC] != null)
                                r[0][nCIdx][k] += (float)(ccs[nC][nCIdx][k] * wq.C2DW);
                        }
                    }
                }

                return r;
            }

            /// <summary>
            /// Returns the output for specified horizontal cells
            /// </summary>
            /// <param name="time">simulation time, double, required</param>
            /// <param name="timeIdx">time index, int, required, set to -1 if do not know</param>
            /// <param name="cellList">cell ID list, int[], optional, the actual cell ID starts from 0</param>
            /// <returns></returns>
            public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF,
                Cell cell = null)
            {
                // Forwards isub as well, because the TSS HF paths use it to choose the sediment HF
                // output set.
                if (this.IsVer103())
                    return this.GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF,
                        cell);
                else
                    return this.GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF,
                        cell);
            }

            /// <summary>
            /// High-frequency TSS for one cell; cell and the sediment parameter are both
            /// dereferenced without checks.
            /// </summary>
            public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
            {
                {
                    SuspendedSediment specs = (SuspendedSediment)m_model.GetParameter(Parameters.SSED);
                    // isub selects which water column HF output the sediment parameter reads from,
                    // separate from outputHF, which serves the water quality reads.
                    OutputHF_WC outputspecs = m_model.Results.OutputHFWCs[isub];

                    // Sediment values are shaped [class][layer] for this point.
                    float[][] specl = specs.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputspecs, cell);
                    float[][] r = ArrayResize.New<float>(1, m_NK);

                    if (specl != null)
                    {
                        for (int k = cell.KL - 1; k < m_NK; k++)
                        {
                            float a = 0.0f;
                            // Sums across sediment classes and skips NaN entries, so one missing
                            // class does not make the whole layer NaN; if every class is NaN the
                            // layer is 0.
                            for (int nC = 0; nC < specl.Length; nC++)
                                if (!float.IsNaN(specl[nC][k]))
                                    a += specl[nC][k];

                            r[0][k] = a;
                        }
                    }

                    // When water quality is off, only the sediment sum is returned.
                    if (!m_model.IsWaterQualityOn)
                        return r;

                    WaterQualityModule wq = m_model.WQModule;
                    float[][] rr;
            
                    float[][] spcs = new float[2][];
                    float[][] chla = null;

                    timeIdx = this.GetTimeIdx(time, timeIdx);

                    // The 1-based cell ID becomes the 0-based id that GetWQIC expects; it is used
                    // only on the initial condition branch.
                    int[] a1 = { cell.ID - 1 };

                    // Unlike the TSI HF paths, this test has no start-time clause, so a zero index
                    // always uses initial conditions.
                    if (timeIdx > 0)
                    {
                        rr = outputHF.ReadDataHF(Parameters.PSED1, timeIdx, nPts, iPt, cell);
                        if (rr != null)
                            spcs[0] = rr[0];

                        rr = outputHF.ReadDataHF(Parameters.PSED2, timeIdx, nPts, iPt, cell);
                        if (rr != null)
                            spcs[1] = rr[0];

                        // This path reads the ALGAE parameter, [class][layer], as its per-class
                        // algal term.
                        chla = outputHF.ReadDataHF(Parameters.ALGAE, timeIdx, nPts, iPt, cell);
                    }
                    else
                    {
                        float[][][] rrr = null;
                        rrr = this.GetWQIC(Parameters.PSED1, a1);
                        if (rrr != null)
                            spcs[0] = rrr[0][0];

                        rrr = this.GetWQIC(Parameters.PSED2, a1);
                        if (rrr != null)
                            spcs[1] = rrr[0][0];

                        rrr = this.GetWQIC(Parameters.ALGAE, a1);
                        // Takes cell 0 of each class to reshape [class][cell][layer] into
                        // [class][layer].
                        if (rrr != null)
                            chla = rrr.Select(c => c[0]).ToArray();
                    }

                    // Particulate species and mobile algae classes are added to the sediment sum
                    // for each layer from KL-1 up.
                    for (int k = cell.KL - 1; k < m_NK; k++)
                    {
                        // 1 -- for PIP and PON as count in TSS
                        for (int nC = 0; nC < 2; nC++)
                        {
                            if (spcs[nC] != null)
                                r[0][k] += (float)(spcs[nC][k] * wq.C2DW);
                        }

                        // Only classes with mobility_flag 1 are counted, each scaled by C2DW.
                        if (chla != null)
                            for (int i = 0; i < m_model.NALGAE; i++)
                                if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == 1)
                                    r[0][k] += (float)(chla[i][k] * wq.C2DW);
                    }

                    return r;
                }
            }

            /// <summary>
            /// High-frequency TSS for the older format: the sediment sum is built as in
            /// GetValuesHF10300, and the water quality part uses five fixed slots.
            /// </summary>
            public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF,
                Cell cell = null)
            {
                SuspendedSediment specs = (SuspendedSediment)m_model.GetParameter(Parameters.SSED);
                OutputHF_WC outputspecs = m_model.Results.OutputHFWCs[isub];

                // The per-class sediment values come from the HF set chosen by isub.
                float[][] specl = specs.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputspecs, cell);
                float[][] r = ArrayResize.New<float>(1, m_NK);

                if (specl != null)
                {
                    for (int k = cell.KL - 1; k < m_NK; k++)
                    {
                        float a = 0.0f;
                        // The NaN filter works the same way here: a NaN class is left out of the
                        // sum instead of poisoning it.
                        for (int nC = 0; nC < specl.Length; nC++)
                            if (!float.IsNaN(specl[nC][k]))
                                a += specl[nC][k];

                        r[0][k] = a;
                    }
                }

                if (!m_model.IsWaterQualityOn)
                    return r;

                WaterQualityModule wq = m_model.WQModule;
                float[][] rr;
            
                // Five layer columns: three chlorophyll groups, then PSED1 and PSED2.
                float[][] ccs = new float[5][];

                timeIdx = this.GetTimeIdx(time, timeIdx);

                // A 0-based id for the initial condition lookups.
                int[] a1 = { cell.ID - 1 };

                if (timeIdx > 0)
                {
                    rr = outputHF.ReadDataHF(Parameters.CHLA_C, timeIdx, nPts, iPt, cell);
                    if (rr != null)
                        ccs[0] = rr[0];
                    rr = outputHF.ReadDataHF(Parameters.CHLA_D, timeIdx, nPts, iPt, cell);
                    if (rr != null)
                        ccs[1] = rr[0];
                    rr = outputHF.ReadDataHF(Parameters.CHLA_G, timeIdx, nPts, iPt, cell);
                    if (rr != null)
                        ccs[2] = rr[0];

                    rr = outputHF.ReadDataHF(Parameters.PSED1, timeIdx, nPts, iPt, cell);
                    if (rr != null)
                        ccs[3] = rr[0];

                    rr = outputHF.ReadDataHF(Parameters.PSED2, timeIdx, nPts, iPt, cell);
                    if (rr != null)
                        ccs[4] = rr[0];
                }
                else
                {
                    float[][][] rrr = null;
                    rrr = this.GetWQIC(Parameters.CHLA_C, a1);
                    // rrr[0][0] is component 0 for the single requested cell, giving a layer
                    // column.
                    if (rrr != null)
                        ccs[0] = rrr[0][0];
                    rrr = this.GetWQIC(Parameters.CHLA_D, a1);
                    if (rrr != null)
                        ccs[1] = rrr[0][0];
                    rrr = this.GetWQIC(Parameters.CHLA_G, a1);
                    if (rrr != null)
                        ccs[2] = rrr[0][0];

                    rrr = this.GetWQIC(Parameters.PSED1, a1);
                    if (rrr != null)
                        ccs[3] = rrr[0][0];

                    rrr = this.GetWQIC(Parameters.PSED2, a1);
                    if (rrr != null)
                        ccs[4] = rrr[0][0];
                }

                // All five available slots are scaled by C2DW and added to the sediment sum;
                // missing slots contribute nothing.
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    // 0--2 for phyto-3 groups
                    // 3--4 for PIP and PON as count in TSS
                    for (int nC = 0; nC < 5; nC++)
                    {
                        if (ccs[nC] != null)
                            r[0][k] += (float)(ccs[nC][k] * wq.C2DW);
                    }
                }

                return r;
            }
        }
    }
