/*
 * Grid parameters that expose properties of m_model.Grid for display. ModelGrid and GridMask hold
 * no values: their BuildLayer2DH sets up a GridLayer or MaskLayer as a fixed layer with fixed time
 * at index 0, and ModelGrid's BuildLayer3D reuses that path. The other classes return one row of
 * per-cell values from the grid through GetVerticallyAggregatedValues, wrapped as a single-element
 * jagged array. Each constructor sets names, Group.Grid, one component and one layer through m_NC
 * and m_NK, a pair of units, the 3D style and the view flags.
 */
using EVRALIX.EFDC.Control;
using EVRALIX.EFDC.Logic;
using EVRALIX.EFDC.Util;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ModelGrid : Parameter
    {
        /// <summary>
        /// Delegates with Parameters.Grid; the two-argument form lets GridMask share the same setup
        /// under its own id.
        /// </summary>
        public ModelGrid(Model model) : this(model, Parameters.Grid)
        {
        }

        public ModelGrid(Model model, Parameters id) : base(model, id)
        {
            Name = "Model Grid";
            Desc = "Model Grid";
            Abbr = "";
            Group = Group.Grid;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
            m_ValidMin = 0;
            m_3D = View3DType.VolumeWC;
            ViewOpt = Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // A null layer is replaced by a new GridLayer, so the ref argument is never null on
            // return; an existing layer is reused and only its settings are reset.
            if (layer == null)
                layer = new GridLayer(0, m_model);
            layer.Parameter = this;
            layer.Group = Group;
            layer.FixedLayer = true;
            // A name the user has set is kept; otherwise the layer takes the parameter's name.
            if (!layer.IsUserChanged)
                layer.Name = Name;
            layer.LayerOption = 0;
            // The grid layer does not step through time, so time is fixed and pinned to index 0.
            layer.FixedTime = true;
            layer.TimeIdx = 0;
        }

        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // BuildLayer2DH is virtual, so a GridMask calling this inherited method gets its own
            // MaskLayer setup here.
            BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            layer.IsView3D = true;
            // Only a GridLayer has FixedTime switched back to false for the 3D view; any other
            // layer type keeps the true set by BuildLayer2DH.
            if (layer is GridLayer)
                layer.FixedTime = false;
        }
    }

    public class GridOrthogonal : Parameter
    {
        public GridOrthogonal(Model model) : base(model, Parameters.GridOrtho)
        {
            Name = "Orthogonal Deviation";
            Desc = "Orthogonal Deviation";
            Abbr = "";
            Group = Group.Grid;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitArcDegree();
            m_units[1] = new UnitArcDegree();
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_2DV | VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // lyrOpts.OrthorPositive is passed straight to the grid's OrthogonalDeviation, whose
            // array becomes the single row.
            float[] vals = m_model.Grid.OrthogonalDeviation(lyrOpts.OrthorPositive);
            return new float[][] { vals };
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
        }
    }

    public class GridCellRotation : Parameter
    {
        public GridCellRotation(Model model) : base(model, Parameters.GridAngle)
        {
            Name = "Cell Rotation";
            Desc = "Cell Rotation";
            Abbr = "";
            Group = Group.Grid;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitArcDegree();
            m_units[1] = new UnitArcDegree();
            // Rotation is bounded to a full turn, from -180 to 180 degrees.
            m_ValidMin = -180;
            m_ValidMax = 180;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_2DV | VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.Grid.CellAngle;
            return new float[][] { vals };
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            // The cast assumes the base method left an EE_Surface in layer; any other layer type
            // throws InvalidCastException here.
            EE_Surface surface = (EE_Surface)layer;
            surface.ColorRamp = new AngularColorScheme();
            // The angular ramp is seeded with the surface's current minimum and maximum, then left
            // on automatic limits.
            surface.ColorRamp.SetLimits(surface.MinVal, surface.MaxVal);
            surface.ColorRamp.IsAuto = true;
        }
    }

    public class BottomLayerSGZ : Parameter
    {
        public BottomLayerSGZ(Model model) : base(model, Parameters.SGZBottom)
        {
            Name = "SGZ Bottom";
            Desc = "SGZ Bottom Layer";
            Abbr = "";
            Group = Group.Grid;
            // Of the grid parameters here, only this one sets m_editable.
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
            m_ValidMin = 0;
            m_3D = View3DType.BottomShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.Grid.SGZBottom;
            return new float[][] { vals };
        }
    }

    public class GridLayersSGZ : Parameter
    {
        public GridLayersSGZ(Model model) : base(model, Parameters.SGZLayers)
        {
            Name = "SGZ Layers";
            Desc = "Number of SGZ Layers";
            Abbr = "";
            Group = Group.Grid;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.Grid.SGZLayers;
            return new float[][] { vals };
        }
    }

    public class GridLayersGVC : Parameter
    {
        public GridLayersGVC(Model model) : base(model, Parameters.GVCLayers)
        {
            Name = "GVC Layers";
            Desc = "Number of GVC Layers";
            Abbr = "";
            Group = Group.Grid;
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.Grid.GVCLayers;
            return new float[][] { vals };
        }
    }

    public class GridMask : ModelGrid
    {
        public GridMask(Model model) : base(model, Parameters.GridMask)
        {
            Name = "Masks";
            Desc = "Masks";
        }

        /// <summary>
        /// Follows ModelGrid.BuildLayer2DH step by step but creates a MaskLayer instead of a
        /// GridLayer and turns the legend off; it does not call the base method.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            if (layer == null)
                layer = new MaskLayer(0, m_model);
            layer.Parameter = this;
            layer.Group = Group;
            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = Name;
            layer.LayerOption = 0;
            layer.FixedTime = true;
            layer.TimeIdx = 0;
            layer.IsLegendOn = false;
        }
    }

    public class MPISubDomain : Parameter
    {
        public MPISubDomain(Model model) : base(model, Parameters.MPISubdomain)
        {
            Name = "MPI Subdomain";
            Desc = "MPI Subdomain";
            Abbr = "";
            Group = Group.Grid;
            // "G" is the .NET general numeric format string, used for the subdomain numbers.
            m_format = "G";
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[2];
            m_units[0] = new UnitDimensionless();
            m_units[1] = new UnitDimensionless();
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            // Unlike the other grid parameters here, no 2DV view flag is set.
            ViewOpt = VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[] vals = m_model.Grid.MPI_SubDomain();
            // When the grid yields no subdomain array, null is returned rather than a row holding
            // null.
            if (vals == null) return null;
            return new float[][] { vals };
        }
    }
}
