/*
 * Reports bed change in each cell as a fraction of that cell's depth, using the same two routes as
 * the bed change parameter. At the initial time, without output, or with morphology on, it divides
 * the rise of the bottom elevation above the grid BELV by Cells[i].Depth. Otherwise it totals the
 * Bed_Thick layers, takes bed tops from Bed_Top, gets the change from SedimentBed.GetBedDelta and
 * divides that by depth. GetValues and GetCellValues compute the same [1][cell][1] result.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentTopography : BedSediment
    {
        public BedSedimentTopography(Model model)
          : base(model, Parameters.Bed_Topography)
        {
            this.Name = "Bed Topography";
            Desc = "Bed Topography";
            Abbr = "DEFORM";

            // With one class and one layer there is one ratio per cell.
            m_NC = 1;
            m_NK = 1;

            m_3D = Parameter.View3DType.BottomShade;
            // The value is a ratio of two lengths, so the units are dimensionless.
            m_units = [new UnitDimensionless(), new UnitDimensionless()];
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCell, m_NK);    // volume variable => single layer
            // The route is chosen the same way as for bed change: the start of a run, a missing
            // reader or active morphology all use the bottom elevation directly.
            if ((timeIdx <= 0) || (m_out == null) || m_model.IsMorphologyOn)
            {
                // Needed to account for morphology in other sim types && for start of sim.
                float[] belv = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    // Example: a bottom elevation of 10.3, a BELV of 10.0 and a depth of 2.0 give
                    // about 0.15. A cell with zero depth produces an infinite or NaN ratio before
                    // CheckValue.
                    newValues[0][ic][0] = CheckValue((belv[ic] - m_model.Grid.Cells[i].BELV)/ m_model.Grid.Cells[i].Depth, 0, 0, i);
                }
            }
            else
            {
                BedSedimentThickness thickModule = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                float[][][] bedThickness = thickModule.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop btopModule = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                int[] bedTop = btopModule.GetBedTop(time, timeIdx, cellIdx);
                float[] sum = new float[nCell];
                // If the thickness call returns nothing usable, sum stays zero for every cell.
                // Otherwise each cell's total covers as many layers as the first cell has.
                if (bedThickness != null && bedThickness[0] != null && bedThickness[0][0] != null)
                {
                    int siz = bedThickness[0][0].Length;
                    for (int ic = 0; ic < nCell; ic++)
                    {
                        sum[ic] = 0f;
                        for (int skInd = 0; skInd < siz; skInd++)
                        {
                            sum[ic] += bedThickness[0][ic][skInd];
                        }
                    }
                }
                // GetBedDelta returns one change per requested cell, which is divided by the depth
                // of the grid cell, looked up through cellIdx when one is given.
                float[] res = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, sum, bedTop);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    newValues[0][ic][0] = CheckValue(res[ic]/ m_model.Grid.Cells[i].Depth, 0, 0, i);
                }
            }
            return newValues;
        }

        /// <summary>
        /// Override here, until we determine how to output bed topo (for volume representation) and avoid compiling/summing parts every time step (through m_out)  
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCell, m_NK);    // volume variable => single layer            
            // The early return keeps the thickness and bed-top lookups for later output steps
            // only. This method must stay in step with GetValues.
            if ((timeIdx <= 0) || (m_out == null) || m_model.IsMorphologyOn)
            {
                // Needed to account for morphology in other sim types && for start of sim.
                float[] belv = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    newValues[0][ic][0] = CheckValue((belv[ic] - m_model.Grid.Cells[i].BELV)/ m_model.Grid.Cells[i].Depth, 0, 0, i);
                }
                return newValues;
            }

            BedSedimentThickness thickModule = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
            float[][][] bedThickness = thickModule.GetValues(time, timeIdx, cellIdx);
            BedSedimentTop btopModule = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            int[] bedTop = btopModule.GetBedTop(time, timeIdx, cellIdx);
            float[] sum = new float[nCell];
            if (bedThickness != null && bedThickness[0] != null && bedThickness[0][0] != null)
            {
                int siz = bedThickness[0][0].Length;
                for (int ic = 0; ic < nCell; ic++)
                {
                    sum[ic] = 0f;
                    for (int skInd = 0; skInd < siz; skInd++)
                    {
                        sum[ic] += bedThickness[0][ic][skInd];
                    }
                }
            }
            // Example: a delta of 0.4 in a cell 4.0 deep gives 0.1.
            float[] res = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, sum, bedTop);
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = (cellIdx == null) ? ic : cellIdx[ic];
                newValues[0][ic][0] = CheckValue(res[ic]/ m_model.Grid.Cells[i].Depth, 0, 0, i);
            }

            return newValues;
        }

    }
}
