/*
 * Derives a total organic nitrogen value by summing other stored water-quality constituents,
 * instead of reading a field of its own. GetValues and GetValuesHF each pick one of two formulas
 * through IsVer103. One formula adds WQ_RON, WQ_LON and WQ_DON to the WQ_Bio of each PhytoModule
 * class whose mobility_flag is 1, times that class's nitrogen_to_carbon_ratio. The other adds the
 * same three pools to WQ_CHC, WQ_CHD and WQ_CHG, scaled by ANCc, ANCd and ANCg. Both read stored
 * output past the start and GetWQIC initial conditions otherwise, then sum layer by layer from
 * each cell's KL-1 upward; the HF path does this for one cell of a high-frequency file.
 */
using System;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// The Total Organic Nitrogen class
    /// </summary>
    /// <seealso cref="EVRALIX.EFDC.Parameter.WaterQuality" />
    public class TotalOrganicNitrogen : WaterQuality
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TotalOrganicNitrogen"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public TotalOrganicNitrogen(Model model) : base(model, Parameters.WQ_TORN)
        {
            this.Name = "Total Organic Nitrogen";
            this.Desc = "Total Organic Nitrogen (TORN) (Derived)";
            this.Abbr = "TORN";
            // One component, matching the single outer slot (index 0) that both formulas allocate
            // for the summed total.
            this.m_NC = 1;

            this.m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][][].</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            // The version check alone picks the formula; both branches take the same arguments and
            // return a [1][cell][layer] array.
            return this.IsVer103() ?
                GetValues103(time, timeIdx, cellList) :
                GetValues102(time, timeIdx, cellList);
        }

        /// <summary>
        /// Gets the values103.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][][].</returns>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // NC is the number of result rows: every grid cell (LC) when cellList is null,
            // otherwise one row per listed cell, in list order.
            int NC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            // Slots 0, 1 and 2 hold WQ_RON, WQ_LON and WQ_DON as [cell][layer]; a slot stays null
            // when its read returns null, and the sum then skips it.
            float[][][] fromValues = new float[3][][];
            float[][][] ICValues = null;

            // GetTimeIdx may replace the caller's index based on time; an index of 0 or less after
            // this step selects initial conditions instead of stored output.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                // ReadData returns [component][cell][layer]; only component 0 of each organic pool
                // is kept.
                values = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (values != null) fromValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (values != null) fromValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (values != null) fromValues[2] = values[0];

                // WQ_Bio is kept whole because its first index is the phytoplankton class, matched
                // against PhytoModule.Classes in the loop; ICValues holds this read in both
                // branches.
                ICValues = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(Parameters.WQ_RON, cellList);
                if (values != null) fromValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_LON, cellList);
                if (values != null) fromValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_DON, cellList);
                if (values != null) fromValues[2] = values[0];

                ICValues = GetWQIC(Parameters.WQ_Bio, cellList);
            }
            // The loop adds into this new [1][NC][m_NK] array with +=, so each entry's starting
            // value from ArrayResize.New is the base of the sum.
            values = ArrayResize.New<float>(1, NC, m_NK);

            for (int c = 0; c < NC; c++)
            {
                // c indexes the result and the read arrays, which follow cellList order; cIdx is
                // the grid index needed to look up the cell's KL.
                int cIdx = cellList == null ? c : cellList[c];
                // Layers start at KL-1: with KL = 3 and m_NK = 5 only k = 2, 3 and 4 are summed,
                // and k = 0 and 1 are left as allocated.
                for (int k = m_model.Grid.Cells[cIdx].KL - 1; k < m_NK; k++)
                {
                    for (int f = 0; f < 3; f++)
                    {
                        // The organic pools are added as stored, with no conversion factor.
                        if (fromValues[f] != null) values[0][c][k] += fromValues[f][c][k];
                    }

                    if (ICValues != null)
                    {
                        // Only classes with mobility_flag 1 contribute, each converted by its own
                        // nitrogen_to_carbon_ratio; for example, WQ_Bio 2.0 with a ratio of 0.17
                        // adds 0.34 to the layer.
                        for (int a = 0; a < m_model.NALGAE; a++)
                        {
                            if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                            {
                                values[0][c][k] += ICValues[a][c][k] * m_model.PhytoModule.Classes[a].stoichiometry.nitrogen_to_carbon_ratio;
                            }
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets the values102.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][][].</returns>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            // Same cell-count rule as GetValues103.
            int NC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            // Slots 0-2 hold WQ_CHC, WQ_CHD and WQ_CHG, and slots 3-5 hold WQ_RON, WQ_LON and
            // WQ_DON; this split decides which slots get a ratio in the sum.
            float[][][] fromValues = new float[6][][];

            // An index of 0 or less after GetTimeIdx selects initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                values = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (values != null) fromValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (values != null) fromValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (values != null) fromValues[2] = values[0];

                values = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (values != null) fromValues[3] = values[0];

                values = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (values != null) fromValues[4] = values[0];

                values = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (values != null) fromValues[5] = values[0];

            }
            else
            {
                values = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values != null) fromValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values != null) fromValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values != null) fromValues[2] = values[0];

                values = GetWQIC(Parameters.WQ_RON, cellList);
                if (values != null) fromValues[3] = values[0];

                values = GetWQIC(Parameters.WQ_LON, cellList);
                if (values != null) fromValues[4] = values[0];

                values = GetWQIC(Parameters.WQ_DON, cellList);
                if (values != null) fromValues[5] = values[0];
            }
            // As in GetValues103, the sum is built with += on this new array.
            values = ArrayResize.New<float>(1, NC, m_NK);

            for (int c = 0; c < NC; c++)
            {
                int cIdx = cellList == null ? c : cellList[c];
                // Same KL-1 start layer as GetValues103.
                for (int k = m_model.Grid.Cells[cIdx].KL - 1; k < m_NK; k++)
                {
                    // Each of slots 0-2 has its own WQModule ratio, cast to float; for example,
                    // WQ_CHC 1.5 with ANCc 0.2 adds 0.3.
                    if (fromValues[0] != null) values[0][c][k] += fromValues[0][c][k] * (float)wqModule.ANCc;
                    if (fromValues[1] != null) values[0][c][k] += fromValues[1][c][k] * (float)wqModule.ANCd;
                    if (fromValues[2] != null) values[0][c][k] += fromValues[2][c][k] * (float)wqModule.ANCg;

                    // Slots 3-5 are added unscaled, as the organic pools are in GetValues103.
                    for (int f = 3; f < 6; f++)
                    {
                        if (fromValues[f] != null) values[0][c][k] += fromValues[f][c][k];
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets the values HF.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="isub">The isub.</param>
        /// <param name="nPts">The n PTS.</param>
        /// <param name="iPt">The i pt.</param>
        /// <param name="outputHF">The output hf.</param>
        /// <param name="cell">The cell.</param>
        /// <returns>System.Single[][].</returns>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // The HF file name depends on isub; when that file does not exist, the method returns
            // null without touching outputHF.
            string eeHFFile = GetFileNameHF(isub);
            if (!File.Exists(eeHFFile)) return null;

            // When no reader is passed, one is built for the file type named by m_prefixNameHF; a
            // passed reader is used as given.
            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_")
            {
                outputHF = new OutputHF_HYD(m_model, eeHFFile);
            }
            else if (outputHF == null && m_prefixNameHF == "HFRE_WC_")
            {
                outputHF = new OutputHF_WC(m_model, eeHFFile);
            }
            else if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
            {
                outputHF = new OutputHF_WQ(m_model, eeHFFile);
            }

            // resetOutput records whether the reader was already open; only a reader opened here
            // is closed again, so a caller's open reader stays usable for later calls.
            bool resetOutput = outputHF.IsOpened;
            if (!resetOutput)
                outputHF.Open(eeHFFile, true);

            // The version picks the single-cell formula, matching the choice in GetValues.
            float[][] result = this.IsVer103() ?
                               GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell) :
                               GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);

            if (!resetOutput) outputHF.Close();

            return result;
        }

        /// <summary>
        /// Gets the values HF10300.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="nPts">The n PTS.</param>
        /// <param name="iPt">The i pt.</param>
        /// <param name="outputHF">The output hf.</param>
        /// <param name="cell">The cell.</param>
        /// <returns>System.Single[][].</returns>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;

            float[][] values = null;
            float[][] fromValues = new float[3][];
            float[][] bioValues = null;

            float[][][] ICValues = null;
            // There is no GetTimeIdx step here: HF data is read when timeIdx > 0, or when timeIdx
            // is 0 and time is after TBEGIN. A timeIdx of 0 at or before TBEGIN, or a negative
            // index, falls to initial conditions.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                // ReadDataHF returns [component][layer] for the one point, so values[0] is that
                // pool's layer profile.
                values = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[2] = values[0];

                bioValues = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // The cell's ID minus one is passed as its grid index; cell defaults to null but
                // is dereferenced here and in the layer loop, so callers must supply it.
                int[] cellList = new int[] { cell.ID - 1 };

                ICValues = GetWQIC(Parameters.WQ_RON, cellList);
                // [0][0] takes component 0 of the only listed cell, giving the same layer-profile
                // shape as the HF read.
                if (ICValues != null) fromValues[0] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_LON, cellList);
                if (ICValues != null) fromValues[1] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_DON, cellList);
                if (ICValues != null) fromValues[2] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_Bio, cellList);
                // Every class of WQ_Bio is kept, taking cell 0 of each, so bioValues is
                // [class][layer] just as ReadDataHF returns it.
                if (ICValues != null) bioValues = Array.ConvertAll(ICValues, b => b[0]);
            }

            // One row of m_NK layers for the single cell.
            values = ArrayResize.New<float>(1, m_NK);

            // Same KL-1 start and the same nitrogen_to_carbon_ratio sum over mobile classes as
            // GetValues103, applied to one cell.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int f = 0; f < 3; f++)
                {
                    if (fromValues[f] != null) values[0][k] += fromValues[f][k];
                }

                if (bioValues != null)
                {
                    for (int a = 0; a < m_model.NALGAE; a++)
                    {
                        if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                        {
                            values[0][k] += bioValues[a][k] * m_model.PhytoModule.Classes[a].stoichiometry.nitrogen_to_carbon_ratio;
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets the values HF102.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="nPts">The n PTS.</param>
        /// <param name="iPt">The i pt.</param>
        /// <param name="outputHF">The output hf.</param>
        /// <param name="cell">The cell.</param>
        /// <returns>System.Single[][].</returns>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;

            float[][] values = null;
            float[][] fromValues = new float[6][];

            float[][][] ICValues = null;
            // Same test for HF data versus initial conditions as GetValuesHF10300.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                values = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[2] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[3] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[4] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[5] = values[0];
            }
            else
            {
                // Initial conditions for the single cell, each reduced below to component 0 of
                // cell 0; cell must be non-null.
                int[] cellList = new int[] { cell.ID - 1 };

                ICValues = GetWQIC(Parameters.WQ_CHC, cellList);
                if (ICValues != null) fromValues[0] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_CHD, cellList);
                if (ICValues != null) fromValues[1] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_CHG, cellList);
                if (ICValues != null) fromValues[2] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_RON, cellList);
                if (ICValues != null) fromValues[3] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_LON, cellList);
                if (ICValues != null) fromValues[4] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_DON, cellList);
                if (ICValues != null) fromValues[5] = ICValues[0][0];
            }

            // One row of m_NK layers, accumulated with +=.
            values = ArrayResize.New<float>(1, m_NK);

            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                // Slots 0-2 are scaled by ANCc, ANCd and ANCg, and slots 3-5 are added unscaled,
                // as in GetValues102.
                if (fromValues[0] != null) values[0][k] += fromValues[0][k] * (float)wqModule.ANCc;
                if (fromValues[1] != null) values[0][k] += fromValues[1][k] * (float)wqModule.ANCd;
                if (fromValues[2] != null) values[0][k] += fromValues[2][k] * (float)wqModule.ANCg;

                for (int f = 3; f < 6; f++)
                {
                    if (fromValues[f] != null) values[0][k] += fromValues[f][k];
                }
            }

            return values;
        }

        #endregion
    }
}
