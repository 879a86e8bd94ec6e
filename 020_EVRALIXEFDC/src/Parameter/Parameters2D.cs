/*
 * Exposes quantities derived from the model grid as viewable parameters that do not depend on
 * time. Each Parameter subclass fills in its display metadata in the constructor: name, group,
 * unit pair, valid range, 3D style and allowed views. It then overrides
 * GetVerticallyAggregatedValues to wrap one per-cell array from the model grid into a
 * single-component result, without looking at time or time index. The ModelGrid subclasses carry
 * no values of their own and only choose which 2DH layer kind draws them. MPIActiveCells is the
 * one computed case: it joins each cell's subdomain id from the grid raster with per-subdomain
 * counts taken from the decomposition.
 */
using System;
using System.Collections.Generic;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Calculators;

namespace EVRALIX.EFDC.Parameter
{
    #region Grid Orthogonality
    public class GridOrthogonal : Parameter
    {
        #region Constructors

        public GridOrthogonal(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_ORTHO)
        {
            Name = "Orthogonal Deviation";
            Desc = "Orthogonal Deviation";
            Abbr = "";
            Group = Common.Enums.Group.Grid;

            m_NC = 1;
            m_NK = 1;
            // Both unit entries are arc degrees, so the value needs no conversion whichever entry
            // applies.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitArcDegree(), new Common.UnitConversion.UnitArcDegree() };
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        #endregion


        /// <summary>
        /// Gets the ortho deviation
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The sign convention comes from the request: OrthogonalityPositive goes straight to
            // the grid calculation. cellIdx is not applied here, so the result covers the whole
            // grid whatever subset was requested.
            float[] vOrtho = m_model.Grid.OrthogonalDeviation(lyrOpts.OrthogonalityPositive);
            return new float[][] { vOrtho };
        }
    }
    #endregion

    #region Cell Rotation
    public class GridCellRotation : Parameter
    {
        #region Constructors

