/*
 * Shows each cell's integer vegetation class, the Veg field, as a float map and lets edits set it.
 * UpdateCellIC truncates the edited value and stores it in Cell.Veg, and the reads return that
 * field unchanged, ignoring time and layer options. MHKClass uses the same field, and
 * VegetationDensity turns it into a stem density.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class VegetationClass : Parameter
    {    
        public VegetationClass(Model model) : base(model, Common.Enums.Parameters.VEG)
        {  
            Name = "Vegetation Class";
            Desc = "Vegetation Class";
            Abbr = "VEG";
            Group = Group.Hydrodynamic;

            m_editable = true;
            m_NC = 1; m_NK = 1;
            
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomShade;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;            
        }

        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Indexes outside 0..LC-1 are ignored without any error.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
            {
                return;
            }
            Cell cell = m_model.Grid.Cells[cellIdx];
            // The cast truncates toward zero, so an edit of 3.7 stores class 3.
            cell.Veg = (int)(value);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int c;
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;            
            float[] result = new float[N];            

            for (int i = 0; i < N; i++)
            {
                // With no cellIdx, position i is grid cell i; otherwise it is cellIdx[i].
                c = cellIdx == null ? i : cellIdx[i];               
                result[i] = (float)m_model.Grid.Cells[c].Veg;
            }
            
            return [result];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            FieldRequest request = new FieldRequest(); 
            // The row is wrapped once more, so cell position i is read as ret[0][0][i]. Each time
            // gives the same values.
            var ret = GetVerticallyAggregatedValues(time, timeIdx, request, cellIdx);
            return [ret];
        }
    }
}
