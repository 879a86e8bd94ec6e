/*
 * Defines four vegetation parameters that map each grid cell to a property of its vegetation
 * class: stem diameter, stem height, form factor and drag coefficient. Each cell's Veg value is a
 * 1-based index into HydroModule.ControlData.Vegetation.Classes, and 0 or an index past the end of
 * the list gives NaN. The values do not depend on time, and no output file is involved because
 * m_out is null. GetValues wraps the single-layer result of GetVerticallyAggregatedValues.
 */
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class VegetationDiameter : Parameter
    {
        public VegetationDiameter(Model model) : base(model, Parameters.VegDiameter)
        {
            Name = "Vegetation Diameter";
            Desc = "Vegetation Diameter";
            Abbr = "BPVEG";
            Group = Group.VEGETATION;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthInch() };
            m_out = null;
            m_ValidMin = 0.0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns [1][cells]. time, timeIdx and lyrOpts play no part in the result.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts,
            int[] cellIdx = null)
        {
            var nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var trgt = new float[nc];
            int i;
            int vi;
            for (i = 0; i < nc; i++)
            {
                // vi is the grid cell for request position i; it is i itself when the full grid is
                // requested.
                vi = (cellIdx == null) ? (int)i : (int)(cellIdx[i]);
                
                
                var index = m_model.Grid.Cells[vi].Veg;
                // Example: with two classes defined, Veg 2 reads Classes[1], while Veg 0 or Veg 3
                // gives NaN.
                trgt[i] = index > 0 && index <= m_model.HydroModule.ControlData.Vegetation.Classes.Count
                    ? (float)m_model.HydroModule.ControlData.Vegetation.Classes[index-1].Stem.Diameter
                    : float.NaN;

            }

            return new[] { trgt };
        }

        /// <summary>
        /// The result is shaped [1][1][cells], so element [0][0][i] is requested cell i. An empty
        /// FieldRequest is passed because the lookup never reads it.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var filter = new FieldRequest();
            var values = GetVerticallyAggregatedValues(time, timeIdx, filter, cellIdx);
            return new[] { values };
        }
    }


    /// <summary>
    /// Uses the same class lookup as VegetationDiameter, returning stem height.
    /// </summary>
    public class VegetationHeight : Parameter
    {
        public VegetationHeight(Model model) : base(model, Parameters.VegHeight)
        {
            Name = "Vegetation Height";
            Desc = "Vegetation Height";
            Abbr = "HPVEG";
            Group = Group.VEGETATION;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = null;
            m_ValidMin = 0.0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts,
            int[] cellIdx = null)
        {
            var nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var trgt = new float[nc];
            int i;
            int vi;
            for (i = 0; i < nc; i++)
            {
                vi = (cellIdx == null) ? (int)i : (int)(cellIdx[i]);


                var index = m_model.Grid.Cells[vi].Veg;
                // An index outside 1 to Classes.Count gives NaN.
                trgt[i] = index > 0 && index <= m_model.HydroModule.ControlData.Vegetation.Classes.Count
                    ? (float)m_model.HydroModule.ControlData.Vegetation.Classes[index - 1].Stem.Height
                    : float.NaN;

            }

            return new[] { trgt };
        }

        /// <summary>
        /// Wraps the height lookup as [0][0][i], in the same way as VegetationDiameter.GetValues.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var filter = new FieldRequest();
            var values = GetVerticallyAggregatedValues(time, timeIdx, filter, cellIdx);
            return new[] { values };
        }
    }


    /// <summary>
    /// Uses the same class lookup, returning the class FormFactor.
    /// </summary>
    public class VegetationDepth : Parameter
    {
        public VegetationDepth(Model model) : base(model, Parameters.VegDepth)
        {
            Name = "Vegetation Depth Factor";
            Desc = "Vegetation Depth Factor";
            Abbr = "ALPVEG";
            Group = Group.VEGETATION;
            m_NC = 1;
            m_NK = 1;
            m_out = null;
            m_ValidMin = 0.0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts,
            int[] cellIdx = null)
        {
            var nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var trgt = new float[nc];
            int i;
            int vi;
            for (i = 0; i < nc; i++)
            {
                vi = (cellIdx == null) ? (int)i : (int)(cellIdx[i]);


                var index = m_model.Grid.Cells[vi].Veg;
                // An index outside 1 to Classes.Count gives NaN.
                trgt[i] = index > 0 && index <= m_model.HydroModule.ControlData.Vegetation.Classes.Count
                    ? (float)m_model.HydroModule.ControlData.Vegetation.Classes[index - 1].FormFactor
                    : float.NaN;

            }

            return new[] { trgt };
        }

        /// <summary>
        /// Wraps the form factor lookup as [0][0][i].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var filter = new FieldRequest();
            var values = GetVerticallyAggregatedValues(time, timeIdx, filter, cellIdx);
            return new[] { values };
        }
    }


    /// <summary>
    /// Uses the same class lookup, returning the class DragCoeff.
    /// </summary>
    public class VegetationDrag : Parameter
    {
        public VegetationDrag(Model model) : base(model, Parameters.VegDrag)
        {
            Name = "Vegetation Drag Coefficient";
            Desc = "Vegetation Drag Coefficient";
            Abbr = "SCVEG";
            Group = Group.VEGETATION;
            m_NC = 1;
            m_NK = 1;
            m_out = null;
            m_ValidMin = 0.0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts,
            int[] cellIdx = null)
        {
            var nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var trgt = new float[nc];
            int i;
            int vi;
            for (i = 0; i < nc; i++)
            {
                vi = (cellIdx == null) ? (int)i : (int)(cellIdx[i]);


                var index = m_model.Grid.Cells[vi].Veg;
                // An index outside 1 to Classes.Count gives NaN.
                trgt[i] = index > 0 && index <= m_model.HydroModule.ControlData.Vegetation.Classes.Count
                    ? (float)m_model.HydroModule.ControlData.Vegetation.Classes[index - 1].DragCoeff
                    : float.NaN;

            }

            return new[] { trgt };
        }

        /// <summary>
        /// Wraps the drag coefficient lookup as [0][0][i].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int nc = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var filter = new FieldRequest();
            var values = GetVerticallyAggregatedValues(time, timeIdx, filter, cellIdx);
            return new[] { values };
        }
    }
}
