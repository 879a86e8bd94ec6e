/*
 * Exposes detritus and epiphyte carbon as initial-condition parameters with one value per cell.
 * GetIC sizes its result by m_NC, the cell count and m_NK, but fills only class 0, layer 0 of each
 * cell. A cell gets NaN unless it is listed in m_RPEM.IRPEM and passes the validity test; a listed
 * cell gets either one uniform value or its own stored value, depending on INITRPEM. UpdateCellIC
 * writes an edited value back into the water quality module's RPEM arrays. The two classes differ
 * only in the arrays and uniform value they use.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class DetritusCarbon : RootCarbon
    {
        #region Constructor
        public DetritusCarbon(Model model)
            : base(model, Parameters.RP_Detritus)
        {
            Name = "Detritus";
            Desc = "Detritus Carbon";
            Abbr = "";
        }
        #endregion

        #region Overrides
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            Common.SystemHelpers.ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);

            bool isInvalid = false;
            float depth = 0;
            for (int clsIdx = 0; clsIdx < LC; clsIdx++)
            {
                // Starts each cell as NaN, so a cell that has no IRPEM entry shows no value.
                values[0][clsIdx][0] = float.NaN;
                // This is a linear scan of IRPEM for every cell. IRPEM is compared with the grid
                // cell index, so a cell subset matches the same cells as the full grid.
                for (int i = 0; i < m_RPEM.IRPEM.Length; i++)
                {
                    if ((cellIdx == null ? clsIdx : cellIdx[clsIdx]) == m_RPEM.IRPEM[i])
                    {
                        // idx is the grid cell index and selects both the depth and the RPEM
                        // entry, while clsIdx only positions the result.
                        int idx = cellIdx == null ? clsIdx : cellIdx[clsIdx];
                        depth = m_model.Grid.Cells[idx].Depth;
                        // The -999 test reads the per-cell array even when INITRPEM is 0, so a
                        // cell holding -999 stays NaN under the uniform value too; a cell 5 deep
                        // with HRPEMIC 3 is NaN whatever it stores.
                        isInvalid = m_RPEM.RP_Detritus[idx] == -999f || depth > m_RPEM.HRPEMIC;
                        float value = m_RPEM.INITRPEM == 0 ? m_RPEM.RPDO : m_RPEM.RP_Detritus[idx];
                        values[0][clsIdx][0] = isInvalid ? float.NaN : value;
                        // Stops at the first match, so duplicate IRPEM entries change nothing.
                        break;
                    }
                }
            }

            return values;
        }

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Edits are dropped without notice when there is no water quality module, no RPEM
            // data, or the index lies outside 0..LC-1; clsOpt and lyrOpt are unused.
            if (m_model.WQModule == null || m_model.WQModule.RPEM == null || cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            // Values below m_ValidMin are raised to it rather than rejected.
            if (value < m_ValidMin) value = m_ValidMin;
            m_model.WQModule.RPEM.RP_Detritus[cellIdx] = value;
        }

        #endregion

    }
    public class EpiphyteCarbon : RootCarbon
    {
        #region Constructor
        public EpiphyteCarbon(Model model)
            : base(model, Parameters.RP_Epiphyte)
        {
            Name = "Epiphyte";
            Desc = "Epiphyte Carbon";
            Abbr = "";
        }
        #endregion
        #region Overrides
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            Common.SystemHelpers.ArrayResize.Resize3D(ref values, m_NC, LC, m_NK);

            bool isInvalid = false;
            float depth = 0;
            for (int clsIdx = 0; clsIdx < LC; clsIdx++)
            {
                values[0][clsIdx][0] = float.NaN;
                for (int i = 0; i < m_RPEM.IRPEM.Length; i++)
                {
                    if ((cellIdx == null ? clsIdx : cellIdx[clsIdx]) == m_RPEM.IRPEM[i])
                    {
                        int idx = cellIdx == null ? clsIdx : cellIdx[clsIdx];
                        depth = m_model.Grid.Cells[idx].Depth;
                        isInvalid = m_RPEM.RP_Epiphyte[idx] == -999f || depth > m_RPEM.HRPEMIC;
                        // RPEO is the uniform value given to every listed cell when INITRPEM is 0.
                        float value = m_RPEM.INITRPEM == 0 ? m_RPEM.RPEO : m_RPEM.RP_Epiphyte[idx];
                        values[0][clsIdx][0] = isInvalid ? float.NaN : value;
                        break;
                    }
                }
            }

            return values;
        }
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (m_model.WQModule == null || m_model.WQModule.RPEM == null || cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            if (value < m_ValidMin) value = m_ValidMin;
            m_model.WQModule.RPEM.RP_Epiphyte[cellIdx] = value;
        }
        #endregion
    }
}
