/*
 * Builds total organic carbon as a derived water quality parameter by adding up stored species. It
 * can return a grid of cell profiles through GetValues or one cell's profile through GetValuesHF.
 * IsVer103 selects the scheme: the newer one adds WQ_ROC, WQ_LOC and WQ_DOC plus the biomass of
 * each mobile phytoplankton class, and the older one adds WQ_CHC, WQ_CHD and WQ_CHG to the same
 * three species. No term is scaled, so every input is added as stored. Values come from output
 * records for a resolved time index, or from GetWQIC initial conditions at the start, and null
 * inputs are left out.
 */
using System;
using System.Data.Common;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class TotalOrganicCarbon: WaterQuality
    {
        public TotalOrganicCarbon(Model model):base(model, Parameters.WQ_TOC)
        {
            Name = "Total Organic Carbon";
            Desc = "Total Organic Carbon (TOC) (Derived)";
            Abbr = "TOC";

            // The two unit entries are identical, so either choice reports milligrams of carbon
            // per liter.
            m_units = new Units[2]
            {
                new UnitCarbonMilligramPerLiter(),
                new UnitCarbonMilligramPerLiter()
             };

            // One component, matching the single slice at index 0 that every path returns.
            m_NC = 1;
        }

		/// <summary>
		/// Anything IsVer103 rejects is summed with the older layout, which has three separate
		/// algae groups.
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
        /// Returns [1][LC][m_NK], with LC taken from cellList or the whole grid. Data are indexed
        /// by list position l, while cellList[l] only finds each cell's bottom layer KL. The time
        /// index is first replaced by GetTimeIdx, and a resolved value of zero or less reads
        /// initial conditions.
        /// </summary>
        private float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
		{
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] r2 = null;
            float[][][] ret = null;
            float[][][] values = new float[3][][];
            float[][][] values_bio = null;

            timeIdx = GetTimeIdx(time, timeIdx);

            // read the data
            if (timeIdx > 0)
            {
                r2 = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_DOC, timeIdx, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                // Biomass keeps all classes in its first index so each can be tested against
                // PhytoModule.Classes.
                values_bio = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                r2 = GetWQIC(Parameters.WQ_ROC, cellList);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = GetWQIC(Parameters.WQ_DOC, cellList);
                if (r2 != null)
                    values[2] = r2[0];

                values_bio = GetWQIC(Parameters.WQ_Bio, cellList);
            }

            ret = ArrayResize.New<Single>(1, LC, m_NK);
            // add all data to one.
            for (int l = 0; l < LC; l++)
            {
                int l1 = cellList == null ? l : cellList[l];
                // With KL = 2 and m_NK = 4, layers 1 to 3 are filled; layer 0 keeps the value
                // ArrayResize.New gave it.
                for (int k = m_model.Grid.Cells[l1].KL - 1; k < m_NK; k++)
                {
                    for (int i = 0; i < 3; i++)
                        if (values[i] != null)
                            ret[0][l][k] += values[i][l][k];
                    // Mobile classes (mobility_flag equal to 1) add their biomass directly, with
                    // no conversion factor. ROC 1.0, LOC 0.5, DOC 2.0 and one mobile class at 3.0
                    // give a layer total of 6.5. Every class up to NALGAE must be present in the
                    // biomass read.
                    if (values_bio != null)
                        for (int i = 0; i < m_model.NALGAE; i++)
                            if (m_model.PhytoModule.Classes[i].mobility_flag == 1)
                                ret[0][l][k] += values_bio[i][l][k];
                }
            }

            return ret;
        }

        /// <summary>
        /// Older layout: six inputs, the three algae groups first, all added with equal weight over
        /// the same layer range as GetValues103.
        /// </summary>
        private float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] r2 = null;
            float[][][] ret = null;
            float[][][] values = new float[6][][];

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

                r2 = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = m_out.ReadData(Parameters.WQ_DOC, timeIdx, cellList);
                if (r2 != null)
                    values[5] = r2[0];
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

                r2 = GetWQIC(Parameters.WQ_ROC, cellList);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = GetWQIC(Parameters.WQ_LOC, cellList);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = GetWQIC(Parameters.WQ_DOC, cellList);
                if (r2 != null)
                    values[5] = r2[0];
            }

            ret = ArrayResize.New<Single>(1, LC, m_NK);
            // add all data to one.
            for (int l = 0; l < LC; l++)
            {
                int l1 = cellList == null ? l : cellList[l];
                for (int k = m_model.Grid.Cells[l1].KL - 1; k < m_NK; k++)
                {
                    for (int i = 0; i < 6; i++)
                        if (values[i] != null)
                            ret[0][l][k] += values[i][l][k];
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns one cell's profile from the isub high-frequency file, or null if the file is
        /// absent. A reader is built only when none is given and the prefix is the water quality
        /// one. It is closed afterwards only if it was opened here.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileHF = GetFileNameHF(isub);

            if (!File.Exists(fileHF))
                return null;

            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileHF);

            bool isOpened = outputHF.IsOpened;
            if (!isOpened)
                outputHF.Open(fileHF, true);

            float[][] ret = IsVer103() ? GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF, cell) : GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (!isOpened)
                outputHF.Close();

            return ret;
        }

        /// <summary>
        /// Returns [1][m_NK] for a single cell, or null when no cell is given. The file is read
        /// when timeIdx is positive, or when it is zero and time is after TBEGIN; otherwise the
        /// cell's initial conditions are used.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            if (cell == null)
                return null;

            float[][] r2 = null;
            float[][] ret = null;
            // Six slots are allocated, but only the first three are filled and summed.
            float[][] values = new float[6][];
            float[][] values_bio = null;

            // read the data
            if (timeIdx > 0 || (time > m_model.Timing.TBEGIN && timeIdx >= 0))
            {
                r2 = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[0] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[1] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_DOC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[2] = r2[0];

                values_bio = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else // value at tstart.
            {
                // When the index is in range, the reader's time entry at timeIdx is set to TBEGIN,
                // so the returned profile carries the start time. This changes the Times array of
                // the reader passed in.
                if (outputHF.Times != null && timeIdx >= 0 && timeIdx < outputHF.Times.Length)
                    outputHF.Times[timeIdx] = m_model.Timing.TBEGIN;

                // The cell's ID minus one is its single position for GetWQIC, and [0][0] picks
                // component 0 at that position.
                int[] cellList = new int[] { cell.ID - 1 };
                float[][][] values_all = null;
                values_all = GetWQIC(Parameters.WQ_ROC, cellList);
                if (values_all != null)
                    values[0] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_LOC, cellList);
                if (values_all != null)
                    values[1] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_DOC, cellList);
                if (values_all != null)
                    values[2] = values_all[0][0];

                // Each biomass class is narrowed to this cell's profile with null entries kept,
                // and the sum below skips those nulls.
                values_all = GetWQIC(Parameters.WQ_Bio, cellList);
                if (values_all != null)
                {
                    values_bio = new float[values_all.Length][];
                    for (int i = 0; i < values_all.Length; i++)
                        values_bio[i] = values_all[i] != null ? values_all[i][0] : null;
                }
            }

            ret = ArrayResize.New<Single>(1, m_NK);
            // add all data to one.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                for (int i = 0; i < 3; i++)
                    if (values[i] != null)
                        ret[0][k] += values[i][k];
                if (values_bio != null)
                    for (int i = 0; i < m_model.NALGAE; i++)
                        if (m_model.PhytoModule.Classes[i].mobility_flag == 1 && values_bio[i] != null)
                            ret[0][k] += values_bio[i][k];
            }

            return ret;
        }

        /// <summary>
        /// Older single-cell layout: the three algae groups go in slots 0 to 2 and the three
        /// species after them, all added unscaled. Time handling and the TBEGIN stamping match
        /// GetValuesHF10300.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            if (cell == null)
                return null;

            float[][] r2 = null;
            float[][] ret = null;
            float[][] values = new float[6][];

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

                r2 = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[3] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[4] = r2[0];

                r2 = outputHF.ReadDataHF(Parameters.WQ_DOC, timeIdx, nPts, iPt, cell);
                if (r2 != null)
                    values[5] = r2[0];
            }
            else // value at tstart.
            {
                if (outputHF.Times != null && timeIdx >= 0 && timeIdx < outputHF.Times.Length)
                    outputHF.Times[timeIdx] = m_model.Timing.TBEGIN;

                int[] cellList = new int[] { cell.ID-1};
                float[][][] values_all = null;
                values_all = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values_all != null)
                    values[0] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values_all != null)
                    values[1] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values_all != null)
                    values[2] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_ROC, cellList);
                if (values_all != null)
                    values[3] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_LOC, cellList);
                if (values_all != null)
                    values[4] = values_all[0][0];

                values_all = GetWQIC(Parameters.WQ_DOC, cellList);
                if (values_all != null)
                    values[5] = values_all[0][0];
            }

            ret = ArrayResize.New<Single>(1, m_NK);
            // add all data to one.
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                // All six inputs are added only from cell.KL-1 upward; lower layers keep the value
                // ArrayResize.New gave them.
                for (int i = 0; i < 6; i++)
                    if (values[i] != null)
                        ret[0][k] += values[i][k];
            }

            return ret;
        }
    }
}
