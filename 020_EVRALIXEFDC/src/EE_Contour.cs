/*
 * Builds contour lines and filled colour bands from corner values on a grid of four-node cells. It
 * draws them through OpenGL, compiling a display list when not animating, or through a GDI+
 * Graphics, and can also export the lines as text. UpdateValues, UpdateCells or UpdateCruiseCells
 * load m_ZData and the Zmin/Zmax range, then call UpdateLevels to build Levels. Each cell is split
 * along one diagonal into two triangles. FindSegments collects the level crossings of each
 * triangle into m_segments, LinkSegments chains them into polylines, and CreateRegions builds band
 * polygons into CRegions. The scratch arrays m_X and m_Y must hold the current cell's node
 * coordinates before any per-triangle step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;

using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Enums;




namespace EVRALIX.EFDC
{
    /// <summary>
    /// Public option fields are read only while geometry is rebuilt, so in the OpenGL path a change
    /// shows only after ReDraw or an update has cleared the cached display list.
    /// </summary>
    public class EE_Contour
    {
        // coordinate transformation variables: scaling, log plot, ...
        private int m_xtype;
        /// <summary>
        /// ForwardXAxis uses these as offset + scale * value, or as offset + scale * log10(value)
        /// when m_xtype is 1.
        /// </summary>
        private double m_xoffset;
        private double m_xscale;

        // range settings
        public bool AutoRange = true;
        /// <summary>
        /// When false, CreateRegions adds two far outer bands, so cells whose values fall outside
        /// the level range are still filled. When true, only bands between Levels entries are
        /// filled.
        /// </summary>
        public bool ClipRange = false;						// clip data values to within the range set between min and max
        /// <summary>
        /// Zero means UpdateLevels derives it as one tenth of the data span.
        /// </summary>
        public float MinorInc = 0.0f;						// incremental of minor contours
        /// <summary>
        /// IsMajor counts multiples of this step from Levels[0]; zero here becomes twice MinorInc
        /// inside UpdateLevels.
        /// </summary>
        public float MajorInc = 0.0f;						// incremental of major contours
        /// <summary>
        /// Levels[0] and the last entry set the colour ramp limits. The same float values key
        /// m_segments, so Levels must not change between FindSegments and LinkSegments.
        /// </summary>
        public float[] Levels = null;						// contour levels

        // display options
        public bool ShowLines = true;
        public bool FillColor = false;						// fill between lines with colors
        public bool IsReverse = false;
        public bool LinesUseColorRamp = false;
        public bool LabelWithMajor = true;					// label major contours
        public bool LabelWithMinor = false;					// label minor contours
        public EVRALIX.Common.Geometry.TextAlign LabelAlign = EVRALIX.Common.Geometry.TextAlign.TextAlignMiddleCenter;
        /// <summary>
        /// Both label placers advance by this amount in a loop, so it must be positive for the
        /// placement to move forward.
        /// </summary>
        public float LabelSpacing = 1.5f;					// inches
        public Font LabelFont = new Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 8, FontStyle.Regular, GraphicsUnit.Point);
        /// <summary>
        /// Builds a fixed-point format string from LabelPrec, e.g. LabelPrec 2 gives "F2".
        /// </summary>
        public string LabelFormat
        {
            get
            {
                return String.Format("F{0}", LabelPrec);
            }
        }
        public bool LabelFixed = true;
        public int LabelPrec = 2;


        protected float m_min = -999f, m_max = -999f;
        /// <summary>
        /// Data range of the last update. Ramp scales its flatness threshold by it, and the ini
        /// methods save and restore it.
        /// </summary>
        protected float m_Zmin, m_Zmax;
        /// <summary>
        /// Entry n here matches row n of m_ZData. Every loop over cells advances its counter for
        /// each cell, skipped or not, to keep that match.
        /// </summary>
        protected List<Cell> m_cells;
        /// <summary>
        /// One row per cell, with indices 0 to 3 paired with the cell's Nodes. In the cell-list
        /// paths, rows for inactive cells stay null.
        /// </summary>
        protected float[][] m_ZData;
        protected Model m_model;

        /// <summary>
        /// Fetched from the model by the first constructor. Label text takes a separate branch when
        /// this and both of its unit fields are set.
        /// </summary>
        protected EVRALIX.EFDC.Parameter.Parameter m_par = null;
        protected EVRALIX.Common.Graphics.ColorRamp m_colorramp;

        public float Zmin
        {
            get
            {
                return m_Zmin;
            }
        }

        public float Zmax
        {
            get
            {
                return m_Zmax;
            }
        }

        public EVRALIX.Common.Graphics.ColorRamp ColorRamp
        {
            get
            {
                return m_colorramp;
            }
            set
            {
                m_colorramp = value;
            }
        }

        public Pen MajorLines
        {
            get
            {
                return m_majorline;
            }
            set
            {
                m_majorline = value;
            }
        }

        public Pen MinorLines
        {
            get
            {
                return m_minorline;
            }
            set
            {
                m_minorline = value;
            }
        }

        /// <summary>
        /// Keyed by the exact float level value. LinkSegments removes segments as it chains them,
        /// so after linking a level's list is empty even though its key remains.
        /// </summary>
        protected Dictionary<float, LinkedList<PointF[]>> m_segments = new Dictionary<float, LinkedList<PointF[]>>();
        /// <summary>
        /// A positive id names a compiled list that Draw replays. ReDraw and UpdateValues reset it
        /// so the next Draw rebuilds.
        /// </summary>
        protected int m_gl_id = -1; // -1 indicates invalid or uninialized opengl contour plot
        /// <summary>
        /// Rebuilt by CreateRegions. Each region carries the midpoint of its two bounding levels as
        /// its Value, which is used for colouring.
        /// </summary>
        public List<ContourRegion> CRegions = new List<ContourRegion>();
        /// <summary>
        /// Filled while OpenGL lines are built and written on every Draw, so labels keep showing
        /// while the display list is cached.
        /// </summary>
        protected LabelList m_label_list = new LabelList();
        protected Pen m_minorline = new Pen(Color.Black, (float)0.5);
        protected Pen m_majorline = new Pen(Color.Black, 2);
        /// <summary>
        /// Index i holds corner i of the cell being processed, matching index i of that cell's
        /// m_ZData row.
        /// </summary>
        protected float[] m_X = new float[4];
        protected float[] m_Y = new float[4];
        /// <summary>
        /// Per-level polylines from the last line or label pass, indexed like Levels. Entries stay
        /// null for levels that have no lines.
        /// </summary>
        public List<object>[] Segments;

        /// <summary>
        /// Clearing MinorInc lets UpdateLevels derive a step of one tenth of the data span for this
        /// model's values.
        /// </summary>
        public EE_Contour(Model model, EVRALIX.Common.Graphics.ColorRamp colorramp, int timeIdx, float[] z, float[][] zdata, Parameters par)
        {
            MinorInc = 0.0f;
            m_model = model;

            UpdateValues(model, colorramp, timeIdx, z, zdata, par);
            m_par = m_model.GetParameter(par);
        }

        public void UpdateMinMax(float min, float max)
        {
            m_min = min;
            m_max = max;
        }

        /// <summary>
        /// Refreshes wet/dry flags, the data range and the levels for one output time, then
        /// invalidates the cached drawing. timeIdx is clamped into the available times: with 10
        /// times, 12 becomes 9 and -3 becomes 0. With no time array, the time stays 0.
        /// </summary>
        public void UpdateValues(Model model, EVRALIX.Common.Graphics.ColorRamp colorramp, int timeIdx, float[] z, float[][] zdata, Parameters par)
        {
            double time = 0;
            if (timeIdx < 0)
            {
                timeIdx = 0;
            }
            else if (model.Results.Times != null && timeIdx >= model.Results.Times.Length)
            {
                timeIdx = model.Results.Times.Length - 1;
            }

            if (model.Results.Times != null)
            {
                time = model.Results.Times[timeIdx];
            }
            // These depths decide wet or dry for each cell below. A null array leaves each cell's
            // IsDry as it was.
            float[] wsel = model.Results.GetWaterDepth(time, timeIdx);

            m_colorramp = colorramp;

            m_cells = model.Grid.Cells;
            if (par == Parameters.Bottom_Elevation)
            {
                //
                // bathymetry is special: no dry cell, take whole dataset for min/max calculation
                //
                m_Zmin = z.Where(n => !float.IsNaN(n)).Min();
                // Min and Max throw InvalidOperationException when every value is NaN, because the
                // filtered sequence is then empty.
                m_Zmax = z.Where(n => !float.IsNaN(n)).Max();

                for (int n = 0; n < model.Grid.Cells.Count; n++)
                {
                    m_cells[n].IsDry = false;
                }
            }
            else
            {
                // If no cell qualifies, m_Zmin and m_Zmax stay at MaxValue and MinValue, and
                // UpdateLevels is then skipped so Levels stays as it was.
                m_Zmin = float.MaxValue;
                m_Zmax = float.MinValue;
                for (int n = 0; n < model.Grid.Cells.Count; n++)
                {
                    if (wsel != null)
                    {
                        // A cell is dry when its depth is at or below HOFF; e.g. a depth of 0.05
                        // with HOFF 0.05 counts as dry.
                        m_cells[n].IsDry = wsel[n] <= model.HOFF;
                    }

                    // Only active, wet, non-NaN cells widen the range, so dry cells do not stretch
                    // the levels.
                    if (m_cells[n].IsActive && !m_cells[n].IsDry && !float.IsNaN(z[n]))
                    {
                        if (m_Zmin > z[n])
                        {
                            m_Zmin = z[n];
                        }
                        if (m_Zmax < z[n])
                        {
                            m_Zmax = z[n];
                        }
                    }
                }
            }

            // Array assignment keeps the caller's table itself, so its rows must stay aligned with
            // model.Grid.Cells.
            m_ZData = zdata;
            if (m_Zmin != float.MaxValue && m_Zmax != float.MinValue)
            {
                UpdateLevels(m_Zmin, m_Zmax);
            }

            // regenerate graphics
            m_gl_id = -1;

            // The ramp limits follow the first and last level, so colours span the level range
            // rather than the raw data range.
            int levelCount = Levels == null ? 0 : Levels.Length;
            if (levelCount > 0)
            {
                m_colorramp.SetLimits(Levels[0], Levels[levelCount - 1]);
            }
        }

        /// <summary>
        /// Frees the cached display list and marks it invalid, so the next Draw recompiles with the
        /// current settings. Id 0 is not freed, since glGenLists returns 0 only on failure.
        /// </summary>
        public void ReDraw()
        {
            if (m_gl_id > 0)
            {
                // delete control list 
                OpenTK.Graphics.OpenGL.GL.DeleteLists(m_gl_id, 1);
            }
            m_gl_id = -1;
        }

        /// <summary>
        /// Rebuilds geometry only when no valid list exists. Outside animation, the rebuild is
        /// compiled into a new list without executing and then replayed by CallList. During
        /// animation, commands run at once and m_gl_id stays -1, so every frame rebuilds. Labels
        /// are written on every call from the set gathered at the last rebuild.
        /// </summary>
        public void Draw(Viewer viewer, ICoordinateTransformation trans)
        {
            if (m_gl_id <= 0)
            {
                int levelCount = Levels == null ? 0 : Levels.Length;
                if (levelCount == 0)
                {
                    return;
                }
                m_colorramp.SetLimits(Levels[0], Levels[levelCount - 1]);
                // Reverse is set before the fill and line passes look up any colours.
                m_colorramp.IsReverse = IsReverse;
                // AddLabels refills this list while the lines are drawn below.
                m_label_list.Clear();
                m_label_list.Style.Font = LabelFont;

                if (!viewer.IsAnimate)
                {
                    m_gl_id = OpenTK.Graphics.OpenGL.GL.GenLists(1);
                    OpenTK.Graphics.OpenGL.GL.NewList(m_gl_id, OpenTK.Graphics.OpenGL.ListMode.Compile);
                }

                // Filling first means the lines land on top of the bands.
                if (FillColor)
                {
                    CreateRegions();
                    FillColors(viewer, trans);
                }
                if (ShowLines)
                {
                    // Segments are regenerated on each rebuild because linking in DrawLines
                    // consumes them.
                    FindSegments();
                    DrawLines(viewer, trans);
                }

                if (!viewer.IsAnimate)
                {
                    OpenTK.Graphics.OpenGL.GL.EndList();
                }
            }

            // A failing CallList resets the id, so the next Draw rebuilds instead of replaying the
            // same list.
            if (m_gl_id >= 0)
            {
                try
                {
                    OpenTK.Graphics.OpenGL.GL.CallList(m_gl_id);
                }
                catch
                {
                    m_gl_id = -1;
                }
            }

            DrawLabels(viewer, trans);
        }

        /// <summary>
        /// Writes every level's linked lines as text. Output starts with an optional projection
        /// line; each line then gets a header with a running number and label, one row per point
        /// and a "*" terminator. Returns false without writing when lines are hidden or no levels
        /// exist. Also returns false after reporting any error raised while writing.
        /// </summary>
        public bool ExportContourLines(string fileName, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            string label;
            bool retVal = false;
            int lineCount = 0;

            if (ShowLines == false || Levels == null || Levels.Length == 0)
            {
                return retVal;
            }

            try
            {
                // Segments are generated here because LinkSegments below empties each level's
                // list.
                FindSegments();

                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    if (coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", coordSys.WKT);
                    }

                    for (int i = 0; i < Levels.Length; i++)
                    {
                        double level;
                        List<object> objList = LinkSegments(Levels[i]);

                        if (objList == null || objList.Count == 0)
                        {
                            continue;
                        }

                        // When LabelFixed is set, both branches give the same fixed format.
                        // Otherwise this branch prints the level after widening it to double.
                        if (m_par != null && m_par.ModelUnits != null && m_par.DisplayUnits != null)
                        {

                            level = Levels[i];
                            if (LabelFixed)
                            {
                                label = level.ToString("F" + LabelPrec.ToString());
                            }
                            else
                            {
                                label = level.ToString();
                            }
                        }
                        else    // no parameter defined (used for contour only usage)
                        {

                            label = Levels[i].ToString();
                            if (LabelFixed)
                            {
                                label = Levels[i].ToString("F" + LabelPrec.ToString());
                            }
                        }

                        // Each entry is one polyline, and lineCount numbers them across all levels
                        // starting at 1.
                        for (int n = 0; n < objList.Count; n++)
                        {
                            lineCount++;
                            fo.WriteLine("Contour line {0}: {1}", lineCount, label);
                            LinkedList<PointF> linked = (LinkedList<PointF>)objList[n];
                            foreach (PointF point in linked)
                            {
                                // The third column prints the label text as is, because a string
                                // argument ignores the F3 format specifier.
                                fo.WriteLine("{0} {1} {2:F3}", point.X, point.Y, label);
                            }
                            fo.WriteLine("*");
                        }
                    }
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Draws every level's polylines in OpenGL and gathers their labels. Major levels use the
        /// major pen's style and width, minor levels the minor pen's. Colour comes from the ramp at
        /// the level value or from the pen. Majors are labelled when LabelWithMajor is set and
        /// minors when LabelWithMinor is set.
        /// </summary>
        private void DrawLines(Viewer viewer, ICoordinateTransformation trans)
        {
            bool IsMajorValue;
            string label = "";
            // Cleared again so labels from this pass replace earlier ones instead of adding to
            // them.
            m_label_list.Clear();
            // Sized to Levels; levels without segments keep null entries.
            Segments = new List<object>[Levels.Length];

            // Stippling is enabled only across the level loop, so line patterns apply to contour
            // lines and not to drawing that follows.
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.LineStipple);
            for (int i = 0; i < Levels.Length; i++)
            {
                List<object> objList = LinkSegments(Levels[i]);

                if (objList == null)
                {
                    continue;
                }

                IsMajorValue = IsMajor(Levels[i]);
                if (IsMajorValue)
                {
                    EVRALIX.Common.OpenGL.Viewer.SetLineStyle(m_majorline);
                    OpenTK.Graphics.OpenGL.GL.LineWidth(m_majorline.Width);
                    if (LinesUseColorRamp)
                    {
                        OpenTK.Graphics.OpenGL.GL.Color3(m_colorramp.Interpolate(Levels[i]));
                    }
                    else
                    {
                        OpenTK.Graphics.OpenGL.GL.Color3(m_majorline.Color);
                    }
                }
                else
                {
                    EVRALIX.Common.OpenGL.Viewer.SetLineStyle(m_minorline);
                    OpenTK.Graphics.OpenGL.GL.LineWidth(m_minorline.Width);
                    if (LinesUseColorRamp)
                    {
                        OpenTK.Graphics.OpenGL.GL.Color3(m_colorramp.Interpolate(Levels[i]));
                    }
                    else
                    {
                        OpenTK.Graphics.OpenGL.GL.Color3(m_minorline.Color);
                    }
                }

                if (m_par != null && m_par.ModelUnits != null && m_par.DisplayUnits != null)
                {

                    double level = Levels[i];
                    if (LabelFixed)
                    {
                        label = level.ToString("F" + LabelPrec.ToString());
                    }
                    else
                    {
                        label = level.ToString();
                    }
                }
                else    // no parameter defined (used for contour only usage)
                {

                    label = Levels[i].ToString();
                    if (LabelFixed)
                    {
                        label = Levels[i].ToString("F" + LabelPrec.ToString());
                    }
                }

                for (int j = 0; j < objList.Count; j++)
                {
                    LinkedList<PointF> linked = (LinkedList<PointF>)objList[j];
                    DrawLines(viewer, trans, linked);
                    if (IsMajorValue)
                    {
                        if (LabelWithMajor)
                        {
                            AddLabels(viewer, trans, linked, label);
                        }
                    }
                    else
                    {
                        if (LabelWithMinor)
                        {
                            AddLabels(viewer, trans, linked, label);
                        }
                    }
                }
                // Keeps the polylines after LinkSegments has emptied the level's segment list.
                Segments[i] = objList;
            }
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.LineStipple);
        }

        /// <summary>
        /// Emits one GL line strip per polyline, with every vertex at z 20, through viewer.Vertex
        /// and the given transformation.
        /// </summary>
        private void DrawLines(Viewer viewer, ICoordinateTransformation trans, LinkedList<PointF> linked)
        {
            if (linked == null)
            {
                return;
            }

            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.LineStrip);
            foreach (PointF point in linked)
            {
                viewer.Vertex(point.X, point.Y, 20.0, trans);
            }
            OpenTK.Graphics.OpenGL.GL.End();
        }

        /// <summary>
        /// Both ends go through WorldToScreen, and the pixel distance is divided by 96, treating
        /// the display as 96 pixels per inch. For example, a 144-pixel segment gives 1.5.
        /// </summary>
        private double LengthInInches(Viewer viewer, ICoordinateTransformation trans, EVRALIX.Common.Geometry.Point3D prevPoint, EVRALIX.Common.Geometry.Point3D currPoint)
        {
            PointF prev = viewer.WorldToScreen(prevPoint, trans);
            PointF curr = viewer.WorldToScreen(currPoint, trans);
            return Math.Sqrt(Math.Pow(curr.X - prev.X, 2) + Math.Pow(curr.Y - prev.Y, 2)) / 96.0;
        }

        /// <summary>
        /// Places labels every LabelSpacing inches of screen length, the first one LabelSpacing in
        /// from the start. Example with spacing 1.5 and two 1-inch segments: after the second
        /// segment prevLength is 2, which passes 1.5. Then a = 0.5 and b = 1 put the label halfway
        /// along that segment, and currLength moves to 3.
        /// </summary>
        private void AddLabels(Viewer viewer, ICoordinateTransformation trans, LinkedList<PointF> linked, string zvalue)
        {
            if (linked == null)
            {
                return;
            }

            double angle;
            double prevLength = 0, prev = 0;
            EVRALIX.Common.Geometry.Point3D prevPoint = new EVRALIX.Common.Geometry.Point3D();
            double currLength = LabelSpacing;
            // X = -999 marks that no vertex has been seen yet, so the first vertex only seeds
            // prevPoint.
            prevPoint.X = -999;
            foreach (PointF vertex in linked)
            {
                if (prevPoint.X == -999)
                {
                    prevPoint.X = vertex.X;
                    prevPoint.Y = vertex.Y;
                }
                else
                {
                    prev = prevLength;
                    prevLength += LengthInInches(viewer, trans, prevPoint, new EVRALIX.Common.Geometry.Point3D(vertex.X, vertex.Y, 0));
                    // A long segment can pass several spacing marks. Each pass places one label
                    // and advances the mark, and all of those labels share this segment's angle.
                    while (prevLength > currLength)
                    {
                        double a = currLength - prev;
                        double b = prevLength - prev;
                        double x = prevPoint.X + (vertex.X - prevPoint.X) * a / b;
                        double y = prevPoint.Y + (vertex.Y - prevPoint.Y) * a / b;
                        TextLabel label = new TextLabel(x, y, 0, zvalue);
                        // Near-vertical segments get 90 degrees and zero-length ones get 0; all
                        // other segments fall through to Atan2.
                        if (Math.Abs(vertex.X - prevPoint.X) < Constants.EPSILON6)
                        {
                            if (Math.Abs(vertex.Y - prevPoint.Y) < Constants.EPSILON6)
                            {
                                angle = 0;
                            }
                            else
                            {
                                angle = Math.PI * 0.5;
                            }
                        }
                        else
                        {
                            angle = Math.Atan2(vertex.Y - prevPoint.Y, vertex.X - prevPoint.X);
                        }

                        // Stored in degrees, with the sign reversed from the world-space angle.
                        label.Angle = (float)(-angle * 180.0 / Math.PI);
                        label.Style.Align = (int)LabelAlign;
                        m_label_list.Add(label);
                        currLength += LabelSpacing;
                    }

                    prevPoint.X = vertex.X;
                    prevPoint.Y = vertex.Y;
                }
            }
        }
        
        /// <summary>
        /// A level is major when its offset from Levels[0] is a whole multiple of MajorInc within
        /// 1e-4 steps. With Levels[0] = 0 and MajorInc = 1, 2.0 is major and 1.5 is minor. With
        /// MajorInc zero the division yields NaN or infinity, so no level is major. Levels must be
        /// non-null.
        /// </summary>
        public bool IsMajor(float level)
        {
            float count = (level - Levels[0]) / MajorInc;
            return (Math.Abs(count - Math.Round(count)) < 1e-4);
        }

        /// <summary>
        /// Writes the gathered labels with one shared style, which replaces each label's own style
        /// object. A missing list style falls back to a default one.
        /// </summary>
        private void DrawLabels(Viewer viewer, ICoordinateTransformation trans)
        {
            if (LabelWithMajor == false && LabelWithMinor == false)
            {
                return;
            }

            EVRALIX.Common.Graphics.LabelStyle labelStyle = m_label_list.Style;
            if (labelStyle == null)
            {
                labelStyle = new EVRALIX.Common.Graphics.LabelStyle();
            }
            foreach (TextLabel label in m_label_list)
            {
                label.Style = labelStyle;
                viewer.WriteLabel(label, trans, false);
            }
        }

        /// <summary>
        /// Type 1 selects a log10 axis in ForwardXAxis; every other type is linear.
        /// </summary>
        public void SetTransformation(int type, double offset, double scale)
        {
            m_xtype = type;
            m_xoffset = offset;
            m_xscale = scale;
        }

        /// <summary>
        /// Linear mapping gives offset + scale * value; log mapping gives offset + scale *
        /// log10(value). For example, offset 1, scale 2 and value 100 on the log axis give 5.
        /// Non-positive values on the log axis return NaN.
        /// </summary>
        public float ForwardXAxis(double value)
        {
            switch (m_xtype)
            {
                case 0:
                    return (float)(m_xoffset + (m_xscale * value));
                case 1:
                    if (value <= 0)
                    {
                        return float.NaN;
                    }
                    return (float)(m_xoffset + (m_xscale * Math.Log10(value)));
                default:
                    return (float)(m_xoffset + (m_xscale * value));
            }
        }

        /// <summary>
        /// Draws each band polygon with its ramp colour, after clamping its value into the level
        /// range so padded outer bands take the end colours. With Levels 0 to 10 padded at -1000,
        /// the lowest band's value -500 is clamped to 0. The unclamped band value is passed as each
        /// vertex's z.
        /// </summary>
        private void FillColors(Viewer viewer, ICoordinateTransformation trans)
        {
            int n = Levels == null ? 0 : Levels.Length;
            for (int i = 0; i < CRegions.Count; i++)
            {
                Color color;
                float v = CRegions[i].Value;
                if (n > 0)
                {
                    if (v > Levels[n - 1])
                    {
                        v = Levels[n - 1];
                    }
                    else if (v < Levels[0])
                    {
                        v = Levels[0];
                    }
                }
                color = m_colorramp.Interpolate(v);
                OpenTK.Graphics.OpenGL.GL.Color3(color);
                OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Polygon);
                for (int j = 0; j < CRegions[i].Points.Count; j++)
                {
                    viewer.Vertex(CRegions[i].Points[j].X, CRegions[i].Points[j].Y, CRegions[i].Value, trans);
                }
                OpenTK.Graphics.OpenGL.GL.End();
            }
        }

        /// <summary>
        /// Writes key=value lines under a section header, including the font and both pens. Levels
        /// is left out when null.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);

            fo.WriteLine("AutoRange={0}", AutoRange);
            fo.WriteLine("ClipRange={0}", ClipRange);
            fo.WriteLine("Zmin={0}", this.m_Zmin);
            fo.WriteLine("Zmax={0}", this.m_Zmax);
            fo.WriteLine("CMajorInc={0}", this.MajorInc);
            fo.WriteLine("CMinorInc={0}", this.MinorInc);
            if (this.Levels != null)
            {
                IniWriter.WriteFloatArray(fo, "Levels", this.Levels);
            }
            fo.WriteLine("FillColor={0}", this.FillColor);
            fo.WriteLine("IsReverse={0}", this.IsReverse);
            fo.WriteLine("ShowLines={0}", this.ShowLines);
            fo.WriteLine("LinesUseColorRamp={0}", this.LinesUseColorRamp);
            fo.WriteLine("LabelWithMajor={0}", this.LabelWithMajor);
            fo.WriteLine("LabelWithMinor={0}", this.LabelWithMinor);
            fo.WriteLine("LabelSpacing={0}", this.LabelSpacing);
            fo.WriteLine("LabelFixed={0}", this.LabelFixed);
            IniWriter.WriteFont(fo, "LabelFont", this.LabelFont);
            fo.WriteLine("LabelPrec={0}", this.LabelPrec);

            IniWriter.WritePen(fo, "MajorLines", this.m_majorline);
            IniWriter.WritePen(fo, "MinorLines", this.m_minorline);
        }

        /// <summary>
        /// This overload stores the range, the increments, the levels and the flags through the
        /// IniFile API; the font and pens are not stored.
        /// </summary>
        public void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteBoolean(Section, "AutoRange", AutoRange);
            fi.WriteBoolean(Section, "ClipRange", this.ClipRange);
            fi.WriteDouble(Section, "Zmin", this.m_Zmin);
            fi.WriteDouble(Section, "Zmax", this.m_Zmax);
            fi.WriteDouble(Section, "CMajorInc", this.MajorInc);
            fi.WriteDouble(Section, "CMinorInc", this.MinorInc);
            fi.WriteFloatArray(Section, "Levels", this.Levels);
            fi.WriteBoolean(Section, "FillColor", this.FillColor);
            fi.WriteBoolean(Section, "IsReverse", this.IsReverse);
            fi.WriteBoolean(Section, "ShowLines", this.ShowLines);
            fi.WriteBoolean(Section, "LinesUseColorRamp", this.LinesUseColorRamp);
            fi.WriteBoolean(Section, "LabelWithMajor", this.LabelWithMajor);
            fi.WriteBoolean(Section, "LabelWithMinor", this.LabelWithMinor);
            fi.WriteDouble(Section, "LabelSpacing", this.LabelSpacing);
            fi.WriteBoolean(Section, "LabelFixed", this.LabelFixed);
            fi.WriteInteger(Section, "LabelPrec", this.LabelPrec);
        }

        /// <summary>
        /// Restores the settings and the saved range. For several flags the defaults used on
        /// missing keys differ from the field initializers: FillColor, IsReverse, LinesUseColorRamp
        /// and LabelWithMinor default to true here. Pens fall back to the current pens, and Levels
        /// takes whatever ReadFloatArray returns.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section)
        {

            AutoRange = fi.ReadBoolean(Section, "AutoRange", true);
            ClipRange = fi.ReadBoolean(Section, "ClipRange", false);
            this.m_Zmin = (float)fi.ReadDouble(Section, "Zmin", 0.0);
            this.m_Zmax = (float)fi.ReadDouble(Section, "Zmax", 0.0);
            this.MajorInc = (float)fi.ReadDouble(Section, "CMajorInc", 0.0);
            this.MinorInc = (float)fi.ReadDouble(Section, "CMinorInc", 0.0);
            this.Levels = fi.ReadFloatArray(Section, "Levels");
            this.FillColor = fi.ReadBoolean(Section, "FillColor", true);
            this.IsReverse = fi.ReadBoolean(Section, "IsReverse", true);
            this.ShowLines = fi.ReadBoolean(Section, "ShowLines", true);
            this.LinesUseColorRamp = fi.ReadBoolean(Section, "LinesUseColorRamp", true);
            this.LabelWithMajor = fi.ReadBoolean(Section, "LabelWithMajor", true);
            this.LabelWithMinor = fi.ReadBoolean(Section, "LabelWithMinor", true);
            this.LabelSpacing = (float)fi.ReadDouble(Section, "LabelSpacing", 1.5);
            this.LabelFixed = fi.ReadBoolean(Section, "LabelFixed", true);
            LabelFont = fi.ReadFont(Section, "LabelFont");
            this.LabelPrec = fi.ReadInteger(Section, "LabelPrec", 2);

            this.m_majorline = fi.ReadPen(Section, "MajorLines", this.m_majorline);
            this.m_minorline = fi.ReadPen(Section, "MinorLines", this.m_minorline);
        }

        /// <summary>
        /// Builds evenly spaced Levels from minZ and sets the last entry to exactly maxZ. A zero
        /// span returns with nothing changed. update selects the fixed-step path. Otherwise, levels
        /// are rebuilt when none exist, when the span fits inside one minor step under AutoRange,
        /// or under AutoRange alone. With AutoRange off, existing levels are kept as they are.
        /// </summary>
        public void UpdateLevels(float minZ, float maxZ, bool update = false)
        {

            int n = 0;

            if (System.Math.Abs(maxZ - minZ) == 0)
            {
                return;
            }

            if (this.MinorInc == 0)
            {
                this.MinorInc = (float)(System.Math.Abs(maxZ - minZ) / 10.0);
            }
            if (this.MajorInc == 0)
            {
                this.MajorInc = MinorInc * 2;
            }

            if (update)
            {
                // The quotient is rounded to 5 decimals before the int cast, so float noise such
                // as 9.9999997 counts as 10 steps instead of 9. A real fraction is dropped: span
                // 5.2 with step 0.5 gives 10.4, so n = 10.
                n = (int)System.Math.Round(System.Math.Abs(maxZ - minZ) / MinorInc, 5);
                // Step counts outside 1 to 50 are replaced by ten equal steps.
                if (n <= 0 || n > 50)
                {
                    n = 10;
                    this.MinorInc = (float)(System.Math.Abs(maxZ - minZ) / 10.0);
                    this.MajorInc = MinorInc * 2;
                    n = (int)System.Math.Round(System.Math.Abs(maxZ - minZ) / MinorInc, 5);
                }

                Levels = new float[n + 1];
                for (int i = 0; i < n + 1; i++)
                {
                    Levels[i] = minZ + (i * MinorInc);
                }
                // Setting the last level to maxZ stretches the final step over any dropped
                // fraction. In the 5.2 example the levels run 0, 0.5, …, 4.5, then 5.2.
                Levels[n] = maxZ;

                return;
            }

            // Rebuilds with ten equal steps when no levels exist yet, or when under AutoRange the
            // whole span is smaller than one minor step.
            if (Levels == null || MinorInc == 0 || (AutoRange && System.Math.Abs(maxZ - minZ) < MinorInc))
            {
                // Nearly equal bounds are widened by 0.0001 so the ten steps do not become
                // vanishingly small.
                if (CommonLib.isClose(maxZ, minZ, 0.0001))
                {
                    maxZ = minZ + 0.0001f;
                }

                this.MinorInc = (float)(System.Math.Abs(maxZ - minZ) / 10.0);
                this.MajorInc = MinorInc * 2;
                n = (int)System.Math.Round(System.Math.Abs(maxZ - minZ) / MinorInc, 5);

                Levels = new float[n + 1];
                for (int i = 0; i < n + 1; i++)
                {
                    Levels[i] = minZ + (i * MinorInc);
                }
                Levels[n] = maxZ;
                return;
            }

            if (AutoRange)
            {

                n = (int)System.Math.Round(System.Math.Abs(maxZ - minZ) / MinorInc, 5);
                // The current step is kept if it yields 2 to 50 steps; e.g. span 10 with step 0.5
                // gives 20. Span 10 with step 0.1 gives 100, which falls back to step 1.
                if (n < 2 || n > 50)
                {
                    this.MinorInc = (float)(System.Math.Abs(maxZ - minZ) / 10.0);
                    this.MajorInc = MinorInc * 2;
                    n = (int)System.Math.Round(System.Math.Abs(maxZ - minZ) / MinorInc, 5);
                }

                Levels = new float[n + 1];
                for (int i = 0; i < n + 1; i++)
                {
                    Levels[i] = minZ + (i * MinorInc);
                }
                Levels[n] = maxZ;
                return;
            }
        }

        /// <summary>
        /// Formats the first and last level, using fixed precision when LabelFixed is set. With
        /// fewer than two levels, both strings are left as they were passed in.
        /// </summary>
        public void GetMinMaxLabels(ref string strMin, ref string strMax)
        {

            if (Levels == null || Levels.Length <= 1)
            {
                return;
            }

            if (LabelFixed)
            {
                strMin = Levels[0].ToString("F" + LabelPrec.ToString());
                strMax = Levels[Levels.Length - 1].ToString("F" + LabelPrec.ToString());
            }
            else
            {
                strMin = Levels[0].ToString();
                strMax = Levels[Levels.Length - 1].ToString();
            }
            return;
        }

        /// <summary>
        /// Builds a contour straight from a cell list whose cells carry their own corner values in
        /// Zn. A null ramp is replaced by a new one. isCruise selects fixed 30-step levels;
        /// otherwise levels follow the data only under AutoRange.
        /// </summary>
        public EE_Contour(List<Cell> cells, EVRALIX.Common.Graphics.ColorRamp ramp, bool isCruise = false)
        {
            m_colorramp = ramp ?? new EVRALIX.Common.Graphics.ColorRamp();

            MinorInc = 0.0f;

            if (isCruise)
            {
                UpdateCruiseCells(cells, true);
            }
            else
            {
                UpdateCells(cells);
            }

            m_gl_id = -1;  // -1 indicates invalid or uninialized opengl contour plot

            int levelCount = Levels == null ? 0 : Levels.Length;
            if (levelCount == 0)
            {
                return;
            }

            if (m_colorramp != null && Levels != null)
            {
                m_colorramp.SetLimits(Levels[0], Levels[levelCount - 1]);
            }
        }

        /// <summary>
        /// Sets 30 minor steps with every fourth one major, then takes the fixed-step path of
        /// UpdateLevels. For example, zMin 0 and zMax 3 give step 0.1, major step 0.4, and 31
        /// levels from 0 to 3.
        /// </summary>
        public void UpdateCruiseLevels(float zMin, float zMax)
        {
            MinorInc = (float)(System.Math.Abs(zMax - zMin) / 30.0);
            MajorInc = MinorInc * 4;
            UpdateLevels(zMin, zMax, true);
        }

        /// <summary>
        /// Copies each active cell's Zn into m_ZData and finds the range. Inactive cells keep null
        /// rows, which the per-cell loops skip through IsActive. With updateLevels false, only the
        /// cell list is swapped, so the existing m_ZData must still match the new list's order.
        /// </summary>
        public void UpdateCruiseCells(List<Cell> cells, bool updateLevels)
        {
            this.m_cells = cells;

            if (updateLevels)
            {
                m_Zmin = float.MaxValue;
                m_Zmax = float.MinValue;

                m_ZData = new float[m_cells.Count][];
                for (int n = 0; n < m_cells.Count(); n++)
                {
                    if (m_cells[n].IsActive == true)
                    {
                        m_ZData[n] = new float[m_cells[n].Zn.Length];
                        for (int i = 0; i < m_cells[n].Zn.Length; i++)
                        {
                            m_ZData[n][i] = (float)m_cells[n].Zn[i];
                            if (m_Zmin > m_cells[n].Zn[i])
                            {
                                m_Zmin = (float)m_cells[n].Zn[i];
                            }
                            if (m_Zmax < m_cells[n].Zn[i])
                            {
                                m_Zmax = (float)m_cells[n].Zn[i];
                            }
                        }
                    }
                }

                // Levels are rebuilt here whatever AutoRange says.
                UpdateCruiseLevels(m_Zmin, m_Zmax);
            }
        }

        /// <summary>
        /// Does the same copy and range scan as the cruise variant, but levels follow the data only
        /// under AutoRange and only when at least one active corner value was seen. A null list
        /// returns and keeps the previous cells and data.
        /// </summary>
        public void UpdateCells(List<Cell> cells)
        {
            if (cells == null)
            {
                return;
            }
            this.m_cells = cells;

            m_Zmin = float.MaxValue;
            m_Zmax = float.MinValue;

            m_ZData = new float[m_cells.Count][];
            for (int n = 0; n < m_cells.Count(); n++)
            {
                if (m_cells[n].IsActive == true)
                {
                    m_ZData[n] = new float[m_cells[n].Zn.Length];
                    for (int i = 0; i < m_cells[n].Zn.Length; i++)
                    {
                        m_ZData[n][i] = (float)m_cells[n].Zn[i];
                        if (m_Zmin > m_cells[n].Zn[i])
                        {
                            m_Zmin = (float)m_cells[n].Zn[i];
                        }
                        if (m_Zmax < m_cells[n].Zn[i])
                        {
                            m_Zmax = (float)m_cells[n].Zn[i];
                        }
                    }
                }
            }

            if (AutoRange == true && m_Zmin != float.MaxValue && m_Zmax != float.MinValue)
            {
                UpdateLevels(m_Zmin, m_Zmax);
            }
        }

        /// <summary>
        /// Draws bands, lines and labels with GDI+. Segments are found whenever lines or labels are
        /// wanted, and without lines the labels are drawn on their own. Any exception is written to
        /// the console and ends the drawing.
        /// </summary>
        public void Draw(Graphics g, RectangleF r)
        {
            try
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                int levelCount = Levels == null ? 0 : Levels.Length;
                if (levelCount == 0)
                {
                    return;
                }
                m_colorramp.SetLimits(Levels[0], Levels[levelCount - 1]);
                m_label_list.Style.Font = LabelFont;

                if (FillColor)
                {
                    CreateRegions();
                    FillColors(g);
                }

                if (ShowLines || LabelWithMajor || LabelWithMinor)
                {
                    FindSegments();
                }
                if (ShowLines)
                {
                    DrawLines(g);
                }
                else if (LabelWithMajor || LabelWithMinor)
                {
                    DrawLabelsOnly(g);
                }
            }
            catch (Exception ex)
            {
                Console.Write("Failed to draw contour. Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Draws each level's polylines with the major or minor pen and labels them inline. Majors
        /// are labelled whenever either label flag is set, because DrawLabels returns early only
        /// when both are off. Minors are labelled only when LabelWithMinor is set.
        /// </summary>
        private void DrawLines(Graphics g)
        {
            string label = "";

            Segments = new List<object>[Levels.Length];
            for (int i = 0; i < Levels.Length; i++)
            {
                Pen pen;
                List<object> objList = LinkSegments(Levels[i]);
                if (objList == null)
                {
                    continue;
                }

                bool IsMajored = IsMajor(Levels[i]);
                label = Levels[i].ToString();
                if (LabelFixed == true)
                {
                    label = Levels[i].ToString("F" + LabelPrec.ToString());
                }
                // With the color ramp on, a copy of the pen is colored, so the shared pen keeps
                // its own color after drawing.
                pen = m_minorline;
                if (IsMajored)
                {
                    pen = m_majorline;
                }
                if (LinesUseColorRamp)
                {
                    pen = (Pen)pen.Clone();
                    pen.Color = m_colorramp.Interpolate(Levels[i]);
                }
                for (int j = 0; j < objList.Count; j++)
                {
                    LinkedList<PointF> linked = (LinkedList<PointF>)objList[j];
                    DrawLines(g, linked, pen);
                    if (LabelWithMinor || IsMajored)
                    {
                        DrawLabels(g, linked, label);
                    }
                }
                Segments[i] = objList;
            }
        }

        /// <summary>
        /// Draws labels without lines, under the same major/minor rules as the line pass. Each
        /// level's polylines are still recorded in Segments, labelled or not.
        /// </summary>
        private void DrawLabelsOnly(Graphics g)
        {
            string label;

            Segments = new List<object>[Levels.Length];
            for (int i = 0; i < Levels.Length; i++)
            {
                List<object> objList = LinkSegments(Levels[i]);
                if (objList != null)
                {
                    bool IsMajored = IsMajor(Levels[i]);
                    if (LabelWithMinor || IsMajored)
                    {
                        label = Levels[i].ToString();
                        if (LabelFixed == true)
                        {
                            label = Levels[i].ToString("F" + LabelPrec.ToString());
                        }
                        for (int j = 0; j < objList.Count; j++)
                        {
                            LinkedList<PointF> linked = (LinkedList<PointF>)objList[j];
                            DrawLabels(g, linked, label);
                        }
                    }
                }
                Segments[i] = objList;
            }
        }

        /// <summary>
        /// Every polyline from LinkSegments starts from a segment, so it has at least the two
        /// points that Graphics.DrawLines needs.
        /// </summary>
        private void DrawLines(Graphics g, LinkedList<PointF> linked, Pen pen)
        {
            if (linked == null)
            {
                return;
            }
            PointF[] points = new PointF[linked.Count];
            int i = 0;
            foreach (PointF point in linked)
            {
                points[i] = point;
                i++;
            }
            g.DrawLines(pen, points);
        }

        /// <summary>
        /// Uses the same spacing walk as AddLabels, but draws each label as soon as it is placed.
        /// No label is produced when both label flags are off.
        /// </summary>
        private void DrawLabels(Graphics g, LinkedList<PointF> linked, string zvalue)
        {
            if (linked == null)
            {
                return;
            }

            if (LabelWithMajor == false && LabelWithMinor == false)
            {
                return;
            }
            double angle;
            double prevLength = 0, prev = 0;
            PointF prevPoint;
            prevPoint = new PointF();
            double currLength = LabelSpacing;
            prevPoint.X = -999;
            foreach (PointF vertex in linked)
            {
                if (prevPoint.X == -999)
                {
                    prevPoint.X = vertex.X;
                    prevPoint.Y = vertex.Y;
                }
                else
                {
                    prev = prevLength;
                    // Point coordinates are taken as pixels at 96 per inch, with no
                    // world-to-screen projection.
                    prevLength += Math.Sqrt(Math.Pow(vertex.X - prevPoint.X, 2) + Math.Pow(vertex.Y - prevPoint.Y, 2)) / 96.0;
                    while (prevLength > currLength)
                    {
                        double a = currLength - prev;
                        double b = prevLength - prev;
                        double x = prevPoint.X + (vertex.X - prevPoint.X) * a / b;
                        double y = prevPoint.Y + (vertex.Y - prevPoint.Y) * a / b;
                        TextLabel label = new TextLabel(x, y, 0, zvalue);
                        if (Math.Abs(vertex.X - prevPoint.X) < Constants.EPSILON6)
                        {
                            if (Math.Abs(vertex.Y - prevPoint.Y) < Constants.EPSILON6)
                            {
                                angle = 0;
                            }
                            else
                            {
                                angle = Math.PI * 0.5;
                            }
                        }
                        else
                        {
                            // The slope gives an angle between -90 and 90 degrees, so lines
                            // running either way get text with the same reading direction.
                            angle = (double)(prevPoint.Y - vertex.Y) / (double)(prevPoint.X - vertex.X);
                            angle = Math.Atan(angle);
                        }

                        // Kept in radians, unlike the degrees stored by AddLabels; DrawText
                        // converts the value when rotating.
                        label.Angle = (float)(angle);
                        label.Style.Align = (int)LabelAlign;
                        DrawText(g, label, angle, true);
                        currLength += LabelSpacing;
                    }
                    prevPoint.X = vertex.X;
                    prevPoint.Y = vertex.Y;
                }
            }
        }

        /// <summary>
        /// Top-center and bottom-center alignment move the anchor half the text height across the
        /// line. For example, angle 0 and height 12 shift a top-centered label's Y by -6. The
        /// translation is appended and then rotated, and ResetTransform afterwards leaves g with
        /// the identity transform.
        /// </summary>
        private void DrawText(Graphics g, TextLabel label, double angle = 0, bool outlined = true)
        {
            SizeF size;

            size = g.MeasureString(label.Text, LabelFont);

            double TextPositionX = label.Position.X;
            double TextPositionY = label.Position.Y;

            if (label.Style.Align == (int)EVRALIX.Common.Geometry.TextAlign.TextAlignTopCenter)
            {
                TextPositionX += size.Height * Math.Sin(angle) / 2;
                TextPositionY -= size.Height * Math.Cos(angle) / 2;
            }
            else if (label.Style.Align == (int)EVRALIX.Common.Geometry.TextAlign.TextAlignBottomCenter)
            {
                TextPositionX -= size.Height * Math.Sin(angle) / 2;
                TextPositionY += size.Height * Math.Cos(angle) / 2;
            }

            g.TranslateTransform((float)TextPositionX, (float)TextPositionY, MatrixOrder.Append);
            g.RotateTransform((float)(angle * 180.0 / Math.PI));
            if (!outlined)
            {
                // Plain text is centred on the anchor by offsetting half its measured width and
                // height.
                g.DrawString(label.Text, m_label_list.Style.Font, m_label_list.Style.Brush, -size.Width / 2, -size.Height / 2);
            }
            else
            {
                EVRALIX.Common.Graphics.CustomDraw.DrawOutlinedText(g, label.Text, m_label_list.Style.Font, 0, 0, new Pen(m_label_list.Style.TextColor), null);
            }
            g.ResetTransform();
        }

        /// <summary>
        /// Clamps each band value into the level range, takes its ramp colour and fills the polygon
        /// using the alternate fill rule.
        /// </summary>
        private void FillColors(Graphics g)
        {
            System.Drawing.Brush brush;
            float tolerance = 0.0f;

            int n = Levels == null ? 0 : Levels.Length;

            for (int i = 0; i < CRegions.Count; i++)
            {
                Color color;
                float v = CRegions[i].Value;
                if (n > 0)
                {
                    if (v > Levels[n - 1])
                    {
                        v = Levels[n - 1];
                    }
                    else if (v < Levels[0])
                    {
                        v = Levels[0];
                    }
                }
                color = m_colorramp.Interpolate(v);  
                brush = new SolidBrush(color);

                PointF[] points = new PointF[CRegions[i].Points.Count];
                for (int j = 0; j < CRegions[i].Points.Count; j++)
                {
                    points[j] = new PointF((float)CRegions[i].Points[j].X, (float)CRegions[i].Points[j].Y);
                }
                g.FillPolygon(brush, points, FillMode.Alternate);
            }
        }

        /// <summary>
        /// Interpolates r linearly between r1 at z1 and r2 at z2, then clamps it to the range of r1
        /// and r2. For example, r1 0, r2 10, z1 0, z2 1 and z 1.5 give 15, clamped to 10. When z1
        /// and z2 differ by less than a ten-thousandth of the data range, it returns the endpoint
        /// whose z is nearer to z.
        /// </summary>
        private double Ramp(double r1, double r2, float z1, float z2, float z)
        {
            double r = r1;

            if (System.Math.Abs(z2 - z1) < (m_Zmax - m_Zmin) / 10000.0)
            {
                if (System.Math.Abs(z - z1) < System.Math.Abs(z - z2))
                {
                    r = r1;
                }
                else
                {
                    r = r2;
                }
            }
            else
            {
                if ((z2 - z1) != 0)
                {
                    r = r1 + ((r2 - r1) * (z - z1) / (z2 - z1));
                    r = System.Math.Max(System.Math.Min(r1, r2), r);
                    r = System.Math.Min(System.Math.Max(r1, r2), r);
                }
            }

            return r;
        }

        /// <summary>
        /// Linear interpolation gives exactly r1 at z1 and r2 at z2. For example, r1 0, r2 10, z1
        /// 1, z2 3 and z 2 give (0 + 10 * (1 - 2)) / (1 - 3) = 5. Equal z1 and z2 return r1.
        /// </summary>
        private float Interpolate(double r1, double r2, float z1, float z2, float z)
        {
            double r = r1;

            if ((z2 - z1) != 0)
            {
                r = ((r1 * (z - z2)) + (r2 * (z1 - z))) / (z1 - z2);
            }
            return (float)r;
        }



        /// <summary>
        /// Fills tri with the three rotations of one triangle of the cell, each row being a vertex
        /// followed by the two corners of its opposite edge. With b13 the cell splits along the 1-3
        /// diagonal into 013 and 123; otherwise it splits along 0-2 into 012 and 023. leftTriangle
        /// picks the first triangle of the pair.
        /// </summary>
        private void VerifyTriangle(bool b13, bool leftTriangle, ref int[][,] tri)
        {
            //
            // XY
            // 03
            // 12
            //
            if (leftTriangle)
            {
                if (b13)
                {
                    // 013
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 1;
                    tri[0][0, 2] = 3;

                    // 130
                    tri[1][0, 0] = 1;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 0;

                    // 301
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 1;
                }
                else
                {
                    //012
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 1;
                    tri[0][0, 2] = 2;

                    // 120
                    tri[1][0, 0] = 1;
                    tri[1][0, 1] = 2;
                    tri[1][0, 2] = 0;

                    // 201
                    tri[2][0, 0] = 2;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 1;
                }
            }
            else
            {
                if (b13)
                {
                    //123
                    tri[0][0, 0] = 1;
                    tri[0][0, 1] = 2;
                    tri[0][0, 2] = 3;

                    //231
                    tri[1][0, 0] = 2;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 1;

                    //312
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 1;
                    tri[2][0, 2] = 2;
                }
                else
                {
                    //023
                    tri[0][0, 0] = 0;
                    tri[0][0, 1] = 2;
                    tri[0][0, 2] = 3;

                    //230
                    tri[1][0, 0] = 2;
                    tri[1][0, 1] = 3;
                    tri[1][0, 2] = 0;

                    //302
                    tri[2][0, 0] = 3;
                    tri[2][0, 1] = 0;
                    tri[2][0, 2] = 2;
                }
            }
        }


        /// <summary>
        /// Rebuilds CRegions for every active wet cell. Without ClipRange, the list is padded with
        /// a level 100 spans below the first and 100 spans above the last; e.g. Levels 0 to 10 gain
        /// -1000 and 1010. Levels must be non-null, because its length is read before FillColor is
        /// checked.
        /// </summary>
        public void CreateRegions()
        {
            int levelCount = Levels.Length;
            if (FillColor == false)
            {
                return;
            }

            float[] levels = null;
            int n = 0;
            if (ClipRange)
            {
                n = levelCount;
                levels = new float[n];
                for (int i = 0; i < levelCount; i++)
                {
                    levels[i] = Levels[i];
                }
            }
            else
            {
                n = levelCount + 2;
                levels = new float[levelCount + 2];
                levels[0] = Levels[0] - 100 * (Levels[levelCount - 1] - Levels[0]);
                for (int i = 0; i < levelCount; i++)
                {
                    levels[i + 1] = Levels[i];
                }
                levels[levelCount + 1] = Levels[levelCount - 1] + 100 * (Levels[levelCount - 1] - Levels[0]);
            }

            CRegions.Clear();

            int k = 0;
            foreach (Cell cell in m_cells)
            {
                if (cell.IsActive && !cell.IsDry && m_ZData != null)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_X[i] = (float)cell.Nodes[i].Item1;
                        m_Y[i] = (float)cell.Nodes[i].Item2;
                    }

                    CreateRegions(m_ZData[k], levels);
                }
                k++;
            }
        }

        /// <summary>
        /// Makes band polygons for one cell, splitting it along the diagonal whose corner values
        /// differ less. For example, corners 0, 1, 5, 2 give 5 against 1, so b13 is true and the
        /// split runs along 1-3. Seeding zB with zlevels[1] makes pass 0 pair zlevels[1] with
        /// zlevels[0]. Every later pass pairs zlevels[n - 1] with zlevels[n]. With fewer than two
        /// levels, zlevels[1] throws and the catch ends work on this cell.
        /// </summary>
        private void CreateRegions(float[] zvalues, float[] zlevels)
        {
            float zA, zB;
            int[][,] tri = new int[3][,];
            for (int i = 0; i < 3; i++)
            {
                tri[i] = new int[1, 3];
            }

            try
            {
                bool b13 = System.Math.Abs(zvalues[2] - zvalues[0]) > System.Math.Abs(zvalues[3] - zvalues[1]);

                zB = zlevels[1];
                for (int n = 0; n < zlevels.Length; n++)
                {
                    zA = zB;
                    zB = zlevels[n];

                    VerifyTriangle(b13, true, ref tri);
                    RegionsByTriangle(tri, zvalues, zA, zB);

                    VerifyTriangle(b13, false, ref tri);
                    RegionsByTriangle(tri, zvalues, zA, zB);
                }
            }
            catch (Exception e)
            {
                String exceptionMessage = e.Message;
            }
        }

        /// <summary>
        /// Collects the polygon where the triangle's linear surface lies between zA and zB. It
        /// takes corners inside the closed band, plus the points where an edge strictly crosses
        /// either bound. Three or more points are ordered by angle around the triangle's centroid.
        /// Neighbours whose angles differ by under 1e-5 are dropped before the region is stored
        /// with value (zA + zB) / 2.
        /// </summary>
        private void RegionsByTriangle(int[][,] tri, float[] zvalues, float zA, float zB)
        {
            int v, e0, e1;
            List<EVRALIX.Common.Geometry.Point3D> list = new List<EVRALIX.Common.Geometry.Point3D>();
            double X, Y, ux, uy;
            bool[] flag = new bool[3];

            try
            {
                X = Y = 0;
                for (int i = 0; i < 3; i++)
                {
                    v = tri[i][0, 0];
                    e0 = tri[i][0, 1];
                    e1 = tri[i][0, 2];

                    X += m_X[v];
                    Y += m_Y[v];
                    // Corners are inside inclusively: zA 1, zB 2 and a corner of 2 give (1 - 2) *
                    // (2 - 2) = 0, which counts.
                    flag[i] = (zA - zvalues[v]) * (zB - zvalues[v]) <= 0;
                    if (flag[i])
                    {
                        //	the vertex lies in the region
                        list.Add(new EVRALIX.Common.Geometry.Point3D(m_X[v], m_Y[v], 0));
                    }
                    // Strict products skip edges that only touch a bound at a corner; the
                    // inclusive corner test above has already added that corner.
                    flag[i] = (zvalues[e0] - zA) * (zvalues[e1] - zA) < 0;
                    if (flag[i])
                    {
                        ux = Interpolate(m_X[e0], m_X[e1], zvalues[e0], zvalues[e1], zA);
                        uy = Interpolate(m_Y[e0], m_Y[e1], zvalues[e0], zvalues[e1], zA);
                        //	the edge crosses the upper bound zA
                        list.Add(new EVRALIX.Common.Geometry.Point3D(ux, uy, 0));
                    }
                    flag[i] = (zvalues[e0] - zB) * (zvalues[e1] - zB) < 0;
                    if (flag[i])
                    {
                        ux = Interpolate(m_X[e0], m_X[e1], zvalues[e0], zvalues[e1], zB);
                        uy = Interpolate(m_Y[e0], m_Y[e1], zvalues[e0], zvalues[e1], zB);
                        //	the edge crosses the lower bound zB
                        list.Add(new EVRALIX.Common.Geometry.Point3D(ux, uy, 0));
                    }
                }
                if (list.Count > 2)
                {
                    X /= 3;
                    Y /= 3;
                    for (int n = 0; n < list.Count; n++)
                    {
                        // Z holds the sort angle, not a height; the fill methods use the region's
                        // Value for height and colour.
                        list[n].Z = Math.Atan2(list[n].Y - Y, list[n].X - X);
                    }
                    list = list.OrderBy(p => p.Z).ToList();
                    int k = 0;
                    while (k < list.Count - 1)
                    {
                        if (Math.Abs(list[k + 1].Z - list[k].Z) < 1e-5)
                        {
                            list.RemoveAt(k);
                        }
                        else
                        {
                            k++;
                        }
                    }
                    if (list.Count > 2)
                    {
                        CRegions.Add(new ContourRegion((zA + zB) / 2.0f, list));
                    }
                }
            }
            catch (Exception e)
            {
                String exceptionMessage = e.Message;
            }
        }

        /// <summary>
        /// Appends the level crossings of every active wet cell to m_segments, loading each cell's
        /// corners into m_X and m_Y first. Segments from earlier calls remain unless linking has
        /// consumed them.
        /// </summary>
        private void FindSegments()
        {
            if (Levels == null || Levels.Length == 0)
            {
                return;
            }

            int n = 0;
            foreach (Cell cell in m_cells)
            {
                if (cell.IsActive && !cell.IsDry && m_ZData != null)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_X[i] = (float)cell.Nodes[i].Item1;
                        m_Y[i] = (float)cell.Nodes[i].Item2;
                    }
                    FindSegments(m_ZData[n], Levels.Length, Levels);
                }
                n++;
            }
        }

        /// <summary>
        /// For each of the first numberContours levels, runs both triangles of the cell, split
        /// along the diagonal whose corner values differ less.
        /// </summary>
        private void FindSegments(float[] zvalues, int numberContours, float[] zlevels)
        {
            bool b13 = false;
            int[][,] tri = new int[3][,];
            for (int i = 0; i < 3; i++)
            {
                tri[i] = new int[1, 3];
            }

            for (int n = 0; n < numberContours; n++)
            {
                b13 = System.Math.Abs(zvalues[2] - zvalues[0]) > System.Math.Abs(zvalues[3] - zvalues[1]);

                VerifyTriangle(b13, true, ref tri);
                FindSegmentsByTriangle(tri, zvalues, zlevels[n]);

                VerifyTriangle(b13, false, ref tri);
                FindSegmentsByTriangle(tri, zvalues, zlevels[n]);
            }
        }

        /// <summary>
        /// Each row marks either its vertex or a point on the opposite edge. The vertex is marked
        /// when it sits on the level within a ten-millionth of the opposite edge's value
        /// difference. Otherwise, the interpolated point is marked where the opposite edge strictly
        /// straddles the level. A segment is recorded only when exactly two rows are marked.
        /// </summary>
        private void FindSegmentsByTriangle(int[][,] tri, float[] zvalues, float zlevel)
        {
            double[] x = new double[3], y = new double[3];
            int v, e0, e1;
            bool[] flag = new bool[3];

            for (int i = 0; i < 3; i++)
            {
                v = tri[i][0, 0];
                e0 = tri[i][0, 1];
                e1 = tri[i][0, 2];
                // With a flat opposite edge the tolerance is zero, so that vertex can never match.
                flag[i] = System.Math.Abs(zvalues[v] - zlevel) < System.Math.Abs(zvalues[e0] - zvalues[e1]) / 1e7f;
                if (flag[i])
                {
                    x[i] = m_X[v];
                    y[i] = m_Y[v];
                }
                else
                {
                    // For example, edge values 1 and 3 with level 2 give (1 - 2) * (3 - 2) = -1,
                    // so the edge is crossed at its midpoint.
                    flag[i] = (zvalues[e0] - zlevel) * (zvalues[e1] - zlevel) < 0;
                    if (flag[i])
                    {
                        x[i] = Interpolate(m_X[e0], m_X[e1], zvalues[e0], zvalues[e1], zlevel);
                        y[i] = Interpolate(m_Y[e0], m_Y[e1], zvalues[e0], zvalues[e1], zlevel);
                    }
                }
            }
            if (flag[0] & flag[1] && !flag[2])
            {
                AddVertex(zlevel, x[0], y[0], x[1], y[1]);
            }
            if (flag[0] & flag[2] && !flag[1])
            {
                AddVertex(zlevel, x[0], y[0], x[2], y[2]);
            }
            if (flag[1] & flag[2] && !flag[0])
            {
                AddVertex(zlevel, x[1], y[1], x[2], y[2]);
            }
        }

        /// <summary>
        /// Stores one segment under its level, newest first. Segments whose ends become the same
        /// point after float conversion are dropped.
        /// </summary>
        private void AddVertex(float zlevel, double X1, double Y1, double X2, double Y2)
        {
            PointF pt1 = new PointF((float)X1, (float)Y1);
            PointF pt2 = new PointF((float)X2, (float)Y2);

            if (pt1 == pt2)
            {
                return; // skip duplicate
            }

            if (m_segments.ContainsKey(zlevel))
            {
                m_segments[zlevel].AddFirst(new PointF[] { pt1, pt2 });
            }
            else
            {
                LinkedList<PointF[]> linked = new LinkedList<PointF[]>();
                linked.AddFirst(new PointF[] { pt1, pt2 });
                m_segments.Add(zlevel, linked);
            }
        }

        /// <summary>
        /// Chains a level's segments into polylines by exact endpoint equality and removes them as
        /// it goes. Each polyline starts from the first remaining segment; it grows from that
        /// segment's first end toward the tail, then from its second end toward the head. Example:
        /// with A(p0,p1) first, then B(p1,p2) and C(p2,p0), the result is p1, p0, p2, p1, a closed
        /// loop. Returns null when the level has no segments.
        /// </summary>
        private List<object> LinkSegments(float zlevel)
        {

            if (!m_segments.ContainsKey(zlevel))
            {
                return null;
            }

            LinkedList<PointF[]> line_segments = m_segments[zlevel];

            List<object> objList = new List<object>();

            while (line_segments.Count > 0)
            {
                PointF point;
                LinkedList<PointF> linked = new LinkedList<PointF>();
                PointF point0 = new PointF(line_segments.First.Value[0].X, line_segments.First.Value[0].Y);
                PointF point1 = new PointF(line_segments.First.Value[1].X, line_segments.First.Value[1].Y);

                line_segments.RemoveFirst();

                linked.AddFirst(point0);
                point = point0;
                FindPoints(line_segments, point, linked);

                linked.AddFirst(point1);
                point = point1;
                FindPoints(line_segments, point, linked, false);

                objList.Add(linked);
            }
            if (objList.Count > 0)
            {
                return objList;
            }

            return null;
        }

        /// <summary>
        /// Whenever a segment touches the current end, its other end is added (AddLast when
        /// isBefore is set, AddFirst otherwise) and the segment is removed. The scan then restarts
        /// from the head, because the list has changed. It stops after a full pass without a match,
        /// so extra segments meeting at a point are left for later polylines.
        /// </summary>
        private void FindPoints(LinkedList<PointF[]> list, PointF point, LinkedList<PointF> linked, bool isBefore = true)
        {
            LinkedListNode<PointF[]> node = list.First;
            while (node != null)
            {
                if (node.Value[0] == point)
                {
                    if (isBefore)
                    {
                        linked.AddLast(node.Value[1]);
                    }
                    else
                    {
                        linked.AddFirst(node.Value[1]);
                    }
                    point = node.Value[1];
                    list.Remove(node);
                    node = list.First;
                }
                else if (node.Value[1] == point)
                {
                    if (isBefore)
                    {
                        linked.AddLast(node.Value[0]);
                    }
                    else
                    {
                        linked.AddFirst(node.Value[0]);
                    }
                    point = node.Value[0];
                    list.Remove(node);
                    node = list.First;
                }
                else
                {
                    node = node.Next;
                }
            }
        }
    }
}
