/*
 * Derives a total organic phosphorus profile for each cell and layer by combining other
 * water-quality outputs. GetValues and GetValuesHF each choose a worker pair by IsVer103. The 103
 * workers sum LDOM, RDOM, LPOM and RPOM, then add mobile algal carbon scaled by a factor built
 * from RPOM. The 102 workers scale LDOMDZ, RDOMDZ and XMR by that factor and add LDOM, RDOM and
 * LPOM unscaled. Every worker reads stored output once past the start and falls back to GetWQIC
 * initial conditions otherwise, so time zero goes through the same formula.
 */
using System;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// Single-component derived parameter whose values are computed on each call from other
    /// water-quality results rather than read under its own code.
    /// </summary>
    public class TotalOrganicPhosphorus : WaterQuality
    {
        /// <summary>
        /// With m_NC set to 1, every array this class returns has one component, always found at
        /// index 0 of the outer dimension.
        /// </summary>
        public TotalOrganicPhosphorus(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters.TORP)
        {

            Name = "Total Organic Phosphorus";
            Desc = "Total Organic Phosphorus (TORP) (Derived)";
            Abbr = "TORP";
            m_NC = 1;
            m_units = new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter(),
                new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Dispatch only. Both workers take the same arguments and return a
        /// [component][cell][layer] array holding a single component.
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
            // LC is the result's cell count. When a list is given, result row i belongs to grid
            // cell cellList[i], not to grid cell i.
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] varQuery = null;
            // Slots 0 to 3 hold LDOM, RDOM, LPOM and RPOM in that order. A slot stays null when
            // its read returns null, and the sum below then skips it.
            float[][][] data = new float[4][][];
            float[][][] dataP = null;
            // Starts at 0 and is only set while RPOM data exists. Without RPOM the algal term
            // therefore contributes nothing.
            float calgaeInvSquared = 0.0f;

            // GetTimeIdx may replace the caller's index. A resulting index of 0 or below selects
            // initial conditions instead of output records.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {

                OutputWQ outputWQ = m_model.Results.OutputWQ;
                // Only component 0 of each read is kept, giving a [cell][layer] array that matches
                // the result's indexing.
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LDOM, timeIdx, cellList);
                if (varQuery != null) data[0] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDOM, timeIdx, cellList);
                if (varQuery != null) data[1] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPOM, timeIdx, cellList);
                if (varQuery != null) data[2] = varQuery[0];
                varQuery = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPOM, timeIdx, cellList);
                if (varQuery != null) data[3] = varQuery[0];
                // AC is kept whole because its first index is the algal class, which the loop
                // below matches against Phyto.Classes.
                dataP = m_out.ReadData(EVRALIX.Common.Enums.Parameters.AC, timeIdx, cellList);
            }
            else
            {
                // Fills the same four slots from initial conditions so the summation below needs
                // no separate branch.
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
            // varQuery is reused as the result after all reads are done. Values are accumulated
            // with +=, so this allocation must come after the reads and before the loop.
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int cellIdx = 0; cellIdx < LC; cellIdx++)
            {
                int cellID = cellList == null ? cellIdx : cellList[cellIdx];
                // Layers start at the cell's KL minus one. Layers below that index are never
                // written and keep what New supplied.
                for (int k = m_model.Grid.Cells[cellID].KL - 1; k < m_NK; k++)
                {
                    for (int dIdx = 0; dIdx < 4; dIdx++)
                    {
                        if (data[dIdx] != null)
                        {
                            varQuery[0][cellIdx][k] += data[dIdx][cellIdx][k];
                        }
                    }
                    if(dataP != null)
                    {
                        if(data[3] != null)
                        {
                            // Example: with CPprm1 = 40, CPprm2 = 60 and RPOM = 0, exp gives 1 and
                            // the factor is 1/(40 + 60) = 0.01, so an algal carbon of 5 adds 0.05.
                            // With a positive CPprm3, larger RPOM shrinks the exponential and the
                            // factor rises toward 1/CPprm1.
                            calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[3][cellIdx][k]));
                        }
                        for (int algaeIdx = 0; algaeIdx < m_model.NALGAE; algaeIdx++)
                        {
                            // Only classes with mobility_flag 1 contribute. The loop runs to
                            // NALGAE, so dataP must hold at least that many classes.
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
        /// Older-layout variant. LDOMDZ, RDOMDZ and XMR are scaled by the RPOM-based factor, and
        /// LDOM, RDOM and LPOM are added as they are. RPOM in slot 6 only builds the factor.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] varQuery = null;
            float[][][] data = new float[7][][]; //six internal variables plus calgaeInvSquared
            float calgaeInvSquared = 0.0f;

            // Same rule as the 103 path: an index above 0 reads output, anything else reads
            // initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                OutputWQ outputWQ = m_model.Results.OutputWQ;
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
            // Allocated after all seven reads so that += accumulates into a fresh array.
            varQuery = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int cellIdx = 0; cellIdx < LC; cellIdx++)
            {
                int cellID = cellList == null ? cellIdx : cellList[cellIdx];
                for (int k = m_model.Grid.Cells[cellID].KL - 1; k < m_NK; k++)
                {
                    if (data[6] != null)
                    {
                        // Recomputed for each layer from that layer's RPOM. If RPOM is absent the
                        // factor stays 0, and the three scaled terms add nothing.
                        calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[6][cellIdx][k]));
                    }
                    // Slots 0 to 2 are the scaled terms. Each null slot is skipped, so a missing
                    // read lowers the total rather than failing.
                    for (int dIdx = 0; dIdx < 3; dIdx++)
                    {
                        if (data[dIdx] != null)
                        {
                            varQuery[0][cellIdx][k] += data[dIdx][cellIdx][k] * calgaeInvSquared;
                        }
                    }
                    // Covers slots 3 to 5 only, so RPOM in slot 6 is used for the factor but not
                    // added to the total.
                    for (int dIdx = 3; dIdx < 6; dIdx++)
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
        /// Returns one point's high-frequency profile, or null when no file exists for isub. Any
        /// caller-supplied reader is used as given.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {
            string fileName = GetFileNameHF(isub);
            if (System.IO.File.Exists(fileName) == false)
            {
                return null;
            }
            // When no reader is passed, the prefix decides which reader type is built for the
            // file. Each check tests for null, so at most one reader is built.
            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_")
            {
                outputHF = new OutputHF_HYD(m_model, fileName);
            }
            if (outputHF == null && m_prefixNameHF == "HFRE_WC_")
            {
                outputHF = new OutputHF_WC(m_model, fileName);
            }
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
            {
                outputHF = new OutputHF_WQ(m_model, fileName);
            }
            // Records whether the reader was already open, so a reader the caller opened is left
            // open. Only a reader opened here is closed.
            bool alreadyOpen = outputHF.IsOpened;
            if (alreadyOpen == false)
            {
                outputHF.Open(fileName, true);
            }
            float[][] ret = null;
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
        /// Single-cell form of GetValues103 that returns [component][layer]. cell must be non-null,
        /// because both KL and ID are read from it.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, EVRALIX.EFDC.Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][] varQuery = null;
            float[][] data = new float[4][];
            float[][] dataP = null;
            float[][][] varQueryWQIC = null;
            float calgaeInvSquared = 0.0f;

            // Reads output when the index is past 0, or when it is 0 and time is after the run
            // start. A 0 index at the start time, or any negative index, falls to initial
            // conditions.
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
                // GetWQIC takes a cell list, so cell.ID minus one forms its single entry.
                cellList[0] = cell.ID - 1;
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LDOM, cellList);
                // [0][0] picks component 0 of the only listed cell, leaving a per-layer array like
                // the one ReadDataHF yields.
                if (varQueryWQIC != null) data[0] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RDOM, cellList);
                if (varQueryWQIC != null) data[1] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOM, cellList);
                if (varQueryWQIC != null) data[2] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOM, cellList);
                if (varQueryWQIC != null) data[3] = varQueryWQIC[0][0];
                varQueryWQIC = GetWQIC(EVRALIX.Common.Enums.Parameters.AC, cellList);
                if (varQueryWQIC != null)
                {
                    // Rebuilds AC as [class][layer] by taking each class's only cell, matching the
                    // shape read from output.
                    dataP = new float[varQueryWQIC.Length][];
                    for (int algaeIdx = 0; algaeIdx < varQueryWQIC.Length; algaeIdx++)
                    {
                        dataP[algaeIdx] = varQueryWQIC[algaeIdx][0];
                    }
                }
            }
            // Allocated as one component by m_NK layers; the loop accumulates into it.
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
                // Here the factor is computed even when AC is absent. It is still used only inside
                // the dataP branch, so the result is the same.
                if (data[3] != null)
                {
                    calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[3][k]));
                }
                if (dataP != null)
                {
                    for (int algaeIdx = 0; algaeIdx < m_model.NALGAE; algaeIdx++)
                    {
                        if (m_model.WQModule.SubModules.Phyto.Classes[algaeIdx].mobility_flag == 1)
                        {
                            // dataP is indexed [class][layer] here, one dimension fewer than in
                            // GetValues103.
                            varQuery[0][k] += dataP[algaeIdx][k] * calgaeInvSquared;
                        }
                    }
                }
            }
            return varQuery;
        }

        /// <summary>
        /// Single-cell form of GetValues102: three terms scaled by the RPOM factor plus three
        /// unscaled terms, with RPOM used only for the factor.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, EVRALIX.EFDC.Output outputHF, EVRALIX.EFDC.Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][] varQuery = null;
            float[][] data = new float[7][]; //six internal variables plus calgaeInvSquared
            float calgaeInvSquared = 0.0f;

            // Same time rule as GetValuesHF10300, choosing between stored output and initial
            // conditions.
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
                // Shifts cell.ID down by one to form the one-entry list that GetWQIC takes.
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
                    // Per-layer factor from RPOM in slot 6. It stays 0 when RPOM is missing, so
                    // slots 0 to 2 then add nothing.
                    calgaeInvSquared = 1.0f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * data[6][k]));
                }
                for (int dIdx = 0; dIdx < 3; dIdx++)
                {
                    if (data[dIdx] != null)
                    {
                        varQuery[0][k] += data[dIdx][k] * calgaeInvSquared;
                    }
                }
                // Adds slots 3 to 5 only, leaving RPOM out of the total as GetValues102 does.
                for (int dIdx = 3; dIdx < 6; dIdx++)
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
