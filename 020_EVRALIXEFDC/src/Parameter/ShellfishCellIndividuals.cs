/*
 * Exposes the number of shellfish individuals in each grid cell, with one value per class and
 * cell. At the start of a run (timeIdx 0 or less) the values are built from the shellfish module's
 * initial conditions; later steps are read through the Shellfish base. ShellfishStokingDensity
 * reads this parameter to derive its densities.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishCellIndividuals : Shellfish
    {
        public ShellfishCellIndividuals(Model model) : base(model, Parameters.WQSFCELLINDVS)
        {
            Name = "Shellfish Individuals per Grid Cell";
            Desc = "Shellfish Individuals per Grid Cell";
            Abbr = "WQEA";
            m_units = new Units[2] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            // Only layer slot 0 is filled, which matches m_NK = 1.
            if (timeIdx <= 0)
            {
                ShellfishModule sfm = m_model.SFLModule;
                int LC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
                values = new float[m_NC][][];
                for (int k = 0; k < m_NC; k++)
                {
                    values[k] = new float[LC][];
                    for (int l = 0; l < LC; l++)
                    {
                        int index = cellIdx != null ? cellIdx[l] : l;
                        // CellMap turns a grid cell index into a position in sfm.Cells. A negative
                        // entry means the cell has no shellfish record, so its value stays NaN.
                        int prop = sfm.CellMap[index];
                        values[k][l] = new float[m_NK];

                        values[k][l][0] = float.NaN;

                        if (prop >= 0)
                        {
                            Cell cell = m_model.Grid.Cells[index];

                            float v = sfm.Cells[prop].initial_conditions.individuals[k];

                            values[k][l][0] = v;
                        }
                    }
                }
            }
            else
            {
                values = base.GetValues(time, timeIdx, cellIdx);
            }

            return values;
        }
    }
}
