/*
 * Ties one hydrodynamic model's grid to a map layer. The grid supplies the layer's coordinate
 * system, bounds, picking and selection, and the layer adds its own drawing, INI persistence and
 * exports of per-cell values as shapefile, GeoTIFF, KML and Tecplot text. Most members read the
 * shared fields m_model and m_par, so the model must be set before UpdateCoordSys, ReadIniFile,
 * ReadIniParam or any export runs, and m_par before NameWithUnits or PropertiesUpdate. Cell data
 * arrays passed to the exports are indexed by position in Grid.Cells, not by cell ID.
 */
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Newtonsoft.Json.Linq;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using EVRALIX.EFDC.Export;
using EVRALIX.EFDC.Parameter;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EVRALIX.Common.Enums;

namespace EVRALIX
{
    public class EFDC_Layer : Layer
    {
        protected int glCellMap = default(int);

        /// <summary>
        /// Editor shared by Properties and PropertiesUpdate: the first binds a cell's values into a
        /// grid view, the second writes the edited values back into the same cell.
        /// </summary>
        protected EE_EditCell m_EditCell = new EE_EditCell();
        /// <summary>
        /// Cell last passed to Properties; PropertiesUpdate writes edits into it, so Properties
        /// must run first.
        /// </summary>
        protected Cell m_cell;

        /// <summary>
        /// Saved and loaded under the INI key "ClippingOptions".
        /// </summary>
        protected int m_blanking;

        /// <summary>
        /// Column and row limits are kept zero-based here and exposed one-based by I1, I2, J1 and
        /// J2, while the layer limits K1 and K2 are stored and exposed without an offset.
        /// </summary>
        protected int m_i1 = 0, m_j1 = 0, m_k1 = 0, m_i2 = Int32.MaxValue, m_j2 = Int32.MaxValue, m_k2 = Int32.MaxValue;
        /// <summary>
        /// Saved as "StnId", "BlockId" and "ToxOpt" respectively.
        /// </summary>
        public int StationId = 0;
        public int BlockTimeId = 0;
        public int ToxicOption = 0;

        /// <summary>
        /// Saved as "ClassIdx". For dye layers 0 selects the parameter's own units in NameWithUnits
        /// and any other value n selects dye class n - 1.
        /// </summary>
        public int ClassOption = 0;
        public bool UseIce;
        public bool isAvgcells = false;
        /// <summary>
        /// Saved as "VerAgg"; ReadIniFile resets it to 0 when it exceeds the parameter's layer
        /// count.
        /// </summary>
        public int LayerOption = 0;
        public int WQOption = 0;
        public float DOCutoff = 0;
        public bool FixedLayer = false;
        /// <summary>
        /// Written with ToString but always read back as a double by ReadIniFile, whatever type it
        /// held before.
        /// </summary>
        public object Level;

        public TimeArray TimeArray;

        public double[] Times;

        public bool FixedTime = false;
        public float[] PosX;
        public float[] PosY;
        public float TimeLen = 0f;
        /// <summary>
        /// Used by GetObjectDrifterPositionAt: 0 tests a drifter's position at index 1, any other
        /// value tests its last position.
        /// </summary>
        public int TimeOption = 0;


        /// <summary>
        /// Numeric format string used for the time shown in NameWithUnits and persisted under the
        /// key "Precision".
        /// </summary>
        public string Format = "F3";
        public string LayerUnits = "";
        
        public bool OrthorPositive = true;

        protected Model m_model;
        protected Model m_modelcompare;
        protected Group m_group;
        protected EFDC.Parameter.Parameter m_par;
        protected Units m_units;
        /// <summary>
        /// Fully transparent by default; KML export paints NaN values with it, and ReadIniFile
        /// replaces it with the color ramp's missing-data color.
        /// </summary>
        protected Color m_nodata = Color.FromArgb(0, Color.Transparent);
        public float LowerClipValue;
        public float UpperClipValue;
        public string DataFile = "";

        public View3DType Type3D = View3DType.None;
        public int[] CellIdxs;

        /// <summary>
        /// Builds the context menu while m_isView3D still holds its value from the base class, so
        /// that flag decides whether "Zoom to Layer" is offered.
        /// </summary>
        public EFDC_Layer(int id)
            : base(id)
        {
            InitContexMenu();
            m_type = LayerType.EFDC;
        }

        /// <summary>
        /// The model is stored before UpdateCoordSys runs, because that method returns at once when
        /// no model is set.
        /// </summary>
        public EFDC_Layer(int id, Model model)
            : this(id)
        {
            m_model = model;
            UpdateCoordSys();
        }

        /// <summary>
        /// The group is taken from the parameter, so par must not be null here.
        /// </summary>
        public EFDC_Layer(int id, Model model, EFDC.Parameter.Parameter par)
            : this(id, model)
        {
            m_par = par;
            m_group = par.Group;
        }
        public EFDC_Layer(int id, Model model, EFDC.Parameter.Parameter par, string name)
            : this(id, model, par)
        {
            Name = name;
        }

        /// <summary>
        /// Update CondSys and UTM zone from model 
        /// </summary>
        public void UpdateCoordSys()
        {
            // Without a model the coordinate system, UTM zone and bounds are left untouched.
            if (m_model == null) return;

            // A coordinate system defined on the grid takes precedence; UtmZone 0 then makes the
            // exports write that system's WKT instead of a UTM projection file.
            if( m_model.Grid.CoordSys != null)
            {
                _coordSys = m_model.Grid.CoordSys;
                UtmZone = 0;
            }
            else
            {
                // Otherwise the system is built from the model's UTM zone and WGS84 flag, and a
                // geographic (WGS84) grid also gets UtmZone 0.
                _coordSys = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
                UtmZone = m_model.UTMZ;
                if (m_model.Grid.ISWGS84 == 1)
                {
                    UtmZone = 0;
                }
            }
            // Bounds always follow the grid extents, in whichever system the grid currently uses.
            Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
            Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);

            // Recomputes the view transforms against the current viewer so drawing and picking use
            // the new system.
            UpdateTransformations(m_viewer);
        }

