/*
 * Exposes each grid cell's integer Veg field as a float map under the MHK parameter and lets edits
 * write back to that field. UpdateCellIC stores a truncated value into Cell.Veg, and
 * GetVerticallyAggregatedValues reads the same field, so an edit shows on the next read.
 * VegetationClass reads and writes this same field. Time, time index and layer options play no
 * part in the values returned.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class MHKClass : Parameter
    { 
        public MHKClass(Model model) : base(model, Common.Enums.Parameters.MHK)
        {            
            Name = "MHK";
            Desc = "MHK";
            Abbr = "MHK";
            Group = Group.Hydrodynamic;

            m_editable = true;
            m_NC = 1; m_NK = 1;

            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomShade;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        
        /// <summary>
        /// The 2D horizontal view and the 3D view both use the Mhk layer kind.
        /// </summary>
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.Mhk;
        public override ViewLayerKind LayerKind3D => LayerKind2DH;

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Indexes outside 0..LC-1 are ignored without any error.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
            {
                return;
            }
            Cell cell = m_model.Grid.Cells[cellIdx];
            // The cast truncates toward zero, so 2.9 stores 2 and -0.5 stores 0.
            cell.Veg = (int)(value);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int c;
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;            
            float[] result = new float[N];            

            for (int i = 0; i < N; i++)
            {
                // With no cellIdx, position i is grid cell i; otherwise it is cellIdx[i], which
                // must lie inside the Cells list.
                c = cellIdx == null ? i : cellIdx[i];               
                result[i] = (float)m_model.Grid.Cells[c].Veg;
            }
            
            return [result];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            FieldRequest request = new FieldRequest(); 
            // The row from GetVerticallyAggregatedValues is wrapped once more, so cell position i
            // is read as ret[0][0][i].
            var ret = GetVerticallyAggregatedValues(time, timeIdx, request, cellIdx);
            return [ret];
        }
    }
}
