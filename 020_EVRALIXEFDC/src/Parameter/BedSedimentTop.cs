/*
 * Reports the index of each cell's top bed layer as one value per cell. Initial values come from
 * SedimentModule.TopLayerIC, and later ones from the original bed output reader taken in the
 * constructor. GetVerticallyAggregatedValues turns the integer indexes from GetBedTop into floats
 * for display.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentTop : BedSediment
    {
        public BedSedimentTop(Model model)
            : base(model, Parameters.Bed_Top)
        {
            this.Name = "Bed Top Layer";
            Desc = "Bed Top Layer";
            Abbr = "";
            m_editable = true;

            m_NC = 1;
            m_NK = 1;

            m_3D = Parameter.View3DType.BottomShade;
            m_units = [new UnitFraction(), new UnitFraction()];

            // The reader is taken from Results at the moment this object is built.
            m_out = model.Results.OutputBedORG;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] newValues = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCell, 1);
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = (cellIdx == null) ? ic : cellIdx[ic];
                // The result has the same [1][cell][1] shape as the other single-value bed
                // parameters, with each value passed through CheckValue with layer option 0.
                newValues[0][ic][0] = CheckValue(m_model.SedimentModule.TopLayerIC[i], 0, 0, i);
            }
            return newValues;
        }

        public int[] GetIC_Cells(int[] cellIdx = null)
        {
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            int[] bc = new int[nCell];
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = (cellIdx == null) ? ic : cellIdx[ic];
                // CheckValue returns a float, and the cast truncates it back to a whole layer
                // index, so 3.0 becomes 3.
                bc[ic] = (int)CheckValue(m_model.SedimentModule.TopLayerIC[i], 0, 0, i);
            }
            return bc;
        }

        /// <summary>
        /// This takes an int array, so it is an overload rather than the float SetIC; only the
        /// first row is kept as TopLayerIC.
        /// </summary>
        public void SetIC(int[][] values)
        {
            m_model.SedimentModule.TopLayerIC = values[0];
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int[] bedTop = GetBedTop(time, timeIdx, cellIdx);
            // Example: bed tops of 3 and 2 become 3f and 2f before CheckValue, and the single row
            // is returned as [1][nCell].
            float[] valuesAgg = Array.ConvertAll<int, float>(bedTop, delegate (int x)
            {
                return x;
            });
            int nCell = (cellIdx != null) ? cellIdx.Length : m_model.Grid.LC;
            for (int ic = 0; ic < nCell; ic++)
            {
                int i = (cellIdx == null) ? ic : cellIdx[ic];
                valuesAgg[ic] = CheckValue(valuesAgg[ic], 0, 0, i);
            }
            return [valuesAgg];
        }
    }
}
