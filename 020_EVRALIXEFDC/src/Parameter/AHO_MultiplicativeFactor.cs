/*
 * Supplies a per-cell map of a multiplier held by the hydro module, for display and editing, and
 * never reads an output file. GetVerticallyAggregatedValues takes the whole-grid map from
 * HydroModule.GetAHxMap and picks the requested cells from it. Cells for which HydroModule.isHMD
 * is false come out as NaN. GetValues wraps that single row in one more array level, so both calls
 * give the same numbers for any time.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using static EVRALIX.Common.SystemHelpers.ArrayResize;

namespace EVRALIX.EFDC.Parameter
{
    public class AHO_MultiplicativeFactor : Parameter
    {
        
        /// <summary>
        /// The parameter is editable, has one class and one layer, and has no output file (m_out is
        /// null).
        /// </summary>
        public AHO_MultiplicativeFactor(Model model) : base(model, Common.Enums.Parameters.AHO_MF)
        {
            Name = "Multiplicative Factor for AHO (AHO_MF)";
            Desc = "Cell Area Multiplier for Computing Background Eddy Viscosity";
            Abbr = "AHO_MF";
            Group = Group.Hydrodynamic;

            m_editable = true;
            m_NC = 1; m_NK = 1;
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;            
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The map is indexed by grid cell number. If the module has no map, the whole request
            // gives null rather than a NaN-filled row.
            float[] AHOvel = m_model.HydroModule.GetAHxMap(m_model.HydroModule.AHOMF);
            if (AHOvel == null)
            {
                return null;
            }

            // With no cellIdx, every grid cell from 0 to LC-1 is returned in order. Otherwise
            // result[i] belongs to cellIdx[i]: for example, cellIdx {7, 2} gives {value of cell 7,
            // value of cell 2}.
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            float[] result = new float[N];

            for (int i = 0; i < N; i++)
            {
                int c = cellIdx == null ? i : cellIdx[i];
                result[i] = m_model.HydroModule.isHMD(c) ? AHOvel[c] : float.NaN;
            }

            return [result];
        }
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            FieldRequest request = new FieldRequest();
            var ret = GetVerticallyAggregatedValues(time, timeIdx, request, cellIdx);
            return [ret];
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            // Keeps the base description and changes only the number format, to five decimals.
            return base.Describe(request) with { Format = "F5" };
        }
    }

}
