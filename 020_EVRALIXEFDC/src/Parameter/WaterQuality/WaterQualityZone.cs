/*
 * Presents the water quality zone number of each cell and layer. Both value getters read the
 * module's WQZone table directly instead of output files, so time and time index do not affect the
 * result.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class WaterQualityZone : WaterQuality
    {
        public WaterQualityZone(Model model) : base(model, EVRALIX.Common.Enums.Parameters.EutWaterQualityZonation)
        {
            Name = "Eutrophication Zone";
            Desc = "Eutrophication Zone";
            Abbr = "WQZ";
            // One class, so layered reads return row 0 without class reduction.
            m_NC = 1;
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            // No time series or vertical profile views.
            ViewOpt = Parameter.VIEW_LP | // 2: Longitudinal Profile
                            Parameter.VIEW_2DV |// 3: 2D Vertical
                            Parameter.VIEW_2DH |  // 4: 2D Horizontal
                            Parameter.VIEW_3D;      // 5: 3D
        }
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            values = ArrayResize.New<float>(1, nCells, m_NK);
            for (int k = 0; k < nCells; k++)
            {
                int k1 = cellList == null ? k : cellList[k];
                // Only active layers from KL-1 upward are filled.
                for (int kl = m_model.Grid.Cells[k1].KL - 1; kl < m_NK; kl++)
                {
                    values[0][k][kl] = wqModule.WQZone[k1][kl];
                }
            }
            return values;
        }

        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            float[][] values = null;
            values = ArrayResize.New<float>(1, m_NK);
            for (int kl = cell.KL - 1; kl < m_NK; kl++)
            {
                // Cell IDs are one-based, and cell must be non-null.
                values[0][kl] = wqModule.WQZone[cell.ID - 1][kl];
            }
            return values;
        }
    }
}
