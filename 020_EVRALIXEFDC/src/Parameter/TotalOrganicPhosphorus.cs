/*
 * Derives a total organic phosphorus value by summing other stored water-quality constituents.
 * GetValues and GetValuesHF each pick one of two formulas through IsVer103. One formula sums
 * WQ_ROP, WQ_LOP and WQ_DOP and adds the WQ_Bio of each PhytoModule class whose mobility_flag is
 * 1. The other sums the same three pools and adds WQ_CHC, WQ_CHD and WQ_CHG. In both formulas the
 * non-pool part is multiplied by a factor 1/(CPprm1 + CPprm2·exp(-CPprm3·WQ_P4D)), worked out per
 * layer. Parts come from stored output past the start and from GetWQIC initial conditions
 * otherwise, summed from each cell's KL-1 layer upward; GetValuesHF does this for one cell of a
 * high-frequency file.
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
    /// Class TotalOrganicPhosphorus.
    /// </summary>
    public class TotalOrganicPhosphorus : WaterQuality
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TotalOrganicPhosphorus"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public TotalOrganicPhosphorus(Model model) : base(model, Parameters.WQ_TORP)
        {
            this.Name = "Total Organic Phosphorus";
            this.Desc = "Total Organic Phosphorus (TORP) (Derived)";
            this.Abbr = "TORP";
            // One component: the total sits in outer slot 0 of every result.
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
            // Version check only; both formulas return a [1][cell][layer] array.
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
            // NC is every grid cell (LC) when cellList is null, otherwise one row per listed cell,
            // in list order.
            int NC = cellList == null ? m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            // Slots 0-2 hold WQ_ROP, WQ_LOP and WQ_DOP as [cell][layer]; a null read leaves its
            // slot null, and the sum skips it.
            float[][][] fromValues = new float[4][][];
            float[][][] ICValues = null;

            // Declared outside the loops and starting at 0: if WQ_P4D could not be read, the
            // factor is never computed and mobile classes add nothing to the total.
            float cPFactor = 0f;

            // An index of 0 or less after GetTimeIdx selects initial conditions instead of stored
            // output.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                OutputWQ outputWQ = m_model.Results.OutputWQ;

                values = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
                if (values != null) fromValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
                if (values != null) fromValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_DOP, timeIdx, cellList);
                if (values != null) fromValues[2] = values[0];

                // Slot 3 holds WQ_P4D, which drives the variable P:C factor and is not summed
                // into the total.
                values = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
                if (values != null) fromValues[3] = values[0];

                // WQ_Bio is kept whole, with the phytoplankton class as its first index.
                ICValues = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(Parameters.WQ_ROP, cellList);
                if (values != null) fromValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values != null) fromValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values != null) fromValues[2] = values[0];

                values = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values != null) fromValues[3] = values[0];

                ICValues = GetWQIC(Parameters.WQ_Bio, cellList);
            }
            // The loop adds into this new [1][NC][m_NK] array with +=, so each entry's starting
            // value from ArrayResize.New is the base of the sum.
            values = ArrayResize.New<float>(1, NC, m_NK);

            for (int c = 0; c < NC; c++)
            {
                // c indexes the result and the read arrays in cellList order; cIdx is the grid
                // index used to find the cell's KL.
                int cIdx = cellList == null ? c : cellList[c];
                // Layers start at KL-1; with KL = 2 and m_NK = 4 only k = 1, 2 and 3 are summed.
                for (int k = m_model.Grid.Cells[cIdx].KL - 1; k < m_NK; k++)
                {
                    for (int f = 0; f < 3; f++)
                    {
                        // Slots 0 to 2 are added as stored, with no unit factor.
                        if (fromValues[f] != null) values[0][c][k] += fromValues[f][c][k];
                    }

                    // The factor is only computed when WQ_Bio is present, because in this formula
                    // it scales nothing else.
                    if (ICValues != null)
                    {
                        if (fromValues[3] != null)
                        {
                            // Example: CPprm1 = 40, CPprm2 = 60, CPprm3 = 100 and WQ_P4D = 0 give
                            // a denominator of 40 + 60·1 = 100 and a factor of 0.01; as WQ_P4D
                            // grows, the exponential falls and the factor approaches 1/40 = 0.025.
                            // A zero denominator yields float infinity, not an exception.
                            cPFactor = 1f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * fromValues[3][c][k]));
                        }

                        // Every class with mobility_flag 1 uses the same layer factor; for
                        // example, WQ_Bio 2.0 with a factor of 0.01 adds 0.02.
                        for (int a = 0; a < m_model.NALGAE; a++)
                        {
                            if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                            {
                                values[0][c][k] += ICValues[a][c][k] * cPFactor;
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
            // Slots 0-2 hold WQ_CHC, WQ_CHD and WQ_CHG, slots 3-5 hold WQ_ROP, WQ_LOP and WQ_DOP,
            // and slot 6 holds WQ_P4D, which only drives the factor.
            float[][][] fromValues = new float[7][][];
            // Starts at 0, so slots 0-2 contribute nothing when WQ_P4D is missing.
            float cPFactor = 0f;

            // An index of 0 or less after GetTimeIdx selects initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0)
            {
                OutputWQ outputWQ = m_model.Results.OutputWQ;

                values = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (values != null) fromValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (values != null) fromValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (values != null) fromValues[2] = values[0];

                values = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
                if (values != null) fromValues[3] = values[0];

                values = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
                if (values != null) fromValues[4] = values[0];

                values = m_out.ReadData(Parameters.WQ_DOP, timeIdx, cellList);
                if (values != null) fromValues[5] = values[0];

                values = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
                if (values != null) fromValues[6] = values[0];
            }
            else
            {
                values = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values != null) fromValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values != null) fromValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values != null) fromValues[2] = values[0];

                values = GetWQIC(Parameters.WQ_ROP, cellList);
                if (values != null) fromValues[3] = values[0];

                values = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values != null) fromValues[4] = values[0];

                values = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values != null) fromValues[5] = values[0];

                values = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values != null) fromValues[6] = values[0];
            }
            // As in GetValues103, the sum is built with += on this new array.
            values = ArrayResize.New<float>(1, NC, m_NK);

            for (int c = 0; c < NC; c++)
            {
                int cIdx = cellList == null ? c : cellList[c];
                // Same KL-1 start layer as GetValues103.
                for (int k = m_model.Grid.Cells[cIdx].KL - 1; k < m_NK; k++)
                {
                    // The factor must be computed before slots 0-2 are summed, so they use this
                    // layer's WQ_P4D; computing it afterwards would apply the previous layer's
                    // value.
                    if (fromValues[6] != null)
                    {
                        cPFactor = 1f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * fromValues[6][c][k]));
                    }

                    for (int f = 0; f < 3; f++)
                    {
                        // All three of slots 0-2 share the one factor; for example, WQ_CHC 1.0,
                        // WQ_CHD 0.5 and WQ_CHG 0.5 with a factor of 0.02 add 0.04.
                        if (fromValues[f] != null) values[0][c][k] += fromValues[f][c][k] * cPFactor;
                    }

                    for (int f = 3; f < 6; f++)
                    {
                        // Slots 3-5, the organic pools, are added as stored.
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
            // is closed again, so a caller's open reader stays usable.
            bool resetOutput = outputHF.IsOpened;
            if (!resetOutput)
                outputHF.Open(eeHFFile, true);

            // Though the test is written as !IsVer103(), the mapping matches GetValues:
            // GetValuesHF10300 runs when IsVer103 is true.
            float[][] result = !IsVer103() ?
                               GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell) :
                               GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell);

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
            float[][] fromValues = new float[4][];
            float[][] bioValues = null;
            float[][][] ICValues = null;

            float cPFactor = 0f;

            // There is no GetTimeIdx step: HF data is read when timeIdx > 0, or when timeIdx is 0
            // and time is after TBEGIN. Otherwise, for example timeIdx 0 at exactly TBEGIN,
            // initial conditions are used.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                // ReadDataHF returns [component][layer] for the one point, so values[0] is the
                // layer profile.
                values = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DOP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[2] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[3] = values[0];

                bioValues = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // The cell's ID minus one is passed as its grid index; cell defaults to null but
                // is dereferenced here and in the layer loop, so callers must supply it.
                int[] cellList = new int[] { cell.ID - 1 };

                ICValues = GetWQIC(Parameters.WQ_ROP, cellList);
                // [0][0] takes component 0 of the only listed cell, giving the same layer-profile
                // shape as the HF read.
                if (ICValues != null) fromValues[0] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_LOP, cellList);
                if (ICValues != null) fromValues[1] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_DOP, cellList);
                if (ICValues != null) fromValues[2] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_P4D, cellList);
                if (ICValues != null) fromValues[3] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_Bio, cellList);
                if (ICValues != null)
                {
                    // Copies cell 0 of each class into bioValues, so it has the [class][layer]
                    // shape that ReadDataHF returns.
                    bioValues = new float[ICValues.Length][];
                    for (int a = 0; a < ICValues.Length; a++) bioValues[a] = ICValues[a][0];
                }
            }

            // One row of m_NK layers for the single cell, accumulated with +=.
            values = ArrayResize.New<float>(1, m_NK);

            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int f = 0; f < 3; f++)
                {
                    if (fromValues[f] != null) values[0][k] += fromValues[f][k];
                }

                // Here the factor is computed for each layer whether or not WQ_Bio exists; slots
                // 0-2 above are already summed without it.
                if (fromValues[3] != null)
                {
                    cPFactor = 1f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * fromValues[3][k]));
                }

                // Mobile classes share this layer's factor, as in GetValues103.
                if (bioValues != null)
                {
                    for (int a = 0; a < m_model.NALGAE; a++)
                    {
                        if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                        {
                            values[0][k] += bioValues[a][k] * cPFactor;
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
            float[][] fromValues = new float[7][];
            float[][][] ICValues = null;

            float cPCFactor = 0f;

            // Same test for HF data versus initial conditions as GetValuesHF10300.
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                values = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[2] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[3] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[4] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DOP, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[5] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
                if (values != null) fromValues[6] = values[0];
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

                ICValues = GetWQIC(Parameters.WQ_ROP, cellList);
                if (ICValues != null) fromValues[3] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_LOP, cellList);
                if (ICValues != null) fromValues[4] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_DOP, cellList);
                if (ICValues != null) fromValues[5] = ICValues[0][0];

                ICValues = GetWQIC(Parameters.WQ_P4D, cellList);
                if (ICValues != null) fromValues[6] = ICValues[0][0];
            }

            // One row of m_NK layers, accumulated with +=.
            values = ArrayResize.New<float>(1, m_NK);

            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                // As in GetValues102, the factor comes first so slots 0-2 use the current layer's
                // WQ_P4D; cPCFactor stays 0 when WQ_P4D is missing.
                if (fromValues[6] != null)
                {
                    cPCFactor = 1f / (float)(wqModule.CPprm1 + wqModule.CPprm2 * Math.Exp(-wqModule.CPprm3 * fromValues[6][k]));
                }

                for (int f = 0; f < 3; f++)
                {
                    if (fromValues[f] != null) values[0][k] += fromValues[f][k] * cPCFactor;
                }

                // Slots 3-5 are added unscaled.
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
