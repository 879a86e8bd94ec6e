/*
 * Builds a habitat map over the model grid for the current time step, by one of three methods
 * chosen by Opt. Method 1 checks depth and water-quality limits held over a time window, method 2
 * applies criteria from a file, and method 3 multiplies suitability curves from a file. The
 * constructor copies display settings and the time list from a source layer. GetData dispatches to
 * a builder, and each builder fills hy, sets m_min/m_max, picks a color ramp and refreshes corner
 * values, the display list and contours. Settings round-trip through ini files, and active cells
 * with values export to a shapefile.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC;

public class HabitatLayer : EE_Surface, IDisposable
{
    /// <summary>
    /// Output times of the layer's parameter, indexed by time step. It is null when the layer has
    /// no parameter, and then GetData does nothing.
    /// </summary>
    protected double[] m_Time;

    /// <summary>
    /// Selects the builder that GetData runs: 1 for window limits, 2 for the criteria file, 3 for
    /// suitability curves. Any other value computes nothing.
    /// </summary>
    public int Opt = 1;

    /// <summary>
    /// Limits and file path used by the builders. TideLine is read as overlay polylines by option 1
    /// and as the criteria or curve file by options 2 and 3.
    /// </summary>
    public WCCriticalType Critical = new WCCriticalType();

    /// <summary>
    /// Copies the time, level, option and manager settings of the source layer so the map follows
    /// the same step. Missing values draw transparent, interpolation starts off and bounds are set
    /// to the grid extent. No data are computed here.
    /// </summary>
    public HabitatLayer(int id, EFDC_Layer layer)
        : base(id)
    {
        InitContexMenu();
        m_model = layer.Model;
        UpdateCoordSys();
        Parameter = layer.Parameter;
        base.Type = LayerType.HAB2D;
        base.Time = layer.Time;
        base.TimeIdx = layer.TimeIdx;
        base.LayerOption = layer.LayerOption;
        base.Level = layer.Level;
        base.ClassOption = layer.ClassOption;
        base.StationId = layer.StationId;
        base.BlockTimeId = layer.BlockTimeId;
        base.ToxicOption = layer.ToxicOption;
        base.WQOption = layer.WQOption;
        base.DOCutoff = layer.DOCutoff;
        base.TimeOption = layer.TimeOption;
        base.TimeLen = layer.TimeLen;
        base.Manager = layer.Manager;
        base.Name = layer.Name;
        m_interp = false;
        base.ColorRamp.MissingColor = Color.Transparent;
        base.NoData = Color.Transparent;
        m_model = layer.Model;
        if (Parameter != null)
        {
            // Unrounded times are what the window search in GetData01 compares against.
            m_Time = m_model.GetTimes(Parameter.ID, roundToMinute: false);
        }
        base.Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
        base.Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
    }

    public override System.Windows.Forms.ContextMenuStrip InitContexMenu()
    {
        m_menu = new System.Windows.Forms.ContextMenuStrip();
        m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
        m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Edit ...", null, ModifyDataClick));
        // Zoom to Layer is offered only outside the 3D view.
        if (!m_isView3D)
        {
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
        }
        AddMenuItem("Export to ...", ExportDataClick);
        AddMenuItem("-");
        m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", null, RemoveLayerClick));
        return m_menu;
    }

    /// <summary>
    /// Recomputes and redraws only when the options dialog closes with OK; cancelling keeps the
    /// current map.
    /// </summary>
    public override void ModifyDataClick(object sender, EventArgs e)
    {
        if (ShowOptions())
        {
            GetData();
            ReDraw();
        }
    }

    public bool ShowOptions()
    {
        frmHabitatOptions frmHabitatOptions = new frmHabitatOptions(this);
        Utilities.SetControlCenter(base.Manager.Parent, frmHabitatOptions);
        return frmHabitatOptions.ShowDialog(base.Manager.Parent) == DialogResult.OK;
    }

    /// <summary>
    /// Writes one polygon per active cell with its one-based L and its I/J indices. A value column
    /// is added only when data cover every cell. Data are indexed by position in Cells, so inactive
    /// cells still take their slot.
    /// </summary>
    public override bool ExportShapefile(string fileName, float[] data)
    {
        int lC = m_model.Grid.Cells.Count;
        // A shorter or null array writes geometry and indices only.
        bool hasData = data != null && data.Length >= lC;
        string fieldName = "";
        List<IFeature> list = new List<IFeature>();
        GeometryFactory geoFact = new GeometryFactory();
        ShapefileDataWriter shapefileDataWriter = new ShapefileDataWriter(fileName, geoFact);
        DbaseFileHeader header = new DbaseFileHeader();
        header.AddColumn("L", 'N', 6, 0);
        header.AddColumn("I", 'N', 6, 0);
        header.AddColumn("J", 'N', 6, 0);
        if (hasData)
        {
            // dBase field names hold at most 10 characters. A long layer name is replaced by the
            // parameter abbreviation when one exists, then cut to 10. For example, Name
            // "HabitatSuitability" with Abbr "HSI" gives "HSI", and with no Abbr gives
            // "HabitatSui".
            fieldName = ((base.Name.Length > 10 && !string.IsNullOrEmpty(m_par.Abbr)) ? m_par.Abbr : base.Name);
            fieldName = ((fieldName.Length > 10) ? fieldName.Substring(0, 10) : fieldName);
            header.AddColumn(fieldName, 'N', 15, 9);
        }
        shapefileDataWriter.Header = header;
        for (int i = 0; i < lC; i++)
        {
            Cell cell = m_model.Grid.Cells[i];
            if (!cell.IsActive)
            {
                continue;
            }
            List<Point3D> points = cell.GetPoints(true);
            NetTopologySuite.Geometries.Coordinate[] coords = new CoordinateZ[points.Count];
            for (int j = 0; j < points.Count; j++)
            {
                coords[j] = new CoordinateZ(points[j].X, points[j].Y, points[j].Z);
            }
            Geometry geometry = geoFact.CreatePolygon(coords);
            AttributesTable attributesTable = new AttributesTable();
            attributesTable.Add("L", cell.ID + 1);
            attributesTable.Add("I", cell.Col);
            attributesTable.Add("J", cell.Row);
            Feature feature = new Feature(geometry, attributesTable);
            if (hasData)
            {
                // NaN values are stored as null, so they appear as empty fields.
                feature.Attributes.Add(fieldName, float.IsNaN(data[i]) ? ((object)null) : ((object)data[i]));
            }
            list.Add(feature);
        }
        shapefileDataWriter.Write(list);
        // The .prj text comes from the layer's coordinate system when set, otherwise from the
        // model's UTM zone.
        if (_coordSys != null)
        {
            File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
        }
        else
        {
            Projection.WriteProjectionFile(fileName, m_model.UTMZ);
        }
        return true;
    }

    /// <summary>
    /// Returns at once when no times were loaded; otherwise Opt selects the builder.
    /// </summary>
    public void GetData()
    {
        if (m_Time == null)
        {
            return;
        }
        if (Opt == 1)
        {
            GetData01();
        }
        else if (Opt == 2)
        {
            GetData02();
        }
        else if (Opt == 3)
        {
            GetData03();
        }
    }

    /// <summary>
    /// Option 3 reads suitability curves from the TideLine path; a failed read shows a message and
    /// marks the layer not ready. Each cell's value is the product of all habitat suitabilities at
    /// the current step. It is kept only where the bottom elevation lies in the X range of the
    /// curve with iParam -3.
    /// </summary>
    public void GetData03()
    {
        if (!File.Exists(Critical.TideLine))
        {
            return;
        }
        if (!m_model.HabitatModule.ReadHabitatSFile(Critical.TideLine))
        {
            DialogService.Show(Constants.CriteriaDoNotMatch, base.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            m_ready = false;
            return;
        }
        // Start values that make the range open if no -3 curve exists; with one, they are replaced
        // by that curve's X range.
        double elevMin = double.MinValue;
        double elevMax = double.MaxValue;
        // Only the first -3 curve sets the range. For example, X values 1.5, -0.5 and 2.0 give
        // elevMin -0.5 and elevMax 2.0.
        for (int i = 0; i < m_model.HabitatModule.nHab; i++)
        {
            if (m_model.HabitatModule.HabHSC[i].iParam == -3)
            {
                elevMin = double.MaxValue;
                elevMax = double.MinValue;
                for (int j = 0; j < m_model.HabitatModule.HabHSC[i].HSC.Data.Count; j++)
                {
                    elevMin = Math.Min(m_model.HabitatModule.HabHSC[i].HSC.Data[j].X, elevMin);
                    elevMax = Math.Max(m_model.HabitatModule.HabHSC[i].HSC.Data[j].X, elevMax);
                }
                break;
            }
        }
        int lC = Model.Grid.LC;
        float[] bottomElevation = Model.Results.GetBottomElevation(m_Time[TimeIdx], TimeIdx);
        float[] waterDepth = Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);
        double[] vssl = null;
        double[] tMAX = null;
        float[] tmax_CELL = null;
        int isavehsc = 0;
        vssl = new double[lC];
        hy = new float[lC];
        m_min = float.MaxValue;
        m_max = float.MinValue;
        // The result is indexed [habitat][cell], one row per habitat up to nHab.
        float[][] hscMap = m_model.HabitatModule.HSC_Series(m_Time[TimeIdx], TimeIdx, waterDepth, ref tMAX, ref tmax_CELL, ref vssl, ref isavehsc);
        for (int k = 0; k < lC; k++)
        {
            if (bottomElevation[k] >= elevMin && bottomElevation[k] <= elevMax)
            {
                // For example, suitabilities 0.8 and 0.5 give 0.4. Any zero makes the product 0,
                // and a non-positive product becomes NaN, which draws transparent.
                float product = 1f;
                for (int l = 0; l < m_model.HabitatModule.nHab; l++)
                {
                    product *= hscMap[l][k];
                }
                hy[k] = ((product > 0f) ? product : float.NaN);
                if (!float.IsNaN(hy[k]))
                {
                    if (m_min > hy[k])
                    {
                        m_min = hy[k];
                    }
                    if (m_max < hy[k])
                    {
                        m_max = hy[k];
                    }
                }
            }
            else
            {
                hy[k] = float.NaN;
            }
        }
        // No finite value was found, so the limits fall back to 0..0.
        if (m_min == float.MaxValue)
        {
            m_min = 0f;
            m_max = 0f;
        }
        m_ready = true;
        // Reversed green ramp for suitability; auto limits are set to m_min..m_max only when the
        // ramp is automatic.
        base.ColorRamp = new ColorMapGreens();
        base.ColorRamp.IsReverse = true;
        if (m_colorramp.IsAuto)
        {
            m_colorramp.SetLimits(m_min, m_max);
        }
        // Corner values are rebuilt only for interpolated drawing. Clearing the display list makes
        // the next draw use the new hy.
        if (m_interp)
        {
            m_values = m_model.Grid.GetCornerValues(hy);
        }
        ClearDisplayList();
        if (m_showContour)
        {
            UpdateContours();
        }
    }

    /// <summary>
    /// Option 2 reads criteria from the TideLine path and takes the elevation range from the first
    /// criterion with iParam -3 (vMin..vMax, open when there is none). In-range cells get 1 where
    /// the series gives tMAX above 0, and NaN otherwise.
    /// </summary>
    public void GetData02()
    {
        if (!File.Exists(Critical.TideLine))
        {
            return;
        }
        if (!m_model.HabitatModule.ReadCriteriaFile(Critical.TideLine))
        {
            DialogService.Show(Constants.CriteriaDoNotMatch, base.Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            m_ready = false;
            return;
        }
        double elevMin = double.MinValue;
        double elevMax = double.MaxValue;
        for (int i = 0; i < m_model.HabitatModule.nHab; i++)
        {
            if (m_model.HabitatModule.HabitatCriteria[i].iParam == -3)
            {
                elevMin = m_model.HabitatModule.HabitatCriteria[i].vMin;
                // The range runs from vMin to vMax.
                elevMax = m_model.HabitatModule.HabitatCriteria[i].vMax;
                break;
            }
        }
        int lC = Model.Grid.LC;
        float[] bottomElevation = Model.Results.GetBottomElevation(m_Time[TimeIdx], TimeIdx);
        float[] waterDepth = Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);
        double[] vssl = null;
        double[] tMAX = null;
        float[] tmax_CELL = null;
        int isavehsc = 0;
        vssl = new double[lC];
        float[] thicks = new float[lC];
        hy = new float[lC];
        // Fills tMAX per cell for the current step; below, only whether it is above 0 matters.
        m_model.HabitatModule.HabitatCriteria_Series(m_Time[TimeIdx], TimeIdx, waterDepth, ref tMAX, ref vssl, ref isavehsc, ref thicks);
        for (int j = 0; j < lC; j++)
        {
            if (bottomElevation[j] >= elevMin && bottomElevation[j] <= elevMax)
            {
                // Every kept cell is 1, so the map is a presence mask.
                hy[j] = ((tMAX[j] > 0.0) ? 1f : float.NaN);
                if (!float.IsNaN(hy[j]))
                {
                    if (m_min > hy[j])
                    {
                        m_min = hy[j];
                    }
                    if (m_max < hy[j])
                    {
                        m_max = hy[j];
                    }
                }
            }
            else
            {
                hy[j] = float.NaN;
            }
        }
        if (m_min == float.MaxValue)
        {
            m_min = 0f;
            m_max = 0f;
        }
        m_ready = true;
        // A single dark-green fill draws the 0/1 mask.
        base.ColorRamp = new ColorRamp();
        base.ColorRamp.SingleColor = Color.DarkGreen;
        base.ColorRamp.Type = ColorFillStyle.SINGLECOLOR;
        if (m_colorramp.IsAuto)
        {
            m_colorramp.SetLimits(m_min, m_max);
        }
        if (m_interp)
        {
            m_values = m_model.Grid.GetCornerValues(hy);
        }
        ClearDisplayList();
        if (m_showContour)
        {
            UpdateContours();
        }
    }

    /// <summary>
    /// Depth and water-quality limits: runs the Dur2 window, then Dur1, each reaching back from the
    /// current time step.
    /// </summary>
    public void GetData01()
    {
        // Runs up to two passes over windows that end at the current step. A cell scores 1 when it
        // is wet now and stays inside the depth limits, then the level limits, at every window
        // step.
        int lC = Model.Grid.LC;
        float dur = 0f;
        bool windowFails = false;
        int step = 0;
        int endStep = TimeIdx;
        int startStep = 0;
        float[] waterDepth = Model.Results.GetWaterDepth(m_Time[TimeIdx], TimeIdx);
        // LM is the row count of WDepth and WCVal. The tables are rebuilt only when a pass needs
        // more rows than the last build.
        int LM = 0;
        float[][] WDepth = null;
        float[][] WCVal = null;
        for (int i = 0; i < 2; i++)
        {
            windowFails = false;
            dur = ((i == 0) ? Critical.Dur2 : Critical.Dur1);
            // A duration of 0 or less skips its pass, so with the default Dur2 of 0 only the Dur1
            // pass runs.
            if (dur <= 0f)
            {
                continue;
            }
            step = endStep;
            // Steps back while the window start, Dur hours before the current time, is still
            // earlier than the step; reaching the first step sets windowFails.
            while (m_Time[endStep] - (double)(dur / 24f) < m_Time[step])
            {
                step--;
                if (step < 1)
                {
                    step = 0;
                    windowFails = true;
                    break;
                }
            }
            startStep = step;
            // Rows are indexed step - startStep, so a window of steps 2..4 needs LM 3.
            if (endStep - startStep + 1 > LM)
            {
                BuildWCList(startStep, endStep, windowFails, ref LM, ref WDepth, ref WCVal);
            }
            // The tide-line cells are checked against DepthMin over the first day of the window;
            // when the file is missing, windowFails is set.
            if (File.Exists(Critical.TideLine))
            {
                List<int> list = ReadTideline(Critical.TideLine);
                if (list != null)
                {
                    windowFails = false;
                    step = startStep;
                    while (step < endStep + 1 && m_Time[step] <= m_Time[startStep] + 1.0)
                    {
                        int n;
                        for (n = 0; n < list.Count; n++)
                        {
                            int index = list[n];
                            if (WDepth[step - startStep][index] < (double)Critical.DepthMin)
                            {
                                break;
                            }
                        }
                        if (n > list.Count)
                        {
                            windowFails = true;
                            break;
                        }
                        step++;
                    }
                }
            }
            else
            {
                windowFails = true;
            }
            // hy is allocated anew in each pass, so the last pass that runs sets the map. Failing
            // cells keep 0 unless Dur2 is 0, in which case they become NaN.
            hy = new float[lC];
            for (int j = 0; j < lC; j++)
            {
                // step starts at -1, so a cell below HOFF depth at the current step fails the
                // final test.
                step = -1;
                if (waterDepth[j] >= Model.HOFF)
                {
                    for (step = startStep; step <= endStep; step++)
                    {
                        if (WDepth[step - startStep][j] < (double)Critical.DepthMin || WDepth[step - startStep][j] > (double)Critical.DepthMax)
                        {
                            break;
                        }
                    }
                    // step passes endStep only when no depth check broke the loop, so the level
                    // test runs only for cells that kept within the depth limits.
                    if (step > endStep)
                    {
                        for (step = startStep; step <= endStep; step++)
                        {
                            if (WCVal[step - startStep][j] < (double)Critical.LevelMin || WCVal[step - startStep][j] > (double)Critical.LevelMax)
                            {
                                break;
                            }
                        }
                    }
                }
                // step equals endStep + 1 only when both loops ran through the whole window.
                if (step > endStep)
                {
                    hy[j] = 1f;
                }
                else if (Critical.Dur2 == 0f)
                {
                    hy[j] = float.NaN;
                }
            }
        }
        // The limits come from the finite values only; when every value is NaN they are 0..0.
        IEnumerable<float> source = from x in hy
                                    where !float.IsNaN(x)
                                    select x;
        if (source.Any())
        {
            m_min = source.Min();
            m_max = source.Max();
        }
        else
        {
            m_min = 0f;
            m_max = 0f;
        }
        m_ready = true;
        base.ColorRamp = new ColorMapGreens();
        base.ColorRamp.IsReverse = true;
        if (m_colorramp.IsAuto)
        {
            m_colorramp.SetLimits(m_min, m_max);
        }
        if (m_interp)
        {
            m_values = m_model.Grid.GetCornerValues(hy);
        }
        ClearDisplayList();
        if (m_showContour)
        {
            UpdateContours();
        }
    }

    /// <summary>
    /// Loads the overlay file and crosses each polyline with the grid as a transect, collecting the
    /// cell of every segment with duplicates kept. Returns null when the file is missing or yields
    /// no cells.
    /// </summary>
    private List<int> ReadTideline(string fileName)
    {
        if (!File.Exists(fileName))
        {
            return null;
        }
        OverlayLayer overlayLayer = new OverlayLayer(m_viewer);
        overlayLayer.ReadFromFile(fileName, isVisible: true);
        List<int> list = new List<int>();
        foreach (object @object in overlayLayer.Objects)
        {
            if (!(@object is Polyline3D))
            {
                continue;
            }
            Transect transect = new Transect(m_model, @object as Polyline3D);
            foreach (TransectSegment segment in transect.Segments)
            {
                list.Add(segment.CellId);
            }
        }
        if (list.Count == 0)
        {
            return null;
        }
        return list;
    }

    /// <summary>
    /// Sizes both tables to LM = iTime - iV + 1 rows of LC cells. Row i - iV holds the water depth
    /// and the first aggregated row of the parameter at step i. For example, iV 2 and iTime 4 fill
    /// rows 0..2 from steps 2..4.
    /// </summary>
    private void BuildWCList(int iV, int iTime, bool windowFails, ref int LM, ref float[][] WDepth, ref float[][] WCVal)
    {
        int lC = Model.Grid.LC;
        LM = iTime - iV + 1;
        ArrayResize.Resize2D<float>(ref WDepth, LM, lC);
        ArrayResize.Resize2D<float>(ref WCVal, LM, lC);
        // Options built from this layer drive the vertical aggregation.
        LayerOptions opt = new LayerOptions(this);
        for (int i = iV; i < iTime + 1; i++)
        {
            // With windowFails set, every value is put below LevelMin so the quality test fails, and
            // depth rows are not loaded.
            if (windowFails)
            {
                for (int j = 0; j < lC; j++)
                {
                    WCVal[i - iV][j] = Critical.LevelMin - 1f;
                }
            }
            else
            {
                WDepth[i - iV] = Model.Results.GetWaterDepth(m_Time[i], i);
                float[][] verticallyAggregatedValues = Parameter.GetVerticallyAggregatedValues(m_Time[i], i, opt);
                WCVal[i - iV] = verticallyAggregatedValues[0];
            }
        }
    }

    /// <summary>
    /// Writes HabitatOpt as a key=value line, then the limits as CriticalType lines.
    /// </summary>
    public override void WriteIniFile(StreamWriter fo, string Section)
    {
        base.WriteIniFile(fo, Section);
        fo.WriteLine("HabitatOpt={0}", Opt);
        if (Critical != null)
        {
            Critical.WriteIniFile(fo, Section);
        }
    }

    /// <summary>
    /// Writes the option, then the limits.
    /// </summary>
    public override void WriteIniFile(IniFile fi, string Section)
    {
        base.WriteIniFile(fi, Section);
        fi.WriteInteger(Section, "HabitatOpt", Opt);
        // A null Critical is replaced with defaults, so the limits are always written.
        if (Critical == null)
        {
            Critical = new WCCriticalType();
        }
        if (Critical != null)
        {
            Critical.WriteIniFile(fi, Section);
        }
    }

    public override void ReadIniFile(IniFile fi, string Section)
    {
        base.ReadIniFile(fi, Section);
        // A missing HabitatOpt reads as 0. GetData treats 0 as no option, so nothing is computed
        // until Opt is set.
        Opt = fi.ReadInteger(Section, "HabitatOpt", 0);
        // Keys absent from the section read as 0 in WCCriticalType, not as its field defaults.
        if (Critical == null)
        {
            Critical = new WCCriticalType();
        }
        if (Critical != null)
        {
            Critical.ReadIniFile(fi, Section);
        }
    }
}