        /// <summary>
        /// Change cordsys for model layer
        /// </summary>
        /// <param name="coordSys"></param>
        public override void SetCoordSys(CoordinateSystem coordSys, bool updateBounds = false)
        {
            // Same instance as the current system: nothing to convert.
            if (coordSys == _coordSys) return;


            // When the layer has no system yet, the new one is adopted without touching the grid.
            // Otherwise the grid is converted from the old system to the new one before the base
            // class records it.
            if (_coordSys != null)
            {
                // If the transform cannot be built or applied, the user is told and the layer keeps
                // its coordinate system, matching the grid's coordinates.
                try
                {
                    ICoordinateTransformation Trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    m_model.Grid.ConvertToCoordSys(Trans);
                } catch (Exception ex)
                {
                    DialogService.Show("Unable to convert the grid to the new coordinate system: " + ex.Message);
                    return;
                }
            }

            // Reached only after a successful conversion, or when there was no previous system.
            base.SetCoordSys(coordSys, updateBounds);
        }

        /// <summary>
        /// This layer type offers no selected-object wrapper for index lists, so callers always get
        /// null.
        /// </summary>
        public override SelectedObject GetSelectedObject(int[] indices)
        {
            return null;
        }

        public Model Model
        {
            get
            { return m_model; }
            // Assigning a model does not call UpdateCoordSys, so the coordinate system and bounds
            // stay as they were until that method runs.
            set
            { m_model = value; }
        }
        /// <summary>
        /// Parameter associated with the layer
        /// </summary>
        public EFDC.Parameter.Parameter Parameter
        {
            get
            { return m_par; }
            set
            {
                m_par = value;
            }
        }

        /// <summary>
        /// Group associated with the layer
        /// </summary>
        public Group Group
        {
            get
            { return m_group; }
            set
            {
                m_group = value;
            }
        }

        /// <summary>
        /// Unit associated with the layer
        /// </summary>
        public Units Units
        {
            get
            { return m_units; }
            set
            { m_units = value; }
        }

        /// <summary>
        /// Color for no data cell on map
        /// </summary>
        public Color NoData
        {
            get
            { return m_nodata; }
            set { m_nodata = value; }
        }

        /// <summary>
        /// Blanking cells: None 
        /// </summary>
        public int Blanking
        {
            get { return m_blanking; }
            set { m_blanking = value; }
        }

        /// <summary>
        /// First column 
        /// </summary>
        public int I1
        {
            get { return m_i1 + 1; }
            set { m_i1 = value - 1; }
        }

        /// <summary>
        /// Last column
        /// </summary>
        public int I2
        { get { return m_i2 + 1; } set { m_i2 = value - 1; } }

        /// <summary>
        /// First row
        /// </summary>
        public int J1
        { get { return m_j1 + 1; } set { m_j1 = value - 1; } }

        /// <summary>
        /// Last row
        /// </summary>
        public int J2
        { get { return m_j2 + 1; } set { m_j2 = value - 1; } }

        /// <summary>
        /// First layer
        /// </summary>
        public int K1
        { get { return m_k1; } set { m_k1 = value; } }

        /// <summary>
        /// Last layer
        /// </summary>
        public int K2
        { get { return m_k2; } set { m_k2 = value; } }

        public Pen LineStyle
        {
            get { return m_line; }
            // Pushes the pen onto every Polyline3D already in Objects. Draw also reapplies it each
            // frame.
            set
            {
                m_line = value;
                foreach (var obj in Objects)
                {
                    if (obj is Polyline3D)
                    {
                        Polyline3D pl = obj as Polyline3D;
                        pl.Style = m_line;
                    }
                }
            }
        }

        public Pen LineStemStyle = new Pen(Color.Green,1.5f);
        public Pen LineLeavesStyle = new Pen(Color.Green, 2.0f);

        
        /// <summary>
        /// Raised only through OnDataLoading and OnDataSaving, which pass the caller's sender along
        /// and do nothing when no handler is attached.
        /// </summary>
        public event EventHandler<EFDCDataEventArgs> DataLoading;
        public event EventHandler<EFDCDataEventArgs> DataSaving;

        /// <summary>
        /// Empty hook in this class; subclasses override it to refresh parameter data.
        /// </summary>
        public virtual void UpdateParameterData()
        {
        }

        public void OnDataSaving(object sender, EFDCDataEventArgs e)
        {
            if (DataSaving != null)
                DataSaving(sender, e);
        }

        public void OnDataLoading(object sender, EFDCDataEventArgs e)
        {
            if (DataLoading != null)
                DataLoading(sender, e);
        }

        /// <summary>
        /// Copies display and data settings from another EFDC_Layer and ignores any other object.
        /// The parameter is looked up by ID in the other layer's model so that m_par belongs to the
        /// model being adopted.
        /// </summary>
        public virtual void UpdateSetting(object lyr)
        {
            if (lyr is EFDC_Layer)
            {
                var el = (EFDC_Layer)lyr;

                // When the other layer has no parameter or no model, m_par keeps its current
                // value, while the model and group are still copied below.
                if (el.Parameter != null && el.Model != null)
                {
                    m_par = el.Model.GetParameter(el.Parameter.ID);
                }

                m_model = el.Model;
                m_group = el.Group;

                FixedTime = el.FixedTime;
                Time = el.Time;
                TimeIdx = el.TimeIdx;


                FixedLayer = el.FixedLayer;
                Level = el.Level;
                Format = el.Format;
                ClassOption = el.ClassOption;
                LayerOption = el.LayerOption;
                DOCutoff = el.DOCutoff;
                WQOption = el.WQOption;
                StationId = el.StationId;
                BlockTimeId = el.BlockTimeId;
                ToxicOption = el.ToxicOption;
                TimeLen = el.TimeLen;
                TimeOption = el.TimeOption;

                // Pen is a reference type, so both layers now share the same pen object.
                m_line = el.LineStyle;

                m_visible = el.IsVisible;
                m_type = el.Type;
                m_legend = el.IsLegendOn;
                Name = el.Name;
                DataFile = el.DataFile;
                isAvgcells = el.isAvgcells;
                UnitsLabel = el.UnitsLabel;

                LayerUnits = el.LayerUnits;
                UseIce = el.UseIce;
                // Ramp settings are copied only when this layer already has a ramp; no ramp is
                // created here.
                if (ColorRamp != null)
                {
                    ColorRamp.UpdateSetting(el.ColorRamp);
                }
            }
        }

        /// <summary>
        /// Writes the base section, then one key=value line per setting. A layer without a
        /// parameter saves only the base settings.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            if (m_par == null) return;

