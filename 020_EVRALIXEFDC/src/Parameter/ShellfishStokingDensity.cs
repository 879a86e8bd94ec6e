/*
 * Derives shellfish stocking density per class and cell. It takes the WQSFCELLINDVS individual
 * counts, fetched for the same time and cells, and divides them by the cell volume scaled by the
 * class density_ratio. Cells without a shellfish entry in CellMap get NaN.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishStokingDensity : Shellfish
    {
        public ShellfishStokingDensity(Model model) : base(model, Parameters.WQSFDENSITY)
        {
            Name = "Stocking Density";
            Desc = "Stocking Density";
            Abbr = "";
            m_units = new Units[2] { new UnitStockingDensityPerCubicMeter(), new UnitStockingDensityPerCubicMeter() };
            m_NK = 1;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            Parameter pars = m_model.GetParameter(Parameters.WQSFCELLINDVS);
            float[][][] values = pars.GetValues(time, timeIdx, cellIdx);

            ShellfishModule sfm = m_model.SFLModule;
            int LC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            float[][][] result = new float[m_NC][][];
            for (var k = 0; k < m_NC; k++)
            {
                result[k] = new float[LC][];
                for (var l = 0; l < LC; l++)
                {
                    int index = cellIdx != null ? cellIdx[l] : l;
                    int prop = sfm.CellMap[index];
                    result[k][l] = new float[m_NK];
                    result[k][l][0] = float.NaN;

                    if (prop >= 0)
                    {
                        Cell cell = m_model.Grid.Cells[index];

                        // For example, 1000 individuals in a cell with DX 10, DY 20, Depth 2 and
                        // density_ratio 1 gives 1000 / 400 = 2.5. A zero denominator yields
                        // infinity, or NaN when the count is also zero.
                        result[k][l][0] =
                            values[k][l][0] / (cell.DX * cell.DY * cell.Depth * sfm.Classes[k].density_ratio);
                    }
                }
            }

            return result;
        }
    }
}
