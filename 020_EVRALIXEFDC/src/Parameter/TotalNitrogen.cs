/*
 * Builds total nitrogen as a derived water quality parameter by adding up stored species. It can
 * return a grid of cell profiles through GetValues or one cell's profile through GetValuesHF. Both
 * entry points check IsVer103 to pick a scheme. The newer scheme adds WQ_RON, WQ_LON, WQ_DON,
 * WQ_NHX and WQ_NOX, plus each mobile phytoplankton class scaled by that class's
 * nitrogen_to_carbon_ratio. The older scheme adds WQ_CHC, WQ_CHD and WQ_CHG, scaled by the
 * module's ANCc, ANCd and ANCg, plus the same five species. Values come from output records for a
 * resolved time index, or from GetWQIC initial conditions at the start, and any input that comes
 * back null is left out of the sum.
 */
using System.Data.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.IO;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Registered under Parameters.WQ_TN with no stored data of its own; each value is recomputed
    /// from its component parameters on every request.
    /// </summary>
    public class TotalNitrogen: WaterQuality
    {
        public TotalNitrogen(Model model):base(model, Parameters.WQ_TN)
        {
            Name = "Total Nitrogen";
            Desc = "Total Nitrogen (TN) (Derived)";
            Abbr = "TN";

            // One component is declared because every path returns a single summed slice at index
            // 0.
            m_NC = 1;
        }

		/// <summary>
		/// Chooses the summing scheme from the output version; anything IsVer103 rejects is treated
		/// as the older layout with three separate algae groups.
		/// </summary>
		public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
            {
                return GetValues102(time, timeIdx, cellList);
            }
            return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Returns an array shaped [1][LC][m_NK], where LC is the grid's cell count or the length
        /// of cellList. Results and inputs are indexed by position in cellList, not by grid cell
        /// number, so inputs read with the same cellList line up with the result.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] r2 = null;
            float[][][] ret = null;
            float[][][] values = new float[5][][];
            float[][][] values_bio = null;

            // The caller's index is replaced by the one GetTimeIdx resolves for time; a resolved
            // index of zero or less is answered from initial conditions instead of output records.
            timeIdx = GetTimeIdx(time, timeIdx);

            // read the data
            if (timeIdx > 0)
            {
                // Only component 0 of each ReadData result is kept; a species that returns null
                // stays null in values and is simply skipped in the sum.
                r2 = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_NHX, timeIdx, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_NOX, timeIdx, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                // Biomass is kept whole because its first index is the phytoplankton class, which
                // is matched against PhytoModule.Classes in the sum.
                values_bio = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                // At the start the same species come from GetWQIC, so a resolved index of 0 gives
                // the initial field rather than a stored record.
                r2 = GetWQIC(Parameters.WQ_RON, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = GetWQIC(Parameters.WQ_LON, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = GetWQIC(Parameters.WQ_DON, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = GetWQIC(Parameters.WQ_NHX, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = GetWQIC(Parameters.WQ_NOX, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                values_bio = GetWQIC(Parameters.WQ_Bio, cellList);
            }

            // Each slot is only ever added to, so layers the loop skips keep the value
            // ArrayResize.New gave them.
            ret = ArrayResize.New<Single>(1, LC, m_NK);
            // add all data to one.
            for (int l = 0; l < LC; l++)
            {
                // l1 maps the list position to a grid cell only to look up that cell's bottom
                // layer KL; the data arrays stay indexed by l.
                int l1 = cellList == null ? l : cellList[l];
                // Layers run from the cell's KL-1 up to m_NK-1; with KL = 3 and m_NK = 5, only k =
                // 2, 3 and 4 are summed.
                for (int k = m_model.Grid.Cells[l1].KL - 1; k < m_NK; k++)
                {
                    for (int i = 0; i < 5; i++)
                        if (values[i] != null)
                            ret[0][l][k] += values[i][l][k];
                    // Only classes with mobility_flag equal to 1 contribute, each scaled by its
                    // own ratio. Species of 0.5, 0.3, 0.2, 0.1 and 0.4 give 1.5, and one mobile
                    // class with biomass 10 and ratio 0.15 adds 1.5, for 3.0. The loop runs to
                    // NALGAE, so the biomass read must hold that many classes.
                    if (values_bio != null)
                        for (int i = 0; i < m_model.NALGAE; i++)
                            if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                                ret[0][l][k] += values_bio[i][l][k] * m_model.PhytoModule.Classes[i].stoichiometry.nitrogen_to_carbon_ratio;
                }
            }

            return ret;
        }

        /// <summary>
        /// Older layout with the same shape and index rules as GetValues103, but the algae come as
        /// three separate parameters in slots 0 to 2 and the five nitrogen species sit in slots 3
        /// to 7.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] r2 = null;
            float[][][] ret = null;
            float[][][] values = new float[8][][];

            timeIdx = GetTimeIdx(time, timeIdx);

            // read the data
            if (timeIdx > 0)
            {
                r2 = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_RON, timeIdx, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_LON, timeIdx, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_DON, timeIdx, cellList);
                if (r2 != null)
                    values[5] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_NHX, timeIdx, cellList);
                if (r2 != null)
                    values[6] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_NOX, timeIdx, cellList);
                if (r2 != null)
                    values[7] = r2[0];
            }
            else
            {
                r2 = GetWQIC(Parameters.WQ_CHC, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = GetWQIC(Parameters.WQ_CHD, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = GetWQIC(Parameters.WQ_CHG, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = GetWQIC(Parameters.WQ_RON, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = GetWQIC(Parameters.WQ_LON, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = GetWQIC(Parameters.WQ_DON, cellList);
                if (r2 != null)
                    values[5] = r2[0];

                r2 = GetWQIC(Parameters.WQ_NHX, cellList);
                if (r2 != null)
                    values[6] = r2[0];

                r2 = GetWQIC(Parameters.WQ_NOX, cellList);
                if (r2 != null)
                    values[7] = r2[0];
            }

            ret = ArrayResize.New<Single>(1, LC, m_NK);
            // add all data to one.
            for (int l = 0; l < LC; l++)
            {
                int l1 = cellList == null ? l : cellList[l];
                for (int k = m_model.Grid.Cells[l1].KL - 1; k < m_NK; k++)
                {
                    // The three algae groups are converted with module-wide factors cast to float;
                    // with CHC at 2.0 and ANCc at 0.2 the first term adds 0.4. Slots 3 to 7 are
                    // then added unscaled.
                    if (values[0] != null)
                        ret[0][l][k] += values[0][l][k] * (float)wqModule.ANCc;
                    if (values[1] != null)
                        ret[0][l][k] += values[1][l][k] * (float)wqModule.ANCd;
                    if (values[2] != null)
                        ret[0][l][k] += values[2][l][k] * (float)wqModule.ANCg;
                    for (int i = 3; i < 8; i++)
                        if (values[i] != null)
                            ret[0][l][k] += values[i][l][k];
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns one cell's profile from the high-frequency file for isub, or null when that file
        /// does not exist.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileHF = GetFileNameHF(isub);

            if (!File.Exists(fileHF))
                return null;

            // A reader is created only when none was passed and the prefix is the water quality
            // one; with any other prefix the caller must supply the reader.
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileHF);

            // The reader's open state is recorded first, so a reader the caller already opened
            // stays open and only one opened here is closed afterwards.
            bool isOpened = outputHF.IsOpened;
            if (!isOpened)
                outputHF.Open(fileHF, true);

            float[][] ret = IsVer103() ? GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF, cell) : GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (!isOpened)
                outputHF.Close();

            return ret;
        }

        /// <summary>
        /// Returns an array shaped [1][m_NK] for a single cell. The file is read when timeIdx is
        /// positive, or when it is zero and time is past TBEGIN. Otherwise, including timeIdx 0 at
        /// exactly TBEGIN or any negative index, initial conditions are used.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][] r2 = null;
            float[][] ret = null;
            float[][] values = new float[5][];
            float[][] values_bio = null;
            float[][][] values_all = null;

            // read the data
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                r2 = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_NHX, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_NOX, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[4] = r2[0];

                values_bio = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // Initial conditions are looked up for the single position cell.ID - 1, so
                // values_all[0][0] is component 0 of that one cell.
                int[] cellList = new int[] { cell.ID - 1 };
                values_all = GetWQIC(Parameters.WQ_RON, cellList);
                if (values_all != null)
                    values[0] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_LON, cellList);
                if (values_all != null)
                    values[1] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_DON, cellList);
                if (values_all != null)
                    values[2] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values_all != null)
                    values[3] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_NOX, cellList);
                if (values_all != null)
                    values[4] = values_all[0][0];

                // Biomass is narrowed per class to this cell's profile, and null entries are kept
                // so the sum can skip those classes.
                values_all = GetWQIC(Parameters.WQ_Bio, cellList);
                if (values_all != null)
                {
                    values_bio = new float[values_all.Length][];
                    for (int i = 0; i < values_all.Length; i++)
                        values_bio[i] = values_all[i] == null ? null : values_all[i][0];
                }
            }

            ret = ArrayResize.New<Single>(1, m_NK);
            // add all data to one.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int i = 0; i < 5; i++)
                    if (values[i] != null)
                        ret[0][k] += values[i][k];
                if (values_bio != null)
                    for (int i = 0; i < m_model.NALGAE; i++)
                        if (m_model.PhytoModule.Classes[i].mobility_flag == 1 && values_bio[i] != null)
                            ret[0][k] += values_bio[i][k] * m_model.PhytoModule.Classes[i].stoichiometry.nitrogen_to_carbon_ratio;
            }

            return ret;
        }

        /// <summary>
        /// Older single-cell layout: algae groups in slots 0 to 2 are scaled by ANCc, ANCd and
        /// ANCg, and slots 3 to 7 are added as they are. The time branch follows the same rule as
        /// GetValuesHF10300.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][][] values_all = null;
            float[][] r2 = null;
            float[][] values = new float[8][];

            // read the data
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                r2 = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[2] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_RON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_LON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_DON, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[5] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_NHX, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[6] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_NOX, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[7] = r2[0];
            }
            else // value at tstart.
            {
                int[] cellList = new int[] { cell.ID - 1 };
                values_all = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values_all != null)
                    values[0] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values_all != null)
                    values[1] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values_all != null)
                    values[2] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_RON, cellList);
                if (values_all != null)
                    values[3] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_LON, cellList);
                if (values_all != null)
                    values[4] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_DON, cellList);
                if (values_all != null)
                    values[5] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_NHX, cellList);
                if (values_all != null)
                    values[6] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_NOX, cellList);
                if (values_all != null)
                    values[7] = values_all[0][0];
            }

            // r2 is reused as the result buffer here, replacing the last raw read.
            r2 = ArrayResize.New<Single>(1, m_NK);
            // add all data to one.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                if (values[0] != null)
                    r2[0][k] += values[0][k] * (float)wqModule.ANCc;
                if (values[1] != null)
                    r2[0][k] += values[1][k] * (float)wqModule.ANCd;
                if (values[2] != null)
                    r2[0][k] += values[2][k] * (float)wqModule.ANCg;
                for (int i = 3; i < 8; i++)
                    if (values[i] != null)
                        r2[0][k] += values[i][k];
            }

            return r2;
        }
    }
}