        public GridCellRotation(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_ROT)
        {
            Name = "Cell Rotation";
            Desc = "Cell Rotation";
            Abbr = "";
            Group = Common.Enums.Group.Grid;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitArcDegree(), new Common.UnitConversion.UnitArcDegree() };
            // Rotation is an angle in degrees, so valid values are bounded to a half-turn either
            // side of zero.
            m_ValidMin = -180;
            m_ValidMax = 180;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        #endregion


        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The grid's CellAngle array is the only component, and cellIdx is not applied.
            float[] vAngle = m_model.Grid.CellAngle;
            return new float[][] { vAngle };
        }
    }
    #endregion

    #region SGZ Bottom Layer
    public class BottomLayerSGZ : Parameter
    {
        #region Constructors

        public BottomLayerSGZ(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_SGZ_BOTTOM)
        {
            Name = "SGZ Bottom";
            Desc = "SGZ Bottom Layer";
            Abbr = "";
            Group = Common.Enums.Group.Grid;

            // This is the only parameter in this group marked editable. Its values must be at
            // least 0, and it is drawn as a bottom shade in 3D rather than as a surface.
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_ValidMin = 0;
            m_3D = View3DType.BottomShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        #endregion



        /// <summary>
        /// Returns the SGZ bottom layer
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // The single component is the grid's SGZBottom array for the whole grid, whatever
            // cellIdx holds.
            float[] ztop = m_model.Grid.SGZBottom;
            return new float[][] { ztop };
        }
    }
    #endregion

    #region Grid SGZ Layers Count
    public class GridLayersSGZ : Parameter
    {
        #region Constructors

        public GridLayersSGZ(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_SGZ_LAYERS)
        {
            Name = "SGZ Layers";
            Desc = "Number of SGZ Layers";
            Abbr = "";
            Group = Common.Enums.Group.Grid;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            // Layer counts are carried as floats like every other raster, with 0 as the lowest
            // valid value.
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        #endregion



        /// <summary>
        /// Returns the SGZ Layer Count
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Returned for the whole grid; time, layer options and cellIdx play no part.
            float[] lyrCount = m_model.Grid.SGZLayers;
            return new float[][] { lyrCount };
        }
    }
    #endregion

    #region Grid GVC Layers Count
    public class GridLayersGVC : Parameter
    {
        #region Constructors

        public GridLayersGVC(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_GVC_LAYERS)
        {
            Name = "GVC Layers";
            Desc = "Number of GVC Layers";
            Abbr = "";
            Group = Common.Enums.Group.Grid;

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        #endregion



        /// <summary>
        /// Returns the GVC Layer Count
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Same pattern as the SGZ count, but read from the grid's GVCLayers array.
            float[] vLyrCount = m_model.Grid.GVCLayers;
            return new float[][] { vLyrCount };
        }
    }
    #endregion

    #region Grid Masks
    /// <summary>
    /// Adds only a name and a 2DH layer kind to the ModelGrid base, like the other ModelGrid
    /// subclasses below.
    /// </summary>
    public class GridMask : ModelGrid
    {
        #region Constructors

        public GridMask(Model model) : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_MASK)
        {
            Name = "Masks";
            Desc = "Masks";
        }
        #endregion


        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.GridMask; } }
    }
    #endregion

    #region MPI sub domain
    /// <summary>
    /// MPI subdomain id as float raster (matches Grid.MPI_SubDomain).
    /// </summary>
    public class MPISubDomain : Parameter
    {
        #region Constructors

        /// <summary>
        /// Public entry for the subdomain raster itself. The protected overload lets
        /// MPISubDomainBoundaries reuse the same setup and values under its own parameter id.
        /// </summary>
        public MPISubDomain(Model model)
            : this(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_MPI_SUBDOMAIN)
        {
        }

        protected MPISubDomain(Model model, EVRALIX.Common.Enums.Parameters id)
            : base(model, id)
        {
            Name = "MPI Subdomain";
            Desc = "MPI Subdomain";
            Abbr = "";
            Group = Common.Enums.Group.Grid;
            // "G" is the general numeric format, so whole-number ids print without forced
            // decimals.
            m_format = "G";

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            // No 2DV view, unlike the grid-geometry parameters above.
            ViewOpt = VIEW_2DH | VIEW_3D;
        }
        #endregion

        /// <summary>
        /// MPI subdomain id per cell as float.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Ids are fetched from the grid on every call. When the grid has no subdomain raster,
            // the parameter yields null rather than an empty array. cellIdx is not applied here.
            float[] vSub = m_model.Grid.MPI_SubDomain();
            if (vSub == null)
                return null;

            return new float[][] { vSub };
        }
    }

    /// <summary>
    /// Number of active cells in this cell's MPI subdomain (same value for every cell
    /// belonging to the same subdomain).
    /// </summary>
    public class MPIActiveCells : Parameter
    {
        #region Constructors

        public MPIActiveCells(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_MPI_ACTIVE_CELLS)
        {
            Name = "MPI Active Cells";
            Desc = "MPI Subdomain Active Cells";
            Abbr = "";
            Group = Common.Enums.Group.Grid;
            m_format = "G";

            m_NC = 1;
            m_NK = 1;
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless() };
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }
        #endregion

        /// <summary>
        /// Active-cell count of the subdomain a cell belongs to, per cell as float.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Output length follows the request: LC entries when cellIdx is null, otherwise one
            // entry per requested cell.
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            Decomposition vDecomp = m_model.Grid.Decomp;
            float[] vSub = m_model.Grid.MPI_SubDomain();
            // Nothing is shown without a decomposition or subdomain raster, or when the raster is
            // shorter than the requested cell count. The length test keeps the loop below inside
            // vSub when cellIdx is null.
            if (vDecomp == null || vSub == null || vSub.Length < nCells)
                return null;

            // subdomain id -> active cell count
            Dictionary<int, int> vCountById = CountsBySubDomain(vDecomp, m_model.Grid);
            // Null here means the decomposition definition yielded no usable counts; see
            // CountsBySubDomain.
            if (vCountById == null)
                return null;

            float[] vCount = new float[nCells];
            for (int c = 0; c < nCells; c++)
            {
                int vCount_;
                // Output position c maps to grid cell cellIdx[c] when a subset is requested, so
                // vSub is always read by grid index.
                int vCell = cellIdx == null ? c : cellIdx[c];
                // Cells whose id is NaN, or whose id has no entry in the map, get NaN and drop out
                // of the display. Example: a cell with id 2.0 and a map {1:120, 2:80} gets 80. The
                // cast truncates the float id, so 2.0 and 2.7 both look up 2.
                vCount[c] = (!float.IsNaN(vSub[vCell]) && vCountById.TryGetValue((int)vSub[vCell], out vCount_))
                    ? vCount_
                    : float.NaN;
            }

            return new float[][] { vCount };
        }

        /// <summary>
        /// Map subdomain id -> active cell count, computed from the decomposition definition.
        /// </summary>
        private static Dictionary<int, int> CountsBySubDomain(Decomposition decomp, Grid grid)
        {
            // Counts come from one of two sources. A DomainCut decomposition stores them per
            // subdomain; any other method has the grid recount cells per domain.
            Dictionary<int, int> counts = new Dictionary<int, int>();

            if (decomp.Method == EVRALIX.Data.InputDataModels.Decomposition.DecompositionMethod.DomainCut)
            {
                // A DomainCut decomposition without its cut data yields null, which the caller
                // turns into a null result.
                if (decomp.Cut == null || decomp.Cut.Subdomains == null)
                    return null;
                foreach (EVRALIX.Data.InputDataModels.Decomposition.CutSubDomain sub in decomp.Cut.Subdomains)
                {
                    // Null entries are skipped. If two entries share an Id, the later one
                    // overwrites the earlier count.
                    if (sub == null) continue;
                    counts[sub.Id] = sub.CellCount;
                }
                return counts;
            }

            // otherwise: count cells per domain via the grid
            int[] vPerDomain = grid.UpdateCellDomainIndex(decomp);
            // Fewer than two domains gives null, so a single-domain result shows no counts.
            if (vPerDomain == null || vPerDomain.Length < 2)
                return null;
            // The per-domain array is indexed from 0 while ids are keyed from 1. For example,
            // counts {120, 80} become {1:120, 2:80}, so a raster id of 1 looks up the first entry.
            for (int d = 0; d < vPerDomain.Length; d++)
                counts[d + 1] = vPerDomain[d];
            return counts;
        }
    }

    /// <summary>
    /// Subdomain boundaries as line layer (reuses MPI_SubDomain ids); 2DH only.
    /// </summary>
    public class MPISubDomainBoundaries : MPISubDomain
    {
        #region Constructors

        /// <summary>
        /// Passes its own id to the protected base constructor, so it inherits the subdomain
        /// values, format and units, then narrows the views to 2DH only.
        /// </summary>
        public MPISubDomainBoundaries(Model model)
            : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_MPI_SUBDOMAIN_BOUNDARIES)
        {
            Name = "MPI Subdomain Boundaries";
            Desc = "MPI Subdomain Boundaries";
            ViewOpt = VIEW_2DH;
        }
        #endregion

        /// <summary>
        /// The values stay the per-cell subdomain ids; only the 2DH layer kind differs from
        /// MPISubDomain.
        /// </summary>
        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.SubDomainBoundaries; } }
    }
    #endregion

    #region Grid Connections
    public class GridConnection : ModelGrid
    {
        #region Constructors

        public GridConnection(Model model) : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_CNCT)
        {
            Name = "Grid Connections";
            Desc = "Grid Connections";
        }
        #endregion


        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.GridConnections; } }
    }
    #endregion

    #region Channel Modifier
    public class ChannelModifier : ModelGrid
    {
        #region Constructors

        public ChannelModifier(Model model) : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_CHND)
        {
            Name = "Channel Modifier";
            Desc = "Channel Modifier";
        }
        #endregion


        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.ChannelModifiers; } }
    }
    #endregion

    #region Grid Cell Indices
    public class GridCellIndices : ModelGrid
    {
        #region Public members

        public CellIndices DisplayMode;     // display mode
        public int SkipI;           // I label skip interval
        public int SkipJ;           // J label skip interval
        public bool ShowEast;
        public bool ShowSouth;

        #endregion

        #region Constructors

        public GridCellIndices(Model model) : base(model, EVRALIX.Common.Enums.Parameters._2DH_GRD_INDEX)
        {
            Name = "Cell Index";
            Desc = "Grid Cell Index";
        }
        #endregion


        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.CellIndices; } }
    }
    #endregion

    #region Boundaries
    public class ModelBoundaries : ModelGrid
    {
        #region Constructors

        /// <summary>
        /// Uses the generic BOUNDARY id rather than a 2DH grid id, and is filed under boundary
        /// conditions instead of the grid group.
        /// </summary>
        public ModelBoundaries(Model model) : base(model, Common.Enums.Parameters.BOUNDARY)
        {
            Name = "Boundaries";
            Desc = "Model Boundaries";
            Group = Common.Enums.Group.BoundaryConditions;
        }
        #endregion


        public override ViewLayerKind LayerKind2DH { get { return ViewLayerKind.Boundaries; } }
    }
    #endregion
}
