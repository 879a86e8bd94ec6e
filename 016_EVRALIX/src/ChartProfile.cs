using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EEChart;
using EVRALIX.Visualization.Contouring;

namespace EVRALIX
{
    /// <summary>
    /// What a profile's cell boxes stand for: a line, the water column's layers (boxes stacked by
    /// the depth's layer fractions; dry cells are not picked), or the bed's layers (boxes of the
    /// bed layer thicknesses). Vertical_Slice_2DV sets it as it builds the boxes.
    /// </summary>
    public enum ProfileType
    {
        LINE,
        BOXVALS,
        BARVALS,
        // The names other callers give the water-column kind.
        Layered = BOXVALS,
        Depth = BOXVALS,
    }

    /// <summary>
    /// One layer of a 2DV or longitudinal profile chart: the column of cells along the section
    /// (CellProfiles, one box per drawn layer, in data units), the view layer that gives their
    /// values, and how they are coloured, outlined, contoured and picked. The chart owns its
    /// profiles (EFDCChart.Profiles) and draws them through Draw or DrawContour; Vertical_Slice_2DV
    /// builds the boxes and fills the values.
    /// </summary>
    [Serializable]
    public class ChartProfile
    {
        protected Model m_model;
        protected int m_layerSelected = 0;

        public EVRALIXChart Parent;
        public int ID;
        public string Title = "";
        public string Info = "";
        public object ViewLayer;
        public ChartFieldBinding Binding;
        public ProfileType Type = ProfileType.LINE;
        public List<CellProfile> CellProfiles = new List<CellProfile>();
        public List<DataPoint> OutLine;
        public List<DataPoint> Drapedata;
        public ChartAxis XAxis;
        public ChartAxis YAxis;
        public DockStyle XDockType = DockStyle.Bottom;
        public DockStyle YDockType = DockStyle.Left;
        public EVRALIX.EFDC.Parameter.Parameter XQuantity;
        public EVRALIX.EFDC.Parameter.Parameter YQuantity;
        public ColorRamp ColorRamp = new ColorRamp();
        public ColorBar ColorBar;
        public EE_Contour Contour;
        public VelocityProfile VelProfile;
        public Pen LineStyle = new Pen(Color.Black, 1.0f);
        public string Precision = "F3";
        public bool ShowGrid = true;
        public bool IsShowContour = false;
        public bool IsAutoScaleView = true;
        public bool isSingleColor = false;
        public bool isBitmap = false;
        public double ThickFactor = 1.0;
        public int LPOpt;
        public float HDRYView;
        /// <summary>Range of the values bound to the boxes (set while binding).</summary>
        public double Vmin = double.NaN, Vmax = double.NaN;
        /// <summary>Range the colours are spread over: the values' range when IsAutoScaleView.</summary>
        public double m_vmin = 0, m_vmax = 1;
        public double Xmin = double.MaxValue, Xmax = -double.MaxValue;
        public double Ymin = double.MaxValue, Ymax = -double.MaxValue;
        /// <summary>Fill of single-colour quantities (isSingleColor).</summary>
        public Color Color = Color.SteelBlue;
        public ColorRamp ContourRamp;
        public ContourStyle ContourStyle = new ContourStyle();
        public ProjNet.CoordinateSystems.CoordinateSystem CoordSys;
        public bool IsInterpolated = false;
        public bool IsShowMacSymb = false;
        public bool is2DVPlot = false;
        public int IJin;
        /// <summary>The layer object that draws this profile's particles or lines, when it has one.</summary>
        public object RenderCarrier;

        public event EventHandler Redraw;

        public ChartProfile(EVRALIXChart chart, int index, Model model)
        {
            Parent = chart;
            ID = index;
            m_model = model;
            if (chart != null)
            {
                XAxis = chart.BottomAxis;
                YAxis = chart.LeftAxis;
            }
            if (chart is EFDCChart efdcChart)
                LPOpt = efdcChart.LPOpt;
            VelProfile = new VelocityProfile(model);
        }

