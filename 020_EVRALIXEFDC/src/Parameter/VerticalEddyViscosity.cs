/*
 * Gives the vertical background eddy viscosity per cell from the hydro control data. When
 * SpatiallyVary is nonzero, values come from the per-cell map HydroModule.MapAVO. Otherwise every
 * requested cell gets ConstantViscosity. The time arguments play no part, and GetValues only wraps
 * the single row.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class VerticalEddyViscosity : Parameter
    {
      
        public VerticalEddyViscosity(Model model) : base(model, Common.Enums.Parameters.AVO)
        {
            
            Name = "Vertical Eddy Viscosity (AVO)";
            Desc = "Vertical Background Eddy Viscosity";
            Abbr = "AVO";
            Group = Group.Hydrodynamic;
            

            m_editable = true;
            // This format shows 0.0001 as 1.00e-4.
            m_format = "0.00e0";
            
            
            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitViscositySqMeterPerSecond(), new UnitViscositySqMeterPerSecond() };
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;

            EVRALIX.Data.InputDataModels.Hydrodynamics.TurbulenceVerticalBackground Background = m_model.HydroModule.ControlData.Turbulence.Vertical.Background;

            float[] data = null;
            if (Background.SpatiallyVary != 0)
            {
                data = m_model.HydroModule.MapAVO;
                // A missing map, or one shorter than LC, gives null for the whole request, so
                // data[c] is never read past the map for cells below LC.
                if (data == null || data.Length < m_model.Grid.LC)
                {
                    return null;
                }
            }
                    

            float[] result = new float[N];

            for (int i = 0; i < N; i++)
            {
                int c = cellIdx == null ? i : cellIdx[i];
                // data is null only in the constant case, so every position then gets the same
                // value.
                result[i] = data == null ? Background.ConstantViscosity : data[c];             
            }

            return [result];
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            FieldRequest request = new FieldRequest();
            // Gives a fresh FieldRequest because the layer options play no part in these values.
            var ret = GetVerticallyAggregatedValues(time, timeIdx, request, cellIdx);            
            return [ret];
        }
    }
}
