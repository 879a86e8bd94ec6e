/*
 * Reports, per cell, how far the bed surface has moved from the grid's initial bottom elevation,
 * as one value per cell. At the start of a run, when there is no output reader, or when morphology
 * is on, it subtracts each cell's stored BELV from the bottom elevation returned by Results.
 * Otherwise it totals the layer thicknesses from the Bed_Thick parameter, gets bed-top layers from
 * the Bed_Top parameter, and lets SedimentBed.GetBedDelta turn them into the change. GetValues and
 * GetCellValues take the same two routes and return the same [1][cell][1] shape.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentChange : BedSediment
    {
        public BedSedimentChange(Model model)
          : base(model, Parameters.Bed_Change)
        {
            this.Name = "Bed Delta";
            Desc = "Bed Delta";
            Abbr = "DELTA";

            // With one class and one layer the change is a single number per cell, so results are
            // shaped [1][nCell][1] however many bed layers the model has.
            m_NC = 1;
            m_NK = 1;

            m_3D = Parameter.View3DType.BottomShade;
            m_units = [new UnitLengthMeter(), new UnitLengthFoot()];
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCell, m_NK);    // volume variable => single layer
            // A timeIdx of zero or less is the initial state, where no bed output exists yet.
            // Morphology forces this route at any time because the bottom elevation then moves
            // with the bed. Example: a bottom elevation of 10.3 against a stored BELV of 10.0
            // gives about 0.3.
            if ((timeIdx <= 0) || (m_out == null) || m_model.IsMorphologyOn)
            {
                // Needed to account for morphology in other sim types && for start of sim.
                float[] belv = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                for (int ic = 0; ic < nCell; ic++)
                {
                    // With cellIdx null the result covers every cell in grid order, so ic is the
                    // cell index; otherwise ic only positions the value and cellIdx[ic] names the
                    // grid cell.
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    newValues[0][ic][0] = CheckValue(belv[ic] - m_model.Grid.Cells[i].BELV, 0, 0, i);
                }
            }
            else
            {
                BedSedimentThickness thickModule = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                float[][][] bedThickness = thickModule.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop btopModule = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                int[] bedTop = btopModule.GetBedTop(time, timeIdx, cellIdx);
                // sum stays all zeros when no thickness data comes back, so GetBedDelta then
                // receives zero totals. The layer count is read from the first cell and used for
                // all cells. Example: layers of 0.1, 0.2 and 0.05 give a total of 0.35.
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
                // GetBedDelta gets both the per-cell thickness total and the top-layer index, and
                // returns one entry per requested cell in cellIdx order.
                float[] res = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, sum, bedTop);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    newValues[0][ic][0] = CheckValue(res[ic], 0, 0, i);
                }
            }
            return newValues;
        }

        /// <summary>
        /// Override here, until we determine how to output bed delta (for volume representation) and avoid compiling/summing parts every time step (through m_out)  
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
            // Same test as GetValues. This branch returns early, so the thickness and bed-top
            // lookups below run only when bed output exists for a later time step.
            if ((timeIdx <= 0) || (m_out == null) || m_model.IsMorphologyOn)
            {
                // Needed to account for morphology in other sim types && for start of sim.
                float[] belv = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    newValues[0][ic][0] = CheckValue(belv[ic] - m_model.Grid.Cells[i].BELV, 0, 0, i);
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
            // Keep this computation in step with GetValues; both must give the same values for the
            // same time and cells.
            float[] res = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, sum, bedTop);
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = (cellIdx == null) ? ic : cellIdx[ic];
                newValues[0][ic][0] = CheckValue(res[ic], 0, 0, i);
            }

            return newValues;
        }
    }
}