        /// <summary>
        /// Takes the display settings and the layer of another profile (the one being edited or
        /// replaced); the cells and values stay this profile's.
        /// </summary>
        public void ApplySetting(ChartProfile other)
        {
            if (other == null)
                return;
            Title = other.Title;
            ViewLayer = other.ViewLayer;
            Binding = other.Binding;
            RenderCarrier = other.RenderCarrier;
            Type = other.Type;
            ColorRamp = other.ColorRamp;
            ColorBar = other.ColorBar;
            Contour = other.Contour;
            ContourRamp = other.ContourRamp;
            ContourStyle = other.ContourStyle;
            CoordSys = other.CoordSys;
            LineStyle = other.LineStyle;
            Color = other.Color;
            Precision = other.Precision;
            ShowGrid = other.ShowGrid;
            IsShowContour = other.IsShowContour;
            IsAutoScaleView = other.IsAutoScaleView;
            IsInterpolated = other.IsInterpolated;
            IsShowMacSymb = other.IsShowMacSymb;
            isSingleColor = other.isSingleColor;
            is2DVPlot = other.is2DVPlot;
            ThickFactor = other.ThickFactor;
            m_vmin = other.m_vmin;
            m_vmax = other.m_vmax;
            VelProfile = other.VelProfile;
        }

        /// <summary>
        /// Title of the profile: its quantity's name, and for a comparison of two models how the
        /// second model's values combine with it.
        /// </summary>
        public string GetName(ChartCompareOp kind, bool is2DV, Model model)
        {
            string name = Binding != null && Binding.Parameter != null ? Binding.Parameter.Name
                : ViewLayer is EFDC_Layer layer && layer.Parameter != null ? layer.Parameter.Name : ToString();
            if (Binding == null || Binding.CompareModel == null)
                return name;
            string other = Binding.CompareModel.RunID;
            switch (kind)
            {
                case ChartCompareOp.Addition: return string.Format("{0} + {1}", name, other);
                case ChartCompareOp.Minuend: return string.Format("{0} - {1}", name, other);
                case ChartCompareOp.Subtrahend: return string.Format("{1} - {0}", name, other);
                case ChartCompareOp.Multiplication: return string.Format("{0} * {1}", name, other);
                case ChartCompareOp.Dividend: return string.Format("{0} / {1}", name, other);
                case ChartCompareOp.Divisor: return string.Format("{1} / {0}", name, other);
                default: return string.Format("{0} ({1}, {2})", name, kind, other);
            }
        }

        /// <summary>Extent of the boxes in data units.</summary>
        public RectangleD Rect
        {
            get { return new RectangleD(Xmin, Ymin, Xmax - Xmin, Ymax - Ymin); }
        }

        /// <summary>
        /// Takes a point into the extent; a null point empties it, before the boxes are rebuilt.
        /// </summary>
        public void CheckValue(DataPoint pt)
        {
            if (pt == null)
            {
                Xmin = Ymin = double.MaxValue;
                Xmax = Ymax = -double.MaxValue;
                return;
            }
            Xmin = Math.Min(Xmin, pt.X);
            Xmax = Math.Max(Xmax, pt.X);
            Ymin = Math.Min(Ymin, pt.Y);
            Ymax = Math.Max(Ymax, pt.Y);
        }

        /// <summary>
        /// Takes the values of a cell's boxes into the value range (Vmin, Vmax) the colours are
        /// spread over; NaN values are left out.
        /// </summary>
        public void CheckValue(float[] values)
        {
            foreach (float v in values)
            {
                if (float.IsNaN(v)) continue;
                if (double.IsNaN(Vmin) || v < Vmin) Vmin = v;
                if (double.IsNaN(Vmax) || v > Vmax) Vmax = v;
            }
        }

        /// <summary>Takes both corners of a box into the extent.</summary>
        public void CheckValue(RectangleD box)
        {
            CheckValue(new DataPoint(box.Left, box.Top));
            CheckValue(new DataPoint(box.Left + box.Width, box.Top + box.Height));
        }

