/*
 * Derives one total organic carbon value per cell and layer by summing carbon variables. At time
 * index 0 or below the variables come from the model's initial conditions; at later indices they
 * come from stored output. GetValues returns a snapshot for the whole grid or for listed cells.
 * GetValuesHF returns one cell from a high-frequency file. Each picks one of two layouts by
 * IsVer103: the newer adds RPOC, LPOC and DOC plus PHYCAR of algae classes whose mobility_flag is
 * 1, and the older adds CHC, CHD, CHG, RPOC, LPOC and DOC. A component whose read returns null is
 * skipped, so the result is the sum of whatever was available.
 */
using System.IO;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class TotalOrganicCarbon : WaterQuality
    {
        /// <summary>
        /// Registers the parameter under Parameters.TOC, and both entries of m_units hold the same
        /// carbon mg/L unit.
        /// </summary>
        public TotalOrganicCarbon(Model model) : base(model, EVRALIX.Common.Enums.Parameters.TOC)
        {
            Name = "Total Organic Carbon";
            Desc = "Total Organic Carbon (TOC) (Derived)";
            Abbr = "TOC";
            m_units = new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter() 
                                                            , new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter() };
            // One output component, which is why every path below writes only index 0 of the first
            // dimension.
            m_NC = 1;
        }

        /// <summary>
        /// Callers get the same shape, [1][cell][layer], whichever layout IsVer103 selects.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
                return GetValues102(time, timeIdx, cellList);
            else
                return GetValues103(time, timeIdx, cellList);
        }

        float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // LC is the number of result rows: the whole grid when cellList is null, otherwise one
            // row per listed cell in list order.
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] values = null;
            // Slots 0..2 receive RPOC, LPOC and DOC layer arrays; a slot whose read returns null
            // stays null and is left out of the sum.
            float[][][] conts = new float[3][][];
            float[][][] phyto_conts = null;

            // GetTimeIdx may replace the passed index based on time, and it is the adjusted index
            // that chooses between stored output and initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);

            // An index of 0 or below is served from the model's initial conditions instead of the
            // output reader.
            if (timeIdx > 0)
            {
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPOC, timeIdx, cellList);
                if (values != null) conts[0] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPOC, timeIdx, cellList);
                if (values != null) conts[1] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.DOC, timeIdx, cellList);
                if (values != null) conts[2] = values[0];
                // PHYCAR keeps its whole first dimension, one array per algae class, whereas the
                // single components above keep only values[0].
                phyto_conts = m_out.ReadData(EVRALIX.Common.Enums.Parameters.PHYCAR, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOC, cellList);
                if (values != null) conts[0] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOC, cellList);
                if (values != null) conts[1] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.DOC, cellList);
                if (values != null) conts[2] = values[0];
                phyto_conts = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYCAR, cellList);
            }

            // The sums below use +=, so each element must start at zero; layers the loop skips
            // keep that zero.
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int c = 0; c < LC; ++c)
            {
                // Rows of conts and phyto_conts are indexed by list position c, in the order
                // ReadData or GetWQIC return them, and id is used only to look up the grid cell.
                int id = cellList == null ? c : cellList[c];
                int kl = m_model.Grid.Cells[id].KL;
                // The loop starts at KL-1. For example, with KL = 3 and m_NK = 5, layers 2..4 are
                // filled and layers 0..1 stay zero.
                for (int k = kl - 1; k < m_NK; ++k)
                {
                    for (int n = 0; n < conts.Length; ++n)
                    {
                        if (conts[n] != null) values[0][c][k] += conts[n][c][k];
                    }
                    if (phyto_conts != null)
                    {
                        // Example: RPOC 1.0, LPOC 0.5, DOC 2.0 and two classes with PHYCAR 0.3 and
                        // 0.2, where only class 0 has mobility_flag 1, give 1.0+0.5+2.0+0.3 = 3.8.
                        for (int algae = 0; algae < m_model.NALGAE; algae++)
                        {
                            if (m_model.WQModule.SubModules.Phyto.Classes[algae].mobility_flag == 1)
                                values[0][c][k] += phyto_conts[algae][c][k];
                        }
                    }
                }
            }

            return values;
        }
        /// <summary>
        /// Older layout: six components added without weights, with CHC, CHD and CHG in slots 0..2
        /// and RPOC, LPOC and DOC in slots 3..5; no PHYCAR is read.
        /// </summary>
        float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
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

                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPOC, timeIdx, cellList);
                if (values != null) conts[3] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPOC, timeIdx, cellList);
                if (values != null) conts[4] = values[0];
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.DOC, timeIdx, cellList);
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

                values = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOC, cellList);
                if (values != null) conts[3] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOC, cellList);
                if (values != null) conts[4] = values[0];
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.DOC, cellList);
                if (values != null) conts[5] = values[0];
            }

            // Same zero-start accumulation and KL-1 starting layer as GetValues103; only the
            // component list differs.
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, LC, m_NK);
            for (int c = 0; c < LC; ++c)
            {
                int id = cellList == null ? c : cellList[c];
                int kl = m_model.Grid.Cells[id].KL;
                for (int k = kl - 1; k < m_NK; ++k)
                {
                    for (int n = 0; n < conts.Length; ++n)
                    {
                        if (conts[n] != null) values[0][c][k] += conts[n][c][k];
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Returns null when the high-frequency file for isub does not exist. When no reader is
        /// passed and the prefix is HFRE_WQ_, a new OutputHF_WQ is built for that file.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string filePath = GetFileNameHF(isub);
            if (!File.Exists(filePath)) return null;

            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, filePath);

            // The reader is opened here only if it was closed, and closed afterwards only in that
            // case, so a caller that keeps a reader open across many calls finds it still open.
            bool isOpened = outputHF.IsOpened;
            if (!isOpened) outputHF.Open(filePath, true);

            float[][] values = IsVer103()
                             ? GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF, cell)
                             : GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (!isOpened) outputHF.Close();

            return values;
        }

        /// <summary>
        /// Single-cell newer layout, returning [1][layer] for cell, or null when no cell is given.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            if (cell == null) return null;
            float[][] values = null;

            float[][] conts = new float[6][];
            float[][] phyto_conts = null;


            // Because && binds tighter than ||, stored data is read when timeIdx > 0, or when
            // timeIdx is 0 and time is after the run start. A timeIdx of 0 at exactly StartTime
            // falls to initial conditions.
            if (timeIdx > 0 || time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0)
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[0] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[1] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[2] = values[0];
                phyto_conts = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PHYCAR, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // When timeIdx is inside Times, the entry at timeIdx is set to the run start time
                // for these initial-condition values.
                if (outputHF.Times != null && timeIdx >= 0 && timeIdx < outputHF.Times.Length)
                    outputHF.Times[timeIdx] = m_model.JsonInputData.RunControl.Timing.StartTime;

                // Access WQIC from the model
                int[] cl = new int[1] { cell.ID - 1 };
                // GetWQIC takes a zero-based cell list, hence cell.ID - 1, and vals[0][0] is the
                // first component's layer array for that one cell.
                float[][][] vals = null;
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOC, cl);
                if (vals != null) conts[0] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOC, cl);
                if (vals != null) conts[1] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.DOC, cl);
                if (vals != null) conts[2] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYCAR, cl);
                if (vals != null)
                {
                    // PHYCAR is reshaped to one layer array per algae class; a class whose data is
                    // null stays null here.
                    phyto_conts = new float[vals.Length][];
                    for (int a = 0; a < vals.Length; a++)
                        if (vals[a] != null) phyto_conts[a] = vals[a][0];
                }
            }

            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            // Only slots 0..2 are summed, since this layout fills only RPOC, LPOC and DOC.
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
                        // A class is added only when its mobility_flag is 1 and its layer array is
                        // present.
                        if (m_model.WQModule.SubModules.Phyto.Classes[algae].mobility_flag == 1 && phyto_conts[algae] != null)
                            values[0][k] += phyto_conts[algae][k];
                    }
                }
            }

            return values;
        }
        /// <summary>
        /// Older single-cell layout: six unweighted components with the same time test and
        /// initial-condition fallback as GetValuesHF10300, but without PHYCAR.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            if (cell == null) return null;
            float[][] values = null;

            float[][] conts = new float[6][];

            if (timeIdx > 0 || time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0)
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[0] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHD, timeIdx, nPts, iPt, cell);
                if (values != null) conts[1] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.CHG, timeIdx, nPts, iPt, cell);
                if (values != null) conts[2] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[3] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[4] = values[0];
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DOC, timeIdx, nPts, iPt, cell);
                if (values != null) conts[5] = values[0];
            }
            else
            {
                if (outputHF.Times != null && timeIdx >= 0 && timeIdx < outputHF.Times.Length)
                    outputHF.Times[timeIdx] = m_model.JsonInputData.RunControl.Timing.StartTime;

                // Access WQIC from the model
                int[] cl = new int[1] { cell.ID - 1 };
                // cell.ID - 1 is the zero-based index GetWQIC expects, and vals[0][0] is that
                // cell's layer array.
                float[][][] vals = null;
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHC, cl);
                if (vals != null) conts[0] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHD, cl);
                if (vals != null) conts[1] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.CHG, cl);
                if (vals != null) conts[2] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.RPOC, cl);
                if (vals != null) conts[3] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.LPOC, cl);
                if (vals != null) conts[4] = vals[0][0];
                vals = GetWQIC(EVRALIX.Common.Enums.Parameters.DOC, cl);
                if (vals != null) conts[5] = vals[0][0];
            }

            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, m_NK);
            // Layers from KL-1 upward get the plain sum of the six slots, and lower layers keep
            // zero.
            for (int k = cell.KL - 1; k < m_NK; ++k)
            {
                for (int n = 0; n < 6; ++n)
                {
                    if (conts[n] != null) values[0][k] += conts[n][k];
                }
            }

            return values;
        }
    }
}
