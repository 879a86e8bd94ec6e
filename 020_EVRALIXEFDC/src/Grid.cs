/*
 * Maintains a curvilinear model grid: a column-by-row cell map whose positive entries are 1-based
 * IDs into a list of active cells, plus per-cell vertical layering (bottom layer KL and layer
 * fractions DZC). ReadFromFiles, ReadGridComponents and WriteToFiles hand the file work to module
 * file objects that Files creates once. Edits that add, remove, shift or crop cells rebuild the
 * map and the list together, renumber IDs in map order and call CommitCellRemap. That method
 * exposes old-to-new indices in CellIndices while listeners update, so UpdateCellArray can reshape
 * per-cell arrays. Layering, statistics, outlines, meshes, selection and sub-domain decomposition
 * build on this.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Decomposition;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.EFDC.GridIO;
using EVRALIX.EFDC.Modules.IO;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

#endregion

namespace EVRALIX.EFDC;

public class Grid : ControlDataContainer<GridSettings>, ICellMap, IGridCellLocator
{
    /// <summary>
    /// The four extent fields start at opposite extremes so the first valid cell compared against
    /// them replaces both ends. In this class they are reset only by the column/row constructor and
    /// otherwise written through the internal setters of IMin, IMax, JMin and JMax.
    /// </summary>
    protected int m_iMax = int.MinValue; // maximum I with a valid cell
    protected int m_iMin = int.MaxValue; // minimum I with a valid cell
    protected int m_jMax = int.MinValue; // maximum J with a valid cell
    protected int m_jMin = int.MaxValue; // minimum J with a valid cell

    /// <summary>
    /// Number of cells whose Masks value is positive. The MaskCount getter recounts it from Cells
    /// on every read. ReadGridComponents reads the raw field right after the mask file is loaded,
    /// so there it holds the value last written by SetMaskCount, IncrementMaskCount or UpdateMasks.
    /// </summary>
    protected int m_MskCnt;
    /// <summary>
    /// Number of connected cell groups found by the last DetectGridBlocks run; the block labels on
    /// cells run from 1 to this value.
    /// </summary>
    protected int m_blocks;
    public int                             ISCO                 = 1;
    public int                             NDM                  = 1;
    /// <summary>
    /// Minimum number of vertical layers per cell for sigma-zed layering. SetSGZ overwrites it with
    /// the configured minimum in its uniform and specified-thickness branches.
    /// </summary>
    public int                             MINKV                = 2;
    /// <summary>
    /// Connector lists between pairs of cells. DetectGridBlocks copies every connector into each
    /// block that contains either of its two cells, so one connector can appear in two blocks.
    /// </summary>
    public List<NorthSouthConnector>       NS                   = new();
    public List<EastWestConnector>         EW                   = new();
    public int                             LVC;
    public int                             LDM;
    /// <summary>
    /// Selects how GVCLayers fills its array: 1 gives the number of active layers per cell, 2 the
    /// raw iGVC value, and 3 a count derived from iGVC and KSig. Any other value returns an
    /// all-zero array.
    /// </summary>
    public int                             optGVC               = 1;
    public bool                            IsTriangularCells;
    /// <summary>
    /// Rebuilt from scratch and sorted by DetectGridBlocks, so indices into this list stay stable
    /// only until the next detection.
    /// </summary>
    public List<GridBlock>                 Blocks               = new();
    public EVRALIX.EFDC.Decomposition          Decomp;
    /// <summary>
    /// Set by GetDcompSubDomains and written by WriteToFiles to the decomposition file together
    /// with Decomp.
    /// </summary>
    public SubDomainTopology               MpiGraph;
    /// <summary>
    /// ReadFromFiles reads the corners file only when this equals 1 on the model's grid. Any other
    /// value makes it compute corners from cell sizes instead.
    /// </summary>
    public double                          ConvCentroid = 1;
    /// <summary>
    /// Bounding box of the cell corners. SetGridNodes and ConvertToCoordSys recompute it; Width,
    /// Height, UtmZone and Centroid read it.
    /// </summary>
    public double                          Xmin, Xmax, Ymin, Ymax;
    /// <summary>
    /// Six-by-four table built by GridStatistics. The rows are DX, DY, bottom elevation, depth,
    /// surface elevation and roughness; the columns are mean, minimum, maximum and count. Zmin,
    /// Zmax and MinDxDy build it on first use but never refresh it, so it can lag behind edits
    /// until GridStatistics runs again.
    /// </summary>
    public double[,]                       Stats;
    /// <summary>
    /// Set false at the start of ReadFromFiles and true at its end when at least one active cell
    /// was read.
    /// </summary>
    public bool                            IsReady;
    /// <summary>
    /// Set by DeleteCells when renumbering changed the number of active cells.
    /// </summary>
    public bool                            IsCellMapChanged;
    /// <summary>
    /// Old-to-new cell index list, present only while CommitCellRemap runs. Entry n holds the
    /// 0-based old index of the cell now at index n, or -1 for a newly added cell. At all other
    /// times it is null, and the UpdateCellArray overloads do nothing.
    /// </summary>
    public List<int> CellIndices;
    /// <summary>
    /// Number of sigma layers that GVCLayers option 3 uses for cells whose iGVC is 2.
    /// </summary>
    public int                             KSig;
    /// <summary>
    /// Written as a side effect of OrthogonalDeviation: the mean of the deviations it returned,
    /// signed or absolute as requested.
    /// </summary>
    public double                          OrthogonalMean = 0;
    public CoordinateSystem                CoordSys;
    /// <summary>
    /// Use the WGS-84 datum; 0 = no; 1 = yes utm; 2 = yes lat long in m; 3 = yes in degrees (nonconformal)
    /// </summary>
    public int                             ISWGS84              = 0;

    /// <summary>
    /// Layer fraction below which GetDegenerateLayerCells reports a layer. It is compared against
    /// DZC entries, which are fractions of the water depth.
    /// </summary>
    public const float SgzDegenerateDzc = 5e-05f;

    /// <summary>
    /// Created on the first access to Files.
    /// </summary>
    private List<IModuleFile> _files;

    internal  void SetMaskCount(int count)
    {
        m_MskCnt = count;
    }

    internal void IncrementMaskCount()
    {
        m_MskCnt++;
    }

    /// <summary>
    /// Recounts through UpdateMasks on every read, so it reflects the current Masks values rather
    /// than the last count written by SetMaskCount or IncrementMaskCount.
    /// </summary>
    public int MaskCount
    {
        get
        {
            UpdateMasks();
            return m_MskCnt;
        }
    }

    public int MapNSCount => NS.Count;

    public int MapEWCount => EW.Count;

    /// <summary>
    /// Active cells in index order. After any renumbering in this class, the cell at index n has ID
    /// n+1 and the map holds n+1 at its position. Cells made inactive by RemoveAt stay in this list
    /// until DeleteCells drops them.
    /// </summary>
    protected List<Cell> m_Cells = new();
    protected int[,]     m_CellMap;

    protected Model      _model;
    private   IGridMediator _mediator;

    /// <summary>
    /// Raised only by DeleteCells, after the remap has been committed, and only when the active
    /// count changed.
    /// </summary>
    public event EventHandler<CellMapEventArgs> OnCellMapChanged;

    /// <summary>
    ///     The grid mediator is being updated when the model property is set.
    /// </summary>
    public Model Model
    {
        // Setting the model also takes its Mediator, replacing any mediator set before. The value
        // must not be null, because its Mediator is read unconditionally. Unlike the Mediator
        // setter, this sends no GridSizeUpdated notification.
        get => _model;

        set
        {
            _model    = value;
            _mediator = value.Mediator;
        }
    }

    /// <summary>
    /// The setter swaps the array without checking its size against IC and JC and without
    /// renumbering cells. The caller must keep the map, the cells and the dimensions consistent.
    /// </summary>
    public int[,] CellMap
    {
        get => m_CellMap;
        set => m_CellMap = value;
    }

    /// <summary>
    /// The extent properties are backed by the fields above; only code in the same assembly can set
    /// them.
    /// </summary>
    public int IMin
    {
        get { return m_iMin; }
        internal set { m_iMin = value; }
    }

    public int IMax
    {
        get { return m_iMax; }
        internal set { m_iMax = value; }
    }

    public int JMin
    {
        get { return m_jMin; }
        internal set { m_jMin = value; }
    }

    public int JMax
    {
        get { return m_jMax; }
        internal set { m_jMax = value; }
    }

    /// <summary>
    /// Replaces the cell list and the map as a pair, with no renumbering, no remap and no
    /// notification. Callers are responsible for keeping the ID-to-index rule.
    /// </summary>
    internal void SetCellsAndMap(List<Cell> cells, int[,] map)
    {
        m_Cells   = cells;
        m_CellMap = map;
    }

    /// <summary>
    ///     The number of cells with a non-zero blocking draft or sill
    /// </summary>
    public int BlockCount
    {
        // Counts non-null cells whose four blocking draft and sill values add up to something
        // other than zero. Every cell is visited on each read.
        get
        {
            var count = 0;
            foreach (var c in m_Cells)
                if (c != null)
                    if (c.BLDRAFTU + c.BLSILLU + c.BLDRAFTV + c.BLSILLV != 0)
                        count++;

            return count;
        }
    }

    public int NumBlocks => m_blocks;

    /// <summary>
    /// The file objects are built once and capture this grid and the model held at the first
    /// access.
    /// </summary>
    public IReadOnlyList<IModuleFile> Files => _files ?? (_files = CreateFiles());

    /// <summary>
    /// Model-based constructor: zero columns, rows and active cells, one layer, and a fresh
    /// decomposition bound to this grid. The cell map is left unallocated here.
    /// </summary>
    public Grid(Model model, IGridMediator mediator)
    {
        _model    = model;
        _mediator = mediator;

        ControlData.GridHorizontal.NumberOfColumns   = 0;
        ControlData.GridHorizontal.NumberOfRows      = 0;
        ControlData.GridHorizontal.ActiveCellsCount = 0;
        ControlData.GridVertical.NumberOfLayers         = 1;
        this.Decomp                                     = new EVRALIX.EFDC.Decomposition(this);
    }

    /// <summary>
    /// Constructor for a blank grid. It allocates a ColCnt by RowCnt map through ArrayResize and
    /// sets the active count to ColCnt * RowCnt while the cell list stays empty. No model is
    /// attached, so methods that read _model (HOFF, KB, layer resizing) need Model set first.
    /// </summary>
    public Grid(int ColCnt, int RowCnt, IGridMediator mediator = null)
    {
        m_Cells = new List<Cell>();
        m_iMin = int.MaxValue;
        m_iMax = int.MinValue;
        m_jMin = int.MaxValue;
        m_jMax = int.MinValue;

        ISCO = 1;
        NDM  = 1;
        MINKV = 2;
        NS   = new List<NorthSouthConnector>();
        EW   = new List<EastWestConnector>();

        optGVC = 1; // default GVC layering option

        Blocks       = new List<GridBlock>();
        ConvCentroid = 1;

        _mediator = mediator;

        ControlData.GridHorizontal.NumberOfColumns   = ColCnt;
        ControlData.GridHorizontal.NumberOfRows      = RowCnt;
        ControlData.GridHorizontal.ActiveCellsCount = ColCnt * RowCnt;
        ControlData.GridVertical.NumberOfLayers         = 1;
        ArrayResize.Resize2D(ref m_CellMap, ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows);
    }

    /// <summary>
    /// Builds the module file objects that ReadFromFiles, ReadGridComponents and WriteToFiles
    /// select by type through Files.Read and Files.WriteIfNeeded. Each one receives this grid and
    /// the model current at the first Files access.
    /// </summary>
    private List<IModuleFile> CreateFiles()
    {
        return new List<IModuleFile>
                {
                        new ProjectionFile(this, _model),
                        new CornersFile(this, _model),
                        new MaskFile(this, _model),
                        new LayMaskFile(this, _model),
                        new DxDyFile(this, _model),
                        new LxLyFile(this, _model),
                        new MapPgNsFile(this, _model),
                        new MapPgEwFile(this, _model),
                        new CellMapFile(this, _model),
                        new CellLtFile(this, _model),
                        new SgzLayerFile(this, _model),
                        new SgzLayerDiaFile(this, _model)
                };
    }

    /// <summary>
    ///     Gets or sets the grid mediator.
    /// </summary>
    public IGridMediator Mediator
    {
        // Assigning a mediator immediately sends a GridSizeUpdated notification through it, with
        // no remap, so listeners can pick up the current size.
        get => _mediator;
        set
        {
            _mediator = value;
            OnGridUpdated();
        }
    }

    private GridTransformer _transformer;
    private GridValidator   _validator;

    /// <summary>
    /// The transformation and validation helpers are created on first use and hold a reference to
    /// this grid. Flips, rotations, corner checks and cell-map checks are delegated to them.
    /// </summary>
    private GridTransformer Transformer => _transformer ?? (_transformer = new GridTransformer(this));
    private GridValidator   Validator   => _validator   ?? (_validator   = new GridValidator(this));

    /// <summary>
    /// Changing the column count resizes the cell map to the new columns by the current rows and
    /// then notifies the mediator. Assigning the current value does nothing, and the cells
    /// themselves are not touched.
    /// </summary>
    public int IC
    {
        get => ControlData.GridHorizontal.NumberOfColumns;
        set
        {
            if (ControlData.GridHorizontal.NumberOfColumns != value)
            {
                ControlData.GridHorizontal.NumberOfColumns = value;
                ArrayResize.Resize2D(ref m_CellMap, ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows);
                OnGridUpdated();
            }
        }
    }

    /// <summary>
    /// Same as IC, for the row count: the map is resized only on a change, then the mediator is
    /// notified.
    /// </summary>
    public int JC
    {
        get => ControlData.GridHorizontal.NumberOfRows;
        set
        {
            if (ControlData.GridHorizontal.NumberOfRows != value)
            {
                ControlData.GridHorizontal.NumberOfRows = value;
                ArrayResize.Resize2D(ref m_CellMap, ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows);
                OnGridUpdated();
            }
        }
    }

    /// <summary>
    /// Changing the active count also resizes the map, with unchanged column and row counts, before
    /// notifying. It does not add or remove entries in the cell list.
    /// </summary>
    public int LC
    {
        get => ControlData.GridHorizontal.ActiveCellsCount;
        set
        {
            if (ControlData.GridHorizontal.ActiveCellsCount != value)
            {
                ControlData.GridHorizontal.ActiveCellsCount = value;
                ArrayResize.Resize2D(ref m_CellMap, ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows);
                OnGridUpdated();
            }
        }
    }

    /// <summary>
    /// A cell is isolated when its KL lies below the smallest KL among its existing N, S, E and W
    /// neighbours; the search starts from KC. Example: with KC 10, neighbours at KL 4 and 6 and the
    /// cell at KL 2, the minimum is 4 and 2 &lt; 4, so layers 2 and 3 have no lateral neighbour
    /// layer and the cell is returned. Cells is indexed up to LC, so LC must not exceed
    /// Cells.Count.
    /// </summary>
    public List<Cell> GetIsolatedCells()
    {
        var isolatedCells = new List<Cell>();
        for (var l = 0; l < LC; l++)
        {
            var cell      = Cells[l];
            var isolatedKL = this.KC;
            if (cell.North != null)
                if (cell.North.KL < isolatedKL)
                    isolatedKL = cell.North.KL;

            if (cell.South != null)
                if (cell.South.KL < isolatedKL)
                    isolatedKL = cell.South.KL;

            if (cell.East != null)
                if (cell.East.KL < isolatedKL)
                    isolatedKL = cell.East.KL;

            if (cell.West != null)
                if (cell.West.KL < isolatedKL)
                    isolatedKL = cell.West.KL;

            if (cell.KL < isolatedKL)
                isolatedCells.Add(cell);
        }

        return isolatedCells;
    }

    /// <summary>
    /// True when a positive bottom thickness is less than ratio times the thickness above it; a
    /// ratio or bottom of zero or less never counts. Example: ratio 0.25, bottom 0.2 and above 1.0
    /// give 0.2 &lt; 0.25, so the layer is thin.
    /// </summary>
    public static bool IsThinBottomLayer(float bottom, float above, float ratio)
    {
        return ratio > 0f && bottom > 0f && bottom < ratio * above;
    }

    /// <summary>
    /// Returns cells whose bottom active layer (index KL-1) is thin relative to the layer above it,
    /// with the ratio given in percent, e.g. 20 becomes 0.2. Nothing is checked when the vertical
    /// option does not use a thin-layer ratio or the percentage is not positive. Cells with a short
    /// DZC array, or with only the top layer active, are skipped because there is no layer above to
    /// compare.
    /// </summary>
    public List<Cell> GetThinBottomCells(double ratioPercent)
    {
        var thinCells = new List<Cell>();
        if (!SgzLayerRepair.UsesThinLayerRatio(ControlData.GridVertical.Option) || ratioPercent <= 0)
            return thinCells;

        var ratio = (float)(ratioPercent / 100.0);
        for (var l = 0; l < LC; l++)
        {
            var cell = Cells[l];
            if (cell?.DZC == null || cell.DZC.Length < this.KC)
                continue;

            var bottom = cell.KL - 1;
            var above  = bottom + 1;
            if (bottom < 0 || above >= this.KC)
                continue;

            if (IsThinBottomLayer(cell.DZC[bottom], cell.DZC[above], ratio))
                thinCells.Add(cell);
        }

        return thinCells;
    }

    /// <summary>
    /// Only layerings above plain sigma are checked. For each cell, the active layers are scanned
    /// upward from KL-1, and the first whose fraction is not at least SgzDegenerateDzc is reported
    /// with its 1-based layer number. Writing the test as !(x &gt;= limit) makes a NaN fraction
    /// count as degenerate too. Each cell produces at most one entry.
    /// </summary>
    public List<(Cell cell, int layer)> GetDegenerateLayerCells()
    {
        var result = new List<(Cell cell, int layer)>();
        if (this.ControlData.GridVertical.Option <= VerticalGridOption.Sigma)
            return result;

        for (var l = 0; l < LC; l++)
        {
            var cell = Cells[l];
            if (cell?.DZC == null || cell.DZC.Length < this.KC || cell.KL < 1)
                continue;

            for (var k = cell.KL - 1; k < this.KC; k++)
                if (!(cell.DZC[k] >= SgzDegenerateDzc))
                {
                    result.Add((cell, k + 1));
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Unlike IC and JC, every assignment notifies the mediator, even when the layer count does not
    /// change.
    /// </summary>
    public int KC
    {
        get => ControlData.GridVertical.NumberOfLayers;

        set
        {
            ControlData.GridVertical.NumberOfLayers = value;

            OnGridUpdated();
        }
    }

    /// <summary>
    /// Linear scan over all cells in the list, active or not, returning on the first cell whose
    /// Contains accepts the point.
    /// </summary>
    public bool isInside(double x, double y)
    {
        foreach (var cell in Cells)
            if (cell.Contains(x, y))
                return true;

        return false;
    }

    /// <summary>
    ///     Gets the collection of cells that are used to model your cells.
    /// </summary>

    public List<Cell> Cells => m_Cells;

    /// <summary>
    /// Width and Height come from the stored bounding box, so they are only as current as the last
    /// SetGridNodes or ConvertToCoordSys.
    /// </summary>
    public double Width => Xmax - Xmin;

    public double Height => Ymax - Ymin;

    /// <summary>
    /// Sum of DX times DY over active cells, recomputed on each read.
    /// </summary>
    public double Area => m_Cells.Where(c => c.IsActive).Sum(c => c.DX * c.DY);

    /// <summary>
    ///     Gets the minimum Z coordinate.
    /// </summary>
    public double Zmin
    {
        // Minimum bottom elevation over all cells: column 1 of the BELV row in Stats.
        get
        {
            if (Stats == null)
                GridStatistics();

            return Stats[2, 1];
        }
    }

    /// <summary>
    ///     Gets the maximum Z coordinate.
    /// </summary>
    public double Zmax
    {
        // Maximum bottom elevation: column 2 of the BELV row in Stats. This is the bottom, not the
        // water surface.
        get
        {
            if (Stats == null)
                GridStatistics();

            return Stats[2, 2];
        }
    }

    public int UtmZone
    {
        // A projected system returns the zone stored in the input data. The UTM option derives the
        // zone from the bounding-box centre through Cartography.GetZone. Any other option returns
        // 0.
        get
        {
            if (Model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Projected)
                return Model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;
            else if (Model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM)
            {
                var cX = 0.5 * (Xmin + Xmax);
                var cY = 0.5 * (Ymin + Ymax);
                return Cartography.GetZone(cX, cY);
            }

            return 0;
        }
    }

    protected Point3D m_centroid;

    public Point3D Centroid
    {
        get
        {
            // Built once from the bounding-box centre, converted with a Projection whose zone
            // comes from that centre when the coordinate option is UTM. ConvertToCoordSys replaces
            // the cached value with the mean of the cell centres. Nothing else in this class
            // clears it, so later changes to Xmin..Ymax do not change it.
            if (m_centroid == null)
            {
                var cX = 0.5 * (Xmin + Xmax);
                var cY = 0.5 * (Ymin + Ymax);
                if (Model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM)
                {
                    var Projection = new EVRALIX.Common.Mapping.Projection();
                    Projection.Zone = EVRALIX.Common.Mapping.Projection.UtmZone(cX, cY);
                    Projection.Geo_2_UTM(cX, cY, out cX, out cY);
                }

                m_centroid = new Point3D(cX, cY, 0);
            }

            return m_centroid;
        }
    }

    public float[] SGZBottom
    {
        // One entry per active cell holding its KL, the 1-based bottom active layer, as a float.
        get // int KL ,when pass in ssg.inp old format
        {
            var data = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                data[i] = m_Cells[i].KL;

            return data;
        }
    }

    public float[] SGZLayers
    {
        // Number of active layers per cell, KC - KL + 1. Example: KC 10 and KL 3 give 8.
        get
        {
            var data = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                data[i] = KC - m_Cells[i].KL + 1; // layer 3 in Sigma is bottom layer : for dzc

            return data;
        }
    }

    public float[] GVCLayers
    {
        // Option 3 maps iGVC 2 to KC - KSig + 1 and any value other than 1 or 2 to KC + 1. A cell
        // with iGVC 1 shows a message for that cell and keeps 0 in the array.
        get
        {
            var data = new float[ControlData.GridHorizontal.ActiveCellsCount];
            if (optGVC == 1)
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                    data[i] = KC - m_Cells[i].KL + 1; // layer 3 in Sigma is bottom layer : for dzc
            else if (optGVC == 2)
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                    data[i] = m_Cells[i].iGVC;
            else if (optGVC == 3)
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                    if (m_Cells[i].iGVC == 2)
                        data[i] = KC - KSig + 1;
                    else if (m_Cells[i].iGVC == 1)
                        DialogService.Show("Not yet implemented!");
                    else
                        data[i] = KC + 1;

            return data;
        }
    }

    public int[] GetCells(List<OverlayLayer> polygons = null)
    {
        // Returns 0-based indices of active cells whose centre lies inside any Polyline3D object
        // of the given layers, tested with the crossings rule. The found flags keep a cell from
        // being added twice when polygons overlap. The order follows layer, then object, then cell
        // index. Without polygons the result is null, not empty.
        if (polygons != null && polygons.Count > 0)
        {
            var cellIndices = new List<int>();
            var found       = new bool[LC];
            foreach (var layer in polygons)
                foreach (var obj in layer.Objects)
                    if (obj is Polyline3D polyline)
                        for (var i = 0; i < LC; i++)
                            if (Cells[i].IsActive && !found[i] && PointInPolygon.CrossingsTest(new Point3D(Cells[i].Xc, Cells[i].Yc, 0), polyline.Points))
                            {
                                found[i] = true;
                                cellIndices.Add(i);
                            }

            return cellIndices?.ToArray();
        }

        return null;
    }

    public float[] BottomElevation
    {
        get
        {
            // The per-cell arrays here (bottom, depth, surface, roughness) all have one entry per
            // active cell in index order, matching the L-1 indexing used elsewhere. Each read
            // allocates a new array.
            var belv = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                belv[i] = (float)m_Cells[i].BELV;

            return belv;
        }
    }

    public float[] WaterDepth
    {
        get
        {
            var depth = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                depth[i] = (float)m_Cells[i].Depth;

            return depth;
        }
    }

    public float[] SurfaceElevation
    {
        get
        {
            var wsel = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                wsel[i] = m_Cells[i].SurfaceElevation;

            return wsel;
        }
    }

    /// <summary>
    ///     Gets the relative height of the middle of layer k above the cell bottom.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="k">The zero-based layer index.</param>
    /// <returns>Returns the relative Z location in the model layer</returns>
    public float ZZ(Cell cell, int k)
    {
        // Sums the layer fractions from the bottom active layer KL-1 up to k-1, then adds half of
        // layer k. The result is the height of the layer middle as a fraction of depth. Example:
        // KL 1, DZC {0.2, 0.3, 0.5} and k 1 give 0.2 + 0.15 = 0.35. For k below KL-1 the loop does
        // not run and the result is half of DZC[KL-1]. A null cell, or k outside the DZC array,
        // gives 0.
        if (cell == null)
            return 0;

        if (k < 0 || k >= cell.DZC.Length)
            return 0;

        var zz = 0f;
        var l  = cell.KL - 1;
        while (l < k) zz += cell.DZC[l++];

        zz += 0.5f * cell.DZC[l];
        return zz;
    }

    /// <summary>
    ///     Gets the roughness.
    /// </summary>
    public float[] Roughness
    {
        get
        {
            var rough = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                rough[i] = (float)m_Cells[i].Rough;

            return rough;
        }
    }

    public float[] CellAngle
    {
        get
        {
            // Averages two direction estimates. angle1 is the U axis from its cosines CUN/CUE;
            // angle2 is the V axis (CVN, -CVE) turned back by a quarter turn. When the two fall on
            // opposite sides of the ±180 degree cut their plain mean points the wrong way, so π is
            // added. Example: 170° and -170° average to 0°; the signs differ and |angle1| > 90°,
            // so the result is 180°. The output is in degrees.
            double angle1;
            double angle2;
            double meanAngle;
            var    angle = new float[ControlData.GridHorizontal.ActiveCellsCount];
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
            {
                angle1    = Math.Atan2(m_Cells[i].CUN, m_Cells[i].CUE);
                angle2    = Math.Atan2(-m_Cells[i].CVE, m_Cells[i].CVN);
                meanAngle = (float)(0.5 * (angle1 + angle2));
                if (Math.Sign(angle1) != Math.Sign(angle2)) // between 180 && 90 degree
                    if (Math.Abs(angle1) > Math.PI / 2)
                        meanAngle += Math.PI; // correction to get this on the right line
                angle[i] = (float)(meanAngle * 180 / Math.PI);
            }

            return angle;
        }
    }

    /// <summary>
    /// Measures how far each active cell departs from orthogonal. dnx_2/dny_2 average the two
    /// I-direction edges (corners 1→2 and 0→3), and dnx_4/dny_4 average the two J-direction edges
    /// (3→2 and 0→1), using Cartography.getdx/getdy for the horizontal option. The angle between
    /// the two comes from acos of their normalised dot product. A rectangle gives 90° and a
    /// deviation of 0; axes meeting at 80° give 10. A zero-length direction sets the angle to 0, so
    /// the deviation is 90.
    /// </summary>
    public float[] OrthogonalDeviation(bool PositiveOrthogonal = true)
    {
        double dnx_2, dny_2, dnx_4, dny_4, dmx, dmy, dot, maxAngle, degreeAngle;
        Cell   cell;
        var    deviation = new float[ControlData.GridHorizontal.ActiveCellsCount];
        for (var l = 0; l < ControlData.GridHorizontal.ActiveCellsCount; l++) deviation[l] = float.NaN;
        var caculatedCell = 0;
        OrthogonalMean = 0;
        var projection = Model.JsonInputData.CoordinateSystems.Horizontal.Option;
        for (var l = 0; l < ControlData.GridHorizontal.ActiveCellsCount; l++)
        {
            cell = m_Cells[l];
            dnx_2 = 0.5 * (EVRALIX.Common.Mapping.Cartography.getdx(cell.Nodes[1].Item1, cell.Nodes[1].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, projection) +
                           EVRALIX.Common.Mapping.Cartography.getdx(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[3].Item1, cell.Nodes[3].Item2, projection));
            dny_2 = 0.5 * (EVRALIX.Common.Mapping.Cartography.getdy(cell.Nodes[1].Item1, cell.Nodes[1].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, projection) +
                           EVRALIX.Common.Mapping.Cartography.getdy(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[3].Item1, cell.Nodes[3].Item2, projection));
            dnx_4 = 0.5 * (EVRALIX.Common.Mapping.Cartography.getdx(cell.Nodes[3].Item1, cell.Nodes[3].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, projection) +
                           EVRALIX.Common.Mapping.Cartography.getdx(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[1].Item1, cell.Nodes[1].Item2, projection));
            dny_4 = 0.5 * (EVRALIX.Common.Mapping.Cartography.getdy(cell.Nodes[3].Item1, cell.Nodes[3].Item2, cell.Nodes[2].Item1, cell.Nodes[2].Item2, projection) +
                           EVRALIX.Common.Mapping.Cartography.getdy(cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.Nodes[1].Item1, cell.Nodes[1].Item2, projection));
            maxAngle = dnx_2 * dnx_2 + dny_2 * dny_2; //np.dot(dn, dn)
            dmx      = dnx_4 * dnx_4 + dny_4 * dny_4;
            dot      = dnx_2 * dnx_4 + dny_2 * dny_4; //& np.dot(dn, dm)
            if (maxAngle == 0 || dmx == 0)
                degreeAngle = 0;
            else
                degreeAngle = Math.Acos(dot / Math.Sqrt(maxAngle * dmx)) * 180 / Math.PI;

            // The absolute form lies in [0, 90]. The signed form is positive when the axes meet at
            // less than 90° and negative when they meet at more.
            if (PositiveOrthogonal)
            {
                deviation[l] = (float)Math.Abs(90 - degreeAngle);
            }
            else
            {
                deviation[l] = (float)(90 - degreeAngle);
                if (deviation[l] < -180) deviation[l] += 180;

                if (deviation[l] > 180) deviation[l] -= 180;
            }

            caculatedCell += 1;
            OrthogonalMean += deviation[l];
        }

        if (caculatedCell > 0) OrthogonalMean /= caculatedCell;

        return deviation;
    }

    public double CFL_Min
    {
        // Smallest time scale over wet cells: the length scale 1/sqrt(1/DX² + 1/DY²) divided by
        // twice the shallow-water wave speed sqrt(g·h). Example: DX = DY = 100 and depth 10 give
        // 70.71 / (2·9.903) ≈ 3.57. Cells with zero or negative depth are skipped; if none are
        // left, the result is double.MaxValue.
        get
        {
            var g        = 9.8071;
            var minValue = double.MaxValue;
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                if (m_Cells[i].Depth > 0)
                {
                    var nominalV   = 2 * Math.Sqrt(g * m_Cells[i].Depth);
                    var linearevel = 1 / Math.Sqrt(1 / (m_Cells[i].DX * m_Cells[i].DX) + 1 / (m_Cells[i].DY * m_Cells[i].DY)) / nominalV;
                    if (minValue > linearevel) minValue = linearevel;
                }

            return minValue;
        }
    }

    /// <summary>
    ///     Handles when grid dimensions are changed.
    /// </summary>
    protected virtual void OnGridUpdated()
    {
        // A plain size change passes no remap and uses the current count as the previous count,
        // which tells listeners that no cell index moved.
        OnGridUpdated(null, LC);
    }

    private void OnGridUpdated(IReadOnlyList<int> remap, int previousCellCount)
    {
        // Packs the layer and cell counts, the model's KB (0 without a model), a snapshot list of
        // the current cells, the remap and the previous count into the event args. With no
        // mediator nothing is sent.
        var ksKbottomLayers = _model?.KB ?? 0;
        var args = new GridSizeEventArgs(LC, KC, ksKbottomLayers, m_Cells.Cast<ICellData>().ToList(), remap, previousCellCount);
        _mediator?.Notify(this, "GridSizeUpdated", args);
    }

    internal void CommitCellRemap(List<int> remap, int previousCellCount)
    {
        // An identity remap is reduced to null, so listeners do not reshape arrays for nothing.
        // CellIndices is published for the boundary-condition update and the notification, which
        // is when UpdateCellArray can use it. The finally block clears it even if a listener
        // throws. The boundary repository is updated on every call; the notification is skipped
        // when there is no remap and the count is unchanged.
        if (remap != null && IsIdentityRemap(remap, previousCellCount))
            remap = null;

        CellIndices = remap;
        try
        {
            _model?.BoundaryConditionRepository?.UpdateCellIndices();
            if (remap != null || LC != previousCellCount)
                OnGridUpdated(remap, previousCellCount);
        }
        finally
        {
            CellIndices = null;
        }
    }

    /// <summary>
    /// True only when the list has the old count and every entry equals its own position. Example:
    /// [0, 1, 2] with a previous count of 3 is identity. [0, 2] fails on length, and [0, 2, 1]
    /// fails on the second entry.
    /// </summary>
    private static bool IsIdentityRemap(List<int> remap, int previousCellCount)
    {
        if (remap.Count != previousCellCount)
            return false;

        for (var i = 0; i < remap.Count; i++)
            if (remap[i] != i)
                return false;

        return true;
    }

    public void ConvertToCoordSys(ICoordinateTransformation trans)
    {
        // A null transformation leaves the grid untouched. Otherwise each cell 1..LC converts its
        // own corners, and the bounding box is rebuilt from all corners, starting from ±1e9. The
        // cached centroid becomes the mean of the cell centres; with no cells, that mean divides
        // zero by zero and gives NaN coordinates.
        if (trans != null)
        {
            Xmin = 1.0E9;
            Ymin = Xmin;
            Xmax = -Xmin;
            Ymax = -Ymin;
            double Xc          = 0;
            double Yc          = 0;
            double numCorners  = 0;
            for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
            {
                var pCell = Cell(i + 1);
                if (pCell != null)
                {
                    pCell.ConvertToCoordSys(trans);
                    for (var j = 0; j < 4; j++)
                    {
                        if (Xmin > pCell.Nodes[j].Item1) Xmin = pCell.Nodes[j].Item1;
                        if (Xmax < pCell.Nodes[j].Item1) Xmax = pCell.Nodes[j].Item1;
                        if (Ymin > pCell.Nodes[j].Item2) Ymin = pCell.Nodes[j].Item2;
                        if (Ymax < pCell.Nodes[j].Item2) Ymax = pCell.Nodes[j].Item2;
                    }

                    Xc         += pCell.Xc;
                    Yc         += pCell.Yc;
                    numCorners += 1;
                }
            }

            m_centroid = new Point3D(Xc / numCorners, Yc / numCorners, 0);
        }
    }

    #region Cell Access Functions

    /// <summary>
    ///     Subscripts to cell index conversion (By using lookup table, run faster).
    /// </summary>
    /// <param name="i"></param>
    /// <param name="j"></param>
    /// <returns></returns>
    public int Sub2Ind(int i, int j)
    {
        if (i > 0 && i <= ControlData.GridHorizontal.NumberOfColumns && j > 0 && j <= ControlData.GridHorizontal.NumberOfRows)
            return m_CellMap[i - 1, j - 1];

        return -1;
    }

    public bool HasSameLayout(Grid other)
    {
        // Compares layout only: the dimensions, the layer count and, cell by cell in list order,
        // ID, column and row. Geometry, depths and codes are not compared, so grids with the same
        // cell positions but different corners count as the same.
        if (ReferenceEquals(this, other))
            return true;

        if (other == null)
            return false;

        if (this.IC != other.IC || this.JC != other.JC || this.KC != other.KC)
            return false;

        var leftCells  = this.m_Cells;
        var rightCells = other.m_Cells;
        if (leftCells.Count != rightCells.Count)
            return false;

        for (var i = 0; i < leftCells.Count; i++)
        {
            var left  = leftCells[i];
            var right = rightCells[i];
            if (left.ID != right.ID || left.Col != right.Col || left.Row != right.Row)
                return false;
        }

        return true;
    }

    EVRALIX.Data.Components.CellIndex ICellMap.Resolve(EVRALIX.Data.Components.CellIndex index)
    {
        // A positive map value is filled into the index's L; otherwise the index is returned
        // unchanged.
        var cellId = Sub2Ind(index.I, index.J);
        return cellId <= 0 ? index : index.WithL(cellId);
    }

    bool ICellMap.IsActive(int i, int j)
    {
        return Sub2Ind(i, j) > 0;
    }

    int ICellMap.ColumnCount => this.IC;

    int ICellMap.RowCount => this.JC;

    int ICellMap.ActiveCellCount => this.LC;

    bool IGridCellLocator.TryGetCellCenter(int i, int j, out double x, out double y)
    {
        // When no active cell exists there, the result is false with zero coordinates.
        var cell = this.Cell(i, j);
        x = cell != null ? cell.Xc : 0;
        y = cell != null ? cell.Yc : 0;
        return cell != null;
    }

    bool IGridCellLocator.TryGetCellIndex(double x, double y, out int i, out int j)
    {
        // The point lookup scans active cells one by one, so each call costs time proportional to
        // the cell count.
        var cell = this.Cell(x, y);
        i = cell != null ? cell.Col : 0;
        j = cell != null ? cell.Row : 0;
        return cell != null;
    }

    public void RemoveAt(int i, int j)
    {
        // Marks the cell inactive and writes -1 into its map position. The cell stays in the list,
        // and LC is unchanged, until DeleteCells renumbers. DeleteCells keeps only cells still
        // referenced from the map, so the cell is dropped then.
        if (i > 0 && i <= ControlData.GridHorizontal.NumberOfColumns && j > 0 && j <= ControlData.GridHorizontal.NumberOfRows)
        {
            var c = m_CellMap[i - 1, j - 1];
            if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                m_Cells[c - 1].IsActive = false;

            m_CellMap[i - 1, j - 1] = -1;
        }
    }

    public Cell Cell(EVRALIX.Data.Components.CellIndex index)
    {
        return this.Cell(index.I, index.J);
    }

    public Cell Cell(int i, int j)
    {
        try
        {
            // Errors during the lookup are reported through the error helper and logged. The
            // method then returns null, as it does for a non-active position.
            var c = Sub2Ind(i, j);
            if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount) return m_Cells[c - 1];
        }
        catch (Exception exception)
        {
            ErrorHelpers.Instance.GenericErrorHandler(exception);
            LimitedLogger.Log($"Unable to retrieve cell at position I:{i} J:{j}");
        }

        return null;
    }

    public Cell Cell(double x, double y)
    {
        try
        {
            // Only non-null active cells are tested, in list order, and the first whose Contains
            // accepts the point wins. Overlapping cells therefore resolve to the lower index.
            foreach (var cell in m_Cells.Where(cell => cell != null && cell.IsActive))
                if (cell.Contains(x, y))
                    return cell;
        }
        catch (Exception exception)
        {
            ErrorHelpers.Instance.GenericErrorHandler(exception);
            LimitedLogger.Log($"Unable to retrieve cell at coordinates X:{x} Y:{y}");
        }

        return null;
    }

    public Cell Cell(int L)
    {
        // L is 1-based: Cell(1) is the first element of the list. A value of 0, or anything above
        // the active count, gives null.
        if (L > 0 && L <= ControlData.GridHorizontal.ActiveCellsCount) return m_Cells[L - 1];

        return null;
    }

    /// <summary>
    ///     Method numbers all of the active cells and places them into an array
    /// </summary>
    public void DeleteCells()
    {
        IsCellMapChanged = false;
        int previousCellCount = ControlData.GridHorizontal.ActiveCellsCount;
        List<int> removedIndices = new();
        List<Cell> cells = new();
        Cell cell        = null;
        var    count     = 0;
        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
        {
            var c = m_CellMap[i, j];
            if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                cell = m_Cells[c - 1];
                if (cell.IsActive)
                {
                    count++;
                    m_CellMap[i, j] = count;
                    cell.ID         = count;
                    cell.Row        = j + 1;
                    cell.Col        = i + 1;
                    cells.Add(cell);
                    removedIndices.Add(c - 1);
                }
                else
                {
                    m_CellMap[i, j] = -9;
                }
            }
            else
            {
                m_CellMap[i, j] = c;
            }
        }

        // The active count is updated before CommitCellRemap, so listeners see the new LC together
        // with the remap. The event is raised afterwards, with the same list, and only when the
        // count changed.
        IsCellMapChanged                            = count != ControlData.GridHorizontal.ActiveCellsCount;
        m_Cells                                     = cells;
        ControlData.GridHorizontal.ActiveCellsCount = count;
        CommitCellRemap(removedIndices, previousCellCount);
        if (IsCellMapChanged)
            OnCellMapChanged?.Invoke(this, new CellMapEventArgs(CellMapAction.Remove, -1, removedIndices));
    }

    public void UpdateCellArray(ref float[][][] data, float value = float.NaN)
    {
        // Reshapes a jagged per-cell array during CommitCellRemap. The outer dimension is kept,
        // and the second is rebuilt in new cell order from the inner arrays at the old indices. A
        // new cell (index -1) gets a fresh inner array as long as data[outer][0], filled with
        // value. Other indices outside the old range leave a null entry.
        var indices = this.CellIndices;
        if (indices == null || data == null)
        {
            return;
        }

        var newCount = indices.Count;
        var outerLength = data.Length;
        var updatedData = new float[outerLength][][];
        for (var outerIndex = 0; outerIndex < outerLength; outerIndex++)
        {
            updatedData[outerIndex] = new float[newCount][];
            for (var activeIndex = 0; activeIndex < newCount; activeIndex++)
            {
                var sourceIndex = indices[activeIndex];
                if (sourceIndex >= 0 && sourceIndex < data[outerIndex].Length)
                {
                    updatedData[outerIndex][activeIndex] = data[outerIndex][sourceIndex];
                    continue;
                }

                if (data[outerIndex].Length == 0 || data[outerIndex] == null || data[outerIndex][0] == null || sourceIndex != -1)
                {
                    continue;
                }

                var extraLength = data[outerIndex][0].Length;
                updatedData[outerIndex][activeIndex] = new float[extraLength];
                for (var innerIndex = 0; innerIndex < extraLength; innerIndex++)
                {
                    updatedData[outerIndex][activeIndex][innerIndex] = value;
                }
            }
        }

        data = updatedData;
    }

    public void UpdateCellArray<T>(ref T[][] data, T value)
    {
        // Inner arrays are carried over by reference, not copied, so the new outer array shares
        // them with the old one. Slots that map to no old index get a new array, sized like the
        // first entry or KC when that entry is null, and filled with value. An empty input leaves
        // those slots null.
        var indices = this.CellIndices;
        if (indices == null || data == null)
        {
            return;
        }

        var newCount = indices.Count;
        var updatedData = new T[newCount][];
        for (var activeIndex = 0; activeIndex < newCount; activeIndex++)
        {
            var sourceIndex = indices[activeIndex];
            if (sourceIndex >= 0 && sourceIndex < data.Length)
            {
                updatedData[activeIndex] = data[sourceIndex];
                continue;
            }

            if (data.Length == 0)
            {
                continue;
            }

            var extraLength = data[0] != null ? data[0].Length : this.KC;
            updatedData[activeIndex] = new T[extraLength];
            for (var innerIndex = 0; innerIndex < extraLength; innerIndex++)
            {
                updatedData[activeIndex][innerIndex] = value;
            }
        }

        data = updatedData;
    }

    public void UpdateCellArray<T>(ref T[] data, T value)
    {
        // Example: data {a, b, c} with CellIndices [0, 2, -1] becomes {a, c, value}. Any index
        // outside the old array takes value. An empty or null array is left as it is.
        var indices = this.CellIndices;
        if (indices == null || data == null || data.Length == 0)
        {
            return;
        }

        var newCount = indices.Count;
        var updatedData = new T[newCount];
        for (var activeIndex = 0; activeIndex < newCount; activeIndex++)
        {
            var sourceIndex = indices[activeIndex];
            updatedData[activeIndex] = sourceIndex >= 0 && sourceIndex < data.Length ? data[sourceIndex] : value;
        }

        data = updatedData;
    }

    public Annotation Location(int i, int j)
    {
        // Returns null when there is no active cell at I, J.
        var cell = this.Cell(i, j);
        if (cell == null)
            return null;

        return cell.Location();
    }

    public int Code(int i, int j)
    {
        var c = m_CellMap[i - 1, j - 1];
        if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount) return m_Cells[c - 1].Code;

        return -c;
    }

    /// <summary>
    ///     Method return minimum length of DX or DY
    /// </summary>
    /// <returns></returns>
    public float MinDxDy()
    {
        // The shorter of the minimum DX and the minimum DY in Stats, replaced by 1 when not
        // positive so callers can divide by it. Stats is only built when absent, so the value can
        // predate later edits.
        if (Stats == null)
            GridStatistics();

        var minlen = (float)Math.Min(Stats[0, 1], Stats[1, 1]); // min of DX and DY
        if (minlen <= 0)
            minlen = 1;

        return minlen;
    }

    public int GetWCLayer(Cell cell, float elev)
    {
        // Finds the 1-based layer containing an elevation. Elevations at or below the bed give KL,
        // and at or above the surface give KC. Otherwise fractions are added from the bottom
        // active layer until the top of layer k reaches the elevation. Example: BELV 0, depth 10,
        // KL 1, DZC {0.2, 0.3, 0.5}, elev 4: the first top is at 2 and the second at 5 ≥ 4, so
        // layer 2 is returned.
        if (cell == null)
            return 0;

        if (elev <= cell.BELV)
            return cell.KL;

        if (elev >= cell.BELV + cell.Depth)
            return this.KC;

        var thiskCount = 0f;
        int k;
        for (k = cell.KL - 1; k < this.KC; k++)
        {
            thiskCount += cell.DZC[k];
            var layerElev = cell.BELV + thiskCount * cell.Depth;
            if (layerElev >= elev)
                break;
        }

        return k + 1;
    }

    public double GetMaxDXDY()
    {
        // Largest DX or DY over every cell in the list, active or not. A result of zero or less
        // becomes 1.
        var lenMax = float.MinValue;
        foreach (var cell in Cells)
        {
            lenMax = Math.Max(lenMax, cell.DX);
            lenMax = Math.Max(lenMax, cell.DY);
        }

        if (lenMax <= 0)
            lenMax = 1;

        return lenMax;
    }

    public void SetUniformDZC(int lKC)
    {
        // Sets lKC equal layer fractions. NumberOfLayers is written directly rather than through
        // KC, so no GridSizeUpdated notification is sent here. The model resizes its water-column
        // layers at the end. With lKC zero the fraction array is empty.
        ControlData.GridVertical.NumberOfLayers      = lKC;
        ControlData.GridVertical.GlobalDzc = new float[ControlData.GridVertical.NumberOfLayers];
        if (ControlData.GridVertical.NumberOfLayers > 0)
        {
            var thisdzc = 1f / ControlData.GridVertical.NumberOfLayers;
            for (var i = 0; i < ControlData.GridVertical.NumberOfLayers; i++) ControlData.GridVertical.GlobalDzc[i] = thisdzc;

            // The last fraction absorbs float rounding so the fractions add up to 1. It gains 1
            // minus n times the common fraction, which is zero when (1/n)·n comes out exact.
            ControlData.GridVertical.GlobalDzc[ControlData.GridVertical.NumberOfLayers - 1] += 1f - ControlData.GridVertical.GlobalDzc[ControlData.GridVertical.NumberOfLayers - 1] * ControlData.GridVertical.NumberOfLayers;
        }

        _model.ResizeWCLayers();
    }

    public void ChangeTriangularCells()
    {
        // The current flag picks the direction. When triangular cells are on, a Yes restores codes
        // 1-4 to 5; otherwise a Yes converts border corner cells to triangles. The flag flips only
        // after a Yes.
        string message = (IsTriangularCells) ? "Restore all Triangular cells on the border to quadrilateral cells?" : "Convert the staggered border cells to triangular cells?";
        var    dlgRes  = DialogService.Show(message, "Triangular cells on the border", MessageBoxButtons.YesNo);
        if (dlgRes == DialogResult.No) return;

        UpdateTriangularCells(m_Cells, IsTriangularCells);
        IsTriangularCells = !IsTriangularCells;
    }

    /// <summary>
    /// Classifies corner cells: cells missing exactly two adjacent sides (S+W, W+N, N+E or E+S)
    /// while having the other two. Returns 0 when some corner cells have code 5 and others do not,
    /// 1 when none has code 5, 2 when all have code 5, and -1 when there are no corner cells.
    /// </summary>
    public int TriangularType(List<Cell> cells)
    {
        var triCorner    = false;
        var oddCorner    = false;
        var quadTriCorner = false;
        for (var i = 0; i < cells.Count; i++)
        {
            var cell = cells[i];
            if (cell.South == null && cell.West == null && cell.North != null && cell.East != null)
            {
                triCorner = true;
                if (cell.Code == 5) quadTriCorner = true;

                if (cell.Code != 5) oddCorner = true;
            }
            else if (cell.West == null && cell.North == null && cell.East != null && cell.South != null)
            {
                triCorner = true;
                if (cell.Code == 5) quadTriCorner = true;

                if (cell.Code != 5) oddCorner = true;
            }
            else if (cell.North == null && cell.East == null && cell.South != null && cell.West != null)
            {
                triCorner = true;
                if (cell.Code == 5) quadTriCorner = true;

                if (cell.Code != 5) oddCorner = true;
            }
            else if (cell.East == null && cell.South == null && cell.West != null && cell.North != null)
            {
                triCorner = true;
                if (cell.Code == 5) quadTriCorner = true;

                if (cell.Code != 5) oddCorner = true;
            }
        }

        if (triCorner)
        {
            if (quadTriCorner && oddCorner)
                return 0;

            if (oddCorner)
                return 1;

            if (quadTriCorner) return 2;
        }

        return -1;
    }

    /// <summary>
    /// With toCellQD, every triangular code 1-4 becomes the full code 5. Otherwise each corner cell
    /// gets the code of its cut: missing S and W gives 3, W and N gives 4, N and E gives 1, E and S
    /// gives 2. Cells that are not corners keep their code. These pairs match IsCutSideClosed.
    /// </summary>
    public void UpdateTriangularCells(List<Cell> cells, bool toCellQD)
    {
        if (toCellQD)
        {
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                if (cell.Code > 0 && cell.Code < 5) cell.Code = 5;
            }

            return;
        }

        for (var i = 0; i < cells.Count; i++)
        {
            var cell = cells[i];
            if (cell.South == null && cell.West == null && cell.North != null && cell.East != null)
                cell.Code = 3;
            else if (cell.West == null && cell.North == null && cell.East != null && cell.South != null)
                cell.Code = 4;
            else if (cell.North == null && cell.East == null && cell.South != null && cell.West != null)
                cell.Code = 1;
            else if (cell.East == null && cell.South == null && cell.West != null && cell.North != null)
                cell.Code = 2;
        }
    }

    public static bool IsCutSideClosed(Cell cell)
    {
        // A triangular cell's cut is closed while both cut sides still have no neighbour. Once a
        // neighbour exists across either side, the triangle would leave a gap against it.
        return cell.Code switch
        {
                3 => cell.South == null && cell.West == null,  // Code 3 (SE): cut S and W
                4 => cell.West  == null && cell.North == null, // Code 4 (SW): cut W and N
                1 => cell.North == null && cell.East == null,  // Code 1 (NW): cut N and E
                2 => cell.East  == null && cell.South == null, // Code 2 (NE): cut E and S
                _ => true // Full cell or invalid code: all sides are either valid or ignored
        };
    }

    private static void RestoreQuadsWithOpenCutSide(Cell added)
    {
        // Called after a cell is added. Any neighbour that is a triangle and now has a cell across
        // one of its cut sides is turned back into a full cell with code 5. Neighbours with code 5
        // or an unknown code pass IsCutSideClosed and are left alone.
        foreach (var neighbor in new[] { added.North, added.South, added.East, added.West })
        {
            if (neighbor == null || IsCutSideClosed(neighbor))
                continue;

            neighbor.Code = 5;
        }
    }

    public float CellLayerVolume(int L, int k, float depth = float.NaN)
    {
        // L is 0-based here. The volume of layer k is DX·DY times depth times the layer fraction;
        // layers below KL-1, or at KC and beyond, give NaN. Example: DX 100, DY 50, depth 4 and
        // fraction 0.25 give 5000. Passing depth overrides the cell's own depth.
        if (L < 0 || L >= LC)
            return float.NaN;

        var cell    = m_Cells[L];
        var first   = cell.KL - 1;
        if (k < first || k >= KC)
            return float.NaN;

        var area    = cell.DX * cell.DY;
        var layerDepth = !float.IsNaN(depth) ? depth : cell.Depth;
        return area * layerDepth * DZCK(L, k);
    }

    public float DZCK(int L, int k, float depth = 1f)
    {
        // The fraction of layer k, scaled by depth; with the default depth of 1 this is the raw
        // fraction. A cell with KL 0 is treated as having its first layer at index 0.
        if (L < 0 || L >= LC)
            return float.NaN;

        var cell  = m_Cells[L];
        var first = cell.KL > 0 ? cell.KL - 1 : 0;
        if (k < first || k >= KC || cell.DZC == null)
            return float.NaN;

        return cell.DZC[k] * depth;
    }

    public float DZCKTop(int L, int kTop, float depth = 1f)
    {
        // Thickness of all active layers below kTop: the summed fractions from KL-1 to kTop-1,
        // times depth. kTop may equal KC to get the whole column. Example: KL 1, DZC {0.2, 0.3,
        // 0.5}, kTop 2 and depth 10 give 5.
        if (L < 0 || L >= LC)
            return float.NaN;

        var cell = m_Cells[L];
        if (cell.DZC == null || kTop < cell.KL - 1 || kTop > KC)
            return float.NaN;

        float thickness = 0;
        for (var k = Math.Max(cell.KL - 1, 0); k < kTop && k < cell.DZC.Length; k++)
            thickness += cell.DZC[k];

        return thickness * depth;
    }

    public double[] LayerWeightsInDepthRange(Cell cell, float from, float to)
    {
        // Positions run from 0 at the bottom active layer upward, each layer spanning its
        // fraction, and from/to use the same units. A range narrower than 1e-6 is a point: the
        // layer containing from gets weight 1, and the top layer also takes points at or past its
        // upper edge. A wider range gives each layer its raw overlap length, not normalised.
        // Example: DZC {0.2, 0.3, 0.5}, from 0.1, to 0.4 give {0.1, 0.2, 0}.
        var weights = new double[KC];
        if (cell?.DZC == null)
            return weights;

        double top = 0f;
        for (var layer = Math.Max(cell.KL - 1, 0); layer < KC && layer < cell.DZC.Length; layer++)
        {
            var bottom = top + cell.DZC[layer];
            if (to - from <= 1e-6)
            {
                if (from >= top && (from < bottom || layer == KC - 1))
                {
                    weights[layer] = 1f;
                    break;
                }
            }
            else
            {
                weights[layer] = Math.Max(0, Math.Min(bottom, to) - Math.Max(top, from));
            }

            top = bottom;
        }

        return weights;
    }

    #endregion

    #region Cell Mask Functions

    private void UpdateMasks()
    {
        // Counts cells with a positive Masks value, active or not, and stores the count in
        // m_MskCnt.
        var cnt = 0;
        foreach (var cell in Cells)
            if (cell.Masks > 0)
                cnt++;

        m_MskCnt = cnt;
    }

    #endregion

    #region Methods

    private void SetSigma(float[] DZC)
    {
        // Applies plain sigma layering. Every cell gets KL 1, unit scales and the same DZC array
        // object, so an in-place change to one cell's DZC shows in all of them. Nothing is
        // changed, and a message is logged, when the deepest cell is not deeper than the model's
        // HOFF.
        float maxdepth = 0;
        for (var s = 0; s < ControlData.GridHorizontal.ActiveCellsCount; s++)
            if (maxdepth < m_Cells[s].Depth)
                maxdepth = m_Cells[s].Depth;

        if (maxdepth <= _model.HOFF)
        {
            LimitedLogger.Log("Bad Depths. Depth may not be initialized. \nMake sure bottom elevations and water surface elevations are defined before setting Sigma layering.");
            return;
        }

        for (var s = 0; s < ControlData.GridHorizontal.ActiveCellsCount; s++)
        {
            var c = m_Cells[s];
            c.KL         = 1;
            c.DZC        = DZC;
            c.ZScale     = 1;
            c.ZScale2    = 1;
        }
    }

    public void FixIsolatedCells(VerticalGridOption igridv, int[] cellIdx)
    {
        // Each cell whose KL is below the smallest KL of its neighbours is raised to that value; a
        // cell with no neighbours goes to KC. The fractions of the layers below are folded into
        // the new bottom layer, so the column total is kept. Raising one cell can make a neighbour
        // isolated in turn, so passes repeat until nothing changes, at most 10 times. cellIdx
        // limits the check to the listed 0-based cells.
        if (igridv <= VerticalGridOption.Sigma)
            return;

        var total = cellIdx == null ? LC : cellIdx.Length;
        bool changed;
        var  numIteration = 0;
        var  maxIteration = 10;
        do
        {
            changed = false;
            numIteration++;
            for (var nn = 0; nn < total; nn++)
            {
                var  n      = cellIdx == null ? nn : cellIdx[nn];
                var  cell   = Cells[n];
                var  maxLay = this.KC;
                if (cell.North != null)
                    if (cell.North.KL < maxLay)
                        maxLay = cell.North.KL;

                if (cell.South != null)
                    if (cell.South.KL < maxLay)
                        maxLay = cell.South.KL;

                if (cell.East != null)
                    if (cell.East.KL < maxLay)
                        maxLay = cell.East.KL;

                if (cell.West != null)
                    if (cell.West.KL < maxLay)
                        maxLay = cell.West.KL;

                if (cell.KL < maxLay)
                {
                    var maxLayIdx = maxLay - 1;

                    // Account for inactive uppper layers that have been filled
                    // We do this by sweeping up to the top active layer from the lowest active layer (maxLay)
                    // Based on the EFDC Fortran code
                    if (cell.DZC != null)
                        for (var i = maxLayIdx - 1; i >= 0; i--)
                        {
                            // Example: DZC {0.1, 0.2, 0.3, 0.4}, KL 1 and a neighbour minimum of
                            // 3. Layer index 2 collects 0.3 + 0.2 + 0.1, giving {0, 0, 0.6, 0.4}
                            // with KL 3.
                            cell.DZC[maxLayIdx] += cell.DZC[i];
                            cell.DZC[i]         =  0;
                        }

                    cell.KL = maxLay;
                    changed = true;
                }
            }
        } while (changed && numIteration < maxIteration);
    }

    private void SetGVCLayer(double SRef, double BRef, int KSIG, int ISETGVC)
    {
        // With ISETGVC 1, the reference span SRef - BRef must be at least 0.01. Cells with iGVC 2
        // get a fixed KSIG layers. Cells with iGVC 1 get a layer count proportional to the depth
        // of their bed below SRef, rounded and at least 1, with ZScale = KC / layers. Any other
        // iGVC is counted and reported afterwards, and every cell receives the shared GlobalDzc
        // array. Otherwise every cell is set to iGVC 2 with all KC layers.
        double TOPDIF, RAT;
        int    KLtmp;
        var    numError = 0;
        if (ISETGVC == 1) //----set GVC for the layering following surface referneced layer
        {
            TOPDIF = SRef - BRef;
            if (TOPDIF < 0.01)
            {
                DialogService.Show("Bad Surface and/or Bottom Reference Elevations!", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            foreach (var cell in m_Cells)
            {
                if (cell.iGVC == 2)
                {
                    cell.KL = this.KC - KSIG + 1;
                    cell.ZScale = (float)this.KC / (float)KSIG;
                }
                else if (cell.iGVC == 1)
                {
                    var BELVMIN = SRef - cell.BELV;
                    RAT = (double)BELVMIN / TOPDIF;
                    RAT *= this.KC;
                    // Example: KC 10, SRef 0, BRef -20 and BELV -7 give 7/20·10 = 3.5. Adding 0.5
                    // and truncating gives 4 layers, so KL 7 and ZScale 2.5.
                    var KVALUE = RAT + 0.5;
                    KLtmp    = (int)KVALUE;
                    if (KLtmp < 1) KLtmp = 1;
                    cell.KL     = this.KC - KLtmp + 1;
                    cell.ZScale = (float)this.KC / (float)KLtmp;
                }
                else
                {
                    numError++;
                }

                cell.DZC = ControlData.GridVertical.GlobalDzc;
            }
        }
        else // set all GVC follows the sigma pattern
        {
            foreach (var cell in m_Cells)
            {
                cell.iGVC   = 2;
                cell.KL     = 1;
                cell.ZScale = 1;
                cell.DZC    = ControlData.GridVertical.GlobalDzc;
            }
        }

        if (numError > 0)
            DialogService.Show($"Found {numError} cells that do not have a valid vertical cell mapping type (LCTV).");
    }

    public int SetSGZ(bool RedistributeBCs, float[] DZC, bool ForceSGZ2 = false)
    {
        // Depth per cell is Depthdxdy plus the configured depth adjustment, and the deepest value
        // sets the reference for layer thickness. The vertical option picks the algorithm:
        // specified bottom layer, uniform thickness (also forced by ForceSGZ2) or specified
        // thickness. Each writes KL and a fresh fraction array per cell and resets both ZScale
        // values to 1. Only the specified-bottom branch sets the returned count; the other
        // branches, and a failed depth check, return 0.
        var    sgzResetNum  = 0;
        float  maxHP        = 0; // Max depth (with depthAdjustment) of all cells
        var    depthAdjusted = new float[ControlData.GridHorizontal.ActiveCellsCount]; // Cells with depthAdjustment only (for Uniform SGZ)

        for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
        {
            depthAdjusted[i] = this.m_Cells[i].Depthdxdy + (float)ControlData.GridVertical.SigmaZed.DepthAdjustment;
            if (maxHP < depthAdjusted[i])
                maxHP = depthAdjusted[i];
        }

        if (maxHP <= _model.HOFF)
            DialogService.Show("Bad Depths. Probably uninitialized. \nMake sure bottom elevations and water surface elevations are defined before setting SGZ layering.");
        else
        {
            int[] KL;
            float[][] Z;
            // The thin-layer ratio is stored as a percent, so 20 becomes 0.2 here.
            var thinLayerRatio = (float)(SgzLayerRepair.LoadThinLayerRatioPercent() / 100.0);
            if (ControlData.GridVertical.Option == VerticalGridOption.SigmaZee && !ForceSGZ2)
            {
                sgzResetNum = SigmaZ_SpecifiedBottomLayer(ControlData.GridVertical.NumberOfLayers, DZC, ControlData.GridVertical.SigmaZed.MinimumLayers, maxHP, depthAdjusted, out KL, out Z);
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                {
                    var cell = this.m_Cells[i];
                    cell.KL  = KL[i];
                    cell.DZC = Z[i];
                    cell.ZScale = 1;
                    cell.ZScale2 = 1;
                }
            }
            else if (ControlData.GridVertical.Option == VerticalGridOption.SigmaZedIs2 || ForceSGZ2)
            {
                SigmaZ_UniformLayerThickness(ControlData.GridVertical.NumberOfLayers, DZC, ControlData.GridVertical.SigmaZed.MinimumLayers, maxHP, depthAdjusted, (float)_model.HOFF, thinLayerRatio, out KL, out Z);
                this.MINKV  = ControlData.GridVertical.SigmaZed.MinimumLayers;
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                {
                    var cell = this.m_Cells[i];
                    cell.KL  = KL[i];
                    cell.DZC = Z[i];
                    cell.ZScale = 1;
                    cell.ZScale2 = 1;
                }
            }
            else if (ControlData.GridVertical.Option == VerticalGridOption.SigmaMixed)
            {
                SigmaZ_SpecifiedLayerThickness(ControlData.GridVertical.NumberOfLayers, DZC, ControlData.GridVertical.SigmaZed.MinimumLayers, maxHP, depthAdjusted, (float)_model.HOFF, thinLayerRatio, out KL, out Z);
                this.MINKV  = ControlData.GridVertical.SigmaZed.MinimumLayers;
                for (var i = 0; i < ControlData.GridHorizontal.ActiveCellsCount; i++)
                {
                    var cell = this.m_Cells[i];
                    cell.KL  = KL[i];
                    cell.DZC = Z[i];
                    cell.ZScale = 1;
                    cell.ZScale2 = 1;
                }
            }
        }

        return sgzResetNum;
    }

    public int SigmaZ_SpecifiedBottomLayer(int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, out int[] KL, out float[][] SGZ, int[] cellIdx = null)
    {
        // depthSum[k] is the thickness from layer k up to the surface in a column of maxDepth.
        // Scanning from the surface down, the first layer whose depthSum reaches the cell depth
        // becomes KL. KL is clamped between 1 and KC - SGZMin + 1, so at least SGZMin layers stay
        // active. The fractions are the active DZC values rescaled to sum to 1. depth and the
        // outputs are indexed 0..total-1; cellIdx only sets the count.
        var total = cellIdx == null ? LC : cellIdx.Length;
        KL = new int[total];
        SGZ = new float[total][];
        var    depthSum  = new float[KC];
        var    sgzResetNum = 0;
        var    maxKl     = KC - SGZMin + 1;
        int    k;
        // When SGZMin exceeds KC, nothing is computed and the output rows stay null.
        if (maxKl <= 0)
            return 0;

        for (var i = KC - 1; i >= 0; i--) depthSum[i] = (i == KC - 1 ? 0 : depthSum[i + 1]) + (float)DZC[i] * maxDepth;

        // reference to for KS-1 to KS-KLMin+1
        var percDepth = maxDepth / KC;
        for (var n = 0; n < total; n++)
        {
            KL[n]  = (int)Math.Floor(KC - depth[n] / percDepth) + 1; // special for elevationSigmaZ
            SGZ[n] = new float[KC]; // Initializes 2D array at level 1

            // Set SGZ to 0 for all elements.
            for (k = 0; k < KC; k++) SGZ[n][k] = 0;

            // Step down through the Z layers, starting at the bottom of the water column and working up.
            for (k = KC - 1; k >= 0; k--)
                // When depth[n] <= depthSum[k], this indicates that the depth is found to be between 2 z-layers.
                if (depth[n] <= depthSum[k])
                    break;

            // Example: KC 4, DZC 0.25 each and maxDepth 20 give depthSum {20, 15, 10, 5}. A depth
            // of 8 stops at k 2, so KL is 3. With SGZMin 2, maxKl is 3, and layers 2 and 3
            // (0-based) get 0.5 each. When no layer reaches the depth the loop ends at k -1, and
            // the clamp raises KL to 1.
            KL[n] = k + 1;

            // Limit KL[n] to the total number of layers in the cell
            if (KL[n] < 1) KL[n] = 1;

            // Limit KL[n] to the max value
            if (KL[n] > maxKl) KL[n] = maxKl;

            // Set SGZ values for the classic SigmaZed configuration
            double sum = 0;

            // Find the sum of the levels DZC from L(n) to KC (Number of Layers)
            for (k = KL[n] - 1; k < KC; k++) sum += DZC[k];

            // Set the value for the specified active layer
            for (k = KL[n] - 1; k < KC; k++) SGZ[n][k] = (float)(DZC[k] / sum);

            // Adds this cell's active layer count to the returned total.
            sgzResetNum += KC - KL[n] + 1;
        }

        return sgzResetNum;
    }

    public int SigmaZ_UniformLayerThickness(int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, float HDRY, float thinRatio, out int[] KL, out float[][] SGZ, int[] cellIdx = null)
    {
        // Each layer keeps its thickness at maxDepth, DZC[k]·maxDepth. Cells shallower than the
        // top SGZMin layers get exactly SGZMin layers with rescaled fractions. Deeper cells stack
        // full-thickness layers from the surface down until the depth is used up. The remainder
        // becomes the bottom layer and is merged into the layer above when it is thin by the ratio
        // or thinner than HDRY. Each row is rescaled if it does not sum to 1 within EPSILON6.
        var total = cellIdx == null ? LC : cellIdx.Length;
        KL = new int[total];
        SGZ = new float[total][];
        var    sumDepth    = new double[KC];
        var    sgzResetNum = 0;
        if (SGZMin < 1)
            SGZMin = 1;

        var maxKL     = KC - SGZMin + 1;
        var addedDZCs = 0f;
        // addedDZCs collects the thickness of the top SGZMin layers, which is the shallow-cell
        // threshold; sumDepth holds every layer's thickness at maxDepth.
        for (var k = KC - 1; k >= 0; k--)
        {
            if (k > KC - SGZMin - 1)
                addedDZCs += (float)DZC[k] * maxDepth;

            sumDepth[k] = (float)DZC[k] * maxDepth;
        }

        for (var i = 0; i < total; i++)
        {
            SGZ[i] = new float[KC];

            // Initialize values in the active section and remaining inactive layers
            for (var k = 0; k < KC; k++) SGZ[i][k] = 0;

            KL[i] = 1;
            if (depth[i] < addedDZCs)
            {
                // Setting the layer boundary to the first N layers starting at the surface
                KL[i] = maxKL;

                // EFDC default: KL = N (with N layers in the water column)
                if (KL[i] < 1)
                    KL[i] = 1;

                double sum = 0;

                // Sum from start from bottom active layer k = KL[p] - 1
                for (var k = KL[i] - 1; k < KC; k++)
                    sum += DZC[k];

                for (var k = KL[i] - 1; k < KC; k++)
                    SGZ[i][k] = (float)(DZC[k] / sum);
            }
            else
            {
                double sum1 = 0, sum2 = 0;
                // Starts with the SGZMin top layers. Through the KL decrement below, it keeps
                // lowering the bottom one layer at a time while the column is not yet filled.
                KL[i] = KC - SGZMin + 1;
                for (var k = KC - 1; k >= KL[i] - 1; k--)
                {
                    sum1 += sumDepth[k];
                    if (sum1 > depth[i] + 0.00001)
                    {
                        sum1 -= sumDepth[k];
                        var lastDz = (float)(depth[i] - sum1);
                        SGZ[i][k] = lastDz / depth[i];
                        KL[i]     = k + 1;
                        // Example: KC 5, DZC 0.2, maxDepth 10 (2 m layers), SGZMin 2 and depth 7.
                        // Layers 4, 3 and 2 take 2/7 each, and the remaining 1 m becomes layer 1
                        // with 1/7 and KL 2. With a thin ratio of 0.6, 1 < 0.6·2, so layer 2 takes
                        // 3/7, layer 1 is emptied and KL becomes 3.
                        if (k + 1 < KC && (IsThinBottomLayer(lastDz, (float)sumDepth[k + 1], thinRatio) || lastDz < HDRY))
                        {
                            SGZ[i][k + 1] += SGZ[i][k];
                            ++KL[i];
                            SGZ[i][k] = 0f;
                        }

                        break;
                    }

                    SGZ[i][k] =  (float)(sumDepth[k] / depth[i]);
                    sum2      += SGZ[i][k];
                    // Reaching the current bottom without a sum of 1 lowers KL by one, which also
                    // extends the loop bound. The column therefore grows downward until it is
                    // filled or layer 0 is reached.
                    if (k == KL[i] - 1 && Math.Abs(1 - sum2) > Constants.EPSILON6)
                        KL[i]--;
                }
            }

            sgzResetNum += KC - KL[i] + 1;

            // Rounding or an unfilled column can leave the fractions off 1; the row is then logged
            // and its active fractions are rescaled.
            var sgzSum = SGZ[i].Sum();
            if (Math.Abs(1 - sgzSum) > Constants.EPSILON6)
            {
                LimitedLogger.Log("Bad DZC for cell {0}, sum(DZC) = {1}!", i + 2, sgzSum);
                for (var k = KL[i] - 1; k < KC; k++)
                    SGZ[i][k] = SGZ[i][k] / sgzSum;
            }
        }

        return sgzResetNum;
    }

    public int SigmaZ_SpecifiedLayerThickness(int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, float HDRY, float thinRatio, out int[] KL, out float[][] SGZ, int[] cellIdx = null)
    {
        // Here DZC holds absolute layer thicknesses, stacked from the surface down against the
        // cell depth. If the depth ends within the top SGZMin layers, those layers share it
        // equally. If it ends below them, the partial remainder becomes the bottom layer, merged
        // upward when thin or below HDRY. If layer 0 is reached first, it is stretched to fill the
        // rest. A note is shown when merging left a cell with fewer than SGZMin layers.
        var total = cellIdx == null ? LC : cellIdx.Length;
        KL = new int[total];
        SGZ = new float[total][];
        var    sgzResetNum  = 0;
        var    minBottomDZC = 0.1;
        var    maxKl        = KC - SGZMin + 1;
        if (maxKl < 0)
            maxKl = 1;

        double addedDZCs = 0;
        for (var k = KC - 1; k > maxKl - 1; k--)
            addedDZCs += minBottomDZC * DZC[k];

        // The sum of DZC over the layers above index maxKl-1; this is the depth threshold quoted
        // in the note shown at the end.
        var ratioOfHpOfCell_2_Min = addedDZCs / minBottomDZC;
        float sum                 = 0;
        for (var k = KC - 1; k >= 0; k--) sum += DZC[k];

        var shouldShowInfo = false;
        for (var i = 0; i < total; i++)
        {
            SGZ[i] = new float[KC];
            float sum1 = 0, sum2 = 0;
            for (var k = KC - 1; k >= 0; k--)
            {
                SGZ[i][k] = 0;
                var ratioOfHp_k2Min = DZC[k] / depth[i];
                sum1 += DZC[k];
                sum2 =  sum1 / depth[i];
                // Example: KC 4, DZC {5, 2, 2, 1} from bottom to top, SGZMin 2 (maxKl 3). A depth
                // of 2 ends within the second layer from the top, so layers 2 and 3 get 0.5 each
                // and KL is 3. A depth of 4.5 fills layers 3 and 2 (1/4.5, 2/4.5); layer 1
                // overshoots by 0.5, leaving 1.5/4.5 with KL 2.
                if (k >= maxKl - 1 && depth[i] < sum1)
                {
                    KL[i] = maxKl;
                    for (var l = KC - 1; l > maxKl - 2; l--)
                        SGZ[i][l] = 1f / (KC - maxKl + 1);

                    break;
                }

                if (sum2 > 1)
                {
                    var overdepth = sum1 - depth[i];
                    var lastDz     = DZC[k] - overdepth;
                    int kTheta    = k;
                    if (k + 1 < KC)
                        kTheta = k + 1;

                    // A thin remainder is added to the layer above, so KL becomes k + 2 and layer
                    // k stays 0.
                    if (kTheta > k)
                        if (IsThinBottomLayer(lastDz, DZC[kTheta], thinRatio) || lastDz < HDRY)
                        {
                            KL[i]       = k + 2;
                            SGZ[i][k + 1] = (DZC[k + 1] + lastDz) / depth[i];
                            break;
                        }

                    KL[i]   = k + 1;
                    SGZ[i][k] = lastDz / depth[i];
                    break;
                }

                // At layer 0 the column is either short of the depth, in which case layer 0 takes
                // everything left over, or exactly filled.
                if (k == 0)
                {
                    if (sum2 < 1)
                    {
                        KL[i]   = 1;
                        SGZ[i][k] = (depth[i] - sum1 + DZC[k]) / depth[i];
                    }
                    else
                    {
                        KL[i]   = k + 1;
                        SGZ[i][k] = ratioOfHp_k2Min;
                    }
                }
                else
                {
                    SGZ[i][k] = ratioOfHp_k2Min;
                    // An exact fit ends the scan with this layer as the bottom; the layers below
                    // stay 0.
                    if (sum2 == 1)
                    {
                        KL[i] = k + 1;
                        break;
                    }
                }
            }

            sgzResetNum += KC - KL[i] + 1;

            var sumDzc = SGZ[i].Sum();
            if (KL[i] > maxKl && !shouldShowInfo)
                shouldShowInfo = true;

            if (Math.Abs(1 - sumDzc) > Constants.EPSILON6)
            {
                LimitedLogger.Log("Bad DZC for cell {0}, sum(DZC) = {1}!", i + 2, sumDzc);
                for (var j = KL[i] - 1; j < KC; j++)
                    SGZ[i][j] = SGZ[i][j] / sumDzc;
            }
        }

        if (shouldShowInfo)
            DialogService.Show($"Noted: Based on the setting layer height, cells with depth(HP) < {ratioOfHpOfCell_2_Min:F2}(m) will have number of layers < {SGZMin}");

        return sgzResetNum;
    }

    public void ReadGridComponents(string strPath)
    {
        // Neighbour links are checked before the connector files are read. Then the vertical
        // layering is set up according to the model flags and project version, the masks are
        // loaded, and statistics and blocks are rebuilt from the final state.
        IODiagnostic.Instance.SetText("Checking Cell Connections", true);
        CheckNeighbourConnections();

        Files.Read<MapPgNsFile>(strPath);
        Files.Read<MapPgEwFile>(strPath);

        if (ControlData.GridVertical.Option == VerticalGridOption.Sigma)
            SetSigma(ControlData.GridVertical.GlobalDzc);

        if (!_model.IsEFDC_GVC)
        {
            // Projects older than version 12.1 that use the uniform sigma-zed option regenerate
            // their layering with SetSGZ instead of reading the layer file. Other non-sigma
            // options read the file, and plain sigma gives every cell the global fractions.
            if (_model.ProjEEVer < 12.1 && ControlData.GridVertical.Option == VerticalGridOption.SigmaZedIs2) SetSGZ(false, ControlData.GridVertical.GlobalDzc, true);
            else if (ControlData.GridVertical.Option != VerticalGridOption.Sigma)
                Files.Read<SgzLayerFile>(strPath);
            else
                foreach (var cell in Cells)
                    cell.DZC = ControlData.GridVertical.GlobalDzc;
        }
        else
        {
            if (ControlData.GridVertical.Option == VerticalGridOption.SigmaZee)
            {
                _model.InitializeGVC();
                SetGVCLayer(_model.HydroModule.SELVREF, _model.HydroModule.BELVREF, _model.HydroModule.KSIG, _model.HydroModule.ISETGVC);
            }
        }

        Files.Read<MaskFile>(strPath);
        // The mask options are switched off when the files produced no thin masks or no blocked
        // cells.
        if ((bool)ControlData.ThinMasksEnabled && m_MskCnt == 0) ControlData.ThinMasksEnabled = false;

        Files.Read<LayMaskFile>(strPath);
        if (ControlData.PartialMasksEnabled && BlockCount == 0)
            ControlData.PartialMasksEnabled = false;

        IODiagnostic.Instance.SetText("Calculating Grid Statistics", true);
        GridStatistics();
        IODiagnostic.Instance.SetText("Detecting Grid Blocks", true);
        DetectGridBlocks();
    }

    public void ReadFromFiles(string strPath)
    {
        // The cell map is read first. dxdy follows, and CheckCellMap's result is reported as the
        // number of active cells without a size. Corners come from file only when the file exists
        // and ConvCentroid is 1; otherwise CheckCellCorners computes them. The projection and any
        // decomp.jnp decomposition follow. Then listeners are notified, IsReady is set and the
        // decomposition is regenerated.
        IsReady = false;
        IODiagnostic.Instance.SetText("Reading MODEL GRID...", true);
        LimitedLogger.Log(IODiagnostic.Instance.Text);

        Files.Read<CellMapFile>(strPath);

        if (_model != null && _model.WindModule!=null)
        {
            _model.WindModule.InitWindSheltering();
        }

        Files.Read<DxDyFile>(strPath);
        var missing = CheckCellMap();
        if (missing > 0)
            IODiagnostic.Instance.AddError($"Error: {missing} active cell(s) have no cell size in dxdy.inp and are missing from the grid.");

        Files.Read<LxLyFile>(strPath);

        var cornerFile = Path.Combine(strPath, "corners.inp");
        if (File.Exists(cornerFile) && _model.Grid.ConvCentroid == 1)
        {
            Files.Read<CornersFile>(strPath);
        }
        else
        {
            Console.WriteLine("Warning: Missing the corners.inp.  Creating corners from DXDY and LXLY.");
            IODiagnostic.Instance.SetText("Computing Cell Corners", true);
            LimitedLogger.Log(IODiagnostic.Instance.Text);
            // IsReady is set early on this path, before the corner check, and set again at the end
            // of the method.
            IsReady = ControlData.GridHorizontal.ActiveCellsCount > 0;
            IODiagnostic.Instance.SetText("Checking Cell Corners", true);
            LimitedLogger.Log(IODiagnostic.Instance.Text);
            CheckCellCorners();
        }

        Files.Read<ProjectionFile>(strPath);

        var jsonFile = Path.Combine(strPath, "decomp.jnp");
        if (File.Exists(jsonFile))
        {
            var dcmp = DecompInput.LoadDecompJSON(jsonFile);
            UpdateDecomp(dcmp);
        }

        OnGridUpdated();
        IsReady = ControlData.GridHorizontal.ActiveCellsCount > 0;
        // Decomposition regeneration runs last, so it sees the final cells and any decomposition
        // loaded above.
        MPI_CutDecomposer.Regenerate(this, this.Decomp, true);
    }

    public int GetCellCnt()
    {
        // Counts cells flagged active; between RemoveAt and DeleteCells this is smaller than LC.
        return Cells.Count(cell => cell.IsActive);
    }

    public void SetNominalLayerHeight()
    {
        // Only validates depths. When the deepest cell is not deeper than HOFF, a message is shown
        // and the vertical option is reset to 0; nothing else changes.
        float maxHP = 0;
        foreach (var cell in Cells)
            if (maxHP < cell.Depth)
                maxHP = cell.Depth;

        if (maxHP <= _model.HOFF)
        {
            DialogService.Show("Bad Depths. Probably unitialized. \nMake sure bottom elevations and water surface elevations are defined before setting SGZ layering.");
            ControlData.GridVertical.Option = 0;
        }
    }

    /// <summary>
    /// Updates the decomposition by replacing it with the given decomposition and
    /// updating the cell domain indexes based on the new decomposition.
    /// </summary>
    /// <param name="decomp">The new decomposition to apply.</param>
    public void UpdateDecomp(Decomposition decomp)
    {
        // When both exist, the fields of the given decomposition are copied onto the current
        // Decomp object, which keeps its identity. Otherwise a single-domain decomposition
        // covering IC by JC is built; this also happens when one is given but this.Decomp is null.
        // Active cells are then counted per rectangle, and Flags marks each non-empty rectangle
        // with 1. The given decomposition receives the same Flags list object.
        if (decomp != null && this.Decomp != null)
        {
            var first = this.Decomp;
            first.NH      = decomp.NH;
            first.NV      = decomp.NV;
            first.ND      = decomp.ND;
            first.Widths  = decomp.Widths;
            first.Heights = decomp.Heights;
            first.Method  = decomp.Method;
            first.Cut     = decomp.Cut;
        }
        else
        {
            this.Decomp = new Decomposition(this)
            {
                    NH      = 1,
                    NV      = 1,
                    ND      = 1
            };
            this.Decomp.Widths.Clear();
            this.Decomp.Widths.Add(IC);
            this.Decomp.Heights.Clear();
            this.Decomp.Heights.Add(JC);
        }

        var decompFlags  = UpdateCellDomainIndex(this.Decomp);
        var totalDomains = this.Decomp.NH * this.Decomp.NV;
        if (decompFlags != null && decompFlags.Length == totalDomains)
        {
            this.Decomp.Flags.Clear();
            for (var n = 0; n < totalDomains; n++)
                this.Decomp.Flags.Add(decompFlags[n] > 0 ? 1 : 0);

            if (decomp != null)
                decomp.Flags = this.Decomp.Flags;
        }
    }

    /// <summary>
    /// Writes the model files to the specified folder.
    /// </summary>
    /// <param name="model">The model to write.</param>
    /// <param name="strPath">The folder where to write the files.</param>
    /// <param name="fileFormat">Input format</param>
    public void WriteToFiles(Model model, string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
    {
        // Runs CheckCellMap, then writes each grid file only when WriteIfNeeded calls for it.
        // Layer files are written only for non-sigma layering; the diagnostic one goes into the
        // #analysis subfolder, which is created first. A missing Decomp is replaced by a
        // single-domain one. The decomposition file is rewritten only when it no longer matches
        // Decomp and MpiGraph.
        var fPath = Path.Combine(strPath, "#analysis\\");

        CheckCellMap();
        Files.WriteIfNeeded<CellMapFile>(strPath, fileFormat);
        Files.WriteIfNeeded<CellLtFile>(strPath, fileFormat);
        Files.WriteIfNeeded<DxDyFile>(strPath, fileFormat);
        Files.WriteIfNeeded<LxLyFile>(strPath, fileFormat);
        Files.WriteIfNeeded<CornersFile>(strPath, fileFormat);
        Files.WriteIfNeeded<ProjectionFile>(strPath, fileFormat);
        if (ControlData.GridVertical.Option != VerticalGridOption.Sigma)
        {
            CommonLib.CreateDirectory(fPath);
            Files.WriteIfNeeded<SgzLayerFile>(strPath, fileFormat);
            Files.WriteIfNeeded<SgzLayerDiaFile>(fPath, fileFormat);
        }

        Files.WriteIfNeeded<MaskFile>(strPath, fileFormat);
        Files.WriteIfNeeded<LayMaskFile>(strPath, fileFormat);
        Files.WriteIfNeeded<MapPgNsFile>(strPath, fileFormat);
        Files.WriteIfNeeded<MapPgEwFile>(strPath, fileFormat);

        var fileName = Path.Combine(strPath, "decomp.jnp");
        if (this.Decomp == null)
            this.UpdateDecomp(null);
        if (!DecompInput.MatchesFile(this.Decomp, this.MpiGraph, fileName))
            DecompInput.SaveJSON(this.Decomp, this.MpiGraph, fileName);
    }

    internal void SetIJCT(Model model)
    {
        // Rebuilds the non-active part of the map around active cells. Each empty position
        // touching an active cell in any of eight directions becomes -9, and the rest become 0. A
        // second pass marks zeros beside a -9 as -99, checking eight directions inside the map and
        // only the inward neighbours on its edges. The final pass turns every negative value into
        // -9. The result is a ghost ring two positions wide, with 0 elsewhere.
        int      c;
        Cell     c1;
        Cell     c2;
        Cell     c3;
        Cell     c4;
        Cell     c5;
        Cell     c6;
        Cell     c7;
        Cell     c8;
        int      l;
        var count = 0;

        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
        {
            c = m_CellMap[i, j];
            Cell cell;
            if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                cell = m_Cells[c - 1];
            else
                cell = null;

            if (cell == null)
            {
                c1 = null;
                c2 = null;
                c3 = null;
                c4 = null;
                if (j < ControlData.GridHorizontal.NumberOfRows - 1)
                {
                    l = m_CellMap[i, j + 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c1 = m_Cells[l - 1];
                }

                if (j > 0)
                {
                    l = m_CellMap[i, j - 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c2 = m_Cells[l - 1];
                }

                if (i < ControlData.GridHorizontal.NumberOfColumns - 1)
                {
                    l = m_CellMap[i + 1, j];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c3 = m_Cells[l - 1];
                }

                if (i > 0)
                {
                    l = m_CellMap[i - 1, j];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c4 = m_Cells[l - 1];
                }

                c8 = null;
                c7 = null;
                c5 = null;
                c6 = null;
                if (i < ControlData.GridHorizontal.NumberOfColumns - 1 && j < ControlData.GridHorizontal.NumberOfRows - 1)
                {
                    l = m_CellMap[i + 1, j + 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c8 = m_Cells[l - 1];
                }

                if (i > 0 && j < ControlData.GridHorizontal.NumberOfRows - 1)
                {
                    l = m_CellMap[i - 1, j + 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c7 = m_Cells[l - 1];
                }

                if (j > 0 && i < ControlData.GridHorizontal.NumberOfColumns - 1)
                {
                    l = m_CellMap[i + 1, j - 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c5 = m_Cells[l - 1];
                }

                if (j > 0 && i > 0)
                {
                    l = m_CellMap[i - 1, j - 1];
                    if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
                        c6 = m_Cells[l - 1];
                }

                if (c4 != null || c3 != null || c1 != null || c2 != null)
                    m_CellMap[i, j] = -9;
                else if (c8 != null || c7 != null || c5 != null || c6 != null)
                    m_CellMap[i, j] = -9;
                else
                    m_CellMap[i, j] = 0;
            }
            else
            {
                if (m_CellMap[i, j] == 0)
                    m_CellMap[i, j] = 5;

                count++;
            }
        }

        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
            if (m_CellMap[i, j] == 0)
            {
                if (i > 0 && i < ControlData.GridHorizontal.NumberOfColumns - 1 && j > 0 && j < ControlData.GridHorizontal.NumberOfRows - 1)
                {
                    if (m_CellMap[i - 1, j] == -9 || m_CellMap[i + 1, j] == -9 || m_CellMap[i, j + 1] == -9 || m_CellMap[i, j - 1] == -9)
                        m_CellMap[i, j] = -99;
                    else if (m_CellMap[i - 1, j - 1] == -9 || m_CellMap[i - 1, j + 1] == -9 || m_CellMap[i + 1, j + 1] == -9 || m_CellMap[i + 1, j - 1] == -9)
                        m_CellMap[i, j] = -99;
                }
                else
                {
                    if (i == 0)
                    {
                        if (m_CellMap[i + 1, j] == -9) m_CellMap[i, j] = -99;
                    }
                    else if (i == ControlData.GridHorizontal.NumberOfColumns - 1)
                    {
                        if (m_CellMap[i - 1, j] == -9) m_CellMap[i, j] = -99;
                    }

                    if (j == 0)
                    {
                        if (m_CellMap[i, j + 1] == -9) m_CellMap[i, j] = -99;
                    }
                    else if (j == ControlData.GridHorizontal.NumberOfRows - 1)
                    {
                        if (m_CellMap[i, j - 1] == -9) m_CellMap[i, j] = -99;
                    }
                }
            }

        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
            if (m_CellMap[i, j] == -99 || m_CellMap[i, j] < 0)
                m_CellMap[i, j] = -9;
    }

    private void UpdateStats(int idx, float value)
    {
        // Adds one value to a statistics row: running total in column 0, minimum in column 1,
        // maximum in column 2 and count in column 3.
        Stats[idx, 0] += value;
        if (Stats[idx, 1] > value)
            Stats[idx, 1] = value; // min

        if (Stats[idx, 2] < value)
            Stats[idx, 2] = value; // max

        Stats[idx, 3]++;
    }

    /// <summary>
    ///     Method used to calculate grid statistics .
    /// </summary>

    public void GridStatistics()
    {
        // stats for [ DX, DY, BELV, DEPTH, SURFACE ELEV, ROUGHNESS ]
        Stats = new double[, ]
                {
                        { 0, double.MaxValue, double.MinValue, 0 }, // [][0] = total, [][1] = min, [][2] = max, [][3] = count
                        { 0, double.MaxValue, double.MinValue, 0 },
                        { 0, double.MaxValue, double.MinValue, 0 },
                        { 0, double.MaxValue, double.MinValue, 0 },
                        { 0, double.MaxValue, double.MinValue, 0 },
                        { 0, double.MaxValue, double.MinValue, 0 }
                };

        // Every cell in the list adds DX, DY, bottom and roughness. Depth and surface elevation
        // come only from cells deeper than HOFF, so dry cells do not pull them down. Totals are
        // divided by counts to give means. A row with no values has its total, minimum and maximum
        // set to 0 instead of keeping the ±MaxValue seeds. Example: with no wet cells, the depth
        // and surface rows read 0.
        foreach (var cell in Cells)
        {
            UpdateStats(0, cell.DX);
            UpdateStats(1, cell.DY);
            UpdateStats(2, cell.BELV);
            if (cell.Depth > _model.HOFF)
            {
                UpdateStats(3, cell.Depth);
                UpdateStats(4, cell.BELV + cell.Depth);
            }

            UpdateStats(5, cell.Rough);
        }

        for (var i = 0; i < 6; i++)
            if (Stats[i, 3] > 0)
                Stats[i, 0] /= Stats[i, 3]; // count
            else
                for (var j = 0; j < 3; j++)
                    Stats[i, j] = 0; // no valid data
    }

    /// <summary>
    ///     Rotates the cell corners.
    /// </summary>
    public void RotateCellCorners()
    {
        // The validator changes the corner order; Outline calls this before reading corner
        // indices.
        Validator.RotateCellCorners();
    }

    public void CheckCellCorners(bool updateDxDy = false)
    {
        Validator.CheckCellCorners(updateDxDy);
    }

    public void CheckNeighbourConnections()
    {
        Validator.CheckNeighbourConnections();
    }

    /// <summary>
    /// Traces the boundary of the grid, or of the selected cells, as closed polylines. Corners are
    /// 0 bottom-left, 1 top-left, 2 top-right and 3 bottom-right. Each side facing an outside
    /// position adds its two corners to a set of (column, row, corner) keys; a cell with all four
    /// sides outside becomes its own outline. Each step of the walk adds a corner, removes its key
    /// and moves to the next boundary corner. Keys that mark the same point are removed as it
    /// passes.
    /// </summary>
    public List<Polyline3D> Outline(List<Cell> lstCells = null)
    {
        int c, r, code;
        int next = 0, nextCode = 0;
        (int, int, int) key;
        var nodes = new HashSet<(int, int, int)>();
        RotateCellCorners();

        Func<int, int, bool> cellActiveOrSelected;
        Func<int, int, bool> cellInactiveOrNotSelected;
        // With a list, membership means IsSelected on the cell at that position, not presence in
        // the list. Without a list, it means any active cell.
        if (lstCells != null)
        {
            cellActiveOrSelected    = (int c, int r) => { var cell = this.Cell(c, r); return cell != null && cell.IsSelected; };
            cellInactiveOrNotSelected = (int c, int r) => { var cell = this.Cell(c, r); return cell == null || !cell.IsSelected; };
        }
        else
        {
            lstCells                = m_Cells;
            cellActiveOrSelected    = (int c, int r) => this.Cell(c, r) != null;
            cellInactiveOrNotSelected = (int c, int r) => this.Cell(c, r) == null;
        }

        var outlines = new List<Polyline3D>();
        foreach (var cell in lstCells)
        {
            if (cell == null)
                continue;

            c = cell.Col;
            r = cell.Row;
            if (cellInactiveOrNotSelected(c, r + 1) && cellInactiveOrNotSelected(c - 1, r) && cellInactiveOrNotSelected(c, r - 1) && cellInactiveOrNotSelected(c + 1, r))
            {
                var outline = new Polyline3D();
                outline.Name = "Grid outline";                     // isolated cell: outline its own four corners
                // Counting from 4 down to 0 with code % 4 visits corners 0, 3, 2, 1, 0, so the
                // ring closes on its first point.
                for (code = 4; code >= 0; code--)
                    outline.Add(cell.Nodes[code % 4].Item1, cell.Nodes[code % 4].Item2, cell.Zn[code % 4]);

                outlines.Add(outline);
                // The keys of an isolated cell are removed so the walk below does not trace it
                // again.
                for (code = 0; code < 4; code++)
                {
                    key = (c, r, code);
                    if (nodes.Contains(key))
                        nodes.Remove(key);
                }
            }
            else
            {
                if (cellInactiveOrNotSelected(c - 1, r))
                {
                    nodes.Add((c, r, 1));
                    nodes.Add((c, r, 0));
                }

                if (cellInactiveOrNotSelected(c + 1, r))
                {
                    nodes.Add((c, r, 3));
                    nodes.Add((c, r, 2));
                }

                if (cellInactiveOrNotSelected(c, r - 1))
                {
                    nodes.Add((c, r, 0));
                    nodes.Add((c, r, 3));
                }

                if (cellInactiveOrNotSelected(c, r + 1))
                {
                    nodes.Add((c, r, 2));
                    nodes.Add((c, r, 1));
                }
            }
        }

        // Each walk starts from an arbitrary remaining key. Keys whose position has no active cell
        // are dropped.
        while (nodes.Count > 0)
        {
            var outline = new Polyline3D();
            outline.Name = "Grid outline";
            key          = nodes.First();
            c              = key.Item1;
            r              = key.Item2;
            nextCode         = key.Item3;
            var curcell = this.Cell(c, r);
            if (curcell == null)
            {
                nodes.Remove(key);
                continue;
            }

            next       = curcell.ID;
            code       = nextCode;
            while (nodes.Count > 0)
            {
                // The cut corner of a triangular cell is left out: code 3 omits corner 0, code 4
                // omits corner 1, code 1 omits corner 2 and code 2 omits corner 3.
                if (nextCode == 0 && curcell.Code != 3 || nextCode == 1 && curcell.Code != 4 || nextCode == 2 && curcell.Code != 1 || nextCode == 3 && curcell.Code != 2)
                    outline.Add(curcell.Nodes[nextCode].Item1, curcell.Nodes[nextCode].Item2, 0);

                nodes.Remove(key);
                // From corner 0: if the west cell is missing but the south-west and south cells
                // are present, the walk turns to the south-west cell's top-left corner. If the
                // south-west cell is missing and the south cell present, it continues at the south
                // cell's bottom-left corner. With no south cell it moves along this cell to corner
                // 3. Corners 1-3 follow the same pattern, rotated by a quarter turn.
                if (nextCode == 0)
                {
                    if (cellInactiveOrNotSelected(c - 1, r) && cellActiveOrSelected(c - 1, r - 1) && cellActiveOrSelected(c, r - 1))
                    {
                        nodes.Remove((c - 1, r - 1, 2));
                        key = (c - 1, r - 1, 1);
                    }
                    else if (cellInactiveOrNotSelected(c - 1, r - 1) && cellActiveOrSelected(c, r - 1))
                    {
                        nodes.Remove((c, r - 1, 1));
                        key = (c, r - 1, 0);
                    }
                    else if (cellInactiveOrNotSelected(c, r - 1))
                    {
                        key = (c, r, 3);
                    }
                }
                else if (nextCode == 1)
                {
                    if (cellInactiveOrNotSelected(c, r + 1) && cellActiveOrSelected(c - 1, r + 1) && cellActiveOrSelected(c - 1, r))
                    {
                        nodes.Remove((c - 1, r + 1, 3));
                        key = (c - 1, r + 1, 2);
                    }
                    else if (cellInactiveOrNotSelected(c - 1, r + 1) && cellActiveOrSelected(c - 1, r))
                    {
                        nodes.Remove((c - 1, r, 2));
                        key = (c - 1, r, 1);
                    }
                    else if (cellInactiveOrNotSelected(c - 1, r))
                    {
                        key = (c, r, 0);
                    }
                }
                else if (nextCode == 2)
                {
                    if (cellInactiveOrNotSelected(c + 1, r) && cellActiveOrSelected(c + 1, r + 1) && cellActiveOrSelected(c, r + 1))
                    {
                        nodes.Remove((c + 1, r + 1, 0));
                        key = (c + 1, r + 1, 3);
                    }
                    else if (cellInactiveOrNotSelected(c + 1, r + 1) && cellActiveOrSelected(c, r + 1))
                    {
                        nodes.Remove((c, r + 1, 3));
                        key = (c, r + 1, 2);
                    }
                    else if (cellInactiveOrNotSelected(c, r + 1))
                    {
                        key = (c, r, 1);
                    }
                }
                else if (nextCode == 3)
                {
                    if (cellInactiveOrNotSelected(c, r - 1) && cellActiveOrSelected(c + 1, r - 1) && cellActiveOrSelected(c + 1, r))
                    {
                        nodes.Remove((c + 1, r - 1, 1));
                        key = (c + 1, r - 1, 0);
                    }
                    else if (cellInactiveOrNotSelected(c + 1, r - 1) && cellActiveOrSelected(c + 1, r))
                    {
                        nodes.Remove((c + 1, r, 0));
                        key = (c + 1, r, 3);
                    }
                    else if (cellInactiveOrNotSelected(c + 1, r))
                    {
                        key = (c, r, 2);
                    }
                }

                c = key.Item1;
                r = key.Item2;
                nextCode = key.Item3;
                curcell = this.Cell(c, r);
                // The walk ends when it returns to its starting corner, reaches a missing cell or
                // a consumed key, or exceeds 4 points per active cell, which bounds the loop.
                if (curcell == null || nextCode == code && curcell.ID == next || !nodes.Contains(key) || outline.PointCount > 4 * ControlData.GridHorizontal.ActiveCellsCount)
                    break;
            }

            // Outlines with fewer than 3 points are discarded; the others are closed by repeating
            // the first point when needed.
            if (outline.PointCount >= 3)
            {
                var pt1 = outline[0];
                var pt2 = outline[outline.PointCount - 1];
                if (pt1.X != pt2.X || pt1.Y != pt2.Y)
                    outline.Add(pt1.X, pt1.Y, pt1.Z);

                outlines.Add(outline);
            }
        }

        return outlines;
    }

    public void FlipI()
    {
        // Flips and rotations are delegated to the transformer.
        Transformer.FlipI();
    }

    public void FlipJ()
    {
        Transformer.FlipJ();
    }

    public void TransposeIJ()
    {
        Transformer.TransposeIJ();
    }

    public void RotateCW()
    {
        Transformer.RotateCW();
    }

    public void RotateCCW()
    {
        Transformer.RotateCCW();
    }

    /// <summary>
    /// Levels up to n cells from (c, r) in the direction (sc, sr). Moving east or north, a target
    /// masked on its west or south face is not taken. Moving west or south, such a target is taken
    /// and then ends the walk. The common bottom is the highest of the source bottom and the
    /// bottoms of wet targets. Every gathered cell gets the source's KL and DZC array and the
    /// common bottom, keeping its surface. Returns how many cells changed.
    /// </summary>
    public int FlattenCell(int c, int r, int sc, int sr, int n = 2)
    {
        var  chgCnt = 0;
        float zSrc, zTgt, fac;
        var   zMin = 0.001f;
        List<Cell> cells = new();
        var src = this.Cell(c, r);
        if (src != null)
        {
            cells.Add(src);
            zSrc = src.BELV;
            for (var i = 1; i <= n; i++)
            {
                var tgt = this.Cell(c + sc * i, r + sr * i);
                if (tgt != null)
                {
                    if (sc == 1 && tgt.MaskedWest || sr == 1 && tgt.MaskedSouth)
                        break;

                    if (tgt.Depth > _model.HOFF && zSrc < tgt.BELV)
                        zSrc = tgt.BELV;

                    cells.Add(tgt);
                    if (sc == -1 && tgt.MaskedWest || sr == -1 && tgt.MaskedSouth)
                        break;
                }
            }

            for (var i = 0; i < cells.Count; i++)
            {
                var tgt = cells[i];
                var fHasChanged = false;
                if (tgt.KL != src.KL)
                {
                    LimitedLogger.Log($"Warning: Updated vertical layer of cell (L,I,J)= {tgt.ID},{tgt.Col},{tgt.Row} from {tgt.KL} to {src.KL}");
                    tgt.KL  = src.KL;
                    tgt.DZC = src.DZC;
                    fHasChanged = true;
                }

                if (i > 0 && (sc == 1 && tgt.MaskedWest || sr == 1 && tgt.MaskedSouth))
                    break;

                if (tgt.BELV != zSrc)
                {
                    // Example: a bottom of -5 with depth 6 (surface 1) moved to a common bottom of
                    // -3 gives depth 4. A cell whose surface lies below the new bottom gets the
                    // 0.001 floor.
                    zTgt        = tgt.BELV + tgt.Depth;
                    tgt.BELV  = zSrc;
                    fac         = zTgt - zSrc;
                    if (fac < zMin) fac             = zMin;
                    tgt.Depth = fac;
                    fHasChanged = true;
                }

                if (fHasChanged)
                    chgCnt++;

                if (sc == -1 && tgt.MaskedWest || sr == -1 && tgt.MaskedSouth)
                    break;
            }
        }

        return chgCnt;
    }

    /// <summary>
    ///     9-point weighted smoother.
    ///     Each active cell is blended with its 8 neighbours using weights {4,2,2,2,2,1,1,1,1}
    ///     over the given number of passes.
    ///     Missing neighbours are excluded from the weight sum rather than assumed to share the
    ///     centre value, so masked boundaries are not artificially smoothed.
    /// </summary>
    private float[] SmoothData(float[] data, int passes)
    {
        // scratch receives the new values and is swapped with result at the end of each pass, so a
        // pass never reads values written during the same pass. Neighbour values are read at ID -
        // 1, so cell index and ID must agree.
        var result = (float[])data.Clone();
        var scratch = new float[data.Length];
        for (var pass = 0; pass < passes; pass++)
        {
            for (var i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                // Inactive, NaN or out-of-range cells copy their value through unchanged.
                if (cell == null || !cell.IsActive || i >= result.Length || float.IsNaN(result[i]))
                {
                    if (i < result.Length) scratch[i] = result[i];
                    continue;
                }

                // Centre cell carries weight 4
                float weightedSum = 4f * result[i];
                float totalWeight = 4f;

                // A neighbour counts only when it is active and no mask separates it. The face
                // checked is the north cell's south face for north, this cell's south face for
                // south, the east cell's west face for east, and this cell's west face for west.
                bool northActive = cell.North != null && cell.North.IsActive && !cell.North.MaskedSouth;
                bool southActive = cell.South != null && cell.South.IsActive && !cell.MaskedSouth;
                bool eastActive  = cell.East  != null && cell.East.IsActive  && !cell.East.MaskedWest;
                bool westActive  = cell.West  != null && cell.West.IsActive  && !cell.MaskedWest;

                // Cardinal neighbours — weight 2
                if (northActive) Accumulate(cell.North, result, ref weightedSum, ref totalWeight, 2f);
                if (southActive) Accumulate(cell.South, result, ref weightedSum, ref totalWeight, 2f);
                if (eastActive)  Accumulate(cell.East,  result, ref weightedSum, ref totalWeight, 2f);
                if (westActive)  Accumulate(cell.West,  result, ref weightedSum, ref totalWeight, 2f);

                // Diagonal neighbours — weight 1, guarded by the two shared cardinal edges
                if (cell.NorthEast != null && (northActive && !cell.NorthEast.MaskedWest || eastActive && !cell.NorthEast.MaskedSouth))
                    Accumulate(cell.NorthEast, result, ref weightedSum, ref totalWeight, 1f);

                // A diagonal, here and in the other three cases, is used when at least one of the
                // two cardinal routes to it passes only unmasked faces.
                if (cell.NorthWest != null && (northActive && !cell.North.MaskedWest || westActive && !cell.NorthWest.MaskedSouth))
                    Accumulate(cell.NorthWest, result, ref weightedSum, ref totalWeight, 1f);

                if (cell.SouthEast != null && (eastActive && !cell.East.MaskedSouth || southActive && !cell.SouthEast.MaskedWest))
                    Accumulate(cell.SouthEast, result, ref weightedSum, ref totalWeight, 1f);

                if (cell.SouthWest != null && (southActive && !cell.South.MaskedWest || westActive && !cell.West.MaskedSouth))
                    Accumulate(cell.SouthWest, result, ref weightedSum, ref totalWeight, 1f);

                // Example: centre 10 and one active north neighbour at 6 give (4·10 + 2·6) / 6 ≈
                // 8.67.
                scratch[i] = weightedSum / totalWeight;
            }

            // Swap buffers
            var tmp = scratch;
            scratch = result;
            result  = tmp;
        }

        return result;
    }

    private static void Accumulate(Cell nb, float[] src, ref float sum, ref float weight, float w)
    {
        // Adds w times the neighbour value to the sum and w to the weight. Inactive neighbours,
        // IDs outside the array and NaN values are skipped.
        if (nb == null || !nb.IsActive) return;
        var j = nb.ID - 1;
        if (j >= 0 && j < src.Length && !float.IsNaN(src[j]))
        {
            sum    += w * src[j];
            weight += w;
        }
    }

    public float[][] GetCornerValues(float[] data, bool smooth = false)
    {
        // Each active cell gets four corner values, each the average of the cell and up to three
        // neighbours touching that corner. Corner 0 uses S, SW and W; corner 1 uses W, NW and N;
        // corner 2 uses N, NE and E; corner 3 uses E, SE and S. The input needs one value per
        // active cell or null is returned. With smooth, the data is smoothed in two passes first
        // and neighbours behind masked faces are excluded.
        if (data == null) return null;

        if (data.Length != ControlData.GridHorizontal.ActiveCellsCount) return null;

        string diagnosticDetail = null;
        if (RenderTiming.Enabled)
            diagnosticDetail = $"cells={Cells.Count} smooth={smooth}";

        using var timingScope = RenderTiming.Begin("Field.CornerValues", diagnosticDetail);
        var       j = 0;
        var       cValues = new float[Cells.Count][];
        var       count   = new int[Cells.Count, 4];
        if (smooth) data = SmoothData(data, 2);

        for (var i = 0; i < Cells.Count; i++)
        {
            cValues[i] = new float[4];
            var cell = Cells[i];
            if (cell != null && cell.IsActive)
            {
                // A NaN cell gets NaN at every corner. Inactive or null cells keep the zeros of
                // the new array.
                if (float.IsNaN(data[i]))
                {
                    for (j = 0; j < 4; j++)
                    {
                        cValues[i][j] = float.NaN;
                        count[i, j]   = 0;
                    }

                    continue;
                }

                for (j = 0; j < 4; j++)
                {
                    cValues[i][j] = data[i];
                    count[i, j]   = 1;
                }

                // These flags are set only with smooth. A masked south or west face of this cell,
                // or a masked face of the north or east neighbour facing it, removes the
                // neighbours behind it from the corners they share.
                var maskSouth = smooth && cell.MaskedSouth;
                var maskWest  = smooth && cell.MaskedWest;
                var nbNorthMaskSouth  = smooth && cell.North != null && cell.North.MaskedSouth;
                var nbEastMaskWest = smooth && cell.East != null && cell.East.MaskedWest;
                if (cell.South != null)
                {
                    if (maskSouth == false)
                    {
                        j = cell.South.ID - 1;
                        if (j < data.Length && !float.IsNaN(data[j]))
                        {
                            cValues[i][0] += data[j];
                            count[i, 0]++;
                            cValues[i][3] += data[j];
                            count[i, 3]++;
                        }
                    }
                }

                if (cell.SouthWest != null)
                    if (maskSouth == false && maskWest == false)
                        if (!smooth || cell.South != null && !cell.South.MaskedWest || cell.West != null && !cell.West.MaskedSouth)
                        {
                            j = cell.SouthWest.ID - 1;
                            if (j < data.Length && !float.IsNaN(data[j]))
                            {
                                cValues[i][0] += data[j];
                                count[i, 0]++;
                            }
                        }

                if (cell.West != null)
                    if (maskWest == false)
                    {
                        j = cell.West.ID - 1;
                        if (j < data.Length && !float.IsNaN(data[j]))
                        {
                            cValues[i][0] += data[j];
                            count[i, 0]++;
                            cValues[i][1] += data[j];
                            count[i, 1]++;
                        }
                    }

                if (cell.NorthWest != null)
                    if (maskWest == false && nbNorthMaskSouth == false)
                        if (!smooth || cell.North != null && !cell.North.MaskedWest || !cell.NorthWest.MaskedSouth)
                        {
                            j = cell.NorthWest.ID - 1;
                            if (j < data.Length && !float.IsNaN(data[j]))
                            {
                                cValues[i][1] += data[j];
                                count[i, 1]++;
                            }
                        }

                if (cell.North != null)
                    if (nbNorthMaskSouth == false)
                    {
                        j = cell.North.ID - 1;
                        if (j < data.Length && !float.IsNaN(data[j]))
                        {
                            cValues[i][1] += data[j];
                            count[i, 1]++;
                            cValues[i][2] += data[j];
                            count[i, 2]++;
                        }
                    }

                if (cell.NorthEast != null)
                    if (nbNorthMaskSouth == false && nbEastMaskWest == false)
                        if (!smooth || !cell.NorthEast.MaskedWest || !cell.NorthEast.MaskedSouth)
                        {
                            j = cell.NorthEast.ID - 1;
                            if (j < data.Length && !float.IsNaN(data[j]))
                            {
                                cValues[i][2] += data[j];
                                count[i, 2]++;
                            }
                        }

                if (cell.East != null)
                    if (nbEastMaskWest == false)
                    {
                        j = cell.East.ID - 1;
                        if (j < data.Length && !float.IsNaN(data[j]))
                        {
                            cValues[i][2] += data[j];
                            count[i, 2]++;
                            cValues[i][3] += data[j];
                            count[i, 3]++;
                        }
                    }

                if (cell.SouthEast != null)
                    if (maskSouth == false && nbEastMaskWest == false)
                        if (!smooth || cell.East != null && !cell.East.MaskedSouth || !cell.SouthEast.MaskedWest)
                        {
                            j = cell.SouthEast.ID - 1;
                            if (j < data.Length && !float.IsNaN(data[j]))
                            {
                                cValues[i][3] += data[j];
                                count[i, 3]++;
                            }
                        }

                // Example: cell 2 with south 4, west 6 and south-west 8 gives corner 0 = (2 + 4 +
                // 6 + 8) / 4 = 5. A NaN neighbour lowers the count instead of entering the sum.
                for (j = 0; j < 4; j++)
                    cValues[i][j] /= count[i, j];
            }
        }

        return cValues;
    }

    /// <summary>
    /// Area-weighted statistics over cells 0..LC-1, optionally limited by a per-cell selection
    /// flag, skipping NaN values and NaN areas. Returns {weighted mean, minimum, maximum, count,
    /// total area, sum of area·value}. Example: values 2 and 4 on areas 100 and 300 give (200 +
    /// 1200) / 400 = 3.5. With nothing valid, the mean is 0, the minimum float.MaxValue and the
    /// maximum float.MinValue.
    /// </summary>
    public float[] ComputeArealAverage(float[] data, bool[] selectedCells = null)
    {
        float avg = 0, cnt = 0;
        double areaT;
        double avgT   = 0;
        double areaAL = 0;
        var    minVAl = float.MaxValue;
        var    maxVAl = float.MinValue;
        for (var i = 0; i < LC; i++)
            if (selectedCells == null || selectedCells[i])
            {
                areaT = Cells[i].Area;
                if (!double.IsNaN(areaT) && !float.IsNaN(data[i]))
                {
                    avgT   += areaT * data[i];
                    areaAL += areaT;
                    cnt++;
                    if (minVAl > data[i]) minVAl = data[i];
                    if (maxVAl < data[i]) maxVAl = data[i];
                }
            }

        if (areaAL != 0) avg = (float)(avgT / areaAL);
        return new[] { avg, minVAl, maxVAl, cnt, (float)areaAL, (float)avgT };
    }

    /// <summary>
    ///     Lazily-built surface mesh of the grid.
    /// </summary>
    public Mesh2D SurfaceMesh => _surfaceMesh ??= Mesh2D.Build(this);

    /// <summary>
    /// Backing field of SurfaceMesh, which builds the mesh once on first read. Nothing in this
    /// class resets it after the grid changes.
    /// </summary>
    private Mesh2D _surfaceMesh;

    public int[,] VertexMap; // map of 2D vertex coordinates nodes     map[iVertexConnectivity][jVertexConnectivity]
    /// <summary>
    /// Number of distinct vertices created by BuildVertexMap; it is also the length of VertexBed
    /// and VertexWSEL.
    /// </summary>
    public int   VertexCount;
    public int[] VertexIndex; //    vertex indices of the two triangles of each cell
    /// <summary>
    /// Per-vertex bed and water-surface positions, indexed by the values stored in VertexMap.
    /// </summary>
    public Vector3[] VertexBed  = null;
    public Vector3[] VertexWSEL = null;

    /// <summary>
    /// Turns cell corners into shared vertices on a (columns+1) by (rows+1) lattice. Each active
    /// cell places its corners at lattice offsets from (Col-1, Row-1). The first cell touching a
    /// node creates the vertex, later ones add to it, and the sums are then averaged. Beds average
    /// over all touching cells, surfaces only over wet ones; a cell is dry when useHOFF is set and
    /// its depth is at most HOFF. depth and bottom are indexed like the cell list.
    /// </summary>
    public void BuildVertexMap(double time, float[] depth, float[] bottom, bool useHOFF = true)
    {
        int       p = 0;
        int       w;
        int       hdry;
        double    area;
        Vector3   a, b;
        int       i, j;
        var       ncol = ControlData.GridHorizontal.NumberOfColumns + 1; // number of columns and row for nodes/vertices
        var       nrow = ControlData.GridHorizontal.NumberOfRows    + 1;
        int[,]    count = new int[ncol, nrow];
        int[,]    wetCount = new int[ncol, nrow];
        List<Vector3> beds  = new();
        List<Vector3> wsels = new();

        VertexMap = new int[ncol, nrow];
        // In this method j runs over lattice columns and i over rows, matching VertexMap[column,
        // row].
        for (j = 0; j < ncol; j++)
        for (i = 0; i < nrow; i++)
            VertexMap[j, i] = -1;

        Array.Clear(count, 0, ncol * nrow);
        Array.Clear(wetCount, 0, ncol * nrow);
        VertexCount = 0;
        for (p = 0; p < m_Cells.Count; p++)
        {
            var cell = m_Cells[p];
            if (cell != null && cell.IsActive)
            {
                area = cell.Area;
                j    = cell.Col - 1;
                i    = cell.Row - 1;

                var bottomP   = bottom != null ? bottom[p] : cell.BELV;
                var depthP    = depth != null ? depth[p] : cell.Depth;
                var surfaceP = bottomP + depthP;
                hdry = 0;
                if (useHOFF && depthP <= _model.HOFF)
                    hdry = 1;

                for (var n = 0; n < 4; n++)
                {
                    int mlist;
                    int klist;

                    // Unit Vectors (All in the Positive Direction)
                    //
                    //  1 ___ 2
                    //   |   |
                    //  0 ___ 3
                    //
                    if (area > 0)
                    {
                        // With a positive area, corner n sits at column offset 0,0,1,1 and row
                        // offset 0,1,1,0. A negative area swaps the two offsets, so each corner
                        // still lands on its lattice node.
                        mlist = n >= 2 ? 1 : 0; //0,0,1,1
                        klist = n == 1 || n == 2 ? 1 : 0; //0110
                    }
                    else
                    {
                        klist = n >= 2 ? 1 : 0; //0,0,1,1
                        mlist = n == 1 || n == 2 ? 1 : 0; //0110
                    }

                    a = new Vector3((float)cell.Nodes[n].Item1, (float)cell.Nodes[n].Item2, bottomP);
                    b = new Vector3((float)cell.Nodes[n].Item1, (float)cell.Nodes[n].Item2, surfaceP);
                    // A dry cell adds a zero surface vector and is left out of wetCount, so it does not
                    // pull the shared surface toward zero.
                    if (hdry == 1) b = new Vector3(0f, 0f, 0f);
                    if (count[j + mlist, i + klist] == 0)
                    {
                        beds.Add(a);
                        wsels.Add(b);
                        VertexMap[j + mlist, i + klist] = VertexCount++;
                    }
                    else
                    {
                        w = VertexMap[j + mlist, i + klist];
                        beds[w]  += a;
                        wsels[w] += b;
                    }

                    count[j + mlist, i + klist] += 1;
                    if (hdry == 0)
                        wetCount[j + mlist, i + klist] += 1;
                }
            }
        }

        // find the average of each vertex element
        for (j = 0; j < ncol; j++)
        for (i = 0; i < nrow; i++)
            if (count[j, i] > 0)
            {
                w          = VertexMap[j, i];
                beds[w]  /= count[j, i];
                wsels[w] /= wetCount[j, i];
            }

        // Transform to a static arrays
        VertexBed  = beds.ToArray();
        VertexWSEL = wsels.ToArray();
    }

    public void BuildVertexIndex()
    {
        // Builds two triangles per active cell from the lattice vertices, so BuildVertexMap must
        // run first. The corners are lower-left, upper-left, upper-right and lower-right. The
        // split uses the diagonal whose end points differ less in bed elevation. Example: with
        // startIdx 0 the triangles are (upper-right, upper-left, lower-left) and (lower-left,
        // lower-right, upper-right), sharing the lower-left to upper-right diagonal. With startIdx
        // 1 they share the other diagonal.
        int      p, j;
        // Six indices per active cell, sized from LC, so the number of active cells in the list
        // must not exceed LC.
        var i = 6 * ControlData.GridHorizontal.ActiveCellsCount;
        VertexIndex = new int[i];
        int      j1, j2, j3, j4;

        // Three vertex for one trianglur
        var count = 0;
        for (p = 0; p < m_Cells.Count; p++)
        {
            var cell = m_Cells[p];
            if (cell != null && cell.IsActive)
            {
                j  = cell.Col - 1;
                i  = cell.Row - 1;
                j1 = VertexMap[j, i];
                j2 = VertexMap[j, i + 1];
                j3 = VertexMap[j + 1, i + 1];
                j4 = VertexMap[j + 1, i];
                var connection = new[] { j1, j2, j3, j4 };

                // Key Change: Identify which pair of diagonal points has the smallest Z diff
                // This ensures triangles are split along the shorter "ridge" or "valley"
                var diff02 = Math.Abs(VertexBed[j3].Z - VertexBed[j1].Z);
                var diff13 = Math.Abs(VertexBed[j4].Z - VertexBed[j2].Z);

                int startIdx;
                if (diff02 < diff13)
                {
                    // Pairs (0,2) are closer. Split diagonal: 0-2
                    startIdx = 0;
                }
                else
                {
                    // Pairs (1,3) are closer. Split diagonal: 1-3
                    startIdx = 1;
                }

                // Build Triangle 1
                for (var idx = 2; idx >= 0; idx--)
                    VertexIndex[count++] = connection[(idx + startIdx) % 4];

                // Build Triangle 2 (starts 2 indices after Tri 1 to share the diagonal)
                for (var idx = 2; idx >= 0; idx--)
                    VertexIndex[count++] = connection[(idx + startIdx + 2) % 4];
            }
        }
    }

    #endregion

    #region Cell Selection Functions

    public virtual object GetNodeAtPoint(Point3D point, float tolerance)
    {
        // Returns the first corner, in cell order, inside the square of half-width tolerance
        // around the point, as a new point; returns null when none is inside.
        var xMin = point.X - tolerance;
        var xMax = point.X + tolerance;
        var yMin = point.Y - tolerance;
        var yMax = point.Y + tolerance;
        foreach (var cell in m_Cells)
        for (var k = 0; k < 4; k++)
            if (cell.Nodes[k].Item1 >= xMin && cell.Nodes[k].Item1 <= xMax &&
                cell.Nodes[k].Item2 >= yMin && cell.Nodes[k].Item2 <= yMax)
                return new Point3D(cell.Nodes[k].Item1, cell.Nodes[k].Item2);

        return null;
    }

    public virtual object GetGridCellAtPoint(Point3D point, float tolerance)
    {
        // Returns the first plotted cell that contains the point.
        foreach (var cell in m_Cells)
            if (cell.IsPlotted)
                if (cell.IsPointInside(point.X, point.Y))
                    return cell;

        return null;
    }

    public virtual void ClearSelection()
    {
        {
            foreach (var cell in m_Cells)
                cell.IsSelected = false;
        }
    }

    /// <summary>
    /// Adds every plotted cell containing the point, so overlapping cells are all selected.
    /// </summary>
    public virtual void SelectByPoint(Selection selection, Point3D pt)
    {
        foreach (var cell in m_Cells)
            if (cell.IsPlotted)
                if (cell.IsPointInside(pt.X, pt.Y))
                    selection.Add(cell);
    }

    public virtual void SelectByLine(Selection selection, Point3D pt1, Point3D pt2)
    {
        // Each cell's corners are copied into a five-point ring with the first corner repeated, so
        // the intersection test sees all four edges.
        double[] x = { pt1.X, pt2.X };
        double[] y = { pt1.Y, pt2.Y };
        var xc = new double[5];
        var yc = new double[5];
        foreach (var cell in m_Cells)
        {
            for (var j = 0; j < 5; j++)
            {
                xc[j] = cell.Nodes[j % 4].Item1;
                yc[j] = cell.Nodes[j % 4].Item2;
            }

            if (cell.IsPlotted)
                if (Geometry.LinesIntersect(x, y, xc, yc))
                    selection.Add(cell);
        }
    }

    public virtual void SelectByRectangle(Selection selection, Point3D pt1, Point3D pt2)
    {
        // Selection is by cell centre: a cell only partly inside the rectangle is included exactly
        // when its centre is.
        var xMin = pt1.X < pt2.X ? pt1.X : pt2.X;
        var xMax = pt1.X > pt2.X ? pt1.X : pt2.X;
        var yMin = pt1.Y < pt2.Y ? pt1.Y : pt2.Y;
        var yMax = pt1.Y > pt2.Y ? pt1.Y : pt2.Y;
        foreach (var cell in m_Cells)
            if (cell.IsPlotted)
                if (cell.Xc >= xMin && cell.Xc <= xMax &&
                    cell.Yc >= yMin && cell.Yc <= yMax)
                    selection.Add(cell);
    }

    public virtual void SelectByCirle(Selection selection, Point3D pt1, Point3D pt2)
    {
        // pt1 is the centre and pt2 a point on the rim. Comparing squared distances avoids square
        // roots.
        var delx         = pt2.X - pt1.X;
        var dely         = pt2.Y - pt1.Y;
        var radiusSquare = delx * delx + dely * dely;
        foreach (var cell in m_Cells)
        {
            delx = cell.Xc - pt1.X;
            dely = cell.Yc - pt1.Y;
            if (cell.IsPlotted)
                if (delx * delx + dely * dely <= radiusSquare)
                    selection.Add(cell);
        }
    }

    public virtual void SelectByPolygon(Selection selection, Point3D[] polygon)
    {
        // Tests the cell centroid, not its corners.
        foreach (var cell in m_Cells)
            if (cell.IsPlotted)
                if (Geometry.InsidePolygon(cell.Centroid, polygon))
                    selection.Add(cell);
    }

    public virtual void SelectByPolyline(Selection selection, Point3D[] polyline)
    {
        // Each segment is handled separately, so a cell crossed by several segments is passed to
        // the selection once per segment.
        for (var i = 0; i < polyline.Length - 1; i++)
            SelectByLine(selection, polyline[i], polyline[i + 1]);
    }

    public Cell MoveCell(Cell cell, int dirI, int dirJ)
    {
        // Steps to the next active cell in map order. A positive dirI walks along the row and
        // wraps to the start of the next row; a negative dirI walks back. dirJ does the same along
        // columns. Only the sign matters, and a move with both directions non-zero returns the
        // cell unchanged. If the end of the map is reached with no cell found, the starting cell
        // is returned.
        if (cell == null || dirI == 0 && dirJ == 0)
            return cell;

        var i = cell.Col - 1;
        var j = cell.Row - 1;

        if (dirI > 0 && dirJ == 0)
            while (true)
            {
                i++;
                if (i >= ControlData.GridHorizontal.NumberOfColumns)
                {
                    i = 0;
                    j++;
                    if (j >= ControlData.GridHorizontal.NumberOfRows)
                        return cell;
                }

                var c = m_CellMap[i, j];
                if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                    return m_Cells[c - 1];
            }

        if (dirI < 0 && dirJ == 0)
            while (true)
            {
                i--;
                if (i < 0)
                {
                    i = ControlData.GridHorizontal.NumberOfColumns - 1;
                    j--;
                    if (j < 0)
                        return cell;
                }

                var c = m_CellMap[i, j];
                if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                    return m_Cells[c - 1];
            }

        if (dirI == 0 && dirJ > 0)
            while (true)
            {
                j++;
                if (j >= ControlData.GridHorizontal.NumberOfRows)
                {
                    j = 0;
                    i++;
                    if (i >= ControlData.GridHorizontal.NumberOfColumns)
                        return cell;
                }

                var c = m_CellMap[i, j];
                if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                    return m_Cells[c - 1];
            }

        if (dirI == 0 && dirJ < 0)
            while (true)
            {
                j--;
                if (j < 0)
                {
                    j = ControlData.GridHorizontal.NumberOfRows - 1;
                    i--;
                    if (i < 0)
                        return cell;
                }

                var c = m_CellMap[i, j];
                if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                    return m_Cells[c - 1];
            }

        return cell;
    }

    #endregion

    #region Map Nodes and Cells

    public void SetGridNodes(double[,] x, double[,] y, double[,] z, byte[,] code)
    {
        // Builds cells from node arrays. The cell at (ii, jj) takes nodes (ii, jj), (ii, jj+1),
        // (ii+1, jj+1) and (ii+1, jj) as corners 0-3, and codes 1 to 8 mark active cells. The map
        // covers the range of active codes plus two ghost positions on every side. The cell list
        // is not cleared here, so it should be empty on entry.
        if (x == null || y == null)
            return;

        int i, j;
        var n  = x.GetLength(0);
        var mm = x.GetLength(1);
        if (n == 0 || mm == 0)
            return;

        var minIndex1 = int.MaxValue;
        var minIndex2 = int.MaxValue;
        var maxIndex1 = 0;
        var maxIndex2 = 0;
        for (j = 0; j < mm - 1; j++)
        for (i = 0; i < n - 1; i++)
            if (code[i, j] > 0 && code[i, j] < 9)
            {
                if (minIndex1 > i) minIndex1 = i;
                if (minIndex2 > j) minIndex2 = j;
                if (maxIndex1 < i) maxIndex1 = i;
                if (maxIndex2 < j) maxIndex2 = j;
            }

        // allow for a ghost layer of cells on the outside
        ControlData.GridHorizontal.NumberOfColumns = maxIndex1 - minIndex1 + 5;
        // Example: active codes in node-cell columns 5 to 14 give 14 - 5 + 5 = 14 map columns,
        // with node-cell column 5 placed at 0-based map column 2.
        ControlData.GridHorizontal.NumberOfRows    = maxIndex2 - minIndex2 + 5;
        var ioff = 3 - minIndex1;
        var joff = 3 - minIndex2;
        m_CellMap = new int[ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows];
        Array.Clear(m_CellMap, 0, ControlData.GridHorizontal.NumberOfColumns * ControlData.GridHorizontal.NumberOfRows);
        Xmin = double.MaxValue;
        Xmax = double.MinValue;
        Ymin = double.MaxValue;
        Ymax = double.MinValue;
        Cell      cell;
        Cell      north;
        Cell      east;
        var       count = 0;
        for (j = 2; j < ControlData.GridHorizontal.NumberOfRows - 2; j++)
        {
            var jj = j - 2 + minIndex2;
            for (i = 2; i < ControlData.GridHorizontal.NumberOfColumns - 2; i++)
            {
                var ii = i - 2 + minIndex1;
                if (code[ii, jj] > 0 && code[ii, jj] < 9)
                {
                    // Cell IDs follow the order in which valid cells are found, row by row.
                    cell = new Cell(this, count + 1, i + 1, j + 1, code[ii, jj]);
                    if (z != null) cell.BELV = (float)z[ii, jj];
                    cell.Nodes[0] = (x[ii, jj], y[ii, jj]);
                    cell.Nodes[1] = (x[ii, jj + 1], y[ii, jj + 1]);
                    cell.Nodes[2] = (x[ii + 1, jj + 1], y[ii + 1, jj + 1]);
                    cell.Nodes[3] = (x[ii + 1, jj], y[ii + 1, jj]);
                    cell.Xc       = 0;
                    cell.Yc       = 0;
                    for (var m = 0; m < 4; m++)
                    {
                        cell.Xc += cell.Nodes[m].Item1;
                        cell.Yc += cell.Nodes[m].Item2;
                        if (Xmin > cell.Nodes[m].Item1) Xmin = cell.Nodes[m].Item1;
                        if (Xmax < cell.Nodes[m].Item1) Xmax = cell.Nodes[m].Item1;
                        if (Ymin > cell.Nodes[m].Item2) Ymin = cell.Nodes[m].Item2;
                        if (Ymax < cell.Nodes[m].Item2) Ymax = cell.Nodes[m].Item2;
                    }

                    cell.Xc /= 4;
                    cell.Yc /= 4;

                    cell.ComputeDXDY();
                    // Direction cosines from the computed cell angle: U points along the angle and
                    // V a quarter turn counter-clockwise, so CVE = -CUN and CVN = CUE.
                    var ang = cell.Angle * (Math.PI / 180);
                    cell.CUE    = (float)Math.Cos(ang);
                    cell.CUN    = (float)Math.Sin(ang);
                    cell.CVE    = -cell.CUN;
                    cell.CVN    = cell.CUE;
                    // check that it is a valid cell size
                    if (cell.DX > 0.0001 && cell.DY > 0.0001)
                    {
                        // Cells with DX or DY not above 0.0001 are not added and leave 0 in the
                        // map, although their code still sets IsTriangularCells.
                        count++;
                        m_CellMap[i, j] = count;

                        // update neighbouring cells
                        north = this.Cell(i + 1, j);
                        east  = this.Cell(i, j + 1);
                        if (north != null)
                        {
                            north.North = cell;
                            cell.South  = north;
                        }

                        if (east != null)
                        {
                            east.East = cell;
                            cell.West = east;
                        }

                        m_Cells.Add(cell);
                    }

                    if (code[ii, jj] > 0 && code[ii, jj] < 5) IsTriangularCells = true;
                }
                else
                {
                    // Non-active positions store the negated code, which Code() reads back as
                    // positive.
                    m_CellMap[i, j] = -code[ii, jj];
                }
            }
        }

        ControlData.GridHorizontal.ActiveCellsCount = count;
        // Every cell's four links are reassigned from the finished map, replacing those made
        // during the scan.
        for (var k = 0; k < ControlData.GridHorizontal.ActiveCellsCount; k++)
        {
            cell = m_Cells[k];
            i    = cell.Col;
            j    = cell.Row;
            // update neighbouring cells
            cell.North = this.Cell(i, j + 1);
            cell.South = this.Cell(i, j - 1);
            cell.East  = this.Cell(i + 1, j);
            cell.West  = this.Cell(i - 1, j);
        }
    }

    /// <summary>
    /// Connects a new cell to its existing N, S, E and W neighbours in newMap. Each neighbour is
    /// linked both ways and adds its bottom, roughness, vegetation and surface to running sums that
    /// the caller averages. It also supplies DX or DY, plus its two corners facing the new cell,
    /// found by Cell_ClosestSide. Corners no neighbour supplies are then built geometrically.
    /// Returns false when the user declines a fix, without undoing links already made.
    /// </summary>
    private bool AddCellActive(ref Cell cell, int col, int row, int[,] newMap, out int neighbors, out float WSEL)
    {
        int       k, l, m, n;
        int       cntN = 0, cntE = 0;
        Cell      north, south, east, west;
        double    widthX = 0, widthY = 0;
        double    adjDX, adjDY;

        var neigh = new int[4]; // known state of the corners 0-3
        Array.Clear(neigh, 0, 4);
        neighbors = 0;
        WSEL      = 0;
        float dL;
        double  dX, dY, cosa, sina, dy1;
        var     kl   = 0;
        var     nVS  = 0;
        // neigh[m] is -1 while corner m is unknown and becomes 0 once a neighbour has supplied it.
        for (m = 0; m < 4; m++) neigh[m] = -1;


        // check north
        if (row < ControlData.GridHorizontal.NumberOfRows)
        {
            l = newMap[col - 1, row];
            if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                north       = m_Cells[l - 1];
                neigh[1]    = -1;
                neigh[2]    = -1;
                cell.North  = north;
                north.South = cell;
                cell.DX     = north.DX;
                widthY      = north.DY;
                neighbors++;

                cell.BELV += north.BELV;
                cell.Rough  += north.Rough;
                cell.Veg    += north.Veg;
                WSEL        += north.SurfaceElevation;

                // get the cell closest to the origin of this cell
                double Angle = north.ComputeAngle();
                // The probe point lies one cell size from the neighbour's centre toward the new
                // cell, in the neighbour's rotated frame. The two corners of the neighbour's side
                // closest to it are the shared ones.
                Angle = Angle * Math.PI / 180;
                cosa  = Math.Cos(Angle);
                sina  = Math.Sin(Angle);
                dL    = north.DX;
                dL    = Math.Max(north.DY, dL);
                dX    = north.Xc + sina * dL;
                dY    = north.Yc - cosa * dL;
                north.Cell_ClosestSide(dX, dY, out kl, out nVS);

                //continue to make sure closestSide Pair is {North,West} or {East,South}
                if (kl + nVS != 3 || kl + nVS == 3 && (kl == 1 || nVS == 1))
                {
                    // A north neighbour must face the new cell with its corners 0 and 3: a pair
                    // summing to 3 that does not contain 1. Otherwise the user can accept that
                    // pair as a default or cancel.
                    var dlgRes = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "North Cell",
                                                     MessageBoxButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        kl  = 0;
                        nVS = 3;
                    }
                    else
                    {
                        return false;
                    }
                }

                neigh[2]++;
                neigh[1]++;
                // The neighbour's area sign decides which facing corner becomes this cell's corner
                // 1 and which becomes corner 2, so reversed neighbours still give a consistent
                // order.
                if (north.Area < 0)
                {
                    cell.Nodes[2]  = north.Nodes[kl];
                    cell.Nodes[1]  = north.Nodes[nVS];
                }
                else
                {
                    cell.Nodes[2]  = north.Nodes[nVS];
                    cell.Nodes[1]  = north.Nodes[kl];
                }

                cntN++;
            }
        }

        // check south
        if (row > 1)
        {
            k = newMap[col - 1, row - 2];
            if (k > 0 && k <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                south       = m_Cells[k - 1];
                neigh[0]    = -1;
                neigh[3]    = -1;
                cell.South  = south;
                south.North = cell;
                cell.DX     += south.DX;
                widthY      = south.DY;
                neighbors++;

                cell.BELV    += south.BELV;
                cell.Rough   += south.Rough;
                cell.Veg     += south.Veg;
                WSEL         += south.SurfaceElevation;

                // get the cell closest to the origin of this cell
                double Angle1 = south.ComputeAngle();
                Angle1 = Angle1 * Math.PI / 180;
                cosa   = Math.Cos(Angle1);
                sina   = Math.Sin(Angle1);
                dL     = south.DX;
                dL     = Math.Max(south.DY, dL);
                dX     = south.Xc - sina * dL;
                dY     = south.Yc + cosa * dL;
                south.Cell_ClosestSide(dX, dY, out kl, out nVS);

                //continue to make sure closestSide Pair is {North,West} or {East,South}
                if (kl + nVS != 3 || kl + nVS == 3 && (kl == 0 || nVS == 0))
                {
                    // A south neighbour must face the new cell with corners 1 and 2; the default
                    // substitutes exactly that pair.
                    var dlgRes = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?",
                                                     "South Cell", MessageBoxButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        kl  = 1;
                        nVS = 2;
                    }
                    else
                    {
                        return false;
                    }
                }

                neigh[0]++;
                neigh[3]++;
                if (south.Area < 0)
                {
                    cell.Nodes[3] = south.Nodes[kl];
                    cell.Nodes[0] = south.Nodes[nVS];
                }
                else
                {
                    cell.Nodes[3] = south.Nodes[nVS];
                    cell.Nodes[0] = south.Nodes[kl];
                }

                cntN++;
            }
        }

        // check east
        if (col < ControlData.GridHorizontal.NumberOfColumns)
        {
            n = newMap[col, row - 1];
            if (n > 0 && n <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                east        = m_Cells[n - 1];
                neigh[2]    = -1;
                neigh[3]    = -1;
                cell.East   = east;
                east.West   = cell;
                neighbors++;

                cell.BELV += east.BELV;
                cell.Rough  += east.Rough;
                cell.Veg    += east.Veg;
                WSEL        += east.SurfaceElevation;

                cell.DY = east.DY;
                widthX  = east.DX;
                // get the cell closest to the origin of this cell
                double Angle2 = east.ComputeAngle();
                Angle2 = Angle2 * Math.PI / 180;
                cosa   = Math.Cos(Angle2);
                sina   = Math.Sin(Angle2);
                dL     = east.DX;
                dL     = Math.Max(east.DY, dL);
                dX     = east.Xc - cosa * dL;
                dY     = east.Yc - sina * dL;
                east.Cell_ClosestSide(dX, dY, out kl, out nVS);

                //continue to make sure closestSide Pair is {North,West} or {East,South}
                if (kl + nVS != 1)
                {
                    // An east neighbour must face the new cell with corners 0 and 1, the only pair
                    // summing to 1.
                    var dlgRes = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "East Cell", MessageBoxButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        kl  = 0;
                        nVS = 1;
                    }
                    else
                    {
                        return false;
                    }
                }

                neigh[2]++;
                neigh[3]++;
                if (east.Area < 0)
                {
                    cell.Nodes[2] = east.Nodes[kl];
                    cell.Nodes[3] = east.Nodes[nVS];
                }
                else
                {
                    cell.Nodes[2] = east.Nodes[nVS];
                    cell.Nodes[3] = east.Nodes[kl];
                }

                cntE++;
            }
        }

        // check west
        if (col > 1)
        {
            m = newMap[col - 2, row - 1];
            if (m > 0 && m <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                west        = m_Cells[m - 1];
                neigh[0]    = -1;
                neigh[1]    = -1;
                cell.West   = west;
                cell.DY     += west.DY;
                widthX      = west.DX;
                west.East   = cell;
                neighbors++;

                cell.BELV         += west.BELV;
                cell.Rough          += west.Rough;
                cell.Veg            += west.Veg;
                WSEL                += west.SurfaceElevation;
                // get the cell closest to the origin of this cell
                double Angle3 = west.ComputeAngle();
                Angle3 = Angle3 * Math.PI / 180;
                cosa   = Math.Cos(Angle3);
                sina   = Math.Sin(Angle3);
                dL     = west.DX;
                dL     = Math.Max(west.DY, dL);
                dX     = west.Xc + cosa * dL;
                dY     = west.Yc + sina * dL;

                west.Cell_ClosestSide(dX, dY, out kl, out nVS);

                //continue to make sure closestSide Pair is {North,West} or {East,South}
                if (kl + nVS != 5)
                {
                    // A west neighbour must face the new cell with corners 2 and 3, the only pair
                    // summing to 5.
                    var dlgRes = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "West Cell", MessageBoxButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        kl  = 2;
                        nVS = 3;
                    }
                    else
                    {
                        return false;
                    }
                }

                neigh[0]++;
                neigh[1]++;
                if (west.Area < 0)
                {
                    cell.Nodes[0] = west.Nodes[kl];
                    cell.Nodes[1] = west.Nodes[nVS];
                }
                else
                {
                    cell.Nodes[0] = west.Nodes[nVS];
                    cell.Nodes[1] = west.Nodes[kl];
                }

                cntE++;
            }
        }

        // DX is the mean DX of the north and south neighbours, or the east/west DX when neither
        // exists; DY is formed the same way from east and west. Example: north DX 10 and south DX
        // 14 give 12.
        if (cntN > 0)
            cell.DX /= cntN;
        else
            cell.DX = (float)widthX;

        if (cntE > 0)
            cell.DY /= cntE;
        else
            cell.DY = (float)widthY;

        var numKnown = 0;
        for (var index = 0; index < 4; index++)
            if (neigh[index] >= 0)
                numKnown++;

        // Each missing corner is placed from a known one: the direction of a known edge is turned
        // by a quarter turn and the point is stepped by DX or DY, the sign choosing the side. With
        // three corners known, the edge used switches depending on whether DX or DY is larger.
        if (neigh[0] < 0)
        {
            if (neigh[1] < 0)
            {
                kl = 2;
                nVS = 3;
                dX = -cell.DX;
                dY = 0.5 * Math.PI;
            }
            else
            {
                kl = 2;
                nVS = 1;
                dX  = cell.DY;
                dY  = 0.5 * Math.PI;
                if (numKnown == 3 && cell.DY > cell.DX)
                {
                    kl  = 2;
                    nVS = 3;
                    dX  = -cell.DX;
                    dY  = 0.5 * Math.PI;
                }
            }

            adjDX = cell.Nodes[nVS].Item1 - cell.Nodes[kl].Item1;
            adjDY = cell.Nodes[nVS].Item2 - cell.Nodes[kl].Item2;
            dy1   = Math.Atan2(adjDY, adjDX) + dY;
            cell.Nodes[0] = (cell.Nodes[nVS].Item1 + Math.Cos(dy1) * dX, cell.Nodes[nVS].Item2 + Math.Sin(dy1) * dX);
        }

        if (neigh[1] < 0)
        {
            if (neigh[0] < 0)
            {
                kl = 3;
                nVS = 2;
                dX = cell.DX;
                dY = 0.5 * Math.PI;
            }
            else
            {
                kl = 3;
                nVS = 0;
                dX = -cell.DY;
                dY = 0.5 * Math.PI;
                if (numKnown == 3 && cell.DY > cell.DX)
                {
                    kl  = 3;
                    nVS = 2;
                    dX  = cell.DX;
                    dY  = 0.5 * Math.PI;
                }
            }

            adjDX = cell.Nodes[nVS].Item1 - cell.Nodes[kl].Item1;
            adjDY = cell.Nodes[nVS].Item2 - cell.Nodes[kl].Item2;
            dy1   = Math.Atan2(adjDY, adjDX) + dY;
            cell.Nodes[1] = (cell.Nodes[nVS].Item1 + Math.Cos(dy1) * dX, cell.Nodes[nVS].Item2 + Math.Sin(dy1) * dX);
        }

        if (neigh[2] < 0)
        {
            if (neigh[1] < 0)
            {
                kl = 0;
                nVS = 3;
                dX = cell.DY;
                dY = 0.5 * Math.PI;
            }
            else
            {
                kl = 0;
                nVS = 1;
                dX = -cell.DX;
                dY = 0.5 * Math.PI;
                if (numKnown == 3 && cell.DX > cell.DY)
                {
                    kl  = 0;
                    nVS = 3;
                    dX  = cell.DY;
                    dY  = 0.5 * Math.PI;
                }
            }

            adjDX = cell.Nodes[nVS].Item1 - cell.Nodes[kl].Item1;
            adjDY = cell.Nodes[nVS].Item2 - cell.Nodes[kl].Item2;
            dy1   = Math.Atan2(adjDY, adjDX) + dY;
            cell.Nodes[2] = (cell.Nodes[nVS].Item1 + Math.Cos(dy1) * dX, cell.Nodes[nVS].Item2 + Math.Sin(dy1) * dX);
        }

        if (neigh[3] < 0)
        {
            if (neigh[0] < 0)
            {
                kl = 1;
                nVS = 2;
                dX = -cell.DY;
                dY = 0.5 * Math.PI;
            }
            else
            {
                kl = 1;
                nVS = 0;
                dX = cell.DX;
                dY = 0.5 * Math.PI;
                if (numKnown == 3 && cell.DX > cell.DY)
                {
                    kl  = 1;
                    nVS = 2;
                    dX  = -cell.DY;
                    dY  = 0.5 * Math.PI;
                }
            }

            adjDX = cell.Nodes[nVS].Item1 - cell.Nodes[kl].Item1;
            adjDY = cell.Nodes[nVS].Item2 - cell.Nodes[kl].Item2;
            dy1   = Math.Atan2(adjDY, adjDX) + dY;
            cell.Nodes[3] = (cell.Nodes[nVS].Item1 + Math.Cos(dy1) * dX, cell.Nodes[nVS].Item2 + Math.Sin(dy1) * dX);
        }

        return true;
    }

    /// <summary>
    /// Clears every back-reference to the cell from the Neighbors arrays of the cells in its own
    /// Neighbors array, so a cell rejected by AddNewCell is not reachable from the grid.
    /// </summary>
    private static void UnlinkNeighbors(Cell cell)
    {
        foreach (var nb in cell.Neighbors)
        {
            if (nb == null) continue;
            for (var i = 0; i < nb.Neighbors.Length; i++)
                if (ReferenceEquals(nb.Neighbors[i], cell))
                    nb.Neighbors[i] = null;
        }
    }

    /// <summary>
    ///     Method used to initialize a cell at the supplied coordinates.
    /// </summary>
    public Cell AddNewCell(int col, int row)
    {
        // Adds a cell at 1-based (col, row), growing the map so at least two positions remain on
        // each side. colOff shifts everything right when col < 3, and the width grows to at least
        // col + offset + 2. Example: col 1 in a 10-column grid gives colOff 2, every Col + 2, the
        // new cell at column 3 and 12 columns. Without growth, newMap is the live map itself. The
        // cell takes ID LC + 1 with code 5.
        int       c, l;
        Cell      cell;
        double    Xc, Yc, adjDX;
        var       newMap  = m_CellMap;
        var       colPrev = ControlData.GridHorizontal.NumberOfColumns;
        var       rowPrev = ControlData.GridHorizontal.NumberOfRows;
        var       colOff  = Math.Max(0, 3 - col);
        var       rowOff  = Math.Max(0, 3 - row);
        var       cols    = Math.Max(colPrev + colOff, col + colOff + 2);
        var       rows    = Math.Max(rowPrev + rowOff, row + rowOff + 2);
        if (cols != colPrev || rows != rowPrev)
        {
            newMap = new int[cols, rows];
            for (var j = 0; j < rowPrev; j++)
            for (var i = 0; i < colPrev; i++)
            {
                newMap[i + colOff, j + rowOff] = m_CellMap[i, j];
                c                                = m_CellMap[i, j]; //update the new columns row  for the cell id
                if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                {
                    cell     = m_Cells[c - 1];
                    cell.Col = i + 1 + colOff;
                    cell.Row = j + 1 + rowOff;
                }
            }

            col += colOff;
            row += rowOff;
            m_CellMap                                 = newMap;
            ControlData.GridHorizontal.NumberOfColumns = cols;
            ControlData.GridHorizontal.NumberOfRows    = rows;
        }

        // add cell
        c                               = ControlData.GridHorizontal.ActiveCellsCount + 1;
        l                               = newMap[col - 1, row - 1];
        newMap[col - 1, row - 1]        = c;
        cell                            = new Cell(this, c, col, row, 5);
        var numNeighbors                = 0;
        cell.BELV                         = 0;
        cell.Rough                          = 0;
        cell.Veg                            = 0;
        float WSEL                    = 0;
        // On refusal the map slot is restored and the new cell unlinked; a shift already applied
        // to the map and the existing cells stays. CommitCellRemap with no remap and an unchanged
        // count only refreshes boundary cell indices, without a size notification.
        if (!AddCellActive(ref cell, col, row, newMap, out numNeighbors, out WSEL))
        {
            newMap[col - 1, row - 1] = l;
            UnlinkNeighbors(cell);
            if (colOff != 0 || rowOff != 0) // safe - but should not have changed any other cells
                CommitCellRemap(null, m_Cells.Count);

            return null;
        }

        cell.Xc = 0;
        cell.Yc = 0;
        for (var n = 0; n < 4; n++)
        {
            cell.Xc += cell.Nodes[n].Item1;
            cell.Yc += cell.Nodes[n].Item2;
        }

        cell.Xc = cell.Xc / 4;
        cell.Yc = cell.Yc / 4;

        // With a single neighbour the sums already equal its values; with no neighbours they stay
        // 0.
        if (numNeighbors > 1)
        {
            cell.BELV /= numNeighbors;
            cell.Rough  /= numNeighbors;
            cell.Veg    = (int)Math.Round(cell.Veg / (float)numNeighbors);
            WSEL        /= numNeighbors;
        }

        // Depth is the averaged neighbour surface minus the averaged bottom.
        cell.Depth = WSEL - cell.BELV;

        // DX is the mean length of the bottom edge (0→3) and the top edge (1→2), and DY is the
        // polygon area divided by DX, so DX·DY equals the area. The orientation averages the two
        // edge angles, with the same ±180° correction as CellAngle.
        Xc     = Math.Abs(Geometry.PolyArea(cell.Nodes));
        adjDX  = cell.Nodes[3].Item1 - cell.Nodes[0].Item1;
        Yc     = cell.Nodes[3].Item2 - cell.Nodes[0].Item2;
        var d1 = Math.Sqrt(adjDX * adjDX + Yc * Yc);
        var a1 = Math.Atan2(Yc, adjDX);
        adjDX  = cell.Nodes[2].Item1 - cell.Nodes[1].Item1;
        Yc     = cell.Nodes[2].Item2 - cell.Nodes[1].Item2;
        var d2 = Math.Sqrt(adjDX * adjDX + Yc * Yc);
        var a2 = Math.Atan2(Yc, adjDX);
        cell.DX = (float)(0.5 * (d1 + d2));
        cell.DY = (float)(Xc / cell.DX);
        var ang = 0.5 * (a1 + a2);
        if (Math.Sign(a1) != Math.Sign(a2) && Math.Abs(a1) > 0.5 * Math.PI)
            ang += Math.PI; // correction to get this on the right line

        cell.CUE = (float)Math.Cos(ang);
        cell.CUN = (float)Math.Sin(ang);
        cell.CVE = -cell.CUN;
        cell.CVN = cell.CUE;

        var previousCellCount = m_Cells.Count;
        m_Cells.Add(cell);
        // The active count is set from the list so Cell(L) and the map agree on the new ID.
        ControlData.GridHorizontal.ActiveCellsCount = m_Cells.Count;

        // Grid has grown by one cell. Every existing cell keeps its identity, so the
        // remap is 1:1, with the newly added cell last at previousCellCount.
        var remap = new List<int>(m_Cells.Count);
        // Example: three existing cells give [0, 1, 2, -1]. UpdateCellArray then keeps the old
        // data for 0..2 and fills the new slot with its default value.
        foreach (var itm in m_Cells)
        {
            c = itm.ID;
            if (row == itm.Row && col == itm.Col)
                remap.Add(-1);
            else
                remap.Add(c - 1);
        }

        // Neighbouring triangles whose cut side now faces the new cell are restored before
        // listeners are notified.
        RestoreQuadsWithOpenCutSide(cell);
        CommitCellRemap(remap, previousCellCount);
        return cell;
    }

    #endregion

    #region CHECK CELLMAP

    public int CheckCellMap()
    {
        // Delegated check; ReadFromFiles reports its result as the number of active cells missing
        // a cell size.
        return Validator.CheckCellMap();
    }

    private void CheckCell(Cell cell, ref ConcurrentBag<Cell> list)
    {
        // Adds every 8-connected neighbour still labelled 0 to the work list. Neighbours are
        // looked up through the map, so only active cells count, and a cell can be added more than
        // once before it is labelled.
        Cell      C;
        int i   = cell.Col;
        var j   = cell.Row;

        // left
        C = this.Cell(i - 1, j);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // right
        C = this.Cell(i + 1, j);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // bottom
        C = this.Cell(i, j - 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // top
        C = this.Cell(i, j + 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // bottom left
        C = this.Cell(i - 1, j - 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // bottom right
        C = this.Cell(i + 1, j - 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // top right
        C = this.Cell(i + 1, j + 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);

        // top left
        C = this.Cell(i - 1, j + 1);
        if (C != null)
            if (C.Block == 0)
                list.Add(C);
    }

    #endregion

    #region Detect, Update, and Move Grid Blocks

    public void DetectGridBlocks()
    {
        // Labels 8-connected groups of cells as blocks with a work-list flood fill. Each
        // unlabelled cell starts a new number; cells taken from the list get that number and push
        // their unlabelled neighbours, so the loop ends once every reachable cell is labelled.
        // Blocks are then built, sorted, renumbered 1..n through Update and given the connectors
        // that touch them. Building each block scans all cells, so the cost grows with blocks
        // times cells.
        m_blocks = 0;
        foreach (var c in Cells)
            c.Block = 0;

        var list = new ConcurrentBag<Cell>();
        foreach (var c in m_Cells)
            if (c.Block == 0)
            {
                m_blocks++;
                c.Block = m_blocks;
                CheckCell(c, ref list);
                while (!list.IsEmpty)
                    if (list.TryTake(out var cell))
                    {
                        if (cell.Block == 0)
                            cell.Block = m_blocks;

                        CheckCell(cell, ref list);
                    }
            }

        Blocks.Clear();
        for (var i = 1; i <= m_blocks; i++)
        {
            var block = new GridBlock(this);
            block.Cells = m_Cells.Where(item => item.Block == i).ToList();
            block.CheckCells();
            Blocks.Add(block);
        }

        Blocks.Sort();
        for (var k = 0; k < Blocks.Count; k++)
        {
            Blocks[k].Update(k + 1);
            Blocks[k].NS.Clear();
            for (var j = 0; j < NS.Count; j++)
            {
                var n = Blocks[k].Contains(NS[j].North);
                var s = Blocks[k].Contains(NS[j].South);
                if (n || s)
                    Blocks[k].NS.Add(NS[j]);
            }

            Blocks[k].EW.Clear();
            for (var j = 0; j < EW.Count; j++)
            {
                var e = Blocks[k].Contains(EW[j].East);
                var w = Blocks[k].Contains(EW[j].West);
                if (e || w)
                    Blocks[k].EW.Add(EW[j]);
            }
        }
    }

    public void AutoMoveGridBlocks()
    {
        // Moves each block after the first in the sorted list toward the cells it connects to. The
        // connector ends inside and outside the block are averaged and rounded, and their column
        // difference gives dx. The row shift starts at 0 and slides down until the shifted lower
        // bound reaches the top of some earlier block, plus a two-row margin, over the shifted
        // columns. The move is applied only without overlap. Blocks without connectors stay.
        for (var i = 1; i < Blocks.Count; i++)
        {
            float vertex1I   = 0, vertex1J   = 0, vertex2I   = 0, vertex2J   = 0;
            var   blk = Blocks[i];
            int nConn;
            for (var j = 0; j < blk.NS.Count; j++)
            {
                var connection = blk.NS[j];
                if (blk.Contains(connection.North))
                {
                    vertex1I += connection.North.Col;
                    vertex1J += connection.North.Row;
                    vertex2I += connection.South.Col;
                    vertex2J += connection.South.Row;
                }
                else if (blk.Contains(connection.South))
                {
                    vertex2I += connection.North.Col;
                    vertex2J += connection.North.Row;
                    vertex1I += connection.South.Col;
                    vertex1J += connection.South.Row;
                }
            }

            for (var j = 0; j < blk.EW.Count; j++)
            {
                var connection = blk.EW[j];
                if (blk.Contains(connection.East))
                {
                    vertex1I += connection.East.Col;
                    vertex1J += connection.East.Row;
                    vertex2I += connection.West.Col;
                    vertex2J += connection.West.Row;
                }
                else if (blk.Contains(connection.West))
                {
                    vertex2I += connection.East.Col;
                    vertex2J += connection.East.Row;
                    vertex1I += connection.West.Col;
                    vertex1J += connection.West.Row;
                }
            }

            nConn = blk.NS.Count + blk.EW.Count;
            if (nConn > 0)
            {
                // Example: connector ends in columns 10 and 12 average 11, and adding 0.5 before
                // truncating rounds that to 11.
                vertex1I     = (int)(vertex1I / nConn + 0.5);
                vertex1J = (int)(vertex1J / nConn + 0.5);
                vertex2I     = (int)(vertex2I / nConn + 0.5);
                vertex2J = (int)(vertex2J / nConn + 0.5);
                var dx    = (int)(vertex2I - vertex1I);
                var dy    = (int)(vertex2J - vertex1J);
                var minX  = blk.I1 - 2;
                var maxX  = blk.I2 + 2;
                var minY  = blk.J1 - 2;
                var maxY  = blk.J2 + 2;
                dy = 0;
                var found = true;
                while (found)
                {
                    for (var j = 0; j < i; j++)
                    {
                        var h = Blocks[j].Top(minX + dx, maxX + dx) + 2;
                        if (minY + dy + 1 <= h)
                        {
                            found = false;
                            break;
                        }
                    }

                    if (found)
                        dy--;
                }

                if (!blk.CheckOverlap(dx, dy))
                    blk.Move(dx, dy, ref m_CellMap);
            }
        }

        // Same size and zero offsets: this only renumbers cells in map order, redetects blocks and
        // commits the remap.
        UpdateCellMap(ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows, 0, 0);
    }

    public bool AutoTrimGrid()
    {
        // Trims rows above the highest block top plus a two-row ghost margin; the JC setter then
        // resizes the map and notifies. Returns whether rows were removed.
        var maxRow = 0;
        for (var i = 0; i < Blocks.Count; i++)
        {
            var block = Blocks[i];
            var row   = block.Top(block.I1, block.I2);
            if (maxRow < row)
                maxRow = row;
        }

        maxRow += 2; // allow for ghost cell layer
        if (JC > maxRow)
        {
            JC = maxRow;
            return true;
        }

        return false;
    }
    #endregion

        #region Resize Grid Dimensions

        /// <summary>
        /// The range checks for adding columns and rows are done by the validator.
        /// </summary>
        public bool CheckColumns(int columns, bool toLeft)
    {
        return Validator.CheckColumns(columns, toLeft);
    }

    public void AddColumns(int columns, bool toLeft)
    {
        // Example: 3 columns with toLeft shift every cell 3 columns to the right; without toLeft
        // the new columns appear on the right. A negative count shrinks the map and drops the
        // cells that fall outside it.
        if (columns == 0) return;

        UpdateCellMap(ControlData.GridHorizontal.NumberOfColumns + columns, ControlData.GridHorizontal.NumberOfRows, toLeft ? columns : 0, 0);
    }

    public bool CheckRows(int rows, bool toBottom)
    {
        return Validator.CheckRows(rows, toBottom);
    }

    public void AddRows(int rows, bool toBottom)
    {
        if (rows == 0) return;

        UpdateCellMap(ControlData.GridHorizontal.NumberOfColumns, ControlData.GridHorizontal.NumberOfRows + rows, 0, toBottom ? rows : 0);
    }

    public string CheckGhostCells()
    {
        return Validator.CheckGhostCells();
    }


    /// <summary>
    ///     Method updates the grid size and location of cells when adding columns of rows.
    /// </summary>
    public void UpdateCellMap(int width, int height, int delx, int dely)
    {
        // Copies the map into a width by height array shifted by (delx, dely). Active cells
        // landing inside are renumbered in row-major order with Row and Col shifted. Active cells
        // falling outside are dropped from the list, and non-active values are copied unchanged.
        // The remap records each kept cell's old index, and blocks are redetected before the remap
        // is committed.
        var previousCellCount = ControlData.GridHorizontal.ActiveCellsCount;
        List<int> remap = new();
        List<Cell> cells = new();
        var newMap = new int[width, height];
        Array.Clear(newMap, 0, width * height);

        var count = 0;
        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        {
            var row = j + dely;
            if (row >= 0 && row < height)
                for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
                {
                    var col = i + delx;
                    if (col >= 0 && col < width)
                    {
                        var c = m_CellMap[i, j];
                        if (c > 0 && c <= ControlData.GridHorizontal.ActiveCellsCount)
                        {
                            count++;
                            var cell = m_Cells[c - 1];
                            cell.ID   =  count;
                            cell.Row  += dely;
                            cell.Col  += delx;
                            newMap[col, row] = count;
                            cells.Add(cell);
                            remap.Add(c - 1);
                        }
                        else
                        {
                            newMap[col, row] = m_CellMap[i, j];
                        }
                    }
                }
        }

        m_Cells                                    = cells;
        m_CellMap                                  = newMap;
        ControlData.GridHorizontal.NumberOfRows    = height;
        ControlData.GridHorizontal.NumberOfColumns = width;
        ControlData.GridHorizontal.ActiveCellsCount = cells.Count;
        DetectGridBlocks();
        CommitCellRemap(remap, previousCellCount);
    }

    /// <summary>
    ///     Clean the Cellmap and remove all 0's rows and columns beside the grid
    /// </summary>
    public void CleanCellMap()
    {
        // Crops the map to the bounding box of the active cells, keeping no ghost margin, and
        // renumbers them in map order. Example: active cells spanning columns 3-7 and rows 2-5
        // give a 5 by 4 map, and a cell at column 3 moves to column 1. The active count is not
        // changed, and blocks are not redetected here.
        var minRow = int.MaxValue;
        var minCol = int.MaxValue;
        var maxRow = int.MinValue;
        var maxCol = int.MinValue;
        int width, height;
        int[,] newMap;
        int l;
        var previousCellCount = ControlData.GridHorizontal.ActiveCellsCount;

        // Compute min and max values
        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
        {
            l = m_CellMap[i, j];
            if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                var cell = m_Cells[l - 1];
                minRow = Math.Min(minRow, cell.Row);
                minCol = Math.Min(minCol, cell.Col);
                maxRow = Math.Max(maxRow, cell.Row);
                maxCol = Math.Max(maxCol, cell.Col);
            }
        }

        List<Cell> cells = new();
        List<int> remap = new();
        width  = maxCol - minCol + 1;
        height = maxRow - minRow + 1;
        newMap = new int[width, height];
        Array.Clear(newMap, 0, width * height);
        var newId = 0;
        for (var j = 0; j < ControlData.GridHorizontal.NumberOfRows; j++)
        for (var i = 0; i < ControlData.GridHorizontal.NumberOfColumns; i++)
        {
            l = m_CellMap[i, j];
            if (l > 0 && l <= ControlData.GridHorizontal.ActiveCellsCount)
            {
                newId++;
                var cell = m_Cells[l - 1];
                cell.ID     =  newId;
                cell.Row    -= minRow - 1;
                cell.Col = cell.Col - minCol + 1;
                newMap[cell.Col - 1, cell.Row - 1] = newId;
                cells.Add(cell);
                remap.Add(l - 1);
            }
        }

        m_Cells                                   = cells;
        m_CellMap                                 = newMap;
        ControlData.GridHorizontal.NumberOfRows    = height;
        ControlData.GridHorizontal.NumberOfColumns = width;
        CommitCellRemap(remap, previousCellCount);
    }
    #endregion

    #region EFDC DP parallel computation

    public float[] MPI_SubDomain()
    {
        // Returns a 1-based domain number per cell as a float. With the Domain method the stored
        // cell.Domain is used, with NaN for unlabelled cells. Otherwise the number comes from the
        // width and height cuts through isInSide. Without a decomposition or cuts, every entry
        // stays 0.
        var value = new float[LC];
        if (Decomp == null)
            return value;

        if (Decomp.Method == DecompositionMethod.Domain)
        {
            for (var i = 0; i < LC; i++)
            {
                var cell = Cells[i];
                value[i] = cell != null && cell.Domain > 0 ? cell.Domain : float.NaN;
            }

            return value;
        }

        if (Decomp.Widths == null || Decomp.Heights == null)
            return value;

        for (var l = 0; l < LC; l++)
        {
            var cell = Cells[l];
            value[l] = this.isInSide(cell);
        }

        return value;
    }

    /// <summary>
    /// Signature of every input that drives <see cref="MPI_SubDomain"/>: cell count, grid
    /// dimensions, the decomposition object, its cut mode, every width/height entry and the
    /// domain index of each cell.
    /// </summary>
    public int MPI_SubDomainStamp()
    {
        // Callers can compare stamps to decide whether MPI_SubDomain needs recomputing. As with
        // any hash, equal stamps point to equal inputs but do not guarantee them.
        var hash = new System.HashCode();
        hash.Add(this.LC);
        hash.Add(this.IC);
        hash.Add(this.JC);
        hash.Add(this.Decomp);
        if (this.Decomp != null)
        {
            hash.Add(this.Decomp.Method);
            hash.Add(this.Decomp.Widths?.Count ?? -1);
            if (this.Decomp.Widths != null)
                foreach (var w in this.Decomp.Widths)
                    hash.Add(w);

            hash.Add(this.Decomp.Heights?.Count ?? -1);
            if (this.Decomp.Heights != null)
                foreach (var h in this.Decomp.Heights)
                    hash.Add(h);
        }

        var cellSample = Math.Min(this.LC, this.Cells.Count);
        for (var l = 0; l < cellSample; l++)
            hash.Add(this.Cells[l]?.Domain ?? 0);

        return hash.ToHashCode();
    }

    private float isInSide(Cell cell)
    {
        // Domains are counted rectangle by rectangle: columns within a band of rows, and bands
        // from the first row cut upward. With two widths and two heights the numbers are 1, 2 in
        // the first band and 3, 4 in the second. Cumulative offsets are clamped to JC and IC, and
        // a cell matching no rectangle gives NaN.
        var domain  = 0f;
        bool inRow = false, inCol = false;
        if (Decomp.Widths == null || Decomp.Heights == null)
            return float.NaN;

        var cuts    = Decomp.Widths.ToArray();
        var rowCuts = Decomp.Heights.ToArray();
        var nCuts   = cuts.Length;
        var nRowCut = rowCuts.Length;
        var offsetH   = 0;
        var offsetV = 0;
        for (var j = 0; j < nRowCut; j++)
        {
            offsetH += rowCuts[j];
            if (offsetH > JC)
                offsetH = JC;

            inRow = j == 0 && cell.Row <= offsetH || j > 0 && cell.Row <= offsetH && cell.Row > rowCuts[j - 1];
            offsetV   = 0;
            for (var i = 0; i < nCuts; i++)
            {
                domain++;
                offsetV += cuts[i];
                if (offsetV > IC)
                    offsetV = IC;

                inCol = i == 0 && cell.Col <= offsetV || i > 0 && cell.Col <= offsetV && cell.Col > cuts[i - 1];
                if (inRow && inCol)
                    return domain;
            }
        }

        return float.NaN;
    }

    /// <summary>
    /// Updates cell domain indices in the decomposition based on the provided decomposition.
    /// </summary>
    /// <param name="decomp">The decomposition containing grid design and cell allocations.</param>
    /// <returns>Cell counts per grid design sub-domain, or null if decomposition is invalid.</returns>
    public int[] UpdateCellDomainIndex(Decomposition decomp)
    {
        // Counts active cells in each rectangle of the cuts, over 0-based map rows [topRow,
        // offsetH) and columns [rightCol, offsetV), with cumulative offsets clamped to JC and IC.
        // The returned array has one count per rectangle, in the order isInSide numbers them.
        // Counts of non-empty rectangles are appended to decomp.Cells, which is not cleared first.
        // Example: widths {3, 3} and heights {2} on a 6 by 2 grid count columns 0-2 and 3-5.
        if (decomp == null || m_CellMap == null)
            return null;
        decomp.Cells = decomp.Cells ?? new List<int>();
        var cuts = decomp.Widths.ToArray();
        var rowCuts  = decomp.Heights.ToArray();
        var nCuts    = cuts.Length;
        var nRowCuts   = rowCuts.Length;

        // count the cells for each sub domain
        int[] decompMap = new int[nCuts * nRowCuts];
        var decompIndex = 0;
        var count    = 0;
        var offsetH    = 0;
        var offsetV  = 0;
        var topRow   = 0;
        var rightCol    = 0;
        for (var j = 0; j < nRowCuts; j++)
        {
            offsetH += rowCuts[j];
            if (offsetH > JC)
                offsetH = JC;

            rightCol = offsetV = 0;
            for (var i = 0; i < nCuts; i++)
            {
                count++;
                offsetV += cuts[i];
                if (offsetV > IC)
                    offsetV = IC;

                // count the active cells of the block
                var found = 0;
                for (var k = topRow; k < offsetH; k++)
                for (var l = rightCol; l < offsetV; l++)
                {
                    var kl = m_CellMap[l, k];
                    if (kl > 0 && kl <= ControlData.GridHorizontal.ActiveCellsCount)
                        found++;
                }

                // update the index to the last valid cell
                rightCol         = offsetV;
                decompMap[decompIndex++] = found;
                if (found > 0)
                    decomp.Cells.Add(found);
                else
                    count--;
            }

            topRow = offsetH;
        }

        return decompMap;
    }

    public SubDomainTopology SubDomainTopology(int[] hcuts, int[] vcuts, bool labelCells = true)
    {
        // Builds one sub-domain per non-empty rectangle (hcuts are column widths, vcuts row
        // heights), with the last cut in each direction stretched to the grid edge. IDs run
        // consecutively over non-empty rectangles because id steps back for an empty one. The node
        // ID is 0-based, while cell.Domain, written when labelCells is set, is 1-based. Each node
        // links to existing south, west, east and north nodes with direction codes 3, 1, 2 and 4.
        var RSwitch = hcuts == null || vcuts == null;
        if (RSwitch) return null;

        var ncuts    = hcuts.Length;
        var nvcuts   = vcuts.Length;
        var nodeList = new List<SubDomain>(); // need an array 2D [][] of subdomains when finished
        var edgeList = new List<SubDomainComm>();
        var nodeMap  = new SubDomain[ncuts, nvcuts];

        var id     = 0;
        var jj   = 1;
        var jjj       = 1;
        var offsetH     = 1;
        var offsetV   = 1;
        for (var j = 0; j < nvcuts; j++)
        {
            // the cutting increment is allways rows
            jj += vcuts[j];
            if (j == nvcuts - 1 || jj > JC + 1)
                jj = JC + 1;

            offsetV = offsetH = 1;
            for (var i = 0; i < ncuts; i++)
            {
                id++;
                offsetH += hcuts[i];
                // Example: hcuts {4, 4} on 10 columns give columns 1-4 and, because the last cut
                // runs to IC + 1, columns 5-10.
                if (i == ncuts - 1 || offsetH > IC + 1)
                    offsetH = IC + 1;

                // create a sub domain
                List<int> cells = new();
                var count  = 0;
                for (var n = jjj; n < jj; n++)
                for (var k = offsetV; k < offsetH; k++)
                {
                    var cell = this.Cell(k, n);
                    if (cell != null)
                    {
                        cells.Add(cell.ID + 1);
                        if (labelCells)
                            cell.Domain = id;

                        count++;
                    }
                }

                if (count > 0)
                {
                    nodeMap[i, j]      = new SubDomain(this);
                    nodeMap[i, j].C    = i;
                    nodeMap[i, j].R = j;
                    nodeMap[i, j].ID   = id - 1;
                    nodeMap[i, j].I1     = offsetV;
                    nodeMap[i, j].I2     = offsetH - 1;
                    nodeMap[i, j].J1     = jjj;
                    nodeMap[i, j].J2     = jj - 1;
                    nodeMap[i, j].Count  = count;
                    nodeMap[i, j].Cells  = cells.ToArray();
                    nodeList.Add(nodeMap[i, j]);
                }

                offsetV = offsetH;
                if (count == 0)
                    id--;
            }

            jjj = jj;
        }

        var nn = 0;
        var ne = 0;
        foreach (var itm in nodeList)
        {
            var j = itm.R;
            var i   = itm.C;
            if (j > 0)
                if (nodeMap[i, j - 1] != null)
                {
                    itm.South = nodeMap[i, j - 1];
                    var comm        = new SubDomainComm(this, itm, nodeMap[i, j - 1], ne, 3, true);
                    itm.Comms.Add(comm);
                    edgeList.Add(comm);
                    ne++;
                }

            if (i > 0)
                if (nodeMap[i - 1, j] != null)
                {
                    itm.West = nodeMap[i - 1, j];
                    var comm = new SubDomainComm(this, itm, nodeMap[i - 1, j], ne, 1, true);
                    itm.Comms.Add(comm);
                    edgeList.Add(comm);
                    ne++;
                }

            if (i < ncuts - 1)
                if (nodeMap[i + 1, j] != null)
                {
                    itm.East = nodeMap[i + 1, j];
                    var comm = new SubDomainComm(this, itm, nodeMap[i + 1, j], ne, 2, true);
                    itm.Comms.Add(comm);
                    edgeList.Add(comm);
                    ne++;
                }

            if (j < nvcuts - 1)
                if (nodeMap[i, j + 1] != null)
                {
                    itm.North = nodeMap[i, j + 1];
                    var comm       = new SubDomainComm(this, itm, nodeMap[i, j + 1], ne, 4, true);
                    itm.Comms.Add(comm);
                    edgeList.Add(comm);
                    ne++;
                }

            // index records the running edge count after this node's own edges, so consecutive
            // nodes bound their edge ranges.
            itm.index = ne;
            nn++;
        }

        return new SubDomainTopology(this)
        {
                nodes   = nodeList,
                edges = edgeList,
                nnodes = nn,
                nedges = ne
        };
    }

    /// <summary>
    ///     Gets the computation cells (MESH cells) for the DP parallel decomposition setup
    /// </summary>
    /// <param name="decomp"></param>
    public SubDomainTopology GetDcompSubDomains(Decomposition decomp)
    {
        // Cells are relabelled only when the method is not Domain, because with that method
        // cell.Domain already holds the assignment MPI_SubDomain reads. The graph is kept in
        // MpiGraph for WriteToFiles. A null decomposition returns null and leaves MpiGraph as it
        // was.
        SubDomainTopology graph = null;
        // now we print based on the sub-domain cuts
        if (decomp != null)
        {
            var cuts  = decomp.Widths.ToArray();
            var rowCuts = decomp.Heights.ToArray();
            // current version uses indexing to find mesh cells using 1 based indexing
            graph = this.SubDomainTopology(cuts, rowCuts, decomp.Method != DecompositionMethod.Domain);
            MpiGraph = graph;
        }

        return graph;
    }

    #endregion
}
