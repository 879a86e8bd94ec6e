/*
 * Derives a total phosphorus profile for each cell and layer by combining other water-quality
 * outputs. GetValues and GetValuesHF choose by IsVer103 between two formulas. The 103 formula sums
 * LDOM, RDOM, LPOM and RPOM, then adds mobile algal carbon times a factor built from RPOM. The 102
 * formula scales LDOMDZ, RDOMDZ and XMR by that factor, then adds LDOM, RDOM, LPOM and RPOM
 * unscaled. Inputs come from stored output once past the start and from GetWQIC initial conditions
 * otherwise.
 */
using System;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// Single-component derived parameter. Its values are computed on each call from other
    /// water-quality results.
    /// </summary>
    public class TotalPhosphorus : WaterQuality
    {
        /// <summary>
        /// m_NC set to 1 makes every returned array hold one component at index 0. This constructor
        /// assigns no m_units.
        /// </summary>
        public TotalPhosphorus(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters.TP)
        {

            Name = "Total Phosphorus";
            Desc = "Total Phosphorus (TP) (Derived)";
            Abbr = "TP";
            m_NC = 1;
        }

        /// <summary>
        /// Dispatch only. Either worker returns a [component][cell][layer] array with one
        /// component.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
            {
                return GetValues102(time, timeIdx, cellList);
            }
            else
            {
                return GetValues103(time, timeIdx, cellList);
            }
        }

        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // With a cell list, result row i maps to grid cell cellList[i], and LC equals the list
            // length.
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] varQuery = null;
            // Slots 0 to 3 receive LDOM, RDOM, LPOM and RPOM. A null read leaves its slot null,
            // and the summation then skips it.
            float[][][] data = new float[4][][];
            float[][][] dataP = null;
            // Remains 0 unless both AC and RPOM data exist, in which case the mobile algal term
            // adds nothing.
            float calgaeInvSquared = 0.0f;

            // The returned index decides the source: above 0 reads output records, otherwise
            // initial conditions are used.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {

                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LDOM, timeIdx, cellList);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDOM, timeIdx, cellList);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPOM, timeIdx, cellList);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPOM, timeIdx, cellList);
                if (varQuery != null) data[3] = varQuery[0];
                // AC keeps its class dimension first, so dataP[algaeIdx] lines up with
                // Phyto.Classes[algaeIdx].
                dataP = m_out.ReadData(EVRALIX.Common.Enums.Parameters.AC, timeIdx, cellList);
            }
            else
            {
                // Initial-condition path filling the same slots, so the summation runs identically
                // at time zero.
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOM, cellList);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOM, cellList);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOM, cellList);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOM, cellList);
                if (varQuery != null) data[3] = varQuery[0];
                dataP = GetWQIC(EVRALIX.Common.Enums.Parameters.AC, cellList);
            }
            // The result is allocated only after all reads, since the loop accumulates into it
            // with +=.
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int cellIdx = 0; cellIdx < LC; cellIdx++)
            {
                int cellID = cellList == null ? cellIdx : cellList[cellIdx];
                // Starts at layer KL minus one. Lower layers are skipped and keep the values New
                // gave them.
                for (int k = m_model.Grid.Cells[cellID].KL - 1; k < m_NK; k++)
                {
                    for (int dIdx = 0; dIdx < 4; dIdx++)
                    {
                        if (data[dIdx] != null)
                        {
                            varQuery[0][cellIdx][k] += data[dIdx][cellIdx][k];
                        }
                    }
                    if (dataP != null)
                    {
                        if (data[3] != null)
                        {
                            // Example: CPprm1 = 50, CPprm2 = 50, CPprm3 = 0.5 and RPOM = 2 give
                            // exp(-1) ≈ 0.368. The denominator is then about 68.4 and the factor
                            // about 0.0146, so an algal carbon of 10 adds about 0.146.
                            calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[3][cellIdx][k]));
                        }
                        for (int algaeIdx = 0; algaeIdx < m_model.NALGAE; algaeIdx++)
                        {
                            // Only classes flagged with mobility_flag 1 are added. The loop bound
                            // is NALGAE, so AC must supply at least that many classes.
                            if (m_model.WQModule.SubModules.Phyto.Classes[algaeIdx].mobility_flag == 1)
                            {
                                varQuery[0][cellIdx][k] += dataP[algaeIdx][cellIdx][k] * calgaeInvSquared;
                            }
                        }
                    }
                }
            }
            return varQuery;
        }
        /// <summary>
        /// Older-layout variant. LDOMDZ, RDOMDZ and XMR are multiplied by the RPOM-based factor,
        /// and LDOM, RDOM, LPOM and RPOM are added unscaled.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] varQuery = null;
            float[][][] data = new float[7][][]; //six internal variables plus calgaeInvSquared
            float calgaeInvSquared = 0.0f;

            // An index above 0 reads output; 0 or below reads initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LDOMDZ, timeIdx, cellList);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDOMDZ, timeIdx, cellList);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.XMR, timeIdx, cellList);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LDOM, timeIdx, cellList);
                if (varQuery != null) data[3] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDOM, timeIdx, cellList);
                if (varQuery != null) data[4] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPOM, timeIdx, cellList);
                if (varQuery != null) data[5] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPOM, timeIdx, cellList);
                if (varQuery != null) data[6] = varQuery[0];
            }
            else
            {
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOMDZ, cellList);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOMDZ, cellList);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.XMR, cellList);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOM, cellList);
                if (varQuery != null) data[3] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOM, cellList);
                if (varQuery != null) data[4] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOM, cellList);
                if (varQuery != null) data[5] = varQuery[0];
                varQuery = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOM, cellList);
                if (varQuery != null) data[6] = varQuery[0];
            }
            // Fresh result allocated after the seven reads; the loop adds into it.
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int cellIdx = 0; cellIdx < LC; cellIdx++)
            {
                int cellID = cellList == null ? cellIdx : cellList[cellIdx];
                for (int k = m_model.Grid.Cells[cellID].KL - 1; k < m_NK; k++)
                {
                    if (data[6] != null)
                    {
                        // Rebuilt per layer from that layer's RPOM. When RPOM is missing it stays
                        // 0 and the scaled slots 0 to 2 add nothing.
                        calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[6][cellIdx][k]));
                    }
                    // Scaled terms; null slots are skipped rather than treated as errors.
                    for (int dIdx = 0; dIdx < 3; dIdx++)
                    {
                        if (data[dIdx] != null)
                        {
                            varQuery[0][cellIdx][k] += data[dIdx][cellIdx][k] * calgaeInvSquared;
                        }
                    }
                    // Slots 3 to 6 are added unscaled, so RPOM both shapes the factor and counts
                    // in the total.
                    for (int dIdx = 3; dIdx < 7; dIdx++)
                    {
                        if (data[dIdx] != null)
                        {
                            varQuery[0][cellIdx][k] += data[dIdx][cellIdx][k];
                        }
                    }
                }
            }
            return varQuery;
        }

        /// <summary>
        /// Returns null when the file for isub is missing. Only the HFRE_WQ_ prefix builds a reader
        /// here, so with another prefix the caller must supply outputHF.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {
            string fileName = GetFileNameHF(isub);
            if (System.IO.File.Exists(fileName) == false)
            {
                return null;
            }
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
            {
                outputHF = new OutputHF_WQ(m_model, fileName);
            }
            // Tracks ownership: a reader already open stays open, and only one opened here is
            // closed afterwards.
            bool alreadyOpen = outputHF.IsOpened;
            if (alreadyOpen == false)
            {
                outputHF.Open(fileName, true);
            }
            float[][] ret = null;
            // Both workers read through the same open reader, so the open and close calls bracket
            // the dispatch.
            if (IsVer103())
            {
                ret = GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell);
            }
            else
            {
                ret = GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
            }
            if (alreadyOpen == false)
            {
                outputHF.Close();
            }
            return ret;
        }

        /// <summary>
        /// Single-cell variant of GetValues103 that returns [component][layer]. cell must not be
        /// null, because its KL is read and, on the initial-condition path, its ID too.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, EVRALIX.EFDC.Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][] varQuery = null;
            float[][] data = new float[4][];
            float[][] dataP = null;
            float[][][] varQueryWQIC = null;
            float calgaeInvSquared = 0.0f;

            // Output is read when the index is past 0, or when it is exactly 0 and time is after
            // the run start. A 0 index at the start time, or a negative index, uses initial
            // conditions instead.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LDOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RDOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[3] = varQuery[0];
                dataP = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.AC, timeIdx, nPts, iPt, cell);
            }
            else
            {
                int[] cellList = new int[1];
                // The one-entry list for GetWQIC is cell.ID minus one.
                cellList[0] = cell.ID - 1;
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOM, cellList);
                // [0][0] keeps component 0 of the sole cell, leaving a per-layer array.
                if (varQueryWQIC != null) data[0] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOM, cellList);
                if (varQueryWQIC != null) data[1] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOM, cellList);
                if (varQueryWQIC != null) data[2] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOM, cellList);
                if (varQueryWQIC != null) data[3] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.AC, cellList);
                // ConvertAll keeps each class's only cell, producing [class][layer] as ReadDataHF
                // does.
                if (varQueryWQIC != null) dataP = Array.ConvertAll(varQueryWQIC, c => c[0]);
            }
            // One component by m_NK layers, accumulated into by the loop below.
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int dIdx = 0; dIdx < 4; dIdx++)
                {
                    if (data[dIdx] != null)
                    {
                        varQuery[0][k] += data[dIdx][k];
                    }
                }
                if (dataP != null)
                {
                    // As in GetValues103, the factor is computed only when AC data exists and RPOM
                    // is present.
                    if (data[3] != null)
                    {
                        calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[3][k]));
                    }
                    for (int algaeIdx = 0; algaeIdx < m_model.NALGAE; algaeIdx++)
                    {
                        if (m_model.WQModule.SubModules.Phyto.Classes[algaeIdx].mobility_flag == 1)
                        {
                            // dataP here is [class][layer], one dimension fewer than in
                            // GetValues103.
                            varQuery[0][k] += dataP[algaeIdx][k] * calgaeInvSquared;
                        }
                    }
                }
            }
            return varQuery;
        }

        /// <summary>
        /// Single-cell form of GetValues102: LDOMDZ, RDOMDZ and XMR are scaled by the factor, and
        /// LDOM, RDOM, LPOM and RPOM are added unscaled.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, EVRALIX.EFDC.Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {

            WaterQualityModule wqModule = m_model.WQModule;
            float[][] varQuery = null;
            float[][] data = new float[7][]; //six internal variables plus calgaeInvSquared
            float calgaeInvSquared = 0.0f;

            // Same time test as GetValuesHF10300.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LDOMDZ, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RDOMDZ, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.XMR, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LDOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[3] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RDOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[4] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[5] = varQuery[0];
                varQuery = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPOM, timeIdx, nPts, iPt, cell);
                if (varQuery != null) data[6] = varQuery[0];
            }
            else
            {
                int[] cellList = new int[1];
                // Converts cell.ID into the single-entry list that GetWQIC takes.
                cellList[0] = cell.ID - 1;
                float[][][] varQueryWQIC = null;
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOMDZ, cellList);
                if (varQueryWQIC != null) data[0] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOMDZ, cellList);
                if (varQueryWQIC != null) data[1] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.XMR, cellList);
                if (varQueryWQIC != null) data[2] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOM, cellList);
                if (varQueryWQIC != null) data[3] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOM, cellList);
                if (varQueryWQIC != null) data[4] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOM, cellList);
                if (varQueryWQIC != null) data[5] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOM, cellList);
                if (varQueryWQIC != null) data[6] = varQueryWQIC[0][0];
            }
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                if (data[6] != null)
                {
                    // Per-layer factor from slot 6. Missing RPOM leaves it at 0, which zeroes the
                    // scaled terms.
                    calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[6][k]));
                }
                for (int dIdx = 0; dIdx < 3; dIdx++)
                {
                    if (data[dIdx] != null)
                    {
                        varQuery[0][k] += data[dIdx][k] * calgaeInvSquared;
                    }
                }
                // Adds slots 3 to 6 including RPOM, matching GetValues102 in this class.
                for (int dIdx = 3; dIdx < 7; dIdx++)
                {
                    if (data[dIdx] != null)
                    {
                        varQuery[0][k] += data[dIdx][k];
                    }
                }
            }
            return varQuery;
        }
    }
}
