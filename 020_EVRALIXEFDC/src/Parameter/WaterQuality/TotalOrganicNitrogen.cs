/*
 * Derives one total organic nitrogen value per cell and layer. At time index 0 or below the inputs
 * come from initial conditions; at later indices they come from stored water quality output.
 * GetValues covers the grid or a cell list, and GetValuesHF covers one cell from a high-frequency
 * file; IsVer103 picks the formula in both. The newer formula adds RPON, LPON and DON to PHYCAR of
 * each class with mobility_flag 1, multiplied by that class's nitrogen_to_carbon_ratio. The older
 * one adds CHC, CHD and CHG, weighted by ANCc, ANCd and ANCg, to RPON, LPON and DON. A component
 * whose read returns null is skipped instead of stopping the calculation.
 */
using System.IO;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class TotalOrganicNitrogen : WaterQuality
    {
        /// <summary>
        /// Registers under Parameters.TORN with one output component, and both unit slots hold the
        /// same mg/L density unit.
        /// </summary>
        public TotalOrganicNitrogen(Model model) : base(model, EVRALIX.Common.Enums.Parameters.TORN)
        {
            Name = "Total Organic Nitrogen";
            Desc = "Total Organic Nitrogen (TORN) (Derived)";
            Abbr = "TORN";
            m_NC = 1;
            m_units = new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter() 
                                                            , new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Same [1][cell][layer] shape whichever formula IsVer103 selects.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
                return GetValues102(time, timeIdx, cellList);
            else
                return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Returns [1][cell][layer]. Algae carbon read as PHYCAR is turned into nitrogen by each
        /// class's ratio before it is added.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            // wqmodel supplies the algae class table and its ratios for the inner loop.
            var wqmodel = m_model.WQModule;
            float[][][] values = null;
            // Slots 0..2 receive RPON, LPON and DON; a null read leaves its slot null and out of
            // the sum.
            float[][][] conts = new float[3][][];
            float[][][] phyto_conts = null;

            // The index from GetTimeIdx, not the one passed in, chooses stored output (above 0) or
            // initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0)
            {
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, cellList);
                if (values != null) conts[0] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, cellList);
                if (values != null) conts[1] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.DON, timeIdx, cellList);
                if (values != null) conts[2] = values[0];

                // The algae contribution is read as PHYCAR, whose first dimension is the algae
                // class.
                phyto_conts = m_out.ReadData(EVRALIX.Common.Enums.Parameters.PHYCAR, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cellList);
                if (values != null) conts[0] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cellList);
                if (values != null) conts[1] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cellList);
                if (values != null) conts[2] = values[0];

                phyto_conts = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYCAR, cellList);
            }

            // The new array is the accumulator. The += steps rely on it starting at zero, and
            // layers below KL-1 stay zero.
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int c = 0; c < LC; ++c)
            {
                // Result row c follows list position, and id maps it to the grid cell only to read
                // KL.
                int id = cellList == null ? c : cellList[c];
                int kl = m_model.Grid.Cells[id].KL;
                for (int k = kl - 1; k < m_NK; ++k)
                {
                    for (int p = 0; p < 3; ++p)
                    {
                        if (conts[p] != null) values[0][c][k] += conts[p][c][k];
                    }
                    if (phyto_conts != null)
                    {
                        // Example: RPON 0.2, LPON 0.1 and DON 0.4, plus one mobile class with
                        // PHYCAR 0.3 and nitrogen_to_carbon_ratio 0.15, give 0.2+0.1+0.4+0.045 =
                        // 0.745; classes with any other mobility_flag add nothing.
                        for (int p = 0; p < m_model.NALGAE; ++p)
                        {
                            if (wqmodel.SubModules.Phyto.Classes[p].mobility_flag == 1)
                                values[0][c][k] += phyto_conts[p][c][k] * (float)wqmodel.SubModules.Phyto.Classes[p].stoichiometry.nitrogen_to_carbon_ratio;
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Older layout: slots 0..2 hold CHC, CHD and CHG, which are scaled, and slots 3..5 hold
        /// RPON, LPON and DON, which are added as read.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            var wqmodel = m_model.WQModule;
            float[][][] values = null;
            float[][][] conts = new float[6][][];

            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0)
            {
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.CHC, timeIdx, cellList);
                if (values != null) conts[0] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.CHD, timeIdx, cellList);
                if (values != null) conts[1] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.CHG, timeIdx, cellList);
                if (values != null) conts[2] = values[0];

                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, cellList);
                if (values != null) conts[3] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, cellList);
                if (values != null) conts[4] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.DON, timeIdx, cellList);
                if (values != null) conts[5] = values[0];
            }
            else
            {
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.CHC, cellList);
                if (values != null) conts[0] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.CHD, cellList);
                if (values != null) conts[1] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.CHG, cellList);
                if (values != null) conts[2] = values[0];

                values = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cellList);
                if (values != null) conts[3] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cellList);
                if (values != null) conts[4] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cellList);
                if (values != null) conts[5] = values[0];
            }

            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int c = 0; c < LC; ++c)
            {
                int id = cellList == null ? c : cellList[c];
                int kl = m_model.Grid.Cells[id].KL;
                for (int k = kl - 1; k < m_NK; ++k)
                {
                    // Each of the first three slots has its own factor from the water quality
                    // module. For example, CHC 2.0 with ANCc 0.2 adds 0.4, and with RPON 0.1, LPON
                    // 0.05, DON 0.3 and the other slots zero, the layer totals 0.85.
                    if (conts[0] != null) values[0][c][k] += conts[0][c][k] * (float)wqmodel.ANCc;
                    if (conts[1] != null) values[0][c][k] += conts[1][c][k] * (float)wqmodel.ANCd;
                    if (conts[2] != null) values[0][c][k] += conts[2][c][k] * (float)wqmodel.ANCg;
                    // Slots 3..5 are added without a factor.
                    for (int n = 3; n < 6; ++n)
                    {
                        if (conts[n] != null) values[0][c][k] += conts[n][c][k];
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Returns null when the high-frequency file is missing. When no reader is passed, one is
        /// created to match m_prefixNameHF from three known prefixes; isub is used only to pick the
        /// file name.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileName = GetFileNameHF(isub);
            if (!File.Exists(fileName)) return null;

            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_")
                outputHF = new OutputHF_HYD(m_model, fileName);
            if (outputHF == null && m_prefixNameHF == "HFRE_WC_")
                outputHF = new OutputHF_WC(m_model, fileName);
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileName);

            // The reader is opened here only if it was closed and closed again only then, so a
            // caller's open reader is left as it was.
            bool isOpened = outputHF.IsOpened;
            if (!isOpened) outputHF.Open(fileName, true);

            float[][] values = IsVer103()
                             ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell)
                             : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);

            if (!isOpened) outputHF.Close();

            return values;
        }

        /// <summary>
        /// Single-cell newer formula returning [1][layer]; same sum as GetValues103, restricted to
        /// cell.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqmodel = m_model.WQModule;

            float[][] values = null;
            float[][] conts = new float[3][];
            float[][] phyto_conts = null;
            float[][][] vals = null;

            // By operator precedence this is timeIdx > 0, or timeIdx 0 with time past the run
            // start; anything else uses initial conditions.
            if (timeIdx > 0 || time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0)
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[0] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[1] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[2] = values[0];
                phyto_conts = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PHYCAR, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // Access WQIC from the model
                int[] cl = new int[1] { cell.ID - 1 };
                // GetWQIC gets the zero-based cell index cell.ID - 1, and vals[0][0] picks the
                // first component's layer array for that cell.
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cl);
                if (vals != null) conts[0] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cl);
                if (vals != null) conts[1] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cl);
                if (vals != null) conts[2] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYCAR, cl);
                if (vals != null)
                {
                    // One layer array per algae class for the single cell.
                    phyto_conts = new float[vals.Length][];
                    for (int a = 0; a < vals.Length; ++a) phyto_conts[a] = vals[a][0];
                }
            }

            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            // Layers start at cell.KL - 1, and lower layers stay zero.
            for (int k = cell.KL - 1; k < m_NK; ++k)
            {
                for (int n = 0; n < 3; ++n)
                {
                    if (conts[n] != null) values[0][k] += conts[n][k];
                }
                if (phyto_conts != null)
                {
                    for (int algae = 0; algae < m_model.NALGAE; algae++)
                    {
                        if (m_model.WQModule.SubModules.Phyto.Classes[algae].mobility_flag == 1)
                            values[0][k] += phyto_conts[algae][k] * m_model.WQModule.SubModules.Phyto.Classes[algae].stoichiometry.nitrogen_to_carbon_ratio;
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Older single-cell formula, using the same ANCc, ANCd and ANCg weighting as GetValues102.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqmodel = m_model.WQModule;

            float[][] values = null;
            float[][] conts = new float[6][];
            float[][][] vals = null;

            if (timeIdx > 0 || time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0)
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[0] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHD, timeIdx, nPts, iPt, cell);
                if (values != null) conts[1] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHG, timeIdx, nPts, iPt, cell);
                if (values != null) conts[2] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[3] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[4] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DON, timeIdx, nPts, iPt, cell);
                if (values != null) conts[5] = values[0];
            }
            else
            {
                // Access WQIC from the model
                int[] cl = new int[1] { cell.ID - 1 };
                // Initial values for the six components come from GetWQIC at the zero-based index
                // cell.ID - 1.
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHC, cl);
                if (vals != null) conts[0] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHD, cl);
                if (vals != null) conts[1] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHG, cl);
                if (vals != null) conts[2] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cl);
                if (vals != null) conts[3] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cl);
                if (vals != null) conts[4] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cl);
                if (vals != null) conts[5] = vals[0][0];
            }

            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            // From cell.KL - 1 upward, slots 0..2 are scaled by their module factors and slots
            // 3..5 are added unweighted; lower layers stay zero.
            for (int k = cell.KL - 1; k < m_NK; ++k)
            {
                if (conts[0] != null) values[0][k] += conts[0][k] * (float)wqmodel.ANCc;
                if (conts[1] != null) values[0][k] += conts[1][k] * (float)wqmodel.ANCd;
                if (conts[2] != null) values[0][k] += conts[2][k] * (float)wqmodel.ANCg;
                for (int n = 3; n < 6; ++n)
                {
                    if (conts[n] != null) values[0][k] += conts[n][k];
                }
            }

            return values;
        }
    }
}