            // The parameter is stored by its numeric ID, which ReadIniFile resolves again through
            // the model.
            fo.WriteLine("ParameterID={0}", (int)m_par.ID);
            if (m_model != null)
            {
                fo.WriteLine("ModelID={0}", m_model.RunID);
                fo.WriteLine("ModelPath={0}", m_model.originalFolder);
            }
            fo.WriteLine("FixedTime={0}", FixedTime);
            fo.WriteLine("Time={0}", Time);
            fo.WriteLine("TimeId={0}", TimeIdx);
            fo.WriteLine("FixedLayer={0}", FixedLayer);
            fo.WriteLine("Level={0}", Level != null ? Level.ToString() : "");
            fo.WriteLine("Precision={0}", Format);
            fo.WriteLine("ClassIdx={0}", ClassOption);
            fo.WriteLine("VerAgg={0}", LayerOption);
            fo.WriteLine("StnId={0}", StationId);
            fo.WriteLine("BlockId={0}", BlockTimeId);
            fo.WriteLine("ToxOpt={0}", ToxicOption);
            fo.WriteLine("WQOption={0}", WQOption);
            fo.WriteLine("DOCutoff={0}", DOCutoff);
            fo.WriteLine("TimeLen={0}", TimeLen);
            fo.WriteLine("TimeOpt={0}", TimeOption);
            fo.WriteLine("LayerUnits={0}", LayerUnits);
            fo.WriteLine("Opacity={0}", ColorRamp == null ? 255 : ColorRamp.Opacity);
            fo.WriteLine("ClippingOptions={0}", m_blanking);
            // Column and row limits go out one-based through the properties, so a zero-based m_i1
            // of 0 is written as I1=1.
            fo.WriteLine("I1={0}", I1);
            fo.WriteLine("I2={0}", I2);
            fo.WriteLine("J1={0}", J1);
            fo.WriteLine("J2={0}", J2);
            fo.WriteLine("K1={0}", K1);
            fo.WriteLine("K2={0}", K2);
            fo.WriteLine("LowerClipValue={0}", LowerClipValue);
            fo.WriteLine("UpperClipValue={0}", UpperClipValue);

            IniWriter.WritePen(fo, "Line", m_line);

