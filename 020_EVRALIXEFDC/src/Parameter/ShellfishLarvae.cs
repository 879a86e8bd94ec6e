/*
 * Exposes the shellfish larvae module's initial conditions as an editable single-class
 * water-column parameter, reading and writing that module's IC table directly.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System.Linq.Expressions;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishLarvae : WaterColumn
    {
        public ShellfishLarvae(Model model) : base(model, Parameters.P1004_Shell)
        {
            Name = "Shellfish";
            Desc = "Shellfish Larvae";
            Abbr = "";
            m_editable = true;
            m_NC = 1;
        }

        /// <summary>
        /// Returns null when the module has no IC table. For the full grid, the table is returned
        /// with no copy made here. A cell list gets a 1 x n x m_NK array whose rows come from the
        /// listed grid cells.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            if (m_model.SFLModule.IC == null || m_model.SFLModule.IC.Length == 0)
                return null;

            if (cellIdx == null)
                return m_model.SFLModule.IC;

            float[][][] IC = new float[1][][];
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref IC, 1, nCells, m_NK);
            for (int ci = 0; ci < nCells; ci++)
            {
                var cellIdx_ = cellIdx == null ? ci : cellIdx[ci];
                IC[0][ci] = m_model.SFLModule.IC[0][cellIdx_];
            }
            return IC;
        }

        public override void SetIC(float[][][] values)
        {
            // Replaces the whole table. UpdateCellLayerIC writes into whatever table is stored, so
            // it must be set first.
            m_model.SFLModule.IC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SFLModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }
    }
}
