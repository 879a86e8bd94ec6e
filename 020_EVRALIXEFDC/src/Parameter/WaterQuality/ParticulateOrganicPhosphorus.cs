/*
 * Derives particulate organic phosphorus for each cell and layer by summing several stored series
 * instead of reading one. GetValues and GetValuesHF both use IsVer103 to choose a formula. The 103
 * formula adds RPOP, LPOP and the PPOP of algae classes whose mobility_flag is 1. The 102 formula
 * adds RPOP, LPOP and the TPOCL, TPOCR and TPOCA series. In both, the terms other than RPOP and
 * LPOP are multiplied by a factor computed from PO4D at the same layer. Past the start, values
 * come from stored output; before that, from GetWQIC initial conditions.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class ParticulateOrganicPhosphorus : WaterQuality
    {
        public ParticulateOrganicPhosphorus(Model model) : base(model, Parameters.POP)
        {
            Name = "Particulate Organic Phosphorus";
            Desc = "Particulate Organic Phosphorus (POP) (Derived)";
            Abbr = "POP";
            // One component, matching the single array v[0] that every GetValues method here
            // fills.
            m_NC = 1;
            m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Only a 103 model uses the PPOP-based formula; every other version goes to GetValues102.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
                return GetValues102(time, timeIdx, cellList);
            return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Returns [1][cell][layer] POP = RPOP + LPOP + the sum over mobile algae classes of
        /// PPOP[class] * f, where f = 1 / (CPprm1 + CPprm2 * exp(-CPprm3 * PO4D)) at the same cell
        /// and layer. Cells are all LC grid cells in order, or those in cellList, and the result is
        /// indexed by list position.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][][] v;
            float[][][] arr = new float[3][][];
            float[][][] phyto = null;
            float enhanceFactor = 0;
            // GetTimeIdx resolves the index used below; a resolved index of 0 or less takes
            // initial conditions from GetWQIC instead of stored output.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                // Only component 0 of each single-component read is kept; a null read leaves its
                // slot null, and that term is skipped in the sum.
                v = m_out.ReadData(Parameters.RPOP, timeIdx, cellList);
                if (v != null) arr[0] = v[0];
                v = m_out.ReadData(Parameters.LPOP, timeIdx, cellList);
                if (v != null) arr[1] = v[0];
                v = m_out.ReadData(Parameters.PO4D, timeIdx, cellList);
                if (v != null) arr[2] = v[0];
                // PPOP is kept whole because its first index runs over algae classes, not a single
                // component.
                phyto = m_out.ReadData(Parameters.PPOP, timeIdx, cellList);
            }
            else
            {
                v = GetWQIC(Parameters.RPOP, cellList);
                if (v != null) arr[0] = v[0];
                v = GetWQIC(Parameters.LPOP, cellList);
                if (v != null) arr[1] = v[0];
                v = GetWQIC(Parameters.PO4D, cellList);
                if (v != null) arr[2] = v[0];
                phyto = GetWQIC(Parameters.PPOP, cellList);
            }

            v = SystemHelpers.ArrayResize.New<float>(1, nCells, m_NK);
            for (int i = 0; i < nCells; i++)
            {
                int id = cellList == null ? i : cellList[i];
                // KL - 1 gives the zero-based first layer to fill for this cell; layers below it
                // are not written.
                for (int k = m_model.Grid.Cells[id].KL - 1; k < m_NK; ++k)
                {
                    // Adds RPOP and LPOP, unscaled.
                    for (int j = 0; j < 2; ++j)
                        if (arr[j] != null) v[0][i][k] += arr[j][i][k];

                    // Example: with CPprm1 = 0.5, CPprm2 = 0.5 and PO4D = 0, exp(0) = 1, so f = 1
                    // / (0.5 + 0.5) = 1. With positive CPprm3, f tends toward 1 / CPprm1 = 2 as
                    // PO4D grows. If PO4D is missing, f keeps its starting 0, so algae terms add
                    // nothing.
                    if (arr[2] != null)
                        enhanceFactor = 1.0f / (float)(waterQuality.CPprm1 + waterQuality.CPprm2 * Math.Exp(-waterQuality.CPprm3 * arr[2][i][k]));

                    // Only classes with mobility_flag equal to 1 contribute; the loop runs to
                    // m_model.NALGAE, so phyto must hold at least that many class arrays.
                    if (phyto != null)
                        for (int j = 0; j < m_model.NALGAE; ++j)
                            if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1)
                                v[0][i][k] += phyto[j][i][k] * enhanceFactor;
                }
            }
            return v;
        }

        /// <summary>
        /// Returns [1][cell][layer] POP = (TPOCL + TPOCR + TPOCA) * f + RPOP + LPOP. It uses the
        /// same PO4D-based factor f and the same cell selection as GetValues103.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][][] v;
            // Slots 0 to 2 hold the scaled TPOC series, 3 and 4 the unscaled RPOP and LPOP, and 5
            // the PO4D that drives the factor; the loops below depend on this order.
            float[][][] arr = new float[6][][];
            float enhanceFactor = 0;
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                v = m_out.ReadData(Parameters.TPOCL, timeIdx, cellList);
                if (v != null) arr[0] = v[0];
                v = m_out.ReadData(Parameters.TPOCR, timeIdx, cellList);
                if (v != null) arr[1] = v[0];
                v = m_out.ReadData(Parameters.TPOCA, timeIdx, cellList);
                if (v != null) arr[2] = v[0];
                v = m_out.ReadData(Parameters.RPOP, timeIdx, cellList);
                if (v != null) arr[3] = v[0];
                v = m_out.ReadData(Parameters.LPOP, timeIdx, cellList);
                if (v != null) arr[4] = v[0];
                v = m_out.ReadData(Parameters.PO4D, timeIdx, cellList);
                if (v != null) arr[5] = v[0];
            }
            else
            {
                v = GetWQIC(Parameters.TPOCL, cellList);
                if (v != null) arr[0] = v[0];
                v = GetWQIC(Parameters.TPOCR, cellList);
                if (v != null) arr[1] = v[0];
                v = GetWQIC(Parameters.TPOCA, cellList);
                if (v != null) arr[2] = v[0];
                v = GetWQIC(Parameters.RPOP, cellList);
                if (v != null) arr[3] = v[0];
                v = GetWQIC(Parameters.LPOP, cellList);
                if (v != null) arr[4] = v[0];
                v = GetWQIC(Parameters.PO4D, cellList);
                if (v != null) arr[5] = v[0];
            }

            v = SystemHelpers.ArrayResize.New<float>(1, nCells, m_NK);
            for (int i = 0; i < nCells; i++)
            {
                int id = cellList == null ? i : cellList[i];
                for (int k = m_model.Grid.Cells[id].KL - 1; k < m_NK; ++k)
                {
                    // The factor is computed before the TPOC terms so each layer uses its own
                    // PO4D; without PO4D it stays 0, and only RPOP and LPOP remain.
                    if (arr[5] != null) enhanceFactor = 1.0f / (float)(waterQuality.CPprm1 + waterQuality.CPprm2 * Math.Exp(-waterQuality.CPprm3 * arr[5][i][k]));
                    for (int j = 0; j < 3; ++j)
                        if (arr[j] != null) v[0][i][k] += arr[j][i][k] * enhanceFactor;

                    // RPOP and LPOP are added without the factor.
                    for (int j = 3; j < 5; ++j)
                        if (arr[j] != null) v[0][i][k] += arr[j][i][k];
                }
            }
            return v;
        }

        /// <summary>
        /// The same version dispatch, for one cell's high-frequency output; isub is not passed on.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            if (!IsVer103())
                return GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
            return GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell);
        }

        /// <summary>
        /// Single-cell [1][layer] form of GetValues103 over outputHF. cell must be non-null: its KL
        /// bounds the layer loop on every path, and its ID selects the initial-condition cell.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][] v;
            float[][] arr = new float[3][];
            float[][] phyto = null;
            float enhanceFactor = 0;
            // Stored HF data is read when timeIdx is positive, or when it is 0 and time is after
            // StartTime. Otherwise, for example at index 0 exactly at StartTime or at a negative
            // index, initial conditions are used.
            if(timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                v = outputHF.ReadDataHF(Parameters.RPOP, timeIdx, nPts, iPt, cell);
                if (v != null) arr[0] = v[0];
                v = outputHF.ReadDataHF(Parameters.LPOP, timeIdx, nPts, iPt, cell);
                if (v != null) arr[1] = v[0];
                v = outputHF.ReadDataHF(Parameters.PO4D, timeIdx, nPts, iPt, cell);
                if (v != null) arr[2] = v[0];
                phyto = outputHF.ReadDataHF(Parameters.PPOP, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // cell.ID - 1 turns the ID into the index form that cellList uses; each result is
                // [component][0][layer] for this single cell.
                int[] cells = new int[1]; cells[0] = cell.ID - 1;
                float[][][] tmp = null;
                tmp = GetWQIC(Parameters.RPOP, cells);
                if (tmp != null) arr[0] = tmp[0][0];
                tmp = GetWQIC(Parameters.LPOP, cells);
                if (tmp != null) arr[1] = tmp[0][0];
                tmp = GetWQIC(Parameters.PO4D, cells);
                if (tmp != null) arr[2] = tmp[0][0];
                tmp = GetWQIC(Parameters.PPOP, cells);
                if (tmp != null)
                {
                    // Each algae class row is unwrapped from the one-cell dimension, so phyto has
                    // the [class][layer] shape that ReadDataHF returns.
                    phyto = new float[tmp.Length][];
                    for (int j = 0; j < tmp.Length; ++j)
                        phyto[j] = tmp[j][0];
                }
            }

            v = SystemHelpers.ArrayResize.New<float>(1, m_NK);
            // Filled from KL - 1 upward, as in the grid version; the same zero default of
            // enhanceFactor applies when PO4D is missing.
            for (int i = cell.KL - 1; i < m_NK; ++i)
            {
                for (int j = 0; j < 2; ++j)
                    if (arr[j] != null)
                    v[0][i] += arr[j][i];

                if (arr[2] != null)
                    enhanceFactor = 1.0f / (float)(waterQuality.CPprm1 + waterQuality.CPprm2 * Math.Exp(-waterQuality.CPprm3 * arr[2][i]));

                if (phyto != null)
                    for (int j = 0; j < m_model.NALGAE; ++j)
                        if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1)
                            v[0][i] += phyto[j][i] * enhanceFactor;
            }
            return v;
        }

        /// <summary>
        /// Single-cell [1][layer] form of GetValues102, with the same choice between reading output
        /// and using initial conditions as GetValuesHF10300.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][] v;
            float[][] arr = new float[6][];
            float enhanceFactor = 0;

            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                v = outputHF.ReadDataHF(Parameters.TPOCL, timeIdx, nPts, iPt, cell);
                if (v != null) arr[0] = v[0];
                v = outputHF.ReadDataHF(Parameters.TPOCR, timeIdx, nPts, iPt, cell);
                if (v != null) arr[1] = v[0];
                v = outputHF.ReadDataHF(Parameters.TPOCA, timeIdx, nPts, iPt, cell);
                if (v != null) arr[2] = v[0];
                v = outputHF.ReadDataHF(Parameters.RPOP, timeIdx, nPts, iPt, cell);
                if (v != null) arr[3] = v[0];
                v = outputHF.ReadDataHF(Parameters.LPOP, timeIdx, nPts, iPt, cell);
                if (v != null) arr[4] = v[0];
                v = outputHF.ReadDataHF(Parameters.PO4D, timeIdx, nPts, iPt, cell);
                if (v != null) arr[5] = v[0];
            }
            else
            {
                int[] cells = new int[1]; cells[0] = cell.ID - 1;
                float[][][] tmp = null;
                tmp = GetWQIC(Parameters.TPOCL, cells);
                if (tmp != null) arr[0] = tmp[0][0];
                tmp = GetWQIC(Parameters.TPOCR, cells);
                if (tmp != null) arr[1] = tmp[0][0];
                tmp = GetWQIC(Parameters.TPOCA, cells);
                if (tmp != null) arr[2] = tmp[0][0];
                tmp = GetWQIC(Parameters.RPOP, cells);
                if (tmp != null) arr[3] = tmp[0][0];
                tmp = GetWQIC(Parameters.LPOP, cells);
                if (tmp != null) arr[4] = tmp[0][0];
                tmp = GetWQIC(Parameters.PO4D, cells);
                if (tmp != null) arr[5] = tmp[0][0];
            }

            v = SystemHelpers.ArrayResize.New<float>(1, m_NK);
            for (int i = cell.KL - 1; i < m_NK; ++i)
            {
                // Without PO4D the factor stays 0, leaving only RPOP + LPOP.
                if (arr[5] != null) enhanceFactor = 1.0f / (float)(waterQuality.CPprm1 + waterQuality.CPprm2 * Math.Exp(-waterQuality.CPprm3 * arr[5][i]));
                for (int j = 0; j < 3; ++j)
                    if (arr[j] != null) v[0][i] += arr[j][i] * enhanceFactor;
                for (int j = 3; j < 5; ++j)
                    if (arr[j] != null) v[0][i] += arr[j][i];
            }
            return v;
        }
    }
}