        /// <summary>
        /// With IsAutoScaleView the colours are spread over the bound values' range; the colour
        /// ramp takes the range either way.
        /// </summary>
        public void SetViewColorRange()
        {
            if (IsAutoScaleView && !double.IsNaN(Vmin) && !double.IsNaN(Vmax) && Vmin <= Vmax)
            {
                m_vmin = Vmin;
                m_vmax = Vmax;
            }
            if (ColorRamp != null)
                ColorRamp.SetLimits(m_vmin, m_vmax);
        }

        /// <summary>A box in data units to its rectangle on the screen.</summary>
        public RectangleF Tranform(RectangleD box)
        {
            PointF p1 = Tranform(new DataPoint(box.Left, box.Top));
            PointF p2 = Tranform(new DataPoint(box.Left + box.Width, box.Top + box.Height));
            return new RectangleF(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
        }

        /// <summary>A point in data units to the screen.</summary>
        public PointF Tranform(DataPoint pt)
        {
            return new PointF(XAxis.Transformation.Forward(pt.X), YAxis.Transformation.Forward(pt.Y));
        }

        /// <summary>True when the box lies in the axes' range as drawn, in part at least.</summary>
        public bool IsInside(RectangleD box)
        {
            double x0 = Math.Min(XAxis.MinVal, XAxis.MaxVal), x1 = Math.Max(XAxis.MinVal, XAxis.MaxVal);
            double y0 = Math.Min(YAxis.MinVal, YAxis.MaxVal), y1 = Math.Max(YAxis.MinVal, YAxis.MaxVal);
            return box.Left <= x1 && box.Left + box.Width >= x0 && box.Top <= y1 && box.Top + box.Height >= y0;
        }

        /// <summary>
        /// Finds the box under a screen point; k is its index (the layer), -1 when none holds it.
        /// </summary>
        public bool IsInside(List<RectangleD> boxes, PointF pt, out int k)
        {
            for (k = 0; k < boxes.Count; k++)
            {
                if (Tranform(boxes[k]).Contains(pt))
                    return true;
            }
            k = -1;
            return false;
        }

        /// <summary>The visible cell whose box is under the screen point, selected; k its layer.</summary>
        public CellProfile SearchCellPoint(PointF pt, out int k)
        {
            k = -1;
            foreach (CellProfile cprf in CellProfiles)
            {
                if (cprf.cell != null && cprf.visible && IsInside(cprf.Boxs, pt, out k))
                {
                    Select(cprf, k);
                    return cprf;
                }
            }
            return null;
        }

        /// <summary>The profile of the given cell, selected at layer k.</summary>
        public CellProfile SearchCell(Cell cell, int k = 0)
        {
            if (cell == null)
                return null;
            foreach (CellProfile cprf in CellProfiles)
            {
                if (cprf.cell != null && cprf.cell.ID == cell.ID)
                {
                    Select(cprf, Math.Max(0, Math.Min(k, cprf.Boxs.Count - 1)));
                    return cprf;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the selection dirI cells along the section and dirJ layers up or down. Moving past
        /// the top or bottom layer returns the selected cell with selLayer -1.
        /// </summary>
        public CellProfile MoveCell(int dirI, int dirJ, out int selLayer)
        {
            selLayer = -1;
            int i = CellProfiles.FindIndex(c => c.selected);
            if (i < 0)
            {
                i = CellProfiles.FindIndex(c => c.cell != null && c.visible);
                if (i < 0) return null;
                Select(CellProfiles[i], 0);
                selLayer = 0;
                return CellProfiles[i];
            }
            CellProfile cur = CellProfiles[i];
            int n = i + dirI;
            while (n >= 0 && n < CellProfiles.Count && (CellProfiles[n].cell == null || !CellProfiles[n].visible))
                n += Math.Sign(dirI);
            if (n < 0 || n >= CellProfiles.Count)
                n = i;
            int layer = m_layerSelected + dirJ;
            if (layer < 0 || layer >= CellProfiles[n].Boxs.Count)
                return cur;
            Select(CellProfiles[n], layer);
            selLayer = layer;
            return CellProfiles[n];
        }

        public void ClearSelection()
        {
            foreach (CellProfile cprf in CellProfiles)
                cprf.selected = false;
        }

        private void Select(CellProfile cprf, int layer)
        {
            ClearSelection();
            cprf.selected = true;
            m_layerSelected = layer;
        }

        /// <summary>
        /// Text for the cell-information label: the cell (with its position along the section on
        /// the first profile listed) and this profile's value in the selected layer.
        /// </summary>
        public string ShowCellInfo(CellProfile cprf, PointF? pt, bool isFirst = true)
        {
            if (cprf == null || cprf.cell == null)
                return "";
            string s = "";
            if (isFirst)
            {
                s += string.Format("Cell: {0} (I:{1}, J:{2})\n", cprf.cell.ID, cprf.cell.Col, cprf.cell.Row);
                if (pt.HasValue && XAxis != null && YAxis != null)
                    s += string.Format("X: {0:F2}, Y: {1:F2}\n", XAxis.Transformation.Backward(pt.Value.X), YAxis.Transformation.Backward(pt.Value.Y));
            }
            EFDC_Layer layer = ViewLayer as EFDC_Layer;
            if (cprf.data != null && m_layerSelected >= 0 && m_layerSelected < cprf.data.Length)
            {
                double v = cprf.data[m_layerSelected];
                if (layer != null && layer.Parameter != null)
                    v = layer.Parameter.DisplayValue(v);
                s += string.Format("{0}: {1}\n", string.IsNullOrEmpty(Title) ? ToString() : Title, v.ToString(Precision));
            }
            Info = s;
            return s;
        }

        /// <summary>The cell centres along the section, in order.</summary>
        public List<EVRALIX.Common.Geometry.Point3D> GetLine()
        {
            return CellProfiles.Where(c => c.cell != null).Select(c => new EVRALIX.Common.Geometry.Point3D(c.cell.Xc, c.cell.Yc, 0)).ToList();
        }

        /// <summary>
        /// Fills each box with the colour of its value (one colour for single-colour quantities),
        /// outlines it with LineStyle when ShowGrid, marks the selected box, then draws the
        /// velocity vectors and the outline of the section. The Model Grid has no value to colour:
        /// its boxes are only outlined.
        /// </summary>
        public void Draw(Graphics g, RectangleF r)
        {
            SetViewColorRange();
            bool isGrid = (ViewLayer as EFDC_Layer)?.Parameter?.ID == EVRALIX.Common.Enums.Parameters.Grid;
            foreach (CellProfile cprf in CellProfiles)
            {
                if (!cprf.visible || cprf.cell == null)
                    continue;
                for (int j = 0; j < cprf.Boxs.Count; j++)
                {
                    if (!IsInside(cprf.Boxs[j]))
                        continue;
                    RectangleF rec = Tranform(cprf.Boxs[j]);
                    if (!isGrid && cprf.data != null && j < cprf.data.Length && !float.IsNaN(cprf.data[j]))
                    {
                        Color clr = isSingleColor ? Color : ColorRamp.Interpolate(cprf.data[j]);
                        using (SolidBrush brush = new SolidBrush(clr))
                            g.FillRectangle(brush, rec);
                    }
                    if (ShowGrid)
                        g.DrawRectangle(LineStyle, rec.X, rec.Y, rec.Width, rec.Height);
                }
                cprf.Draw(g, r, m_layerSelected, this);
            }
            EFDC_Layer layer = ViewLayer as EFDC_Layer;
            if (VelProfile != null && layer != null && layer.Parameter != null && layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.VelVec)
                VelProfile.Draw(g, this);
            DrawOutLine(g);
        }

        /// <summary>
        /// Filled contours at cell resolution: each box takes the colour of the contour band its
        /// value falls in, so equal bands read as one area; the outline follows.
        /// </summary>
        public void DrawContour(Graphics g, RectangleF r)
        {
            SetViewColorRange();
            if (Contour == null)
                BuildContour(Rect);
            float[] levels = Contour != null ? Contour.Levels : null;
            foreach (CellProfile cprf in CellProfiles)
            {
                if (!cprf.visible || cprf.cell == null || cprf.data == null)
                    continue;
                for (int j = 0; j < cprf.Boxs.Count && j < cprf.data.Length; j++)
                {
                    float v = cprf.data[j];
                    if (float.IsNaN(v) || !IsInside(cprf.Boxs[j]))
                        continue;
                    if (levels != null && levels.Length > 1)
                    {
                        int b = 0;
                        while (b < levels.Length - 2 && v >= levels[b + 1])
                            b++;
                        v = (levels[b] + levels[b + 1]) / 2;
                    }
                    using (SolidBrush brush = new SolidBrush(ColorRamp.Interpolate(v)))
                        g.FillRectangle(brush, Tranform(cprf.Boxs[j]));
                }
            }
            DrawOutLine(g);
        }

        private void DrawOutLine(Graphics g)
        {
            if (OutLine == null || OutLine.Count < 2)
                return;
            g.DrawLines(Pens.Black, OutLine.Select(p => Tranform(p)).ToArray());
        }

        /// <summary>
        /// Contour levels spread over the colour range, on the section's boxes. The rectangle is
        /// the extent the levels are for. The quads join the centres of box j and j + 1 of a
        /// column with the same boxes of the next column, each corner carrying its box's value; a
        /// column of one box joins its box's bottom and top.
        /// </summary>
        public void BuildContour(RectangleD rect)
        {
            var cols = CellProfiles.Where(c => c.visible && c.cell != null && c.data != null && c.Boxs.Count > 0).ToList();
            var quads = new List<ContourCell>();
            for (int c = 0; c + 1 < cols.Count; c++)
            {
                CellProfile a = cols[c], b = cols[c + 1];
                int n = Math.Min(Math.Min(a.Boxs.Count, a.data.Length), Math.Min(b.Boxs.Count, b.data.Length));
                for (int j = 0; j < Math.Max(n - 1, 1) && n > 0; j++)
                {
                    int k = Math.Min(j + 1, n - 1);
                    double Y(RectangleD r, int side) => n > 1 ? r.Top + r.Height / 2 : r.Top + side * r.Height;
                    float X(RectangleD r) => (float)(r.Left + r.Width / 2);
                    quads.Add(new ContourCell(
                        new OpenTK.Mathematics.Vector4(X(a.Boxs[j]), X(b.Boxs[j]), X(b.Boxs[k]), X(a.Boxs[k])),
                        new OpenTK.Mathematics.Vector4((float)Y(a.Boxs[j], 0), (float)Y(b.Boxs[j], 0), (float)Y(b.Boxs[k], 1), (float)Y(a.Boxs[k], 1)),
                        new OpenTK.Mathematics.Vector4(a.data[j], b.data[j], b.data[k], a.data[k]), true, false));
                }
            }
            if (quads.Count == 0)
                return;
            Contour = new EE_Contour(quads, true);
            Contour.UpdateCruiseLevels((float)m_vmin, (float)m_vmax);
        }

        protected void OnRedraw()
        {
            if (Redraw != null)
                Redraw(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the profile's keys, each as prefix.Key under the plot's section (prefix is
        /// Layer_nn); the form writes the view layer, contour and colour bar under
        /// Section.Layer_nn.ViewLayer/.Contour/.ColorBar, which ReadIniFile reads back.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine("{0}.Title={1}", prefix, Title);
            fo.WriteLine("{0}.Type={1}", prefix, (int)Type);
            fo.WriteLine("{0}.Composite={1}", prefix, ViewLayer is CompositeLayer);
            fo.WriteLine("{0}.Precision={1}", prefix, Precision);
            fo.WriteLine("{0}.ShowGrid={1}", prefix, ShowGrid);
            fo.WriteLine("{0}.IsShowContour={1}", prefix, IsShowContour);
            fo.WriteLine("{0}.IsAutoScaleView={1}", prefix, IsAutoScaleView);
            fo.WriteLine("{0}.IsSingleColor={1}", prefix, isSingleColor);
            fo.WriteLine("{0}.IsInterpolated={1}", prefix, IsInterpolated);
            fo.WriteLine("{0}.IsShowMacSymb={1}", prefix, IsShowMacSymb);
            IniFile.WriteColor(fo, prefix + ".Color={0}", Color);
            fo.WriteLine("{0}.ThickFactor={1}", prefix, ThickFactor);
            fo.WriteLine("{0}.VMin={1}", prefix, m_vmin);
            fo.WriteLine("{0}.VMax={1}", prefix, m_vmax);
            IniFile.WritePen(fo, prefix + ".LineStyle", LineStyle);
            if (ColorRamp != null)
                ColorRamp.WriteIniFile(fo, prefix + ".ColorRamp");
            if (VelProfile != null)
                VelProfile.WriteIniFile(fo, prefix + ".VelProfile");
        }

        /// <summary>
        /// Reads the keys WriteIniFile wrote under Section, then the view layer, contour and colour
        /// bar from Section.prefix.ViewLayer/.Contour/.ColorBar. The layer is read into a new layer
        /// of this profile's model.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, string prefix, bool[] layoutOpts)
        {
            string key = prefix + ".";
            Title = fi.ReadString(Section, key + "Title", Title);
            Type = (ProfileType)fi.ReadInteger(Section, key + "Type", (int)Type);
            Precision = fi.ReadString(Section, key + "Precision", Precision);
            ShowGrid = fi.ReadBoolean(Section, key + "ShowGrid", ShowGrid);
            IsShowContour = fi.ReadBoolean(Section, key + "IsShowContour", IsShowContour);
            IsAutoScaleView = fi.ReadBoolean(Section, key + "IsAutoScaleView", IsAutoScaleView);
            isSingleColor = fi.ReadBoolean(Section, key + "IsSingleColor", isSingleColor);
            IsInterpolated = fi.ReadBoolean(Section, key + "IsInterpolated", IsInterpolated);
            IsShowMacSymb = fi.ReadBoolean(Section, key + "IsShowMacSymb", IsShowMacSymb);
            Color = fi.ReadColor(Section, key + "Color", string.Format("{0:x8}", Color.ToArgb()));
            ThickFactor = fi.ReadDouble(Section, key + "ThickFactor", ThickFactor);
            m_vmin = fi.ReadDouble(Section, key + "VMin", m_vmin);
            m_vmax = fi.ReadDouble(Section, key + "VMax", m_vmax);
            LineStyle = fi.ReadPen(Section, key + "LineStyle", LineStyle);
            if (ColorRamp != null)
                ColorRamp.ReadIniFile(fi, Section, key + "ColorRamp");
            if (VelProfile != null)
                VelProfile.ReadIniFile(fi, Section, key + "VelProfile");

            string sec = Section + "." + prefix;
            if (fi.ReadSection(sec + ".ViewLayer").Count > 0)
            {
                EFDC_Layer layer = fi.ReadBoolean(Section, key + "Composite", false) ? new CompositeLayer(ID) : new EFDC_Layer(ID, m_model);
                layer.Model = m_model;
                layer.ReadIniFile(fi, sec + ".ViewLayer");
                ViewLayer = layer;
            }
            if (fi.ReadSection(sec + ".Contour").Count > 0)
            {
                BuildContour(Rect);
                if (Contour != null)
                    ContourIniSerializer.ReadIniFile(fi, sec + ".Contour", Contour, ContourStyle);
            }
            if (ColorBar != null && fi.ReadSection(sec + ".ColorBar").Count > 0)
                ColorBar.ReadIniFile(fi, sec + ".ColorBar");
            OnRedraw();
        }

        /// <summary>
        /// Gives every profile of the chart the cells of its section, in order along it: the
        /// column I = IJin (LPOpt 1), the row J = IJin (LPOpt 2), or else the cells the plot
        /// window holds. RM is the distance of each cell centre along the section.
        /// </summary>
        public static void GetCellProfiles(Form form, Model model, EFDCChart chart, ref List<ChartProfile> profiles)
        {
            List<Cell> cells;
            if (chart.LPOpt == 1)
                cells = model.Grid.Cells.Where(c => c != null && c.Col == chart.IJin).OrderBy(c => c.Row).ToList();
            else if (chart.LPOpt == 2)
                cells = model.Grid.Cells.Where(c => c != null && c.Row == chart.IJin).OrderBy(c => c.Col).ToList();
            else if (form is frmPlotLP lp && lp.Selcells != null)
                cells = lp.Selcells;
            else if (form is frmPlotTS ts && ts.ListCells != null)
                cells = ts.ListCells;
            else
                cells = new List<Cell>();

            foreach (ChartProfile profile in profiles)
                SetCellProfiles(profile, cells, chart.LPOpt);
        }

        /// <summary>
        /// The profile of the section through the given cells, in their order (LPOpt 3, the cells
        /// picked in the profile dialog); maxRM is the distance of the last cell centre along it.
        /// </summary>
        public static ChartProfile Get_RMFromCells(Model model, EFDCChart chart, ref double maxRM, List<Cell> cells)
        {
            ChartProfile profile = new ChartProfile(chart, 0, model);
            SetCellProfiles(profile, cells ?? new List<Cell>(), 3);
            maxRM = profile.CellProfiles.Count > 0 ? profile.CellProfiles[profile.CellProfiles.Count - 1].RM : 0;
            return profile;
        }

        /// <summary>
        /// The profile of the chart's section (its LPOpt and IJin, as GetCellProfiles takes them);
        /// cells is given back as the section's cells in order and maxRM as the distance of the
        /// last cell centre along it.
        /// </summary>
        public static ChartProfile Get_RM(Form form, Model model, EFDCChart chart, string drapeFile, ref double maxRM, ref List<Cell> cells, bool is2DV)
        {
            List<ChartProfile> profiles = new List<ChartProfile> { new ChartProfile(chart, 0, model) };
            GetCellProfiles(form, model, chart, ref profiles);
            ChartProfile profile = profiles[0];
            cells = profile.CellProfiles.Select(cp => cp.cell).ToList();
            maxRM = profile.CellProfiles.Count > 0 ? profile.CellProfiles[profile.CellProfiles.Count - 1].RM : 0;
            return profile;
        }

        /// <summary>
        /// Gives the profile the cells in order along the section; RM is the distance of each
        /// cell centre along it.
        /// </summary>
        private static void SetCellProfiles(ChartProfile profile, List<Cell> cells, int lpOpt)
        {
            profile.LPOpt = lpOpt;
            profile.CellProfiles = new List<CellProfile>();
            double rm = 0;
            Cell prev = null;
            foreach (Cell cell in cells)
            {
                // The first centre lies half a cell from the start of the section (the half
                // width Vertical_Slice_2DV gives a cell's box); the others follow at the
                // distance between centres.
                if (prev == null)
                    rm = (lpOpt != 2 ? cell.DX : cell.DY) / 2;
                else
                    rm += Math.Sqrt((cell.Xc - prev.Xc) * (cell.Xc - prev.Xc) + (cell.Yc - prev.Yc) * (cell.Yc - prev.Yc));
                profile.CellProfiles.Add(new CellProfile
                {
                    cell = cell,
                    L = cell.ID,
                    i = cell.Col,
                    j = cell.Row,
                    x = cell.Xc,
                    y = cell.Yc,
                    RM = rm,
                    Depth = cell.Depth,
                    Elev = cell.BELV,
                });
                prev = cell;
            }
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Title))
                return Title;
            EFDC_Layer layer = ViewLayer as EFDC_Layer;
            return layer != null && !string.IsNullOrEmpty(layer.Name) ? layer.Name : string.Format("Layer {0}", ID + 1);
        }
    }
}
