/*
 * Wraps one EFDC model parameter as a map layer. It holds the field request (station, time,
 * vertical level and option codes) that picks which values the layer shows, the I/J/K index
 * windows that limit the cells, and the unit settings that turn model values into displayed ones.
 * The option setters never change the request in place: each one builds a new record with `with`
 * and assigns it to m_request. The same state is written to and read back from INI sections,
 * copied between layers by UpdateSetting, and used to title legends. Native rendering bakes the
 * layer's polylines into one shape layer only when a stamp of their inputs changes. Picking,
 * selection and cell editing go through the model grid, and the export methods turn plotted cells
 * into GeoTIFF, KML or plain point lines.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Data.InputDataModels;
using System.Xml;
using System.Drawing;
using EVRALIX.Common.Geometry;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC.Modules;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Visualization.Layers;
using Parameter = EVRALIX.EFDC.Parameter.Parameter;
using EE_Contour = EVRALIX.Visualization.Contouring.EE_Contour;
using CoordinateSystem = ProjNet.CoordinateSystems.CoordinateSystem;

namespace EVRALIX
{
    public class EFDC_Layer : Common.ViewLayers.Layer, Common.ViewLayers.ILayerNativeRender, EVRALIX.EFDC.FieldData.IFieldLayer
    {
        #region Common data

        //
        protected EE_EditCell m_EditCell = new EE_EditCell();
        /// <summary>
        /// The cell last handed to Properties; PropertiesUpdate writes edits back to this same
        /// cell, so Properties must run before any update fires.
        /// </summary>
        protected Cell m_cell;
        /// <summary>
        /// Is the time conistent between layer copmparisons?
        /// </summary>
        public override bool FollowsViewTime { get { return false; } }

        /// <summary>
        /// Numeric display format for the layer's values.
        /// </summary>
        public string Format { get; set; } = "F3";
        /// <summary>
        /// Unit text used by NameWithUnits for the vector, DZ and DO names; only the stream INI
        /// writer saves it, and ReadIniFile reads it back with an empty default.
        /// </summary>
        public string LayerUnits { get; set; } = "";
        /// <summary>
        /// The generated name, kept apart from Name; the constructors start it equal to Name, and
        /// UpdateSetting and the INI round trip carry it separately.
        /// </summary>
        public string AutoName { get; set; } = "";
        /// <summary>Set once the user has edited the layer's settings, so automatic changes leave them be.</summary>
        public bool IsUserChanged { get; set; }
        /// <summary>Whether the layer name carries its units, e.g. "Depth (m)".</summary>
        public bool ShowUnit { get; set; } = true;
        /// <summary>Whether the layer draws its station markers (and shows them in its legend).</summary>
        public bool IsMarkerVisible { get; set; }
        /// <summary>The units text the layer carries over when copied from another layer.</summary>
        public string UnitsLabel { get; set; } = "";
        /// <summary>Whether the cell outlines are drawn over the layer.</summary>
        public bool ShowGrid { get; set; }
        /// <summary>How front faces are drawn in 3-D.</summary>
        public PolygonMode FrontMode { get; set; } = PolygonMode.Fill;
        /// <summary>How back faces are drawn in 3-D: filled (SetSolidFill) or as lines.</summary>
        public PolygonMode BackMode { get; set; } = PolygonMode.Fill;
        /// <summary>Whether back faces are culled in 3-D.</summary>
        public bool CullFace { get; set; }
        /// <summary>Whether the 3-D surface is drawn as a wire frame.</summary>
        public bool WireFrame { get; set; }
        /// <summary>The lighting material of the 3-D surface; null uses the default lighting.</summary>
        public Material Material { get { return m_material; } set { m_material = value; } }
        protected Material m_material;
        /// <summary>Whether the 3-D mesh carries vertex normals (and so is lit).</summary>
        protected bool m_usenormals;
        /// <summary>The unit system the layer's values were last converted to.</summary>
        protected Common.UnitConversion.UnitSystem m_unit;

        /// <summary>
        /// Assigning the whole request also decides whether Level reads back, because m_hasLevel is
        /// recomputed here but not by the single-option setters below.
        /// </summary>
        public EVRALIX.EFDC.FieldData.FieldRequest Request
        {
            get { return m_request; }
            set
            {
                // A null assignment becomes a fresh request with no vertical mode, so m_request is
                // never null and the option getters below read it without checks.
                var next = value ?? new EFDC.FieldData.FieldRequest { Vertical = null };
                m_request = next;
                // A non-null Vertical is what makes the level read back as present.
                m_hasLevel = m_request.Vertical != null;
            }
        }
        /// <summary>
        /// Upper I, J and K bounds start at int.MaxValue, which AxisWindow treats as reaching the
        /// grid's top, so a new layer covers every index.
        /// </summary>
        protected int m_i2 = int.MaxValue;
        protected int m_j2 = int.MaxValue;
        protected int m_k2 = int.MaxValue;
        private EVRALIX.EFDC.FieldData.FieldRequest m_request = new EFDC.FieldData.FieldRequest { Vertical = null };
        /// <summary>
        /// Each option property from here on reads one field of m_request and writes by swapping in
        /// a copy made with `with`.
        /// </summary>
        public int StationId
        {
            get { return m_request.StationId; }
            set { m_request = m_request with { StationId = value }; }
        }

        public int BlockTimeId
        {
            get { return m_request.BlockTimeId; }
            set { m_request = m_request with { BlockTimeId = value }; }
        }
        public int ToxicOption
        {
            get { return m_request.ToxicOption; }
            set { m_request = m_request with { ToxicOption = value }; }
        }

        public int ClassOption
        {
            get { return m_request.ClassOption; }
            set { m_request = m_request with { ClassOption = value }; }
        }

        public bool UseIce
        {
            get { return m_request.UseIce; }
            set { m_request = m_request with { UseIce = value }; }
        }

        public bool isAvgcells
        {
            get { return m_request.AverageCells; }
            set { m_request = m_request with { AverageCells = value }; }
        }

        /// <summary>
        /// The legacy layer option, forwarded to the request's vertical mode.
        /// </summary>
        public int LayerOption
        {
            // Derived from the request's vertical mode rather than stored, so it follows any
            // Request, Level or LayerOption assignment.
            get { return m_request.LegacyLayerOption(); }

            set
            {
                // The current level is read before m_request is replaced, so the new vertical mode
                // keeps the level and layer weights the layer already had; m_hasLevel is not
                // touched here.
                var legacy = Level;
                // The mode comes from the legacy code and the vertical domain of m_par, so the
                // parameter must be assigned before this setter runs; StampGeometryIdentity keeps
                // that order.
                var mode = EVRALIX.EFDC.FieldData.VerticalMode.FromLegacyLayerOption(
                    value,
                    EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(m_par),
                    legacy);
                // Level and LayerWeights are laid back over the chosen mode; LayerWeights stays
                // null unless the old level was a float array.
                m_request = m_request with
                {
                    Vertical = mode with
                    {
                        Level = EVRALIX.EFDC.FieldData.VerticalMode.ParseLevel(legacy),
                        LayerWeights = legacy as float[],
                    },
                };
            }
        }
        public int WQOption
        {
            get { return m_request.WQOption; }
            set { m_request = m_request with { WQOption = value }; }
        }
        public float DOCutoff
        {
            get { return m_request.DOCutoff; }
            set { m_request = m_request with { DOCutoff = value }; }
        }

        /// <summary>
        /// The layer's level: the layer weights when set, otherwise the vertical
        /// mode's level. Writes go through the request.
        /// </summary>
        public object Level
        {
            get
            {
                // Reads null when there is no vertical mode, and also when the last Request or
                // Level assignment left m_hasLevel false, even if a vertical mode exists.
                var @field = m_request.Vertical;
                if (@field == null || !m_hasLevel) return null;
                // Layer weights take precedence over the scalar level; a float array is returned
                // as is, and any other weights collection is copied out with ToArray.
                return @field.LayerWeights != null
                    ? (object)@field.LayerWeights as float[] ?? @field.LayerWeights.ToArray()
                    : @field.Level;
            }

            set
            {
                // Starts from the depth-averaged mode when no vertical mode exists yet, then
                // stores the parsed level and, only for a float array value, the weights; any
                // other value leaves LayerWeights null.
                m_request = m_request with
                {
                    Vertical = (m_request.Vertical ?? EFDC.FieldData.VerticalMode.DepthAveraged) with
                    {
                        Level = EFDC.FieldData.VerticalMode.ParseLevel(value),
                        LayerWeights = value as float[],
                    },
                };
                // Assigning null hides the level from the getter but leaves the vertical mode in
                // the request.
                m_hasLevel = value != null;
            }
        }

        public float TimeLen
        {
            get { return m_request.TimeLen; }

            set { m_request = m_request with { TimeLen = value }; }
        }
        public int TimeOption
        {
            get { return m_request.TimeOption; }

            set { m_request = m_request with { TimeOption = value }; }
        }
        public bool OrthorPositive
        {
            get { return m_request.OrthogonalityPositive; }

            set { m_request = m_request with { OrthogonalityPositive = value }; }
        }

        public bool FixedLayer { get; set; } = false;
        public double[] Times { get; set; } = null;
        public bool FixedTime { get; set; } = false;

        /// <summary>
        /// Time aggregation for multi-time requests.
        /// </summary>
        public EFDC.TimeAggregationOption Aggregation { get; set; } = EFDC.TimeAggregationOption.None;
        /// <summary>
        /// Begin and end of the aggregation window; the INI writers save both only when Aggregation
        /// is not None.
        /// </summary>
        public double AggregationBegin { get; set; } = 0;
        public double AggregationEnd { get; set; } = 0;

        protected int m_i1 = 0;
        protected int m_j1 = 0;
        protected int m_k1 = 0;

        /// <summary>
        /// Whether Level reads back; only the Request and Level setters change it.
        /// </summary>
        private bool m_hasLevel = false;
        public EVRALIX.Common.TimeSeries.TimeArray TimeArray = null;
        protected EFDC.Model m_model = null;
        protected Common.Enums.Group m_group = Common.Enums.Group.UNDEFINED;
        /// <summary>
        /// Drives units, legend titles, the K window's domain and the INI keys; NameWithUnits and
        /// PropertiesUpdate read it without a null check, so it must be set before they run.
        /// </summary>
        protected Parameter m_par = null;
        protected Common.UnitConversion.Units m_units = null;
        /// <summary>
        /// An explicit display unit abbreviation; when non-empty it takes priority in
        /// GetEffectiveDisplayUnits and in most NameWithUnits branches.
        /// </summary>
        public string DisplayUnitAbbr = "";
        public string DataFile = "";
        public EFDC.Parameter.View3DType Type3D;
        public int[] CellIdxs;
        public EFDC.Model Model
        {
            set { m_model = value; }
            get { return m_model; }
        }
        public Parameter Parameter
        {
            set { m_par = value; }
            get { return m_par; }
        }
        public Common.Enums.Group Group
        {
            set { m_group = value; }
            get { return m_group; }
        }

        public Common.UnitConversion.Units Units
        {
            set { m_units = value; }
            get { return m_units; }
        }

        /// <summary>
        /// Color used where a cell has no data.
        /// </summary>
        protected Color m_nodata = Color.FromArgb(0, Color.Transparent);
        /// <summary>
        /// Colour for cells without data: the KML fills use it for NaN values, and ReadIniFile
        /// resets it from the colour ramp's missing colour.
        /// </summary>
        public Color NoData
        {
            set { m_nodata = value; }
            get { return m_nodata; }
        }
        /// <summary>
        /// Saved and read under the INI key ClippingOptions.
        /// </summary>
        protected int m_blanking = 0;
        /// <summary>
        /// The clip bounds are floats here but go through the INI files as doubles and are cast
        /// back to float on reading.
        /// </summary>
        public float LowerClipValue = 0;
        public float UpperClipValue = 0;
        public int ClipGroupThreshold = 0;
        public int Blanking
        {
            set { m_blanking = value; }
            get { return m_blanking; }
        }

        /// <summary>
        /// Exposed one-based, stored zero-based: I1 = 5 stores m_i1 = 4 and reads back 5; I2, J1
        /// and J2 use the same shift.
        /// </summary>
        public int I1
        {
            set { m_i1 = value - 1; }
            get { return m_i1 + 1; }
        }

        public int I2
        {
            set { m_i2 = value - 1; }
            get { return m_i2 + 1; }
        }

        /// <summary>
        /// Which index the layout view sweeps.
        /// </summary>
        public int IndexSweepAxis { get; set; }

        public int J1
        {
            set { m_j1 = value - 1; }
            get { return m_j1 + 1; }
        }

        public int J2
        {
            set { m_j2 = value - 1; }
            get { return m_j2 + 1; }
        }

        /// <summary>
        /// The K bounds take no shift, so K1 = 0 stores 0; AxisWindow raises anything below 1 up to
        /// 1.
        /// </summary>
        public int K1
        {
            set { m_k1 = value; }
            get { return m_k1; }
        }

        public int K2
        {
            set { m_k2 = value; }
            get { return m_k2; }
        }

        /// <summary>
        /// Line style of the layer, carried onto its line objects.
        /// </summary>
        public Pen LineStyle
        {
            get { return m_line; }
            // Setting the style also pushes the same Pen object onto every existing polyline, so
            // the layer and its lines share one Pen.
            set
            {
                m_line = value;
                foreach (var o in Objects)
                {
                    if (o is Polyline3D gn)
                        gn.Style = m_line;
                }
            }
        }

        /// <summary>
        /// Index windows of the layer, clamped to the grid.
        /// </summary>
        public IndexWindow WindowI => AxisWindow(m_i1 + 1, m_i2, 3, m_model?.Grid?.IC ?? 0, 1);
        public IndexWindow WindowJ => AxisWindow(m_j1 + 1, m_j2, 3, m_model?.Grid?.JC ?? 0, 1);

        // Sediment and water quality layers use KB, the rest the grid's KC.
        public IndexWindow WindowK => AxisWindow(m_k1, m_k2, 1, KTop, 0);

        /// <summary>
        /// With no model this returns 0, below WindowK's floor of 1, so WindowK becomes (1, 1, not
        /// blanked); a null parameter counts as the grid domain.
        /// </summary>
        private int KTop
        {
            get
            {
                if (m_model == null) return 0;
                EFDC.Parameter.View3DType domain =
                    m_par == null ? View3DType.Grid : m_par.View3D;
                return domain is View3DType.SEDIMENT or View3DType.WATERQUALITY
                    ? m_model.KB
                    : m_model.Grid?.KC ?? 0;
            }
        }

        private static IndexWindow AxisWindow(int lo, int rawHi, int floor, int ceiling, int hiOffset)
        {
            // A grid whose top is below the floor yields a one-index window at the floor that is
            // not flagged as blanked.
            if (ceiling < floor) return new IndexWindow(floor, floor, false);

            // Testing rawHi against the ceiling first means rawHi + hiOffset is never computed for
            // int.MaxValue, where adding 1 would overflow.
            int hi = rawHi >= ceiling ? ceiling : rawHi + hiOffset;

            lo = Math.Clamp(lo, floor, ceiling);
            // hi is clamped from lo upward so the window never inverts; an upper bound stored
            // below the lower one collapses to lo.
            hi = Math.Clamp(hi, lo, ceiling);
            return new IndexWindow(lo, hi, lo > floor || hi < ceiling);
        }

        public readonly record struct IndexWindow(int Lo, int Hi, bool IsBlanked);

        /// <summary>
        /// IFieldLayer's Name and Labels are implemented explicitly and only forward to the base
        /// layer's own members.
        /// </summary>
        string EVRALIX.EFDC.FieldData.IFieldLayer.Name { get => Name; set => Name = value; }

        EVRALIX.Common.ViewLayers.LabelList EVRALIX.EFDC.FieldData.IFieldLayer.Labels
        { get => Labels; set => Labels = value; }
        #endregion

        #region Constructors for the class
        /// <summary>
        /// Constructors
        /// </summary>
        public EFDC_Layer(int id) : base(id) {
            // The context menu is built here, before any model or 3-D flag is set, so its Zoom
            // item depends on m_isView3D as it stands at construction; AutoName starts as the base
            // layer's default name.
            InitContexMenu(); m_type = Common.ViewLayers.LayerType.EFDC; AutoName = Name;
        }

        public EFDC_Layer(int id, EVRALIX.EFDC.Model model) : this(id)
        {
            m_model = model;
            // Coordinate system and bounds are taken from the model as soon as it is attached.
            UpdateCoordSys();
        }

        public EFDC_Layer(int id, EVRALIX.EFDC.Model model, EVRALIX.EFDC.Parameter.Parameter par) : this(id, model)
        {
            m_par = par;
            // The group is read from the parameter, so par must not be null with this constructor.
            m_group = par.Group;
        }

        public EFDC_Layer(int id, EVRALIX.EFDC.Model model, EVRALIX.EFDC.Parameter.Parameter par, string name) : this(id, model, par)
        {
            // AutoName is reset to the explicit name so both start equal.
            this.Name = name;
            this.AutoName = this.Name;

        }

        /// <summary>
        /// Stamp a grid-family layer with its parameter, generated name and fixed
        /// layer and time options.
        /// </summary>
        protected void StampGeometryIdentity(EVRALIX.EFDC.Parameter.Parameter par, string generatedName)
        {
            // Parameter is assigned first because the LayerOption setter below reads m_par to pick
            // the vertical domain.
            Parameter = par;
            FixedLayer = true;
            EVRALIX.EFDC.FieldData.FieldLayerNaming.ApplyGeneratedName(this, generatedName);
            LayerOption = 0;
            FixedTime = true;
            TimeIdx = 0;
        }

        /// <summary>
        /// The geometry stamp plus the parameter's group and, for 3D families, the
        /// 3D view flag.
        /// </summary>
        protected void StampGridFamilyIdentity(EVRALIX.EFDC.Parameter.Parameter par, bool isView3D)
        {
            // The generated name is the parameter's own name; IsView3D is only ever turned on
            // here, never off.
            StampGeometryIdentity(par, par.Name);
            Group = par.Group;
            if (isView3D) IsView3D = true;
        }

        #endregion

        #region Override methods
        public void UpdateCoordSys()
        {
            if (m_model != null)
            {
                // A coordinate system stored on the grid takes priority and sets UtmZone to 0;
                // otherwise one is built from the input data's horizontal zone and option, which
                // must then be present.
                if (m_model.Grid.CoordSys != null)
                {
                    this._coordSys = m_model.Grid.CoordSys;
                    UtmZone = 0;

                }
                else
                {
                    int utmZone = m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;
                    CoordSysOpt opt = m_model.JsonInputData.CoordinateSystems.Horizontal.Option;
                    this._coordSys = Cartography.GetCoordSys(utmZone, opt == CoordSysOpt.StateplaneFIPS);
                    UtmZone = utmZone;
                    if (opt == CoordSysOpt.StateplaneFIPS) UtmZone = 0; // Hide StatePlaneFIPS

                }
                // Bounds come from the grid extents in its current coordinates, and the view
                // transforms are refreshed against the current viewer afterwards.
                this.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
                this.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);

                this.UpdateTransformations(m_viewer);
            }
        }

        /// <summary>
        /// Reprojects the model in place before adopting the new system: the grid and, when
        /// present, the LPT module are converted with one transform from the old system to the new
        /// one.
        /// </summary>
        public override void SetCoordSys(CoordinateSystem coordSys, bool updateBounds = false)
        {
            // Only reference equality short-circuits; an equivalent system in another object still
            // goes through conversion.
            if (coordSys == _coordSys) return;
            // With no current system there is nothing to convert from, so the new one is adopted
            // directly.
            if (_coordSys != null)
            {
                try
                {
                    var trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    m_model.Grid.ConvertToCoordSys(trans);
                    m_model.LPTModule?.ConvertToCoordSys(trans);
                }
                catch (Exception ex)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(
                        "Unable to convert the grid to the new coordinate system: " + ex.Message);
                    // On failure the base setter is skipped, so the layer keeps its old coordinate
                    // system.
                    return;
                }
            }
            base.SetCoordSys(coordSys, updateBounds);
        }

        /// <summary>
        /// Get selected object or list of objects
        /// </summary>
        /// <param name="indices">The indices into the list of objects in the layer</param>
        /// <returns></returns>
        public override EVRALIX.Common.SystemHelpers.SelectedObject GetSelectedObject(int[] indices)
        {
            return null;
        }

        public virtual void UpdateParameterData() { }

        #region Event Handling

        public event EventHandler<EFDCDataEventArgs> DataSaving;

        /// <summary>
        /// Raises DataSaving with the caller's sender passed through, not this layer.
        /// </summary>
        public void OnDataSaving(object sender, EFDCDataEventArgs e)
        {
            DataSaving?.Invoke(sender, e);
        }
        #endregion End of Event handling

        /// <summary>
        /// Only the back-face mode changes; FrontMode stays as it was.
        /// </summary>
        public void SetSolidFill()
        {
            BackMode = PolygonMode.Fill;
        }

        public virtual void Push(EVRALIX.EFDC.FieldData.FieldProduct product)
        {
            // The base version only rejects a null product and does nothing else with it.
            if (product == null) throw new ArgumentNullException(nameof(product));
        }

        /// <summary>
        /// Copies display and request settings from another EFDC_Layer; any other object is
        /// ignored.
        /// </summary>
        public virtual void UpdateSetting(object lyr)
        {
            if (lyr is EFDC_Layer)
            {
                EFDC_Layer lyr1 = (EFDC_Layer)lyr;

                // Take the live parameter off the source layer's model.
                if (lyr1.Parameter != null && lyr1.Model != null)
                {
                    // Looking the parameter up by ID on the source model gives that model's own
                    // instance; with no source parameter or model, m_par keeps its old value.
                    m_par = lyr1.Model.GetParameter(lyr1.Parameter.ID);
                }
                m_model = lyr1.Model;
                m_group = lyr1.Group;
                FixedTime = lyr1.FixedTime;
                Time = lyr1.Time;
                TimeIdx = lyr1.TimeIdx;
                FixedLayer = lyr1.FixedLayer;
                Format = lyr1.Format;
                // Assigning through Request recomputes m_hasLevel from the copied vertical mode.
                Request = lyr1.Request;
                // m_line is set directly, bypassing the LineStyle setter, so existing polylines
                // take the new style only at the next SyncNative.
                m_line = lyr1.LineStyle;
                m_visible = lyr1.IsVisible;
                m_type = lyr1.Type;
                m_legend = lyr1.IsLegendOn;
                Name = lyr1.Name;
                AutoName = lyr1.AutoName;
                DataFile = lyr1.DataFile;
                UnitsLabel = lyr1.UnitsLabel;
                LayerUnits = lyr1.LayerUnits;
                DisplayUnitAbbr = lyr1.DisplayUnitAbbr;

                // The ramp is only updated, never created, so a layer without a ramp ignores the
                // source's ramp.
                if (ColorRamp != null)
                {
                    ColorRamp.UpdateSetting(lyr1.ColorRamp);
                }
            }
        }
        #endregion


        public bool HasDisplayUnitOverride => !string.IsNullOrEmpty(DisplayUnitAbbr);

        /// <summary>
        /// Order: a known override abbreviation, then the DO option units, the class units, the
        /// units set on the layer, and finally the parameter's display units. An override
        /// abbreviation that GetUnits does not know falls straight to the display units, skipping
        /// the middle steps.
        /// </summary>
        public Common.UnitConversion.Units GetEffectiveDisplayUnits()
        {
            if (HasDisplayUnitOverride)
            {
                var abbr = Common.UnitConversion.Units.GetUnits(DisplayUnitAbbr);
                return abbr ?? m_par?.DisplayUnits;
            }

            var units = DoOptionUnits()
                           ?? m_par?.ClassUnits(ClassOption)
                           ?? m_units
                           ?? m_par?.DisplayUnits;

            return units;
        }

        private Common.UnitConversion.Units DoOptionUnits()
        {
            // Only the DO parameter has option units: the first unit GetDoOpt returns for the
            // current WQOption and DOCutoff is used, or null when it returns none.
            if (m_par == null || m_par.ID != EVRALIX.Common.Enums.Parameters.DO) return null;

            EFDC.Parameter.WaterQuality.DissolvedOxygen.GetDoOpt(WQOption, DOCutoff, out var units);
            return (units != null && units.Length > 0) ? units[0] : null;
        }

        public Common.UnitConversion.Units GetModelUnits()
        {
            // Same chain as the display units without the override and without the layer's own
            // m_units, ending at the parameter's model units.
            var units = DoOptionUnits()
                           ?? m_par?.ClassUnits(ClassOption)
                           ?? m_par?.ModelUnits;
            return units;
        }

        /// <summary>
        /// Converts from model to display units, and passes the value through unchanged when either
        /// side is unknown. With no override and no DO or class units, the display side falls to
        /// m_units, so the conversion runs from the parameter's model units to m_units.
        /// </summary>
        public double ToDisplay(double modelValue)
        {
            var disp = GetEffectiveDisplayUnits();
            var modl = GetModelUnits();

            if (disp == null || modl == null)
                return modelValue;

            return Common.UnitConversion.Units.Convert(modelValue, modl, disp);
        }

        protected LegendContent BuildColorRampLegend()
        {
            return BuildColorRampLegend(ColorRamp, Parameter);
        }

        /// <summary>
        /// Build the ramp legend from an explicit ramp and parameter.
        /// </summary>
        protected LegendContent BuildColorRampLegend(
            EVRALIX.Common.Graphics.ColorRamp ramp, Parameter par)
        {
            // Returns null when there is no ramp or parameter to show.
            if (par == null || ramp == null) return null;

            double minValue = ramp.MinValue;
            double maxValue = ramp.MaxValue;
            string under = null;
            string over = null;
            bool reverse = ramp.IsReverseLegend;

            // overview is true only for this layer's own parameter; only then do the display
            // override, the NameWithUnits title and the DO naming apply.
            bool overview = ReferenceEquals(par, Parameter);
            EVRALIX.Common.UnitConversion.Units disp = overview && HasDisplayUnitOverride
                ? GetEffectiveDisplayUnits() : null;

            // For these three parameters the ends are labelled N and P, the numbers stay as raw
            // ramp bounds and the legend is never reversed.
            bool nutrient = par.ID == EVRALIX.Common.Enums.Parameters.NLF
                         || par.ID == EVRALIX.Common.Enums.Parameters.PKND
                         || par.ID == EVRALIX.Common.Enums.Parameters.SNH4;
            if (nutrient)
            {
                under = "N";
                over = "P";
                reverse = false;
            }
            else if (ramp.MinValue == float.MinValue || ramp.MaxValue == float.MaxValue)
            {
                // A ramp with either bound at the float limit gets fixed ±1e+32 end labels and no
                // reversal, again with raw bounds.
                under = "-1e+32";
                over = "1e+32";
                reverse = false;
            }
            else if (this is EE_Volume)
            {
                // The optional override shifts the shown number, not the data.
                var src = par.UnitSystem == EVRALIX.Common.UnitConversion.UnitSystem.Metric
                    ? par.DisplayUnits
                    : GetModelUnits();
                // EE_Volume bounds are converted only under a display override for the layer's own
                // parameter, from the parameter's display units for metric parameters or from the
                // model units otherwise; without an override the raw bounds are shown.
                if (disp != null && src != null)
                {
                    minValue = Common.UnitConversion.Units.Convert(ramp.MinValue, src, disp);
                    maxValue = Common.UnitConversion.Units.Convert(ramp.MaxValue, src, disp);
                }
            }
            else
            {
                // Every other layer converts each bound: through ToDisplay when an override exists
                // for its own parameter, else through the parameter's DisplayValue.
                minValue = overview ? GetLegendDisplayValue(ramp.MinValue) : par.DisplayValue(ramp.MinValue);
                maxValue = overview ? GetLegendDisplayValue(ramp.MaxValue) : par.DisplayValue(ramp.MaxValue);
            }

            // The title takes its units from NameWithUnits for the layer's own parameter and from
            // the parameter itself otherwise.
            string title = overview
                ? NameWithUnits
                : par.NameWithUnits();

            // Dissolved-oxygen options use the layer name as the title.
            if (overview && par.ID == EVRALIX.Common.Enums.Parameters.DO && WQOption != 0)
                title = Name;

            // Numbers on the legend use the layer's Format, and the ramp is turned into colour
            // stops.
            var item = new LegendRamp(
                title,
                Common.ViewLayers.ColorRampConverter.ToStops(ramp),
                minValue,
                maxValue,
                Format,
                reverse,
                under,
                over);

            return new LegendContent(Name, new[] { (LegendItem)item });
        }

        /// <summary>
        /// The shown number for a ramp bound.
        /// </summary>
        private double GetLegendDisplayValue(float value)
        {
            // Reached only for the layer's own parameter, so Parameter is non-null here.
            if (HasDisplayUnitOverride) return ToDisplay(value);

            return Parameter.DisplayValue(value);
        }

        protected LegendContent BuildSymbolLegend()
        {
            // The legend shows the station symbol only while markers are drawn; otherwise it shows
            // just the name.
            LegendItem symbol = IsMarkerVisible
                ? new LegendStationSymbol(Name, Common.ViewLayers.LegendGlyphs.FromStyle(Symbol.Style, Symbol.FillColor))
                : new LegendText(Name);
            return new LegendContent(Name, new[] { symbol });
        }

        /// <summary>
        /// True when the category of the model units lists at least two entries, that is, something
        /// besides the first.
        /// </summary>
        public bool HasSelectableUnits()
        {
            var modl = GetModelUnits();
            if (modl == null) return false;

            return Common.UnitConversion.Units.GetUnitsByCategory(modl.Category)
                   .Skip(1) // skip the Standard entry
                   .Any();
        }

        /// <summary>
        /// Writes key=value lines after the base class's own; without a parameter, none of this
        /// layer's keys are written.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            if (m_par == null) return;
            //Some settings saved at the end
            fo.WriteLine("ParameterID={0}", (int)m_par.ID);
            fo.WriteLine("ID={0}", ID);
            // Model run ID and folder are written only by this stream writer; the IniFile writer
            // and ReadIniFile do not use them.
            if (m_model != null)
            {
                fo.WriteLine("ModelID={0}", m_model.RunID); // Model ID that this layer belongs to 
                fo.WriteLine("ModelPath={0}", m_model.originalFolder); // Model path that this layer belongs to
            }
            // Time is written even when FixedTime is false, but ReadIniFile reads it back only for
            // fixed-time layers.
            fo.WriteLine("FixedTime={0}", FixedTime);
            fo.WriteLine("Time={0}", Time);
            fo.WriteLine("TimeId={0}", TimeIdx);
            fo.WriteLine("FixedLayer={0}", FixedLayer);
            // Aggregation keys are left out for None, and ReadIniFile then falls back to 0 for all
            // three.
            if (Aggregation != EFDC.TimeAggregationOption.None)
            {
                fo.WriteLine("Aggregation={0}", (int)Aggregation);
                fo.WriteLine("AggregationBegin={0}", AggregationBegin);
                fo.WriteLine("AggregationEnd={0}", AggregationEnd);
            }

            // The request options are written by FieldRequestIni, whose ReadOptions reads them
            // back in ReadIniFile.
            EVRALIX.EFDC.FieldData.FieldRequestIni.WriteOptions(fo, Request);

            fo.WriteLine("Precision={0}", Format);
            fo.WriteLine("LayerUnits={0}", LayerUnits);
            fo.WriteLine("DisplayUnitAbbr={0}", DisplayUnitAbbr);
            fo.WriteLine("AutoName={0}", AutoName);
            // Opacity is written as 255 when the layer has no ramp, the same default ReadIniFile
            // uses.
            fo.WriteLine("Opacity={0}", ColorRamp == null ? 255 : ColorRamp.Opacity);
            fo.WriteLine("ClippingOptions={0}", m_blanking);
            fo.WriteLine("I1={0}", I1);
            fo.WriteLine("I2={0}", I2);
            fo.WriteLine("J1={0}", J1);
            fo.WriteLine("J2={0}", J2);
            fo.WriteLine("K1={0}", K1);
            fo.WriteLine("K2={0}", K2);
            fo.WriteLine("LowerClipValue={0}", LowerClipValue);
            fo.WriteLine("UpperClipValue={0}", UpperClipValue);
            fo.WriteLine("ClipGroupThreshold={0}", ClipGroupThreshold);
            // The pen is written under the Line prefix and read back with ReadPen under the same
            // prefix.
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "Line", m_line);
            fo.WriteLine("DataFile={0}", DataFile);
            fo.WriteLine("AvgCells={0}", isAvgcells);
        }

        /// <summary>
        /// Writes the same settings as the stream writer except ID, the model keys and LayerUnits,
        /// so after a round trip through this variant ReadIniFile keeps the current ID and an empty
        /// LayerUnits.
        /// </summary>
        public override void WriteIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            base.WriteIniFile(fi, Section);
            // Without a parameter, ParameterID is left out, and ReadIniFile then stops before
            // reading any other key.
            if (m_par != null) fi.WriteInteger(Section, "ParameterID", (int)m_par.ID);
            fi.WriteBoolean(Section, "FixedTime", FixedTime);
            fi.WriteDouble(Section, "Time", Time);
            fi.WriteInteger(Section, "TimeId", TimeIdx);
            // The key carries a trailing space here and in ReadIniFile; both spellings must stay
            // identical for the flag to round-trip.
            fi.WriteBoolean(Section, "FixedLayer ", FixedLayer);
            if (Aggregation != EFDC.TimeAggregationOption.None)
            {
                fi.WriteInteger(Section, "Aggregation", (int)Aggregation);
                fi.WriteDouble(Section, "AggregationBegin", AggregationBegin);
                fi.WriteDouble(Section, "AggregationEnd", AggregationEnd);
            }

            EVRALIX.EFDC.FieldData.FieldRequestIni.WriteOptions(fi, Section, Request);

            fi.WriteString(Section, "Precision", Format);
            fi.WriteInteger(Section, "Opacity", ColorRamp == null ? 255 : ColorRamp.Opacity);
            fi.WriteInteger(Section, "ClippingOptions", m_blanking);
            fi.WriteInteger(Section, "I1", I1);
            fi.WriteInteger(Section, "I2", I2);
            fi.WriteInteger(Section, "J1", J1);
            fi.WriteInteger(Section, "J2", J2);
            fi.WriteInteger(Section, "K1", K1);
            fi.WriteInteger(Section, "K2", K2);
            fi.WriteDouble(Section, "LowerClipValue", LowerClipValue);
            fi.WriteDouble(Section, "UpperClipValue", UpperClipValue);
            fi.WriteInteger(Section, "ClipGroupThreshold", ClipGroupThreshold);
            fi.WritePen(Section, "Line", m_line);
            fi.WriteString(Section, "DataFile", DataFile);
            fi.WriteBoolean(Section, "AvgCells", isAvgcells);
            fi.WriteString(Section, "DisplayUnitAbbr", DisplayUnitAbbr);

            fi.WriteString(Section, "AutoName", AutoName);
        }

        /// <summary>
        /// Read initialization file
        /// </summary>
        /// <param name="fi">Initialization file</param>
        /// <param name="Section">Data section</param>
        /// <returns></returns>
        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            // Reading stops before anything else, the base section included, when ParameterID
            // reads as None or the model has no such parameter.
            var parID = (Common.Enums.Parameters)fi.ReadInteger(Section, "ParameterID", 0);
            if (parID == Common.Enums.Parameters.None) return;

            // m_model must already be attached, since the parameter instance is taken from it.
            m_par = m_model.GetParameter(parID);
            if (m_par == null) return;
            // Set group
            m_group = m_par.Group;
            ID = fi.ReadInteger(Section, "ID", ID);
            FixedTime = fi.ReadBoolean(Section, "FixedTime", false);
            // Time is read only for fixed-time layers; other layers keep their current time.
            if (FixedTime) Time = fi.ReadDouble(Section, "Time", Time);
            Aggregation = (EFDC.TimeAggregationOption)fi.ReadInteger(Section, "Aggregation", 0);
            AggregationBegin = fi.ReadDouble(Section, "AggregationBegin", 0);
            AggregationEnd = fi.ReadDouble(Section, "AggregationEnd", 0);
            FixedLayer = fi.ReadBoolean(Section, "FixedLayer ", false);
            Format = fi.ReadString(Section, "Precision", "");
            // A loaded layer counts as edited by the user.
            IsUserChanged = true;
            AutoName = fi.ReadString(Section, "AutoName", "");

            // The request options, seeded from the current request.
            Request = EVRALIX.EFDC.FieldData.FieldRequestIni.ReadOptions(
                fi, Section, Request,
                m_par.ID,
                EFDC.FieldData.VerticalMode.DomainFor(m_par),
                m_par.Classes,
                m_par.Layers);
            LayerUnits = fi.ReadString(Section, "LayerUnits", "");
            DisplayUnitAbbr = fi.ReadString(Section, "DisplayUnitAbbr", "");

            if (ColorRamp != null)
            {
                ColorRamp.Opacity = (byte)fi.ReadInteger(Section, "Opacity", 255);
            }
            m_blanking = fi.ReadInteger(Section, "ClippingOptions", 0);
            // Indices go through the one-based properties, matching the writers; the int.MaxValue
            // defaults leave the upper bounds open, as AxisWindow clamps them to the grid's top.
            I1 = fi.ReadInteger(Section, "I1", 0);
            I2 = fi.ReadInteger(Section, "I2", int.MaxValue);
            J1 = fi.ReadInteger(Section, "J1", 0);
            J2 = fi.ReadInteger(Section, "J2", int.MaxValue);
            K1 = fi.ReadInteger(Section, "K1", 0);
            K2 = fi.ReadInteger(Section, "K2", int.MaxValue);
            LowerClipValue = (float)fi.ReadDouble(Section, "LowerClipValue", 0);
            UpperClipValue = (float)fi.ReadDouble(Section, "UpperClipValue", 0);
            ClipGroupThreshold = fi.ReadInteger(Section, "ClipGroupThreshold", 0);
            // A missing Line key gives a null pen; SyncNative then pushes that null style onto the
            // polylines and the stamp records zero colour, width and dash.
            m_line = fi.ReadPen(Section, "Line", null);
            DataFile = fi.ReadString(Section, "DataFile", "");
            isAvgcells = fi.ReadBoolean(Section, "AvgCells", false);

            // The base class reads its part of the section only after this layer's keys.
            base.ReadIniFile(fi, Section);

            // NoData is taken from the ramp only after the base read.
            NoData = ColorRamp.MissingColor;
        }

        // The native translation -------------------------------------

        ShapeSetLayer m_objectShapes;

        /// <summary>
        /// Holds only the ObjectShapes layer, created on first access.
        /// </summary>
        MapLayer[] m_nativeLayers;

        /// <summary>
        /// Owner-level revision; bumping it makes the next sync rebuild the shapes.
        /// </summary>
        protected int m_nativeRevision;

        /// <summary>
        /// Native layers: geometry only.
        /// </summary>
        public virtual IReadOnlyList<MapLayer> NativeLayers =>
            m_nativeLayers ??= new MapLayer[] { ObjectShapes };

        /// <summary>
        /// Created once and reused, so every sync refills the same shape layer.
        /// </summary>
        public ShapeSetLayer ObjectShapes =>
            m_objectShapes ??= new ShapeSetLayer { Name = "EFDC layer objects" };

        /// <summary>
        /// Diagnostics: the number of times the layer's object geometry has been
        /// rebuilt.
        /// </summary>
        public int ObjectBakes { get; private set; }

        /// <summary>
        /// Every state the object baking depends on, compared as one struct.
        /// </summary>
        private readonly record struct ObjectState(
            object Viewer, object Objects, int Count, int Revision,
            int LineColor, float LineWidth, int LineDash, object ToViewer);

        /// <summary>
        /// Stamp of the last bake; m_objectStamped tells a real stamp apart from the default struct
        /// before the first bake.
        /// </summary>
        private ObjectState m_objectStamp;
        private bool m_objectStamped;

        /// <summary>
        /// Drop the state the native objects were built from.
        /// </summary>
        public override void ClearDisplayList()
        {
            // Bumping the revision changes the next stamp and forces SyncObjectShapes to rebake
            // even when nothing else differs; edits to polyline points that keep the same list and
            // count are picked up only this way or by some other stamp change.
            m_nativeRevision++;
        }

        public virtual void SyncNative(Viewer viewer)
        {
            // A hidden layer or a null viewer only hides the shape layer; the baked geometry is
            // kept for when the layer shows again.
            bool want = m_visible && viewer != null;
            ObjectShapes.Visible = want;
            if (!want) return;

            // Transforms are refreshed before baking because _toViewer is part of both the stamp
            // and the baked coordinates.
            UpdateTransformations(viewer);

            // Styles are pushed before baking so the baked polylines carry m_line.
            SyncObjectStyles();
            SyncObjectShapes(viewer);
        }

        /// <summary>
        /// Carry the owner's line style onto its line objects.
        /// </summary>
        private void SyncObjectStyles()
        {
            if (m_objects == null) return;

            foreach (var o in m_objects)
            {
                if (o is Polyline3D gn)
                    gn.Style = m_line;
            }
        }

        /// <summary>
        /// Publish the object geometry, but only when a state it was built from
        /// has changed since the previous sync.
        /// </summary>
        private void SyncObjectShapes(Viewer viewer)
        {
            // The objects list is compared by reference plus count, and the pen by colour, width
            // and dash rather than by reference, so a new Pen with the same look does not rebake.
            var state = new ObjectState(
                viewer, m_objects, m_objects?.Count ?? 0, m_nativeRevision,
                m_line != null ? m_line.Color.ToArgb() : 0, m_line != null ? m_line.Width : 0f,
                m_line != null ? (int)m_line.DashStyle : 0,
                _toViewer);
            if (m_objectStamped && state.Equals(m_objectStamp)) return;

            m_objectStamp = state;
            m_objectStamped = true;
            // Counts real rebuilds only; syncs that match the stamp leave it unchanged.
            ObjectBakes++;

            // Shapes are rebuilt from scratch and replace the previous set in one SetShapes call;
            // objects other than polylines add nothing.
            var shapes = new List<ShapeSetLayer.Shape>();

            if (m_objects != null)
            {
                foreach (var o in m_objects)
                {
                    if (o is Polyline3D gn)
                        Common.ViewLayers.PolylineShapeBridge.Bake(shapes, gn, (x, y) => Common.ViewLayers.PolylineShapeBridge.ToView(_toViewer, x, y));
                }
            }

            ObjectShapes.SetShapes(shapes);
        }
        // The native translation -------------------------------------

        #region Selection

        /// <summary>
        /// Find the object in this layer closest to (or containing) a world-space point.
        /// </summary>
        /// <param name="point">World-space query point.</param>
        /// <param name="tolerance">Maximum distance for proximity-based matches.</param>
        /// <returns>The matching object, or null if nothing found.</returns>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            // Check grid cells first
            var cellHit = GetGridCellAtPoint(point, tolerance);
            // A grid cell hit takes priority over any polyline point.
            if (cellHit != null) return cellHit;

            // Fall back to proximity search across all objects
            foreach (var o in Objects)
            {
                if (o is Polyline3D gn)
                {
                    foreach (var p in gn.Points)
                    {
                        // Returns the first point within tolerance in list order, not the closest
                        // one.
                        if (p.IsCloseTo(point, tolerance))
                            return p;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find the grid cell containing a world-space point.
        /// </summary>
        public virtual object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            // With no model there are no cells to hit; with one, its grid is expected to be
            // present.
            if (m_model != null)
            {
                return m_model.Grid.GetGridCellAtPoint(point, tolerance);
            }
            return null;
        }

        /// <summary>
        /// Each of the Select methods hands the shape straight to the model grid to fill the
        /// selection, and does nothing when no model is attached.
        /// </summary>
        public override void SelectByLine(EVRALIX.Common.SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByLine(selection, pt1, pt2);
        }

        public override void SelectByRectangle(EVRALIX.Common.SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByRectangle(selection, pt1, pt2);
        }

        public override void SelectByCirle(EVRALIX.Common.SystemHelpers.Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByCirle(selection, pt1, pt2);
        }


        public override void SelectByPolygon(EVRALIX.Common.SystemHelpers.Selection selection, Point3D[] polygon)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByPolygon(selection, polygon);
        }

        public override void SelectByPolyline(EVRALIX.Common.SystemHelpers.Selection selection, Point3D[] polyline)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByPolyline(selection, polyline);
        }

        /// <summary>
        /// Cast the ray into the grid's bed surface, two triangles per cell, and
        /// return the first cell hit.
        /// </summary>
        public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
        {
            // Each guard returns null, so a grid without a vertex map or bed vertices cannot be
            // picked this way.
            if (m_model == null || m_model.Grid == null)
                return null;

            var grid = m_model.Grid;
            var vertexMap = grid.VertexMap;
            if (vertexMap == null)
                return null;
            var vertices = grid.VertexBed;
            if (vertices == null)
                return null;

            // Cells are tested in list order and the first one the ray crosses is returned, which
            // is not necessarily the one nearest the viewer.
            foreach (var c in grid.Cells)
            {
                int I = c.Col - 1, J = c.Row - 1;
                int i00 = vertexMap[I, J], i01 = vertexMap[I, J + 1];
                int i11 = vertexMap[I + 1, J + 1], i10 = vertexMap[I + 1, J];
                // Negative entries mark corners without a vertex; those cells, and cells whose
                // entries run past the bed vertices, are never hit.
                if (i00 < 0 || i01 < 0 || i11 < 0 || i10 < 0) continue;
                if (i00 >= vertices.Length || i01 >= vertices.Length
                    || i11 >= vertices.Length || i10 >= vertices.Length) continue;

                // Corners go through the grid-to-viewer transform into the same space as the ray.
                var v00 = viewer.Forward(vertices[i00], _toViewer, 0f);
                var v01 = viewer.Forward(vertices[i01], _toViewer, 0f);
                var v11 = viewer.Forward(vertices[i11], _toViewer, 0f);
                var v10 = viewer.Forward(vertices[i10], _toViewer, 0f);

                // Two triangles forming the cell quad.
                if (r_m.IntersectTriangle(v00, v11, v01, float.PositiveInfinity) ||
                    r_m.IntersectTriangle(v00, v10, v11, float.PositiveInfinity))
                    return c;
            }
            return null;
        }

        #endregion

        #region Editing

        public void Properties(EvralixControl control, object obj)
        {
            // Only cells are editable; anything else, or a null control, leaves the control
            // untouched.
            if (control == null || !(obj is Cell)) return;
            // Kept so PropertiesUpdate later edits this same cell.
            m_cell = (Cell)obj;
            var dgv = (DataGridView)control.Data;
            m_EditCell.BindCell(dgv, m_cell, this, m_model, null);
            control.Source = dgv;
            // Earlier Update handlers are cleared before PropertiesUpdate is attached, so repeated
            // calls do not stack handlers or write to a layer shown earlier.
            control.ClearHandler();
            control.Update += new EventHandler(PropertiesUpdate);
            control.Button.Enabled = true;
        }

        public void PropertiesUpdate(object sender, EventArgs e)
        {
            if (sender is EvralixControl)
            {
                var dgv = (DataGridView)((EvralixControl)sender).Data;
                // Writes the grid's values back into the cell stored by Properties under this
                // layer's parameter, so m_par must be set.
                m_EditCell.UpdateCell(dgv, m_cell, m_par.ID, m_model, this);
            }
        }

        #endregion


        #region Context menu

        /// <summary>
        /// Initialize layer context menu
        /// </summary>
        /// <returns></returns>
        public override ContextMenuStrip InitContexMenu()
        {
            // The menu is rebuilt from scratch on each call, leaving out the Zoom item for 3-D
            // layers.
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem(
                "Properties ...", null, new EventHandler(ChangePropertiesClick)));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem(
                    "Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            }
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, new EventHandler(ModifyDataClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));

            return m_menu;
        }

        #endregion

        #region Export Functions

        /// <summary>
        /// 250 million Float32 cells is about 1 GB and fits in an int, so width * height cannot
        /// overflow once the size check passes.
        /// </summary>
        private const long MaxRasterCells = 250000000L;
        /// <summary>
        /// Written as the GeoTIFF no-data value and used to spot empty pixels in the second pass.
        /// </summary>
        private const float NoDataValue = -9999f;

        /// <summary>
        /// Export vector data to a shapefile
        /// </summary>
        /// <param name="fileName">Shapefile name</param>
        /// <param name="data">Data to export</param>
        /// <returns>true on success</returns>
        public virtual bool ExportShapefile(string fileName, float[] data)
        {
            // Delegates the whole export to LayerShapefileExporter.
            return LayerShapefileExporter.Export(this, fileName, data);
        }

        /// <summary>
        /// Default raster cell size: half the square root of the median area of the
        /// plotted cells, or 0 when there are none.
        /// </summary>
        public double DefaultRasterCellSize()
        {
            // Expects the model and its grid to be set; each cell is taken as a four-node polygon.
            var areas = new List<double>(m_model.Grid.Cells.Count);
            foreach (var c in m_model.Grid.Cells)
            {
                if (!c.IsPlotted) continue;

                // Shoelace area over the four nodes, pairing each node with the previous one. For
                // the square (0,0), (2,0), (2,2), (0,2) the only non-zero term is (0 - 2) * (2 +
                // 2) = -8, giving |0.5 * -8| = 4.
                double signedArea = 0.0;
                int last = 3;
                for (int i = 0; i < 4; i++)
                {
                    signedArea += (c.Nodes[i].Item1 - c.Nodes[last].Item1)
                                * (c.Nodes[i].Item2 + c.Nodes[last].Item2);
                    last = i;
                }
                signedArea = Math.Abs(0.5 * signedArea);
                // Cells with zero area are left out so they cannot pull the median down to zero.
                if (signedArea > 0) areas.Add(signedArea);
            }

            if (areas.Count == 0) return 0;

            areas.Sort();
            // Count / 2 picks the middle area, or the upper of the two middle ones for an even
            // count: areas 1, 4, 9 give 0.5 * sqrt(4) = 1.
            return 0.5 * Math.Sqrt(areas[areas.Count / 2]);
        }

        /// <summary>
        /// Export per-cell data as a Float32 GeoTIFF with a world file and, when the
        /// coordinate system is known, a projection file.
        /// </summary>
        public bool ExportGeoTiff(string fileName, float[] data, double cellSize = 0)
        {
            // The data array is indexed like grid.Cells and must be at least as long; extra
            // trailing values are ignored.
            var grid = m_model.Grid;
            int cellCount = grid.Cells.Count;
            if (data == null || data.Length < cellCount)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("No cell data available to export.");
                return false;
            }

            // A cell size of zero or less asks DefaultRasterCellSize for one.
            if (cellSize <= 0) cellSize = DefaultRasterCellSize();

            if (cellSize <= 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The grid has no plotted cells to rasterize.");
                return false;
            }

            // The raster is north-up: its origin is the grid's upper-left corner and rows run
            // downward from Ymax.
            double originX = grid.Xmin;
            double originY = grid.Ymax;
            // Example: a 1000 x 500 extent with cellSize 3 gives width ceil(333.3) = 334 and
            // height ceil(166.7) = 167, so the raster can reach slightly past Xmax and below Ymin.
            int width = (int)Math.Ceiling((grid.Xmax - grid.Xmin) / cellSize);
            int height = (int)Math.Ceiling((grid.Ymax - grid.Ymin) / cellSize);
            // Only a zero or negative extent gets here, since Ceiling turns any positive extent
            // into at least 1.
            if (width < 1 || height < 1)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The cell size is larger than the grid extents.");
                return false;
            }
            // The product is taken as long so a huge grid cannot wrap around before the
            // comparison.
            if ((long)width * height > MaxRasterCells)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(
                    $"A {width} x {height} raster exceeds the {MaxRasterCells:N0} cell limit. "
                    + "Use a larger cell size.");
                return false;
            }

            float[] raster = new float[width * height];
            // Every pixel starts as no-data; pixels outside all cells keep that value.
            Array.Fill(raster, NoDataValue);

            // Rasterize the cell shapes: every pixel whose center lies inside a cell
            // takes that cell's value.
            for (int k = 0; k < cellCount; k++)
            {
                var cell = grid.Cells[k];
                // Cells that are not plotted, and NaN values, leave their pixels as no-data.
                if (!cell.IsPlotted || float.IsNaN(data[k])) continue;

                // The cell's bounding box in grid coordinates, taken from its four nodes.
                double gx0 = cell.Nodes[0].Item1, gx1 = gx0;
                double gy0 = cell.Nodes[0].Item2, gy1 = gy0;
                for (int n = 1; n < 4; n++)
                {
                    gx0 = Math.Min(gx0, cell.Nodes[n].Item1);
                    gx1 = Math.Max(gx1, cell.Nodes[n].Item1);
                    gy0 = Math.Min(gy0, cell.Nodes[n].Item2);
                    gy1 = Math.Max(gy1, cell.Nodes[n].Item2);
                }

                // The bounding pixel span, then the exact inside test per pixel center.
                int px0 = Math.Max(0, (int)Math.Floor((gx0 - originX) / cellSize));
                // Floor on the low side and Ceiling on the high side widen the span by up to a
                // pixel, and Max/Min keep it inside the raster; the inside test decides the real
                // coverage.
                int px1 = Math.Min(width - 1, (int)Math.Ceiling((gx1 - originX) / cellSize));
                // Rows count down from originY, so the top row comes from the box's top gy1 and
                // the bottom row from gy0.
                int py0 = Math.Max(0, (int)Math.Floor((originY - gy1) / cellSize));
                int py1 = Math.Min(height - 1, (int)Math.Ceiling((originY - gy0) / cellSize));
                for (int py = py0; py <= py1; py++)
                {
                    // Pixel centres sit half a pixel in from the pixel edges: pixel (0, 0) has
                    // centre (originX + 0.5 * cellSize, originY - 0.5 * cellSize).
                    double cy = originY - (py + 0.5) * cellSize;
                    for (int px = px0; px <= px1; px++)
                    {
                        double cx = originX + (px + 0.5) * cellSize;
                        // Where two cells contain the same pixel centre, the later cell in grid
                        // order wins.
                        if (cell.IsPointInside(cx, cy)) raster[py * width + px] = data[k];
                    }
                }
            }

            // A cell that covered no pixel center still marks the pixel holding its
            // own center, if that pixel is empty.
            for (int k = 0; k < cellCount; k++)
            {
                var cell = grid.Cells[k];
                if (!cell.IsPlotted || float.IsNaN(data[k])) continue;

                // Truncation maps the cell centre to its pixel, so a cell smaller than a pixel
                // still shows up in the raster.
                int px = (int)((cell.Xc - originX) / cellSize);
                int py = (int)((originY - cell.Yc) / cellSize);
                if (px < 0 || px >= width || py < 0 || py >= height) continue;
                // Empty pixels still hold exactly the NoDataValue from Array.Fill, so the exact
                // comparison finds them.
                if (raster[py * width + px] == NoDataValue)
                    raster[py * width + px] = data[k];
            }

            // The EPSG code comes from the layer's UTM zone and the input data's StatePlane
            // option, not from _coordSys.
            bool isFipsCoordSys = this.Model.JsonInputData.CoordinateSystems.Horizontal.Option
                == Common.Mapping.CoordSysOpt.StateplaneFIPS;
            int epsg = Common.FileFormats.GeoTiff.EpsgFor(this.UtmZone, isFipsCoordSys);

            Common.FileFormats.GeoTiff.WriteFloat32(fileName, raster, width, height,
                originX, originY, cellSize, cellSize, NoDataValue, epsg);
            // The world file is written beside the GeoTIFF with the same origin and pixel size.
            Common.FileFormats.GeoTiff.WriteWorldFile(fileName, originX, originY, cellSize, cellSize);

            // A nonzero zone within ±60 gets a UTM projection file; otherwise the current
            // coordinate system's WKT becomes the .prj, and with neither no projection file is
            // written.
            if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
            {
                EVRALIX.Common.Mapping.Projection.WriteProjectionFile(fileName, UtmZone);
            }
            else if (_coordSys != null)
            {
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            }
            // Nothing here catches exceptions from the writers, so a failed write reaches the
            // caller instead of returning false.
            return true;
        }

#endregion

        /// <summary>
        /// Export grid cells, or contour regions and lines, to KML. The optional
        /// <paramref name="cellData"/> drives the fill colour; the optional
        /// <paramref name="vertexData"/> holds the four vertex values per cell.
        /// </summary>
        public bool ExportKML(string fileName, float[] cellData, float[][] vertexData, EE_Contour contour = null,
     bool showcontour = false, ContourStyle contourStyle = null)
        {
            //get utm zone
            if (m_model.JsonInputData.CoordinateSystems.Horizontal.Option != CoordSysOpt.StateplaneFIPS &&
                (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone < -60 ||
                m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 60))
            {
                // Outside StatePlane, the zone from the input data must be within ±60, even though
                // the transform below uses the layer's current coordinate system.
                EVRALIX.Common.SystemHelpers.DialogService.Show("Invalid UTM Zone setting!");
                return false;
            }

            double X, Y;

            String styleID;
            string coordStr;
            styleID = "GridCell";
            // Per-cell colours are used only when both arrays are given; with cellData alone the
            // cells get the shared transparent style.
            bool useScalar = cellData != null && vertexData != null;

            // Create coordinate system transformation
            ProjNet.CoordinateSystems.GeographicCoordinateSystem epsgWGS84 = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;

            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory ctFact =
              new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();

            // Every coordinate goes from the layer's current system to WGS84 longitude and
            // latitude, so _coordSys must be set.
            ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans =
              ctFact.CreateFromCoordinateSystems(_coordSys, epsgWGS84);


            XmlDocument doc = new XmlDocument();
            XmlElement eptKML = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateDocument(doc, Name);

            // Without scalar data one shared document-level style gives every cell a grey outline
            // and a transparent fill.
            if (!useScalar)
            {
                XmlElement eptStyle = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptKML, "Style");
                eptStyle.SetAttribute("id", styleID);
                EVRALIX.Common.FileFormats.KeyHoleWriter.CreateLineStyle(doc, eptStyle, Color.LightGray, 1);
                EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolyStyle(doc, eptStyle, Color.Transparent, false, true);
            }
            // Grid cells are written unless a contour is given and showcontour is true.
            if (contour == null || (!showcontour))
            {
                for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                {
                    Cell p = m_model.Grid.Cells[i];
                    // Only plotted cells are written; each name shows the one-based cell ID with
                    // its column and row.
                    if (p.IsPlotted)
                    {
                        XmlElement eptPlacemark = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptKML, "Placemark");
                        //create info for cell
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "name", String.Format("Cell {0} ({1},{2})", p.ID + 1, p.Col, p.Row));
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "visisbility", "1");
                        //create style for cell
                        if (useScalar)
                        {
                            // With scalar data each placemark carries its own inline style, filled
                            // from the colour ramp or with m_nodata for a NaN value.
                            styleID = "Cell_" + p.ID.ToString();
                            XmlElement eptStyle = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "Style");
                            eptStyle.SetAttribute("id", styleID);
                            EVRALIX.Common.FileFormats.KeyHoleWriter.CreateLineStyle(doc, eptStyle, Color.LightGray, 1);
                            EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolyStyle(doc, eptStyle,
                                                (float.IsNaN(cellData[i])) ? m_nodata : m_colorramp.Interpolate(cellData[i]), true, true);
                        }
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "styleUrl", "#" + styleID);
                        //create placemark for cell
                        coordStr = "";
                        List<Point3D> pt_list = new List<Point3D>();
                        pt_list = p.GetPoints(true);

                        for (int j = 0; j < pt_list.Count; j++)
                        {
                            // j % 4 maps each outline point to one of the cell's four vertex
                            // slots, so a fifth closing point reuses vertex 0 and its value; the
                            // point itself is also read at vertexIx, not at j.
                            int vertexIx = j % 4;
                            // Vertex ID is positional within the cell: 0,1,2,3
                            float value = vertexData != null ? vertexData[i][vertexIx] : 0;

                            X = pt_list[vertexIx].X;
                            Y = pt_list[vertexIx].Y;

                            (X, Y) = Cartography.Transform(trans, (double)(pt_list[vertexIx].X), pt_list[vertexIx].Y);
                            // Each tuple is longitude, latitude and, in KML's altitude slot, the
                            // vertex value (0 without vertexData), separated by spaces.
                            coordStr += string.Format("{0:f12},{1:f13},{2:f3} ", X, Y, value);
                        }

                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolygon(doc, eptPlacemark, coordStr);
                    }
                }
            }
            else
            {
                int regionid = 0;
                // Filled regions are written only when the contour fills colour, each with its own
                // numbered style coloured from the ramp.
                if (contour.FillColor)
                {
                    foreach (var reg in contour.CRegions)
                    {
                        regionid++;
                        XmlElement eptPlacemark = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptKML, "Placemark");
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "name", String.Format("Region {0}", regionid));
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "visisbility", "1");
                        styleID = "Region_Level_" + regionid.ToString();
                        XmlElement eptStyle = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "Style");
                        eptStyle.SetAttribute("id", styleID);
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolyStyle(doc, eptStyle,
                                               float.IsNaN(reg.Value) ? m_nodata : m_colorramp.Interpolate(reg.Value), true, false);
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "styleUrl", "#" + styleID);
                        //create placemark for cell
                        coordStr = "";
                        for (int j = 0; j < reg.Points.Count; j++)
                        {
                            X = reg.Points[j].X;
                            Y = reg.Points[j].Y;
                            (X, Y) = Cartography.Transform(trans, reg.Points[j].X, reg.Points[j].Y);
                            coordStr += string.Format("{0:f12},{1:f13},{2:f3} ", X, Y, reg.Value);
                        }
                        // The ring is closed by repeating its first point, as KML polygons need.
                        if (reg.Points.Count > 0)
                        {
                            X = reg.Points[0].X;
                            Y = reg.Points[0].Y;
                            (X, Y) = Cartography.Transform(trans, reg.Points[0].X, reg.Points[0].Y);
                            coordStr += string.Format("{0:f12},{1:f13},{2:f3} ", X, Y, reg.Value);
                        }
                        EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolygon(doc, eptPlacemark, coordStr);
                    }
                }
                // Lines are written independently of the fill, so one contour can produce both
                // regions and lines.
                if (contour.ShowLines)
                {
                    // Missing levels end the export with false before anything is written, even
                    // when regions were already built.
                    if (contour.Levels == null) return false;
                    regionid = 0;
                    for (int il = 0; il < contour.Levels.Length; il++)
                    {
                        // Segments are indexed in step with Levels; a null entry means there is no
                        // line at that level.
                        if (contour.Segments[il] != null)
                        {
                            foreach (LinkedList<Vector2> l in contour.Segments[il])
                            {
                                XmlElement eptPlacemark = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptKML, "Placemark");
                                EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "name", String.Format("Region {0}", regionid));
                                EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "visisbility", "1");
                                // Lines of the same level share one style ID string, while each
                                // placemark still carries its own copy of the style.
                                styleID = "Region_Level_" + contour.Levels[il].ToString();
                                XmlElement eptStyle = EVRALIX.Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "Style");
                                eptStyle.SetAttribute("id", styleID);
                                Color lineColor = float.IsNaN(contour.Levels[il]) ? m_nodata : m_colorramp.Interpolate(contour.Levels[il]);
                                bool isMajor = contour.IsMajor(contour.Levels[il]);
                                // Colour comes from the ramp unless the contour turns that off,
                                // but widths always come from contourStyle, so it must be supplied
                                // whenever lines are shown.
                                if (!contour.LinesUseColorRamp)
                                    lineColor = isMajor ? contourStyle.MajorLines.Color : contourStyle.MinorLines.Color;
                                Common.FileFormats.KeyHoleWriter.CreateLineStyle(doc, eptStyle, lineColor, isMajor ? contourStyle.MajorLines.Width : contourStyle.MinorLines.Width);

                                Common.FileFormats.KeyHoleWriter.CreateElement(doc, eptPlacemark, "styleUrl", "#" + styleID);
                                //create placemark for cell
                                coordStr = "";
                                var vl = l.ToArray();
                                for (int j = 0; j < vl.Length; j++)
                                {
                                    float v = contour.Levels[il];
                                    X = vl[j].X;
                                    Y = vl[j].Y;
                                    (X, Y) = Cartography.Transform(trans, vl[j].X, vl[j].Y);
                                    coordStr += string.Format("{0:f12},{1:f13},{2:f3} ", X, Y, v);
                                }
                                EVRALIX.Common.FileFormats.KeyHoleWriter.CreatePolyline(doc, eptPlacemark, coordStr);
                            }
                        }
                    }
                }
            }

            // Returns whatever the KML writer reports.
            return EVRALIX.Common.FileFormats.KeyHoleWriter.WriteToFile(doc, fileName);
        }




		/// <summary>
		/// Builds the display name with units and time. Example: Name "Depth", ShowUnit true,
		/// DisplayUnitAbbr "ft", FixedTime true, Time 12.5 and Format "F3" give "Depth (ft) at
		/// 12.500" through the last branch. m_par must be set.
		/// </summary>
		public string NameWithUnits
		{
			get
			{
				// The vector and DZ branches use only LayerUnits and add the time for any fixed
				// time, negative ones included.
				if (m_par.ID == Common.Enums.Parameters.WVX || m_par.ID == Common.Enums.Parameters.WVY) // WVx, WVy
				{
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
				}
				else if (m_par.ID == Common.Enums.Parameters.WV || m_par.ID == Common.Enums.Parameters.TOX_Vector)  // WV and tox_vector
				{
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
				}
				else if (m_par.ID == Common.Enums.Parameters.DO) // DO
				{
                    // DO prefers the override, then LayerUnits, then the parameter's display
                    // units, and adds the time only when it is not negative.
                    string unit = !string.IsNullOrEmpty(DisplayUnitAbbr) ? DisplayUnitAbbr : (!string.IsNullOrEmpty(LayerUnits) ? LayerUnits : m_par.DisplayUnits?.Abbr);
                    return Name + (ShowUnit && !string.IsNullOrEmpty(unit) ? string.Format(" ({0})", unit) : "") + (FixedTime && (Time >= 0) ? " at " + Time.ToString(Format) : "");
				}
				else if (m_par.ID == Common.Enums.Parameters.DZ)
				{
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
				}
				else if (m_par.ID == Common.Enums.Parameters.ANGLE)
				{
					// ANGLE shows the grid's mean orthogonality to two decimals in place of units
					// and time.
					return string.Format("{0}, Mean: {1:F2} (°)", Name, m_model.Grid.OrthogonalMean);
				}
				else if (m_par.ID == Common.Enums.Parameters.TOX && m_model.TracerModule.Enabled && m_model.TracerModule.ClassCount > 0)
				{
					// Tracer classes take the override or else the current class's units, falling
					// back to the display units.
					string unit = string.IsNullOrEmpty(DisplayUnitAbbr)
                 ? (m_par.ClassUnits(ClassOption) ?? m_par.DisplayUnits)?.Abbr
                 : DisplayUnitAbbr;

                    if (ShowUnit && !string.IsNullOrEmpty(unit))
                    {
                        return Name + " (" + unit + ")" + (FixedTime ? " at " + Time.ToString(Format) : "");
                    }
					else
					{
						return Name + " " + (FixedTime ? " at " + Time.ToString(Format) : "");
					}
				}
				else 
				{
                    // A parameter without display units shows no unit here, even when an override
                    // or LayerUnits is set.
                    if (m_par.DisplayUnits == null || string.IsNullOrEmpty(m_par.DisplayUnits.Abbr))
                    {
                       return Name + (FixedTime && (Time >= 0) ? " at " + Time.ToString(Format) : "");
                    }

                    string unit = !string.IsNullOrEmpty(DisplayUnitAbbr)
                                     ? DisplayUnitAbbr
                                     : m_par.DisplayUnits.Abbr;

                     return Name + (ShowUnit && unit != null ? string.Format(" ({0})", unit) : "") + (FixedTime && (Time >= 0) ? " at " + Time.ToString(Format) : "");
                }
			}
		}

		public void WriteLine_Tec(StreamWriter fo, Point3D pt, bool isValue, float value = 0)
		{
			// Five decimals are used for the StatePlane FIPS option and two otherwise, for
			// coordinates and value alike.
			string format;
			//check for LonLat system format

            format = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.StateplaneFIPS ? "F5" : "F2";
            
			// Points with NaN X or Y write nothing, so the caller can get fewer lines than points;
			// a NaN Z is still written.
			if (!double.IsNaN(pt.X) && !double.IsNaN(pt.Y))
			{
				string str = string.Format("{0} {1} {2}", pt.X.ToString(format), pt.Y.ToString(format), pt.Z.ToString(format));
				if (isValue)
				{
					// A NaN value is written as -999. Example with F2: point (1.234567, 2, 0) and
					// value 5 give "1.23 2.00 0.00 5.00".
					str = str + " " + (float.IsNaN(value) ? "-999" : value.ToString(format));
				}
				fo.WriteLine(str);
			}
        }
    }
}
