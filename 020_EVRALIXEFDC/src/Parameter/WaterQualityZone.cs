/*
 * Exposes the water quality zone number of each cell and layer, held in the water quality module's
 * WQZone table, as a parameter with one dimensionless component. Both getters read WQZone by cell,
 * then by layer, and ignore the requested time, so every time step shows the same zones.
 */
using ArrayResize = EVRALIX.Common.SystemHelpers.ArrayResize;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class WaterQualityZone : WaterQuality
    {
        public WaterQualityZone(Model model)
          : base(model, Parameters.WQ_Zone)
        {
            Name = "Water Quality Zone";
            Desc = "Water Quality Zone";
            Abbr = "WQZ";

            m_NC = 1;
            m_units = new UnitConversion.Units[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless() };
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            int LC = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;

            float[][][] values = null;

            values = ArrayResize.New<float>(1, LC, m_NK);
            for (int ndx = 0; ndx < LC; ndx++)
            {
                int cellNdx = (cellList == null) ? ndx : cellList[ndx];
                // KL is taken as a one-based bottom layer, so the loop fills layers KL-1 through
                // m_NK-1. Layers below that keep the zero that the new array starts with.
                for (int layNdx = m_model.Grid.Cells[cellNdx].KL - 1; layNdx < m_NK; layNdx++)
                {
                    values[0][ndx][layNdx] = wq.WQZone[cellNdx][layNdx];
                }
            }

            return values;
        }

        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wq = m_model.WQModule;

            float[][] values = null;

            values = ArrayResize.New<float>(1, m_NK);
            for (int ndx = cell.KL - 1; ndx < m_NK; ndx++)
            {
                // Cell.ID is one-based, so ID - 1 gives the WQZone row.
                values[0][ndx] = wq.WQZone[cell.ID - 1][ndx];
            }
            return values;
        }
    }
}