            fo.WriteLine("DataFile={0}", DataFile);
            fo.WriteLine("AvgCells={0}", isAvgcells);
        }

        /// <summary>
        /// Writes through IniFile and, unlike the StreamWriter overload, writes the remaining keys
        /// even without a parameter. It has no ModelID, ModelPath, WQOption, DOCutoff, TimeLen,
        /// TimeOpt or LayerUnits entries.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section)
        {
            base.WriteIniFile(fi, Section);
            if (m_par != null) fi.WriteInteger(Section, "ParameterID", (int)m_par.ID);
            fi.WriteBoolean(Section, "FixedTime", FixedTime);
            fi.WriteDouble(Section, "Time", Time);
            fi.WriteInteger(Section, "TimeId", TimeIdx);
            // The key carries a trailing space, and ReadIniFile reads it with the same spelling.
            fi.WriteBoolean(Section, "FixedLayer ", FixedLayer);
            fi.WriteString(Section, "Level", Level != null ? Level.ToString() : "");
            fi.WriteString(Section, "Precision", Format);
            fi.WriteInteger(Section, "ClassIdx", ClassOption);
            fi.WriteInteger(Section, "VerAgg", LayerOption);
            fi.WriteInteger(Section, "StnId", StationId);
            fi.WriteInteger(Section, "BlockId", BlockTimeId);
            fi.WriteInteger(Section, "ToxOpt", ToxicOption);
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

            fi.WritePen(Section, "Line", m_line);

            fi.WriteString(Section, "DataFile", DataFile);
            fi.WriteBoolean(Section, "AvgCells", isAvgcells);
        }

        /// <summary>
        /// Resolves only the parameter. An ID of 0 means none and leaves m_par as it is, and
        /// m_model must not be null.
        /// </summary>
        public void ReadIniParam(IniFile fi, string Section)
        {
            Parameters ParID = (Parameters)fi.ReadInteger(Section, "ParameterID", 0);
            if (ParID == 0) return;
            m_par = m_model.GetParameter(ParID);
        }

        /// <summary>
        /// Stops before reading anything else, including the base settings, when no parameter ID is
        /// stored or the model has no such parameter. m_model must be set beforehand.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            Parameters ParID = (Parameters)fi.ReadInteger(Section, "ParameterID", 0);
            if (ParID == 0) return;
            m_par = m_model.GetParameter(ParID);
            if (m_par == null)
                return;
            m_group = m_par.Group;

            // Defaults to the current ID when the section has none.
            ID = fi.ReadInteger(Section, "ID", ID);
            FixedTime = fi.ReadBoolean(Section, "FixedTime", false);
            FixedLayer = fi.ReadBoolean(Section, "FixedLayer ", false);
            Level = fi.ReadDouble(Section, "Level", 0);
            Format = fi.ReadString(Section, "Precision", "");

            IsUserChanged = true;

            ClassOption = fi.ReadInteger(Section, "ClassIdx", 0);
            // Indexes above the parameter's class count fall back to 0, for example Classes = 3
            // with a stored ClassIdx of 5. EFDCArrays, Ship_Track, PropWashMesh and ShipCount keep
            // the stored value.
            if ((m_par.ID != Parameters.EFDCArrays && m_par.ID != Parameters.Ship_Track && m_par.ID != Parameters.PropWashMesh) && ClassOption > m_par.Classes && m_par.ID != Parameters.ShipCount) ClassOption = 0;

            LayerOption = fi.ReadInteger(Section, "VerAgg", 0);
            // Same clamp against the layer count, with only ShipCount exempt.
            if (LayerOption > m_par.Layers && m_par.ID != Parameters.ShipCount)
                LayerOption = 0;
            StationId = fi.ReadInteger(Section, "StnId", 0);
            BlockTimeId = fi.ReadInteger(Section, "BlockId", 0);
            ToxicOption = fi.ReadInteger(Section, "ToxOpt", 0);
            WQOption = fi.ReadInteger(Section, "WQOption", 0);
            DOCutoff = fi.ReadInteger(Section, "DOCutoff", 0);
            TimeLen = (float)fi.ReadDouble(Section, "TimeLen", 0);
            TimeOption = fi.ReadInteger(Section, "TimeOpt", 0);
            LayerUnits = fi.ReadString(Section, "LayerUnits", "");
            if (ColorRamp != null)
            {
                // The cast keeps only the low 8 bits, so an out-of-range stored value such as 256
                // becomes 0.
                ColorRamp.Opacity = (byte)fi.ReadInteger(Section, "Opacity", 255);
            }
            m_blanking = fi.ReadInteger(Section, "ClippingOptions", 0);
            // The values pass through the one-based properties, so a stored I1 of 1 becomes m_i1 =
            // 0.
            I1 = fi.ReadInteger(Section, "I1", 0);
            I2 = fi.ReadInteger(Section, "I2", Int32.MaxValue);
            J1 = fi.ReadInteger(Section, "J1", 0);
            J2 = fi.ReadInteger(Section, "J2", Int32.MaxValue);
            K1 = fi.ReadInteger(Section, "K1", 0);
            K2 = fi.ReadInteger(Section, "K2", Int32.MaxValue);
            LowerClipValue = (float)fi.ReadDouble(Section, "LowerClipValue", 0);
            UpperClipValue = (float)fi.ReadDouble(Section, "UpperClipValue", 0);

            m_line = fi.ReadPen(Section, "Line");

            DataFile = fi.ReadString(Section, "DataFile", "");
            isAvgcells = fi.ReadBoolean(Section, "AvgCells ", false);

            // The base settings are read last, then NoData is taken from the ramp, so the ramp's
            // missing color replaces any earlier NoData value.
            base.ReadIniFile(fi, Section);
            NoData = ColorRamp.MissingColor;

        }

        /// <summary>
        /// Draws only the layer's Polyline3D objects, with the layer pen. A non-positive pen width
        /// leaves the current GL line width in effect.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible || IsReDrawn) return;

            // Refreshes _toViewer so the polylines are mapped with the viewer's current transform.
            base.UpdateTransformations(viewer);

            GL.Color3(m_line.Color);
            if (m_line.Width > 0)
                GL.LineWidth(m_line.Width);
            foreach (var obj in Objects)
            {
                if (obj is Polyline3D)
                {
                    var pl = (Polyline3D)obj;
                    pl.Style = m_line;
                    pl.Draw(viewer, _toViewer);
                }
            }

            // Point smoothing is switched off again right away, but the point size of 6.01 stays
            // in the GL state for later drawing.
            GL.Enable(EnableCap.PointSmooth);
            GL.PointSize(6.01f);
            GL.Disable(EnableCap.PointSmooth);

            IsReDrawn = false;
        }

        public override object GetNodeAt(Point3D point, float tolerance)
        {
            if (m_model != null)
            {
                return m_model.Grid.GetNodeAtPoint(point, tolerance);
            }

            return null;
        }

        #region Point Select

        /// <summary>
        /// A grid cell hit wins over polyline vertices. Failing that, the first vertex within
        /// tolerance is returned as the point itself, not its polyline.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            object obj = null;

            obj = GetGridCellAtPoint(point, tolerance);
            if (obj != null) return obj;

            foreach (var o in Objects)
            {
                if (o is Polyline3D)
                {
                    Polyline3D pl = o as Polyline3D;
                    foreach (var pt in pl.Points)
                    {
                        if (pt.IsCloseTo(point, tolerance))
                        {
                            return pt;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tests only one position per drifter, so each drifter's arrays need at least two entries.
        /// For example, with TimeOption 1 and 10 positions, index 9 is compared with the point.
        /// When no drifter is close, the grid cell under the point is returned.
        /// </summary>
        public object GetObjectDrifterPositionAt(Viewer viewer, Point3D point, float tolerance)
        {
            int idx = 1;
            foreach (var o in Objects)
            {
                if (o is DrifterPosition)
                {
                    DrifterPosition pl = (DrifterPosition)o;
                    idx = (TimeOption == 0 ? 1 : pl.X.Length - 1);
                    Point3D pt = new Point3D(pl.X[idx], pl.Y[idx], pl.Z[idx]);
                    if (pt.IsCloseTo(point, tolerance))
                    {
                        return pl;
                    }
                }
            }

            object obj = GetGridCellAtPoint(point, tolerance);
            if (obj != null) return obj;

            return null;
        }

        /// <summary>
        /// Virtual, so subclasses can change cell picking; both GetObjectAt and
        /// GetObjectDrifterPositionAt go through it.
        /// </summary>
        public virtual object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            if (m_model != null)
            {
                return m_model.Grid.GetGridCellAtPoint(point, tolerance);
            }

            return null;
        }

        /// <summary>
        /// All selection calls in this region delegate to the grid and do nothing when no model is
        /// loaded.
        /// </summary>
        public override void ClearSelection()
        {
            if (m_model != null)
            {
                m_model.Grid.ClearSelection();
            }
        }

        public override void SelectByPoint(Selection selection, Point3D pt)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByPoint(selection, pt);
        }

        public override void SelectByLine(Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByLine(selection, pt1, pt2);
        }

        public override void SelectByRectangle(Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByRectangle(selection, pt1, pt2);
        }

        public override void SelectByCirle(Selection selection, Point3D pt1, Point3D pt2)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByCirle(selection, pt1, pt2);
        }

        public override void SelectByPolygon(Selection selection, Point3D[] polygon)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByPolygon(selection, polygon);
        }

        public override void SelectByPolyline(Selection selection, Point3D[] polyline)
        {
            if (m_model == null) return;
            m_model.Grid.SelectByPolyline(selection, polyline);
        }
        #endregion

        #region Ray Select
        /// <summary>
        /// Tests each cell's quadrilateral as two triangles sharing the k1–k3 diagonal, using the
        /// layer's vertex buffer and the vertex map. The first cell the ray hits in Grid.Cells
        /// order is returned, which is not necessarily the nearest one.
        /// </summary>
        public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
        {
            object obj = null;

            if (m_model == null || m_model.Grid == null) return obj;
            Grid grd = m_model.Grid;

            // VertexMap turns zero-based corner column and row indices into indices of m_vertices;
            // without it no triangles can be built.
            int[,] vm = grd.VertexMap;

            if (vm == null) return obj;
            Vector3[] vb = grd.VertexBed;

            Vector3 end0 = viewer.Backward(r_m.End, _fromViewer);
            Vector3 end = viewer.Backward(r_m.Start, _fromViewer);
            Ray3D r = new Ray3D(end, end0);

            int i, j;
            int k1, k2, k3, k4;
            foreach (var cell in grd.Cells)
            {
                // Col and Row are one-based. For Col 3 and Row 5 the corners are vm[2,4], vm[2,5],
                // vm[3,5] and vm[3,4].
                i = cell.Col - 1;
                j = cell.Row - 1;

                k1 = vm[i, j];
                k2 = vm[i, j + 1];
                k3 = vm[i + 1, j + 1];
                k4 = vm[i + 1, j];

                if (r_m.IntersectTriangle(m_vertices[k1], m_vertices[k3], m_vertices[k2], float.PositiveInfinity) ||
                    r_m.IntersectTriangle(m_vertices[k1], m_vertices[k4], m_vertices[k3], float.PositiveInfinity))
                {
                    return cell;
                }

            }

            return obj;
        }
        #endregion


        /// <summary>
        /// Only cells are shown. The control's data grid is filled from the cell, and
        /// PropertiesUpdate is attached after ClearHandler runs, so an edit applied through the
        /// control reaches this layer's cell.
        /// </summary>
        public void Properties(EvralixControl control, object obj)
        {
            if (control == null || !(obj is Cell)) return;
            m_cell = (Cell)obj;

            DataGridView dgv = (DataGridView)control.Data;

            m_EditCell.BindCell(dgv, m_cell, this, m_model, null); ;
            control.Source = dgv;
            control.ClearHandler();
            control.Update += new EventHandler(PropertiesUpdate);
            control.Button.Enabled = true;


        }


        public void KeyPressed(Object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Writes the grid view values back into the cell bound by Properties, using the layer's
        /// parameter ID, so m_par and m_cell must both be set.
        /// </summary>
        public void PropertiesUpdate(Object sender, EventArgs e)
        {
            if (sender is EvralixControl)
            {
                DataGridView dgv = (DataGridView)((EvralixControl)sender).Data;

                m_EditCell.UpdateCell(dgv, m_cell, m_par.ID, m_model, this);
            }
        }

        /// <summary>
        /// Builds a new menu on every call and stores it in m_menu. The "-" entry becomes a
        /// separator.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        #region Export


        /// <summary>
        /// Writes one polygon feature per active cell with L = cell ID + 1, I = column and J = row.
        /// A value column is added only when data holds at least one value per cell, and data is
        /// indexed by position in Grid.Cells.
        /// </summary>
        public virtual bool ExportShapefile(String fileName,float[] data) 
        {
            int n = m_model.Grid.Cells.Count;
            bool debug = data!=null && data.Length>=n;
            string columnName = "";

            GeometryFactory factory = new GeometryFactory();
            ShapefileDataWriter writer = new ShapefileDataWriter(fileName, factory);
            DbaseFileHeader h = new DbaseFileHeader();
            h.AddColumn("L", 'N', 6, 0);
            h.AddColumn("I", 'N', 6, 0);
            h.AddColumn("J", 'N', 6, 0);

            if (debug)
            {
                // dBase field names are limited to 10 characters. A longer name uses the
                // abbreviation when one exists and is then cut to 10, so "Temperature" with no
                // abbreviation becomes "Temperatur".
                columnName = ((m_par.Name.Length > 10 && !string.IsNullOrEmpty(m_par.Abbr)) ? m_par.Abbr : m_par.Name);
                columnName = columnName.Length > 10 ? columnName.Substring(0, 10) : columnName;
                h.AddColumn(columnName, 'N', 15, 9);
            }

            writer.Header = h;

            List<IFeature> features = new List<IFeature>();

            NetTopologySuite.Geometries.Coordinate[] Coords;
            Polygon poly;
            Feature feature;
            for (int i = 0; i < n; i++)
            {
                Cell cell = m_model.Grid.Cells[i];
                if (cell.IsActive)
                {
                    List<EVRALIX.Common.Geometry.Point3D> points = cell.GetPoints(true);

                    NetTopologySuite.Geometries.CoordinateZ[] cs = new CoordinateZ[points.Count];
                    for (int j = 0; j < points.Count; j++)
                    {
                        cs[j] = new CoordinateZ(points[j].X, points[j].Y, points[j].Z);
                    }

                    Coords = cs;
                    poly = factory.CreatePolygon(Coords);
                    feature = new Feature(poly, new AttributesTable {
                        { "L", cell.ID + 1 }, { "I", cell.Col }, { "J", cell.Row }
                    });

                    if (debug)
                    {
                        // NaN values are stored as null attributes rather than as numbers.
                        feature.Attributes.Add(columnName, float.IsNaN(data[i]) ? default(float?) : data[i]);
                    }

                    features.Add(feature);
                }
            }

            writer.Write(features);
            // Zones 1 to 60 and -1 to -60 produce a UTM projection file. Otherwise the layer's
            // system, if any, is written as WKT to a .prj next to the shapefile.
            if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
            {
                Projection.WriteProjectionFile(fileName, UtmZone);
            }
            else if (_coordSys != null)
            {
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            }
            return true;
        }

        /// <summary>
        /// Computes each active cell's area with the shoelace formula over its four nodes, using k
        /// as the previous corner so the ring closes. It returns half the square root of the median
        /// area. A 100 by 100 square has area 10000, giving 0.5 × 100 = 50.
        /// </summary>
        public double DefaultRasterCellSize()
        {
            List<double> areas = new List<double>(m_model.Grid.Cells.Count);
            foreach (EVRALIX.EFDC.Cell cell in m_model.Grid.Cells)
            {
                if (!cell.IsActive) continue;
                double area = 0;
                int k = 3;
                for (int i = 0; i < 4; i++)
                {
                    area += (cell.Nodes[i].Item1 - cell.Nodes[k].Item1) * (cell.Nodes[i].Item2 + cell.Nodes[k].Item2);
                    k = i;
                }
                area = Math.Abs(0.5 * area);
                if (area > 0) areas.Add(area);
            }
            // With no active cell of positive area it returns 0, which ExportGeoTiff treats as
            // nothing to rasterize.
            if (areas.Count == 0) return 0;
            areas.Sort();
            // For an even count, Count / 2 picks the upper of the two middle areas.
            return 0.5 * Math.Sqrt(areas[areas.Count / 2]);
        }

        /// <summary>
        /// Writes a cell-centered GeoTIFF raster for the layer data. Every active
        /// cell is a curvilinear quadrilateral, so each raster pixel takes the
        /// data of the cell containing its center.
        /// </summary>
        /// <param name="fileName">Output .tif path</param>
        /// <param name="data">One value per grid cell</param>
        /// <param name="cellSize">Pixel size in grid units; defaults to half the median cell width</param>
        public bool ExportGeoTiff(string fileName, float[] data, double cellSize = 0)
        {
            Grid g = m_model.Grid;
            int nCells = g.Cells.Count;
            if (data == null || data.Length < nCells)
            {
                DialogService.Show("No cell data available to export.");
                return false;
            }

            // A caller-supplied size of zero or less means use the default.
            if (cellSize <= 0) cellSize = DefaultRasterCellSize();
            if (cellSize <= 0)
            {
                DialogService.Show("The grid has no plotted cells to rasterize.");
                return false;
            }

            // Top-left corner aligned on the grid bounds, so the geotransform
            // registers exactly against the model / UTM coordinates
            double originX = g.Xmin;
            double originY = g.Ymax;
            // Rounds up so the raster covers the whole extent; a width of 1000 with cellSize 30
            // gives Ceiling(33.3) = 34 columns.
            int width = (int)Math.Ceiling((g.Xmax - g.Xmin) / cellSize);
            int height = (int)Math.Ceiling((g.Ymax - g.Ymin) / cellSize);
            if (width < 1 || height < 1)
            {
                DialogService.Show("The cell size is larger than the grid extents.");
                return false;
            }
            // The product is taken in long so a huge raster cannot overflow int before being
            // compared with the limit.
            if ((long)width * height > MaxRasterCells)
            {
                DialogService.Show($"A {width} x {height} raster exceeds the " +
                    $"{MaxRasterCells:N0} cell limit. Use a larger cell size.");
                return false;
            }

            // Pixels outside every active cell stay at the NoDataValue
            const float noData = -9999f;
            // Row-major from the top: pixel (r, c) sits at r * width + c, and row 0 lies along
            // Ymax.
            float[] pixels = new float[width * height];
            Array.Fill(pixels, noData);

            // Rasterize each active cell by scanning the pixels under its bounding box
            for (int idx = 0; idx < nCells; idx++)
            {
                EVRALIX.EFDC.Cell cell = g.Cells[idx];
                // Inactive cells and NaN values leave their pixels at noData.
                if (!cell.IsActive || float.IsNaN(data[idx])) continue;

                double minX = cell.Nodes[0].Item1, maxX = minX;
                double minY = cell.Nodes[0].Item2, maxY = minY;
                for (int k = 1; k < 4; k++)
                {
                    minX = Math.Min(minX, cell.Nodes[k].Item1);
                    maxX = Math.Max(maxX, cell.Nodes[k].Item1);
                    minY = Math.Min(minY, cell.Nodes[k].Item2);
                    maxY = Math.Max(maxY, cell.Nodes[k].Item2);
                }

                // Column and row ranges come from the cell's bounding box and are clamped to the
                // raster. Row indices grow downward, so maxY sets the first row.
                int c0 = Math.Max(0, (int)Math.Floor((minX - originX) / cellSize));
                int c1 = Math.Min(width - 1, (int)Math.Ceiling((maxX - originX) / cellSize));
                int r0 = Math.Max(0, (int)Math.Floor((originY - maxY) / cellSize));
                int r1 = Math.Min(height - 1, (int)Math.Ceiling((originY - minY) / cellSize));

                for (int r = r0; r <= r1; r++)
                {
                    // Only pixel centers are tested. Where two cells contain the same center, the
                    // later cell in Grid.Cells order wins.
                    double y = originY - (r + 0.5) * cellSize;
                    for (int c = c0; c <= c1; c++)
                    {
                        double x = originX + (c + 0.5) * cellSize;
                        if (cell.IsPointInside(x, y)) pixels[r * width + c] = data[idx];
                    }
                }
            }

            // Second pass: assign the pixel under each cell center if it is still no-data
            for (int idx = 0; idx < nCells; idx++)
            {
                EVRALIX.EFDC.Cell cell = g.Cells[idx];
                if (!cell.IsActive || float.IsNaN(data[idx])) continue;

                // Cells too small to contain any pixel center still get the pixel under their own
                // center, as long as no earlier cell claimed it.
                int c = (int)((cell.Xc - originX) / cellSize);
                int r = (int)((originY - cell.Yc) / cellSize);
                if (c >= 0 && c < width && r >= 0 && r < height && pixels[r * width + c] == noData)
                {
                    pixels[r * width + c] = data[idx];
                }
            }

            bool wgs84 = g.ISWGS84 == 1;
            // The EPSG code comes from the UTM zone and the WGS84 flag; the world file and .prj
            // below repeat the georeferencing for readers that ignore the TIFF tags.
            int epsg = GeoTiff.EpsgFor(UtmZone, wgs84);

            GeoTiff.WriteFloat32(fileName, pixels, width, height,
                originX, originY, cellSize, cellSize, noData, epsg);
            GeoTiff.WriteWorldFile(fileName, originX, originY, cellSize, cellSize);

            // Same projection-file rule as the shapefile export.
            if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
            {
                Projection.WriteProjectionFile(fileName, UtmZone);
            }
            else if (_coordSys != null)
            {
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            }
            return true;
        }

        // Guard against pathological cell sizes exhausting memory
        private const long MaxRasterCells = 250_000_000;

        /// <summary>
        /// Writes one placemark per active cell, or per contour region and contour line when a
        /// contour is supplied and showcontour is set. Coordinates are transformed from the layer's
        /// system to WGS84 longitude and latitude, so _coordSys must be set.
        /// </summary>
        public bool ExportKML(string fileName, float[] cellData,float[][] vertexData, EE_Contour contour = null, bool showcontour = false)
        {
            if (m_model.UTMZ < -60 || m_model.UTMZ > 60)
            {
                DialogService.Show("Invalid UTM Zone setting!");
                return false;
            }

            double Xc, Yc;
            string aPos;
            string StyleID = "GridCell";
            // Per-cell colors need both the cell values and the per-vertex heights; otherwise
            // every cell shares one outline-only style.
            bool showcell = cellData != null && vertexData != null;

            var geoCS = GeographicCoordinateSystem.WGS84;
            var ctfac = new CoordinateTransformationFactory();
            var trans = ctfac.CreateFromCoordinateSystems(_coordSys, geoCS);

            XmlDocument doc = new XmlDocument();
            XmlElement documentElement = KeyHoleWriter.CreateDocument(doc, Name);

            // The shared "GridCell" style has a light-gray outline and a transparent fill.
            if (!showcell)
            {
                XmlElement styleElement = KeyHoleWriter.CreateElement(doc, documentElement, "Style");
                styleElement.SetAttribute("id", StyleID);
                KeyHoleWriter.CreateLineStyle(doc, styleElement, Color.LightGray, 1f);
                KeyHoleWriter.CreatePolyStyle(doc, styleElement, Color.Transparent, false, true);
            }


            if (contour == null || !showcontour)
            {
                for (int k = 0; k < m_model.Grid.Cells.Count; k++)
                {
                    Cell cell = m_model.Grid.Cells[k];
                    if (cell.IsActive)
                    {
                        XmlElement placeElement = KeyHoleWriter.CreateElement(doc, documentElement, "Placemark");
                        KeyHoleWriter.CreateElement(doc, placeElement, "name", string.Format("Cell {0} ({1},{2})",
                            cell.ID + 1, cell.Col, cell.Row));
                        KeyHoleWriter.CreateElement(doc, placeElement, "visisbility", "1");

                        if (showcell)
                        {
                            // Each cell gets its own style colored from the ramp, with NaN values
                            // painted in the NoData color.
                            StyleID = "Cell_" + cell.ID;
                            XmlElement styleElement = KeyHoleWriter.CreateElement(doc, placeElement, "Style");
                            styleElement.SetAttribute("id", StyleID);
                            KeyHoleWriter.CreateLineStyle(doc, styleElement, Color.LightGray, 1f);
                            KeyHoleWriter.CreatePolyStyle(doc, styleElement, float.IsNaN(cellData[k])?
                                m_nodata :m_colorramp.Interpolate(cellData[k]), true, true);
                        }
                        KeyHoleWriter.CreateElement(doc, placeElement, "styleUrl", "#" + StyleID);

                        aPos = "";
                        List<EVRALIX.Common.Geometry.Point3D> points = new List<EVRALIX.Common.Geometry.Point3D>();
                        points = cell.GetPoints(true);
                        for (int i = 0; i < points.Count; i++)
                        {
                            // i % 4 maps any point past the fourth back onto a corner, so point 4
                            // reuses corner 0 and the vertex heights stay in range.
                            int k1 = i % 4;
                            // The altitude comes from the vertex values when given and is 0
                            // otherwise.
                            float v = vertexData != null ? vertexData[k][k1] : 0;
                            Xc = points[k1].X;
                            Yc = points[k1].Y;

                            (Xc, Yc) = Cartography.Transform(trans, points[k1].X, points[k1].Y);
                            // Longitude gets 12 decimals, latitude 13 and the altitude 3.
                            aPos += String.Format("{0:f12},{1:f13},{2:f3} ", Xc, Yc, v);
                        }

                        KeyHoleWriter.CreatePolygon(doc, placeElement, aPos);
                    }
                }
            }
            else
            {
                int k = 0;
                if (contour.FillColor)
                {
                    foreach (var region in contour.CRegions)
                    {
                        k++;
                        XmlElement placeElement = KeyHoleWriter.CreateElement(doc, documentElement, "Placemark");
                        KeyHoleWriter.CreateElement(doc, placeElement, "name", string.Format("Region {0}", k));
                        KeyHoleWriter.CreateElement(doc, placeElement, "visisbility", "1");

                        // Each filled region has its own style numbered by its position, filled
                        // with the ramp color for the region's value.
                        StyleID = "Region_Level_" + (k).ToString();
                        XmlElement styleElement = KeyHoleWriter.CreateElement(doc, placeElement, "Style");
                        styleElement.SetAttribute("id", StyleID);
                        KeyHoleWriter.CreatePolyStyle(doc, styleElement, float.IsNaN(region.Value) ?
                            m_nodata : m_colorramp.Interpolate(region.Value), true, false);
                        KeyHoleWriter.CreateElement(doc, placeElement, "styleUrl", "#" + StyleID);

                        aPos = "";
                        for (int i = 0; i < region.Points.Count; i++)
                        {
                            Xc = region.Points[i].X;
                            Yc = region.Points[i].Y;

                            (Xc, Yc) = Cartography.Transform(trans, region.Points[i].X, region.Points[i].Y);

                            aPos += String.Format("{0:f12},{1:f13},{2:f3} ", Xc, Yc, region.Value);
                        }
                        // Repeats the first point so the polygon ring is closed.
                        if (region.Points.Count > 0)
                        {
                            Xc = region.Points[0].X;
                            Yc = region.Points[0].Y;
                            (Xc, Yc) = Cartography.Transform(trans, region.Points[0].X, region.Points[0].Y);
                            aPos += String.Format("{0:f12},{1:f13},{2:f3} ", Xc, Yc, region.Value);
                        }
                        KeyHoleWriter.CreatePolygon(doc, placeElement, aPos);
                    }
                }

                if (contour.ShowLines)
                {
                    // Returns false without writing a file when line output is requested but no
                    // segments exist.
                    if (contour.Segments == null) return false;
                    k = 0;
                    for (int l = 0; l < contour.Levels.Length; l++)
                    {
                       
                        if (contour.Segments[l] != null)
                        foreach (var ln in contour.Segments[l])
                            {
                                XmlElement placeElement = KeyHoleWriter.CreateElement(doc, documentElement, "Placemark");
                                KeyHoleWriter.CreateElement(doc, placeElement, "name", string.Format("Region {0}", k));
                                KeyHoleWriter.CreateElement(doc, placeElement, "visisbility", "1");

                                StyleID = "Region_Level_" + (contour.Levels[l]).ToString();
                                XmlElement styleElement = KeyHoleWriter.CreateElement(doc, placeElement, "Style");
                                styleElement.SetAttribute("id", StyleID);
                                Color C = float.IsNaN(contour.Levels[l]) ?
                                                   m_nodata : m_colorramp.Interpolate(contour.Levels[l]) ;
                                bool ismajor = contour.IsMajor(contour.Levels[l]);
                                // Lines take either the ramp color for their level or the major or
                                // minor line color. The width always follows the major or minor
                                // pen.
                                if (contour.LinesUseColorRamp)
                                {
                                    C = float.IsNaN(contour.Levels[l]) ? m_nodata : m_colorramp.Interpolate(contour.Levels[l]);
                                }
                                else
                                {
                                    C = ismajor ? contour.MajorLines.Color : contour.MinorLines.Color;
                                }
                                KeyHoleWriter.CreateLineStyle(doc, styleElement,C, ismajor ? contour.MajorLines.Width : contour.MinorLines.Width);
                                KeyHoleWriter.CreateElement(doc, placeElement, "styleUrl", "#" + StyleID);

                                aPos = "";
                                var pts = ln.ToArray();
                                for (int i = 0; i < pts.Length; i++)
                                {
                                    float val = contour.Levels[l];
                                    Xc = pts[i].X;
                                    Yc = pts[i].Y;
                                    (Xc, Yc) = Cartography.Transform(trans, pts[i].X, pts[i].Y);

                                    aPos += String.Format("{0:f12},{1:f13},{2:f3} ", Xc, Yc, val);
                                }

                                KeyHoleWriter.CreatePolyline(doc, placeElement, aPos);
                            }
                        }
                }
            }
            // The result reports whether the file was written.
            return KeyHoleWriter.WriteToFile(doc, fileName);

        }

        /// <summary>
        /// Builds the legend title from the name, a unit and, for fixed-time layers, the time in
        /// Format. Toxic, bio and prop-wash layers use LayerUnits, and most other parameters use
        /// the parameter's display unit.
        /// </summary>
        public string NameWithUnits
        {
            get
            {
                if (m_par.ID == Parameters.Toxics || m_par.ID == Parameters.Bed_Toxics)
                {
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
                }
                else if (m_par.ID == Parameters.WQ_Bio || m_par.ID == Parameters.WQ_Bio_Density)
                {
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
                }
                else if (m_par.ID == Parameters.WQ_DOX)
                {
                    // Fall back to the parameter's primary unit until the layer's
                    // units have been set, so the label is right even on a
                    // freshly-loaded layer.
                    string layerUnit = !string.IsNullOrEmpty(LayerUnits) ? LayerUnits : m_par.DisplayUnits?.Abbr;
                    // Unlike the branches above, this one and the last two add the time only when
                    // Time >= 0.
                    return Name + (ShowUnit && !string.IsNullOrEmpty(layerUnit) ? string.Format(" ({0})", layerUnit) : "") + (FixedTime && Time >= 0 ? " at " + Time.ToString(Format) : "");
                }
                else if (m_par.ID == Parameters.PropWashMesh)
                {
                    return Name + (ShowUnit && LayerUnits != "" ? string.Format(" ({0})", LayerUnits) : "") + (FixedTime ? " at " + Time.ToString(Format) : "");
                }
                else if (m_par.ID == Parameters.GridOrtho)
                {
                    // Grid orthogonality shows the mean angle in degrees with two decimals instead
                    // of units or time.
                    return string.Format("{0}, Mean: {1:F2} (°)", Name, m_model.Grid.OrthogonalMean);
                }
                else if (m_par.ID == Parameters.Dye && m_model.IsDyeOn && m_model.DyeModule.NDYE > 0)
                {
                    // ClassOption 0 uses the parameter's unit and n > 0 uses dye class n - 1, so
                    // ClassOption 2 reads Classes[1].
                    string unitlabel = ClassOption == 0 ? m_par.DisplayUnits.Abbr :
                        m_model.DyeModule.Classes[ClassOption - 1].UnitLabel;

                    if (ShowUnit)
                    {
                        return Name + " (" + unitlabel + ")" + (FixedTime ? " at " + Time.ToString(Format) : "");
                    }
                    else
                    {
                        return Name + " " + (FixedTime ? " at " + Time.ToString(Format) : "");
                    }
                }
                else if (m_par.DisplayUnits == null || string.IsNullOrEmpty(m_par.DisplayUnits.Abbr))
                {
                    // Parameters without a display unit show only the name and, when fixed, the
                    // time.
                    return Name + (FixedTime && Time>=0 ? " at " + Time.ToString(Format) : "");
                }
                else
                {
                    return Name + (ShowUnit && m_par.DisplayUnits != null ?
                         string.Format(" ({0})", m_par.DisplayUnits.Abbr) : "") +
                         (FixedTime && Time >= 0 ? " at " + Time.ToString(Format) : "");
                }
            }

        }

        /// <summary>
        /// Opens the Tecplot dialog centered on the manager's parent window and returns false
        /// however the dialog ends.
        /// </summary>
        public bool ExportTecplot(String filename)
        {
            frmTecplot frm = new frmTecplot(m_model, this, filename);

            Utilities.SetControlCenter(Manager.Parent, frm);

            frm.ShowDialog(Manager.Parent);
            return false;
        }

        #region Tec
        /// <summary>
        /// Writes x, y and z, plus the value when asked, with 5 decimals for WGS84 grids and 2
        /// otherwise. A point (500000.123, 4000000.5, -2.25) with value 12.3456 gives "500000.12
        /// 4000000.50 -2.25 12.35".
        /// </summary>
        public void WriteLine_Tec(StreamWriter fo, Point3D pt, bool isValue, float value = 0)
        {
            string positionFormat = m_model.Grid.ISWGS84 == 1 ? "F5" : "F2";
            // A point with a NaN coordinate writes no line at all, while a NaN value is written as
            // -999.
            if (!double.IsNaN(pt.X) && !double.IsNaN(pt.Y))
            {
                string s = $"{pt.X.ToString(positionFormat)} {pt.Y.ToString(positionFormat)} {pt.Z.ToString(positionFormat)}";
                if (isValue)
                {
                    s += " " + (float.IsNaN(value) ? "-999" : value.ToString(positionFormat));
                }

                fo.WriteLine(s);
            }
        }

        /// <summary>
        /// Writes four consecutive one-based node numbers per active cell, visiting every hskip-th
        /// cell, so the first two active cells give "1 2 3 4" and "5 6 7 8". hskip must be
        /// positive, since 0 would never advance i.
        /// </summary>
        public void WriteElementConnectivity(StreamWriter fo, int hskip)
        {
            int k = 1;
            for (int i = 0; i < m_model.Grid.Cells.Count; i = i + hskip)
            {
                if (m_model.Grid.Cells[i].IsActive)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < 4; j++)
                        sb.Append($"{k++} ");
                    fo.WriteLine(sb);
                }
            }
        }
        #endregion


        #endregion
    }
}
