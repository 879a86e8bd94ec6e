/*
 * Maps each cell's vegetation class to the stem density of that class, taken from the hydro
 * control data. The class is a lookup index into the Classes list, and no per-cell density is
 * stored. Values do not change with time, and GetValues only wraps the single row from
 * GetVerticallyAggregatedValues.
 */
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using static EVRALIX.Common.Numerics.MathHelpers;

namespace EVRALIX.EFDC.Parameter
{
    public class VegetationDensity : Parameter
    {    
        public VegetationDensity(Model model) : base(model, Common.Enums.Parameters.RDLPSQ)
        { 
            Name = "Vegetation Density";
            Desc = "Vegetation Density";
            Abbr = "RDLPSQ";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            // Both unit options are plants per square metre, so switching units does not change
            // the numbers.
            m_units = new Units[] { new UnitPlantDensityPerSquareMeter(), new UnitPlantDensityPerSquareMeter() };
            m_out= null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;                        
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;            
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;

            float[] result = new float[N];
            int k; int cidx;

            for (int i = 0; i < N; i++)
            {
                // Vegetation classes are numbered from 1
                cidx = cellIdx == null ? i : cellIdx[i];
                k = m_model.Grid.Cells[cidx].Veg;
                // For example, with three classes, Veg 2 gives Classes[1].Stem.Density, while Veg
                // 0 or Veg 4 gives NaN.
                result[i] = k>0 && k <= m_model.HydroModule.ControlData.Vegetation.Classes.Count ? (float)m_model.HydroModule.ControlData.Vegetation.Classes[k-1].Stem.Density : float.NaN;
            }
            
            return [result];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
           
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            FieldRequest request = new FieldRequest(); 
            // Gives a fresh FieldRequest because the layer options play no part in this lookup.
            var ret = GetVerticallyAggregatedValues(time, timeIdx, request, cellIdx);            
            return [ret];
        }
    }
}
