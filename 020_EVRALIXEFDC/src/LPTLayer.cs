/*
 * Shows a model's drifter particles as a map layer and exports their positions, drawing through
 * OpenGL display lists in 2D and through vertex buffers in 3D. The constructor copies the model's
 * drifter groups and drifters. BindingDrifters then fills each drifter's snapshot arrays: slot 0
 * holds the initial position and slot t+1 the position from the t-th supplied list, and the color
 * range widens as values arrive. Draw and DrawDrifters render the background domain and per-group
 * symbols and tracks. Update3D, UpdateVBO, LoadVBO and Draw3D gather, upload and draw the same
 * data. LayerOption picks the colored quantity, and TimeIdx, TimeOption, BotElv and Depth must be
 * set before binding or drawing.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.GoogleMapsApi;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Parameters;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.WinForms;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Summary description for LPTLayer.
    /// </summary>
    public class LPTLayer : EFDC_Layer, IDisposable
    {
        /// <summary>
        /// Color range gathered over all bound drifters. float.MaxValue and float.MinValue act as
        /// "nothing seen yet" sentinels, and SetAutoColorRange turns them into NaN.
        /// </summary>
        protected float m_min;
        protected float m_max;
        /// <summary>
        /// Color range gathered only from drifters whose first time snapshot lies inside the last
        /// rectangle passed to SetViewColorRange. It falls back to m_min and m_max when no drifter
        /// is inside.
        /// </summary>
        protected float m_minView;
        protected float m_maxView;
        /// <summary>
        /// When true, SetViewColorRange and AutoScaleView recompute the ramp limits from the
        /// drifters in view; when false they only record the rectangle.
        /// </summary>
        protected bool m_autoScaleView;
        /// <summary>
        /// Cleared while IsInterpolated rebuilds m_values and set again once the rebuild is done.
        /// </summary>
        protected bool m_ready;
        /// <summary>
        /// Interpolation switch behind IsInterpolated. UpdateSetting and ReadIniFile assign it
        /// directly, which skips the corner value rebuild the property performs.
        /// </summary>
        protected bool m_interp;
        /// <summary>
        /// Per-cell values held by the layer. The Data setter fills it by copying, and
        /// IsInterpolated turns it into corner values.
        /// </summary>
        protected float[] m_data;
        /// <summary>
        /// Form that shows a wait cursor during long operations. Every use is guarded, so a null
        /// parent just skips the cursor change.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Corner values from the grid, built from m_data only when interpolation is switched on.
        /// </summary>
        protected float[][] m_values;
        /// <summary>
        /// Layer-owned group settings. Element g-1 describes the drifters whose Group equals g, and
        /// the drawing loops and UpdateSetting rely on that order.
        /// </summary>
        private List<EEDrifterGroup> m_driftergroup;
        /// <summary>
        /// Returns and replaces the list itself, so callers that add or remove groups change what
        /// the drawing loops iterate.
        /// </summary>
        public List<EEDrifterGroup> DrifterGroup
        {
            get { return this.m_driftergroup; }
            set { this.m_driftergroup = value; }
        }
        #region Globals

        /// <summary>
        /// Cached from the grid's KC and LC at construction. m_kc is the top value of the vertical
        /// layer index used in coloring, and m_lc is the upper bound for a valid drifter cell index
        /// L.
        /// </summary>
        private int m_kc;
        private int m_lc;
        /// <summary>
        /// When true, drifters whose latest snapshot is off the grid or past their end are drawn
        /// with the group's exit symbol and, when tracks are on, their path.
        /// </summary>
        public bool ShowExit;
        /// <summary>
        /// When true, the initial position in slot 0 of each drifter is drawn with the group's
        /// initial symbol.
        /// </summary>
        public bool ShowIP;
        /// <summary>
        /// When true, tracks are drawn as a symbol at every snapshot instead of a connecting line.
        /// It also decides which 3D arrays UpdateVBO keeps.
        /// </summary>
        public bool UseSymbTrack;
        /// <summary>
        /// When true, track alpha grows with the snapshot index as t*255/timelength, so older
        /// positions fade.
        /// </summary>
        public bool UseOpacity;
        /// <summary>
        /// For the release-time coloring option, true colors by release day and false colors by
        /// age, which is the current time minus the release day.
        /// </summary>
        public bool UseTimeRelease;
        public GLControl glcontrol1;
        /// <summary>
        /// One entry per model drifter in module order, with ID set to list position plus one.
        /// GetDrifters finds the target drifter at ID minus one.
        /// </summary>
        public List<DrifterPosition> Drifters;
        /// <summary>
        /// Per-time arrays indexed [time row][cell ID - 1]. The coloring code uses BotElv plus
        /// Depth minus a particle Z, and a null row makes it fall back to static cell values or
        /// skip the drifter.
        /// </summary>
        public float[][] BotElv;
        public float[][] Depth;
        public List<int> TimeIdxs;
        /// <summary>
        /// Number of points emitted by the last draw or buffer rebuild. BindingDrifters sets it to
        /// the drifter count instead.
        /// </summary>
        public int ParticleCount;
        /// <summary>
        /// When UseTolerance is on, ToleraceWid is positive and ExtractLine is set, ValidDrifter2DV
        /// accepts drifters within a square of half-width ToleraceWid around any line point instead
        /// of matching cells.
        /// </summary>
        public bool UseTolerance;
        public float ToleraceWid;
        
        #endregion
        //Rows of the Zoom Scale Property grid for displaying the Min/max and the texture info.
        public float MinVal
        {
            get { return m_min; }
        }

        public float MaxVal
        {
            get { return m_max; }
        }

        public bool IsAutoScaleView
        {
            get { return m_autoScaleView; }
            // Setting this does not rescale anything by itself; AutoScaleView or SetViewColorRange
            // must run afterwards for the view range to follow.
            set { m_autoScaleView = value; }
        }

        public float[] Data
        {
            get { return m_data; }
            set
            {
                // A null value leaves the previous array in place. Otherwise the elements are
                // copied one by one, so later edits to the caller's array do not reach the layer.
                if (value != null)
                {
                    this.m_data = new float[value.Length];
                    for (int i = 0; i < m_data.Length; i++)
                    {
                        this.m_data[i] = value[i];
                    }
                }
                AnnimationEventArgs args = new AnnimationEventArgs();
                args.TimeStep = (int)Time;
                args.Time = DateTime.Now;
            }
        }


        /// <summary>
        /// Sums particle volume per cell index. For each li from 0 to LC-1 and each drifter, every
        /// snapshot from slot 1 whose L equals li and whose X and Y are non-zero adds its volume.
        /// For example, two drifters with L[1]=5 and volumes 2 and 3 give dataVol[5]=5. Any
        /// exception returns null rather than a partial array.
        /// </summary>
        public float[] VolumeData()
        {
            int lc = m_model.Grid.LC;
            float[] dataVol = new float[lc];
            try
            {
                int cc = 0;
                for (int li = 0; li < lc; li++)
                {
                    foreach (DrifterPosition drf in Drifters)
                    {
                        // Slot 0 is the initial position, so only time snapshots from slot 1
                        // onward are summed.
                        for (int t = 1; t < drf.L.Length; t++)
                        {
                            if (Utilities.IsBetween((double)drf.L[t], 0, lc) && drf.X[t] != 0 && drf.Y[t] != 0 && li == drf.L[t])
                            {
                                dataVol[li] += drf.Volume[t];
                                cc++;
                            }
                            // With TimeOption 0 only the current snapshot in slot 1 counts, and
                            // the break leaves the slot loop right after it.
                            if (TimeOption == 0)
                                break;
                        }
                    }
                }
                return dataVol;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The Min, Max, MinView and MaxView setters call ReDraw so the next draw rebuilds with the
        /// new limits. Assigning the fields directly, as UpdateSetting does, skips that.
        /// </summary>
        public float Min
        {
            get { return m_min; }
            set
            {
                m_min = value;
                ReDraw();
            }
        }

        public float Max
        {
            get { return m_max; }
            set
            {
                m_max = value;
                ReDraw();
            }
        }

        public float MinView
        {
            get { return m_minView; }
            set
            {
                m_minView = value;
                ReDraw();
            }
        }

        public float MaxView
        {
            get { return m_maxView; }
            set
            {
                m_maxView = value;
                ReDraw();
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public LPTLayer(int id, Model model) : base(id, model)
        {
            // Builds the context menu first. The 2D-only zoom item depends on m_isView3D as it
            // stands at this point.
            this.InitContexMenu();
            m_type = (LayerType)SURFACETYPE.LPT;
            this.ID = id;
            this.FixedLayer = true;
            this.LayerOption = 0;
            this.DOCutoff = 0;
            this.IsLegendOn = true;
            // These reads go through m_model.Grid, so the model passed in must be non-null and
            // hold a grid.
            m_kc = m_model.Grid.KC;
            m_lc = m_model.Grid.LC;

            m_driftergroup = new List<EEDrifterGroup>();
            int j = 0;
            // Group settings are rebuilt as new objects numbered from 0 and filled from the
            // module's groups through Get. Later edits to the layer's groups act on these objects.
            foreach (EEDrifterGroup drifter in model.LPTModule.DrifterGroup)
            {
                EEDrifterGroup IC = new EEDrifterGroup(this.Model, j);
                IC.Get(drifter);
                this.m_driftergroup.Add(IC);
                j++;
            }
            Drifters = new List<DrifterPosition>();
            j = 0;
            // Each drifter gets ID j, starting at 1, after Get has run, so IDs follow list order.
            // GetDrifters and the export code depend on Drifters[ID-1] being that drifter.
            foreach (DrifterPosition EFD in model.LPTModule.Drifters)
            {
                j++;
                DrifterPosition drf = new DrifterPosition(this.Model, 2);
                drf.Get(EFD);
                drf.ID = j;
                Drifters.Add(drf);
            }

            if (m_model != null)
            {
                // Layer bounds are set to the grid's extent in X and Y.
                this.Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
                this.Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
            }
            // Objects starts empty. GetGridCellAtPoint and SelectDrifters search it for drifters.
            Objects = new List<object>();
        }

        /// <summary>
        /// Rebuilds the group and drifter copies from the module the same way the constructor does.
        /// This discards the layer's previous group settings and all bound snapshots.
        /// </summary>
        public void UpdateIC()
        {
            m_driftergroup = new List<EEDrifterGroup>();
            int j = 0;
            foreach (EEDrifterGroup drifter in m_model.LPTModule.DrifterGroup)
            {
                EEDrifterGroup IC = new EEDrifterGroup(this.Model, j);
                IC.Get(drifter);
                this.m_driftergroup.Add(IC);
                j++;
            }
            Drifters = new List<DrifterPosition>();
            j = 0;
            foreach (DrifterPosition EFD in m_model.LPTModule.Drifters)
            {
                j++;
                DrifterPosition drf = new DrifterPosition(this.Model, 2);
                drf.Get(EFD);
                drf.ID = j;
                Drifters.Add(drf);
            }
        }

        /// <summary>
        /// Copies display settings from another LPTLayer, then copies group settings by position.
        /// The source must have at least as many groups as this layer, because
        /// surface.DrifterGroup[i] is indexed by this layer's count.
        /// </summary>
        public override void UpdateSetting(object lyr)
        {
            if (lyr is LPTLayer)
            {
                LPTLayer surface = (LPTLayer)lyr;
                // Assigned to the fields rather than through Min and Max, so no ReDraw is
                // triggered here.
                this.m_min = surface.Min;
                this.m_max = surface.Max;
                this.ShowExit = surface.ShowExit;
                this.ShowIP = surface.ShowIP;
                this.UseSymbTrack = surface.UseSymbTrack;
                this.UseOpacity = surface.UseOpacity;
                this.NoSymStyle = surface.NoSymStyle;
                this.m_interp = surface.m_interp;
                this.TimeOption = surface.TimeOption;
                this.UseTimeRelease = surface.UseTimeRelease;
                this.ToleraceWid = surface.ToleraceWid;
                this.UseTolerance = surface.UseTolerance;
                this.IsDomain_Outline = surface.IsDomain_Outline;
                this.BGColor = surface.BGColor;

                // Without an LPT module the method returns here, which also skips
                // base.UpdateSetting.
                if (m_model.LPTModule == null)
                    return;
                int i = 0;
                foreach (EEDrifterGroup drifter in this.m_driftergroup)
                {
                    drifter.Get(surface.DrifterGroup[i]);
                    i++;
                }
            }
            base.UpdateSetting(lyr);
        }

        /// <summary>
        /// Finalizes the color range after accumulation. A sentinel still in place means no drifter
        /// contributed, and it becomes NaN. With an automatic ramp the limits go to the ramp and
        /// the over and under colors are set; with a manual ramp the layer adopts the ramp's limits
        /// instead.
        /// </summary>
        public void SetAutoColorRange()
        {
            if (m_min == float.MaxValue)
            {
                m_min = float.NaN;
            }
            if (m_max == float.MinValue)
            {
                m_max = float.NaN;
            }
            // Example: accumulated depths 0.5 to 7.5 become the ramp limits, and OverColor and
            // UnderColor take the colors interpolated at 7.5 and 0.5.
            if (m_colorramp.IsAuto)
            {
                m_colorramp.SetLimits((double)m_min, (double)m_max);
                m_colorramp.OverColor = m_colorramp.Interpolate((float)m_max, false);
                m_colorramp.UnderColor = m_colorramp.Interpolate((float)m_min, false);
            }
            else
            {
                m_max = m_colorramp.MaxValue;
                m_min = m_colorramp.MinValue;
            }
        }

        /// <summary>
        /// Reapplies the last view rectangle. m_view starts as four zeros, so before
        /// SetViewColorRange has run the rectangle is the single point (0,0).
        /// </summary>
        public void AutoScaleView()
        {
            if (m_autoScaleView && m_view != null)
            {
                this.SetViewColorRange(m_view[0], m_view[1], m_view[2], m_view[3]);
            }
        }

        /// <summary>
        /// Runs ClipRangeLPT for each drifter when clipping is on. With TimeOption 0 it runs once
        /// with time row 0; otherwise it runs once per snapshot slot of the drifter.
        /// </summary>
        public void ClipRange()
        {
            if (IsClipRange)
            {
                foreach (DrifterPosition drifter in Drifters)
                {
                    if (TimeOption == 0)
                    {
                        ClipRangeLPT(drifter,-1,0);
                    }
                    else
                    {
                        for (int t = 0; t < drifter.L.Length; t++)
                        {
                            ClipRangeLPT(drifter,-1, t);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Stores the rectangle (x1,y1)-(x2,y2), which needs x1 &lt;= x2 and y1 &lt;= y2 to contain
        /// anything. With auto view scaling it then rebuilds m_minView and m_maxView from drifters
        /// whose slot-1 position lies inside, borders included. Example: with rectangle
        /// (0,0)-(100,100), a drifter at (50,50) counts and one at (150,20) does not.
        /// </summary>
        public void SetViewColorRange(double x1, double y1, double x2, double y2)
        {
            m_view = new double[] { x1, y1, x2, y2 };
            if (!m_autoScaleView)
                return;
            double x, y;
            int cc = 0;
            int li, t = 0;
            // Sentinels, so the first drifter inside sets both ends of the view range.
            this.m_minView = float.MaxValue;
            this.m_maxView = float.MinValue;
            bool isSet = false;
            for (int i = 0; i < Drifters.Count; i++)
            {
                x = Drifters[i].X[1];
                y = Drifters[i].Y[1];
                if (x >= x1 && x <= x2 && y >= y1 && y <= y2)
                {
                    // Index 0 makes SetColorByDrifterbyView read slot 1, the current snapshot,
                    // together with per-time row 0.
                    SetColorByDrifterbyView(Drifters[i], -1, 0);
                    cc++;
                }
            }
            // Only a non-empty selection changes the ramp. The display list is cleared so the next
            // draw uses the new colors.
            if (cc > 0)
            {
                m_colorramp.SetLimits((double)m_minView, (double)m_maxView);
                ClearDisplayList();
            }
            else
            {
                // When no drifter is in view, the view range mirrors the full range and the ramp
                // keeps its limits.
                m_minView = m_min;
                m_maxView = m_max;
            }

        }


        /// <summary>
        /// Opens the options dialog for the drifter-count parameter, or the generic surface dialog
        /// otherwise. It then rebuilds everything that depends on the settings.
        /// </summary>
        public override void ChangePropertiesClick(object sender, System.EventArgs e)
        {
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.WaitCursor;
            }

            if (this.Parameter.ID == Parameters.LPT_Count)
            {
                frmLPTOptions frm = new frmLPTOptions(this, false, false);
                Utilities.SetControlCenter(m_manager.Parent, frm);
                frm.ShowDialog(m_manager.Parent);
            }
            else
            {
                frmSurfaceOptions frm = new frmSurfaceOptions();
                Utilities.SetControlCenter(m_manager.Parent, frm);
                frm.ShowDialog(m_manager.Parent);
            }
            // Both display lists are dropped first, so the next Draw recompiles the background and
            // the drifters with the new settings.
            this.ReDraw();
            this.ReDrawBG();
            // In 3D the buffers are rebuilt. In 2D, Update2DH recomputes m_min and m_max, which
            // AutoScaleView and ClipRange then use.
            if (m_isView3D)
            {
                UpdateVBO();
            }
            else
            {
                Update2DH();
            }
            // View scaling runs after the full range is rebuilt, because it falls back to m_min
            // and m_max when nothing is in view.
            AutoScaleView();
            ClipRange();
            m_manager.RefreshData(null);

            //raise property changed event
            this.OnPropertiesChanged(sender, e);
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Exports the current snapshot of each drifter, either to a text file or, for a .shp name,
        /// to a point shapefile.
        /// </summary>
        public void ExportDataClick(object sender, System.EventArgs e)
        {
            try
            {
                if (Drifters == null)
                {
                    DialogService.Show("There is no Particle to Export!",
                                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SaveFileDialog SaveFile = new SaveFileDialog();
                SaveFile.Title = "Save Drifter Positions";
                SaveFile.Filter = "Text Files (*.txt)|*.txt|Shapefile (*.shp)|*.shp|All Files (*.*)|*.*";
                SaveFile.FilterIndex = 1;
                SaveFile.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (SaveFile.ShowDialog(m_manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveFile.FileName));
                    string outFile = SaveFile.FileName;
                    // Lower-cased, so a name ending in ".SHP" also takes the shapefile path.
                    string fileExtension = Path.GetExtension(outFile).ToLowerInvariant();

                    // Add extension if none provided
                    if (string.IsNullOrEmpty(fileExtension))
                    {
                        // A name typed without an extension gets .shp when the shapefile filter is
                        // selected and .dat otherwise. Every extension other than .shp goes to
                        // ExportTxt.
                        fileExtension = (SaveFile.FilterIndex == 2) ? ".shp" : ".dat";
                        outFile += fileExtension;
                    }

                    if (m_parent != null)
                    {
                        m_parent.Cursor = Cursors.WaitCursor;
                    }

                    try
                    {
                        if (fileExtension == ".shp")
                        {
                            ExportShapefile(outFile);
                        }
                        else
                        {
                            ExportTxt(outFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Write errors are reported here, so the cursor reset below still runs.
                        // Errors before writing fall to the outer handler.
                        CommonLib.ShowReadWriteFileError(outFile, ex, false);
                    }

                    if (m_parent != null)
                    {
                        m_parent.Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message,
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a header, then one fixed-width row per drifter from slot 1. Each row holds X, Y
        /// and Z with 3 decimals, the release and end days with 4, the group, and a cell number
        /// that is 0 when the point is outside the grid.
        /// </summary>
        private void ExportTxt(string fileName)
        {
            int cc = 0;
            using (var fo = new StreamWriter(fileName))//create the write stream
            {
                if (_coordSys != null)
                {
                    // The projection line is written only when a coordinate system is set; the UTM
                    // zone line is always written after it.
                    fo.WriteLine("*Projection={0}", _coordSys.WKT);
                }
                fo.WriteLine($"$ UTMZone: {m_model.UTMZ} ");
                fo.WriteLine("**********************************************************************");
                fo.WriteLine("* Exported Coordinates Of Drifters            Julian time(Day): " + this.Time.ToString());
                fo.WriteLine("*          XLA           YLA           ZLA    REL_Time    END_Time   GROUP       L");
                for (int i = 0; i < Drifters.Count; i++)
                {
                    // Prints a progress line every 5000 drifters.
                    if (i % 5000 == 0)
                    {
                        Console.WriteLine("Export Drifter ID " + i.ToString());
                    }
                    // A drifter is skipped when X or Y of slot 1 is zero, which marks a snapshot
                    // that was never filled.
                    if (Drifters[i].X[1] != 0 && Drifters[i].Y[1] != 0)
                    {
                        bool isIn;
                        EFDC.Cell C;
                        isIn = Model.LPTModule.GetEFDCIndex(Drifters[i].X[1], Drifters[i].Y[1], out C);
                        // GetEFDCIndex reports whether the point falls in a cell, and the cell's
                        // ID is written plus one. Example: a point in the cell with ID 41 is
                        // written as 42, and a point outside is written as 0.
                        int cid = isIn ? C.ID + 1 : 0;
                        cc++;
                        fo.WriteLine($" {Drifters[i].X[1],13:F3} {Drifters[i].Y[1],13:F3} {Drifters[i].Z[1],13:F3} {Drifters[i].DayStart,11:F4} {Drifters[i].DayEnd,11:F4} {Drifters[i].Group,7:D} {cid,7:D}");

                    }
                }
            }
            Console.WriteLine($"Exported {cc} Particles to {Path.GetFullPath(fileName)}");
        }

        /// <summary>
        /// Writes one point feature per drifter from slot 1, with Z in the coordinate and the same
        /// values in the attribute table. A .prj file follows when a projection is known.
        /// </summary>
        private void ExportShapefile(string fileName)
        {
            // Create the geometry factory and the shapefile writer
            var geometryFactory = new GeometryFactory();
            var shapefileWriter = new ShapefileDataWriter(fileName, geometryFactory);

            // Create a new DbaseFileHeader
            var header = new DbaseFileHeader();

            // Add a field for the record ID
            header.AddColumn("DrifterID", 'N', 10, 0);

            // Add fields for the position, release times, group and cell
            header.AddColumn("X", 'N', 18, 6);
            header.AddColumn("Y", 'N', 18, 6);
            header.AddColumn("Z", 'N', 12, 4);
            header.AddColumn("DayStart", 'N', 15, 6);
            header.AddColumn("DayEnd", 'N', 15, 6);
            header.AddColumn("Group", 'N', 8, 0);
            header.AddColumn("CellID", 'N', 10, 0);

            // Set the header on the shapefileWriter
            shapefileWriter.Header = header;

            List<IFeature> geoms = new List<IFeature>();

            for (int i = 0; i < Drifters.Count; i++)
            {
                if (i % 5000 == 0)
                {
                    Console.WriteLine("Export Drifter ID " + i.ToString());
                }
                var x = Drifters[i].X[1];
                var y = Drifters[i].Y[1];
                // Unlike the text export, a drifter is written here when either X or Y of slot 1
                // is non-zero.
                if (x != 0 || y != 0)
                {
                    bool isIn;
                    EFDC.Cell C;
                    isIn = Model.LPTModule.GetEFDCIndex(x, y, out C);
                    int cid = isIn ? C.ID + 1 : 0;

                    // Create the point geometry
                    var coordinate = geometryFactory.CreatePoint(new CoordinateZ(x, y, (double)Drifters[i].Z[1]));

                    // Create feature (geometry + attributes)
                    var attributesTable = new AttributesTable
                        {
                            { "DrifterID", i },
                            { "X", x },
                            { "Y", y },
                            { "Z", (double)Drifters[i].Z[1] },
                            { "DayStart", Drifters[i].DayStart},
                            { "DayEnd", Drifters[i].DayEnd},
                            { "Group", Drifters[i].Group},
                            { "CellID", cid }
                        };
                    // DrifterID holds the list index i, which is one less than the ID assigned in
                    // the constructor.
                    geoms.Add(new Feature(coordinate, attributesTable));
                }
            }

            // All features are written in one call after the loop, so the header columns must
            // match the attribute names used above.
            shapefileWriter.Write(geoms);
            // Write the prj file
            if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
            {
                // A UTM zone between -60 and 60 other than 0 selects the UTM projection file.
                Projection.WriteProjectionFile(fileName, (int)UtmZone);
            }
            else if (_coordSys != null)
            {
                // Otherwise the coordinate system's WKT is written beside the shapefile. With
                // neither, no .prj file is produced.
                File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            }
            Console.WriteLine($"Exported {geoms.Count} Particles to {Path.GetFullPath(fileName)}");
        }
        /// <summary>
        /// Hit test for drifters first. Each drifter in Objects is compared at slot 1 for
        /// TimeOption 0, or at its last slot otherwise. A drifter whose TimeIdx is 0 is also
        /// compared at its initial position. Without a match, the base search for a grid cell
        /// decides.
        /// </summary>
        public override object GetGridCellAtPoint(Point3D point, float tolerance)
        {

            int ct = 1;

            foreach (object item in Objects)
            {
                if (item is DrifterPosition)
                {
                    DrifterPosition drifter=(DrifterPosition)item;
                    // Example: with 4 slots and tracks shown, slot 3 is the position tested.
                    ct = TimeOption==0?1:drifter.X.Length-1;
                    Point3D pt = new Point3D(drifter.X[ct], drifter.Y[ct], drifter.Z[ct]);
                    if (pt.IsCloseTo(point, tolerance))
                    {
                        return drifter;
                    }
                    else if (drifter.TimeIdx == 0)
                    {                        
                        pt = new Point3D(drifter.X[0], drifter.Y[0], drifter.Z[0]);
                        if (pt.IsCloseTo(point, tolerance))
                        {
                            return drifter;
                        }
                    }
                }
            }
            var GridObject = base.GetGridCellAtPoint(point, tolerance);

            if (GridObject != null)
            {
                return GridObject;
            }

            return null;
        }


        /// <summary>
        /// Exports every drifter over all module times. Positions are taken from the particle
        /// parameter's data, not from the bound snapshots.
        /// </summary>
        public void ExportAllDriftersClick(object sender, System.EventArgs e)
        {
            int CountPt = 0;
            ParticlePosition PredictedPosition = (ParticlePosition)this.Model.GetParameter(Parameters.LPT_LLA);
            List<DrifterPosition> drifter = this.Model.LPTModule.Drifters;
            try
            {
                if (drifter == null)
                {
                    DialogService.Show("There is no Particle to Export!",
                                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SaveFileDialog SaveFile = new SaveFileDialog();
                SaveFile.Title = "Save Drifter Positions";
                SaveFile.Filter = "Data Files (*.dat)|*.dat|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                SaveFile.FilterIndex = 1;
                SaveFile.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (SaveFile.ShowDialog(m_manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveFile.FileName));
                    string outFile = SaveFile.FileName;
                    string fileExtension = Path.GetExtension(outFile);
                    // The format is decided from the extension as the user typed it, read before
                    // ".dat" is appended, so a name without an extension gets the table format.
                    if (Path.GetExtension(outFile) == "")
                    {
                        outFile = outFile + ".dat";
                    }

                    try
                    {
                        if (m_parent != null)
                        {
                            m_parent.Cursor = Cursors.WaitCursor;
                        }
                        using (var fo = new StreamWriter(outFile.ToString()))
                        {
                            if (_coordSys != null)
                            {
                                fo.WriteLine("*Projection={0}", _coordSys.WKT);
                            }
                            fo.WriteLine($"$ UTMZone: {m_model.UTMZ} ");
                            // P2D layout: one "* Track: ID" block per layer drifter. Each line
                            // holds the X, Y and Z found for that drifter at one module time.
                            if (fileExtension.ToLower() == ".p2d")
                            {

                                bool isWritten = false;
                                foreach (DrifterPosition drf in Drifters)
                                {
                                    isWritten = false;
                                    for (int i = 0; i < this.Model.LPTModule.Times.Length; i++)
                                    {

                                        // Escape ends only the time loop for the current drifter;
                                        // the next drifter starts from the first time again.
                                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                                            break;
                                        // GetData returns the positions for one time. Only its
                                        // first list is used, and an empty or null result skips
                                        // that time.
                                        var allItems = PredictedPosition.GetData(this.Model.LPTModule.Times[i], TimeOption, TimeLen);
                                        if (allItems == null || allItems.Length == 0 || allItems[0] == null || allItems[0].Count == 0 || allItems[0][0] == null)
                                            continue;
                                        string outLine = "";
                                        string sel = string.Format("{0:F4}      ", this.Model.LPTModule.Times[i]);
                                        bool isFoundAt = false;
                                        for (int j = 0; j < allItems[0].Count; j++)
                                        {
                                            // Matching is by ID, so the entries returned by
                                            // GetData must carry the same IDs as the layer's
                                            // drifters.
                                            if (allItems[0][j].ID == drf.ID)
                                            {
                                                double x = allItems[0][j].X[0];
                                                double y = allItems[0][j].Y[0];
                                                double z = allItems[0][j].Z[0];
                                                outLine += string.Format(" {0,15:F3} {1,15:F3} {2,15:F3}", x, y, allItems[0][j].Z[0]);
                                                isFoundAt = true;
                                            }
                                        }
                                        // The track header is written just before the first time
                                        // at which the drifter is found, so a drifter that is
                                        // never found leaves no block.
                                        if (!isWritten & isFoundAt)
                                        {
                                            fo.WriteLine(string.Format("* Track: {0}", drf.ID));
                                            isWritten = true;
                                        }
                                        if (isFoundAt)
                                        {
                                            fo.WriteLine(outLine);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Table layout: a header with X, Y and Z columns numbered from 1
                                // to the module drifter count. Then one row per time holds the
                                // time and every entry GetData returned, in its order.
                                fo.WriteLine("**********************************************************************");
                                string header = "*  Julian time(Day)";
                                header += string.Format(" {0,8} {1,10} {2,17}", "X1", "Y1", "Z1");
                                for (int j = 2; j < (drifter.Count + 1); j++)
                                {
                                    header += string.Format(" {0,15} {1,15} {2,15}", "X" + j.ToString(), "Y" + j.ToString(), "Z" + j.ToString());
                                }
                                fo.WriteLine(header);

                                for (int i = 0; i < this.Model.LPTModule.Times.Length; i++)
                                {
                                    var allItems = PredictedPosition.GetData(this.Model.LPTModule.Times[i], TimeOption, TimeLen);
                                    if (allItems == null || allItems.Length == 0 || allItems[0] == null || allItems[0].Count == 0 || allItems[0][0] == null)
                                        continue;
                                    CountPt = allItems[0].Count;
                                    string output = string.Format("{0:F4}      ", this.Model.LPTModule.Times[i]);
                                    for (int j = 0; j < allItems[0].Count; j++)
                                    {
                                        double x = allItems[0][j].X[0];
                                        double y = allItems[0][j].Y[0];
                                        double z = allItems[0][j].Z[0];
                                        output += string.Format(" {0,15:F3} {1,15:F3} {2,15:F3}", x, y, allItems[0][j].Z[0]);
                                    }
                                    fo.WriteLine(output);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(outFile, ex, false);
                    }
                    // The count reported is the module's drifter count, whichever format was
                    // written.
                    Console.WriteLine("Exported " + drifter.Count.ToString() + " Particles to " + Path.GetFullPath(outFile));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message,
                                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Points of the extraction line used by the tolerance test in ValidDrifter2DV; null turns
        /// that test off.
        /// </summary>
        public List<Point3D> ExtractLine;
        /// <summary>
        /// When true, GetDrifters keeps only drifters whose colored value lies inside the ramp
        /// limits, and ClipRange evaluates the same test.
        /// </summary>
        public bool IsClipRange = false;

        /// <summary>
        /// Exports the drifters in objs over all module times. Selected cells expand to the drawn
        /// drifters inside them. When m_diag is given, it shows progress per time step.
        /// </summary>
        public void ExportSelectedDrifter(System.Collections.Generic.List<object> objs, IODiagnostic m_diag = null)
        {
            if (objs == null || objs.Count < 1)
            {
                return;
            }
            ParticlePosition PredictedPosition = (ParticlePosition)this.Model.GetParameter(Parameters.LPT_LLA);
            List<DrifterPosition> drifter = this.Model.LPTModule.Drifters;
            try
            {
                if (drifter == null)
                {
                    DialogService.Show("There is no Particle to Export!",
                                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SaveFileDialog SaveFile = new SaveFileDialog();
                SaveFile.Title = "Save Drifter Positions";
                SaveFile.Filter = "Data Files (*.dat)|*.dat|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                SaveFile.FilterIndex = 1;
                SaveFile.InitialDirectory = FolderSettings.GetWorkingFolder("");
                string fmatch = "15F3";
                // The selection is resolved before the save dialog opens, so an empty selection
                // returns without asking for a file.
                List<object> sel = SelectDrifters(m_viewer, objs);
                if (sel == null)
                    return;
                if (sel.Count == 0)
                    return;
                if (SaveFile.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveFile.FileName));
                    int nCol = 0;
                    string outFile = SaveFile.FileName;
                    string fileExtension = Path.GetExtension(outFile);
                    // As in the full export, a missing extension selects the table layout and gets
                    // ".dat" appended.
                    if (Path.GetExtension(outFile) == "")
                    {
                        outFile = outFile + ".dat";
                    }
                    if (m_parent != null)
                    {
                        m_parent.Cursor = Cursors.WaitCursor;
                    }

                    try
                    {
                        using (StreamWriter fo = new StreamWriter(outFile.ToString()))
                        {
                            if (m_diag != null)
                            {
                                m_diag.Text = "Exporting selected particles to file...";
                            }
                            // The escape flag is cleared so that a previous cancel does not stop
                            // this export at once.
                            Utilities.isEscape = false;
                            // ti3 is the progress total; a cancel lowers it to the step reached.
                            int ti3 = Model.LPTModule.Times.Length;
                            if (m_diag != null)
                            {
                                m_diag.Reset(ti3);
                                m_diag.isWriteLog = false;
                            }
                            if (_coordSys != null)
                            {
                                fo.WriteLine("*Projection={0}", _coordSys.WKT);
                            }
                            fo.WriteLine($"$ UTMZone: {m_model.UTMZ} ");
                            if (fileExtension.ToLower() == ".p2d")
                            {
                                // P2D layout: each selected drifter gets its "* Track" line even
                                // when no position is found. One line follows per time where it
                                // appears, with X and Y written to 6 decimals.
                                foreach (object obj in sel)
                                {
                                    if (obj is EVRALIX.EFDC.DrifterPosition)
                                    {
                                        DrifterPosition drf = obj as EVRALIX.EFDC.DrifterPosition;
                                        fo.WriteLine(string.Format("* Track: {0}", drf.ID));
                                        for (int i = 0; i < this.Model.LPTModule.Times.Length; i++)
                                        {
                                            // Cancelling ends the time loop for this drifter only;
                                            // the next selected drifter is still exported.
                                            if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                                            {
                                                ti3 = i;
                                                break;
                                            }
                                            var allItems = PredictedPosition.GetData(this.Model.LPTModule.Times[i], TimeOption, TimeLen);
                                            if (allItems == null || allItems.Length == 0 || allItems[0] == null || allItems[0].Count == 0 || allItems[0][0] == null)
                                                continue;
                                            string outLine = "";
                                            string sel1 = string.Format("{0:F4}      ", this.Model.LPTModule.Times[i]);
                                            bool isFoundAt = false;
                                            for (int j = 0; j < allItems[0].Count; j++)
                                            {
                                                if (allItems[0][j].ID == drf.ID)
                                                {
                                                    double x = allItems[0][j].X[0];
                                                    double y = allItems[0][j].Y[0];
                                                    double z = allItems[0][j].Z[0];
                                                    outLine += string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", x, y, allItems[0][j].Z[0]);
                                                    isFoundAt = true;
                                                }
                                            }
                                            if (isFoundAt)
                                            {
                                                fo.WriteLine(outLine);
                                            }
                                            if (m_diag != null)
                                            {
                                                m_diag.UpdateText(ti3, i, -1, -1, true);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {

                                fo.WriteLine("**********************************************************************");
                                string header = "*  Julian time(Day)";
                                // Header columns are X1 Y1 Z1 followed by Xn Yn Zn for each
                                // further selected drifter. With three drifters the header ends "
                                // X2 Y2  Z2 X3 Y3  Z3".
                                header += string.Format(" {0}   {1}   {2}", "X1", "Y1", "Z1");
                                foreach (object obj in sel)
                                {
                                    if (obj is EVRALIX.EFDC.DrifterPosition)
                                    {
                                        nCol++;
                                        if (nCol > 1)
                                            header += string.Format(" {0}{3} {1}{3}  {2}{3}", "X", "Y", "Z", nCol);
                                    }
                                }

                                fo.WriteLine(header);
                                for (int i = 0; i < this.Model.LPTModule.Times.Length; i++)
                                {
                                    // In the table layout a cancel only changes the progress
                                    // total; the time loop keeps going.
                                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                                    {
                                        ti3 = i;
                                    }
                                    var allItems = PredictedPosition.GetData(this.Model.LPTModule.Times[i], TimeOption, TimeLen);
                                    if (allItems == null || allItems.Length == 0 || allItems[0] == null || allItems[0].Count == 0 || allItems[0][0] == null)
                                        continue;
                                    string output = string.Format("{0:F4}      ", this.Model.LPTModule.Times[i]);
                                    bool isFoundAt = false;
                                    foreach (object obj in sel)
                                    {
                                        if (obj is EVRALIX.EFDC.DrifterPosition)
                                        {
                                            DrifterPosition drf = obj as EVRALIX.EFDC.DrifterPosition;
                                            bool found = false;
                                            for (int j = 0; j < allItems[0].Count; j++)
                                            {
                                                if (allItems[0][j].ID == drf.ID)
                                                {
                                                    double x = allItems[0][j].X[0];
                                                    double y = allItems[0][j].Y[0];
                                                    double z = allItems[0][j].Z[0];
                                                    output += string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", x, y, allItems[0][j].Z[0]);
                                                    isFoundAt = true;
                                                    found = true;
                                                }
                                            }
                                            // A drifter absent at this time gets three NaN values,
                                            // which keeps every drifter in the same column block
                                            // across rows.
                                            if (!found) output += string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", double.NaN, double.NaN, double.NaN);
                                        }
                                    }
                                    // A time at which none of the selected drifters appears writes
                                    // no row.
                                    if (isFoundAt)
                                    {
                                        fo.WriteLine(output);
                                    }
                                    if (m_diag != null)
                                    {
                                        m_diag.UpdateText(ti3, i, -1, -1, true);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(outFile, ex, false);
                    }

                    // Counts the drifter entries in the selection, so cells that produced no
                    // drifter add nothing.
                    int HP = sel.Where(s => s is EVRALIX.EFDC.DrifterPosition).ToList().Count;
                    Console.WriteLine($"Exported {HP} Particles to {Path.GetFullPath(outFile)}");
                    if (m_diag != null)
                    {
                        m_diag.Done();
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message,
                                 "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.Default;
            }
        }

        public bool IsInterpolated
        {
            get { return m_interp; }
            set
            {
                // Setting the same value does nothing. A change clears the display list, and
                // switching on also rebuilds the corner values from m_data, so m_data must be set
                // first.
                if (m_interp != value)
                {
                    m_interp = value;
                    if (m_interp)
                    {
                        m_ready = false;
                        m_values = m_model.Grid.GetCornerValues(m_data);
                        m_ready = true;
                    }
                    this.ClearDisplayList();
                }
            }
        }

        #region Context Menu Handling
        /// <summary>
        /// Initializes the context menu
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            // Menu items in order: properties, zoom (2D only), the two exports, edit, and remove.
            m_menu = new ContextMenuStrip();
            //Option Dialog
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null,
                new EventHandler(ChangePropertiesClick)));
            //Zoom
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null,
                    new EventHandler(ViewExtentClick)));
            //Export
            m_menu.Items.Add(new ToolStripMenuItem("Export to ...", null,
                new EventHandler(ExportDataClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Export All Drifters to ...", null,
                new EventHandler(ExportAllDriftersClick)));
            //Edit
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null,
                new EventHandler(ModifyDataClick)));
            //Delete
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null,
                new EventHandler(RemoveLayerClick)));
            return m_menu;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Binds a single time step. InitDrifters(2) prepares the snapshot arrays, and each listed
        /// position goes into slot 1 of the drifter with the same ID. m_min and m_max are not reset
        /// first, so SetColorByDrifter extends whatever range is left from earlier binding. When
        /// cellIdx is given, drifters are filtered by ValidDrifter2DV and ReDraw is left to the
        /// caller.
        /// </summary>
        public void BindingDrifters(List<DrifterPosition> ldrifters, int[] cellIdx = null)
        {
            ParticleCount = 0;
            InitDrifters(2);
            if (ldrifters != null && ldrifters.Count > 0)
            {
                for (int p = 0; p < ldrifters.Count; p++)
                {
                    GetDrifters(ldrifters, 1, 0, p, cellIdx);
                }
                // ParticleCount here is the number of layer drifters, not the number actually
                // bound.
                ParticleCount = Drifters != null ? Drifters.Count : 0;
                if (this.ColorRamp.IsAuto)
                {
                    // SetColorBy replaces the accumulated range with fixed ranges for the layer,
                    // group and release-time options.
                    SetColorBy();
                }
                SetAutoColorRange();
                if (IsAutoScaleView)
                {
                    AutoScaleView();
                }
                if (cellIdx == null)
                {
                    ReDraw();
                }
            }
        }

        /// <summary>
        /// Gets the point in the grid nearest the given point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            // Returns the first object of m_objects near the point. That is a Point3D within
            // tolerance, a Polyline3D whose IsCloseTo result is non-zero (either sign), or a
            // drifter with any snapshot, slot 0 included, within tolerance. For a drifter the
            // matching slot is stored in SelectedIdx; null is returned when nothing matches.
            foreach (object obj in m_objects)
            {
                if (obj is Point3D)
                {
                    Point3D pt = (Point3D)obj;
                    if (point.IsCloseTo(pt, tolerance))
                    {
                        return obj;
                    }
                }
                else if (obj is Polyline3D)//look for line
                {
                    Polyline3D line = (Polyline3D)obj;
                    int onLine = line.IsCloseTo(point, tolerance);
                    if (onLine > 0)
                    {
                        return line;
                    }
                    else if (onLine < 0)
                    {
                        return line;
                    }
                }
                else if (obj is DrifterPosition)
                {
                    DrifterPosition drifter = (DrifterPosition)obj;
                    for (int i = 0; i < drifter.X.Length; i++)
                    {
                        Point3D pt = new Point3D(drifter.X[i], drifter.Y[i], drifter.Z[i]);
                        if (point.IsCloseTo(pt, tolerance))
                        {
                            drifter.SelectedIdx = i;
                            return obj;
                        }
                    }
                }
            }
            return null;
        }

        public List<object> SelectDrifters(Viewer viewer, List<object> objects)
        {
            // Each Cell adds the drawn drifters whose current position (slot 1 for TimeOption 0,
            // the last slot otherwise) lies in it, and each DrifterPosition is kept as given.
            // Items are appended in input order without de-duplication. A null input returns null.
            List<object> l = new List<object>();
            int ct = 1;
            if (objects == null)
            {
                return null;
            }
            foreach (object item in objects)
            {
                if (item is Cell)
                {
                    Cell cl = item as Cell;
                    foreach (object obj in Objects)
                    {
                        if (obj is DrifterPosition)
                        {
                            DrifterPosition drifter = (DrifterPosition)obj;
                            ct = TimeOption == 0 ? 1 : drifter.X.Length - 1;
                            if (cl.Contains(drifter.X[ct], drifter.Y[ct]))
                            {
                                l.Add(drifter);
                            }
                        }
                    }
                }
                else if (item is DrifterPosition)
                {
                    l.Add(item);
                }
            }
            return l != null ? l : null;
        }

        /// <summary>
        /// Sets fixed ranges for options whose limits are known in advance. Option 3 gives 1 to
        /// m_kc, option 5 gives 1 to the group count, and option 4 gives the module's release
        /// window or its age span. Example: DrifterBeg 10 and DrifterEnd 40 give 10..40 with
        /// UseTimeRelease and 0..30 without it. Options 1 and 2 keep the accumulated range.
        /// </summary>
        private void SetColorBy()
        {
            if (LayerOption == 3)
            {
                m_min = 1;
                m_max = m_kc;
            }
            else if (LayerOption == 5)
            {
                m_min = 1;
                m_max = m_driftergroup.Count;
            }
            else if (LayerOption == 4)
            {
                if (UseTimeRelease)
                {
                    m_min = (float)m_model.LPTModule.DrifterBeg;
                    m_max = (float)m_model.LPTModule.DrifterEnd;
                }
                else
                {
                    m_min = 0;
                    m_max = (float)m_model.LPTModule.DrifterEnd - (float)m_model.LPTModule.DrifterBeg;
                }
            }
        }

        /// <summary>
        /// Tests whether a drifter's colored value at its initial position (L[0], Z[0]) lies within
        /// the ramp's current MinValue and MaxValue for the active LayerOption. When li is negative
        /// it becomes the cell ID minus one, and t selects the per-time rows. Option 0, any option
        /// without a branch, and any exception all return false.
        /// </summary>
        private bool ClipRangeLPT(DrifterPosition drf, int li, int t = 0)
        {
            bool isIn = false;
            float z = 0;
            try
            {
                // Layer option: finds the 1-based vertical layer holding the particle by walking
                // up the layer thicknesses.
                if (LayerOption == 3)
                {
                    int k = 1;
                    var cell = m_model.Grid.Cell(drf.L[0]);
                    if (cell != null)
                    {
                        if (li < 0)
                            li = cell.ID - 1;
                        float depth = 0;
                        float bElv = 0;
                        // At the first time index the cell's static depth and bottom elevation are
                        // used. Otherwise rows t of Depth and BotElv are used when present, and
                        // zero otherwise, which counts as dry.
                        if (TimeIdx == 0)
                        {
                            depth = cell.Depth;
                            bElv = cell.BELV;
                        }
                        else if (t < BotElv.Length && BotElv[t] != null && Depth[t] != null)
                        {
                            depth = Depth[t][li];
                            bElv = BotElv[t][li];
                        }
                        // A dry or nearly dry cell, with depth at most 0.001, is assigned the top
                        // layer m_kc.
                        if (depth <= 0.001)
                        {
                            k = m_kc;
                        }
                        else
                        {
                            // z1 is the particle's height above the bottom as a fraction of depth.
                            // The loop adds layer thicknesses DZCK from layer KL-1 upward until
                            // the sum reaches z1, and k++ turns the 0-based index into a 1-based
                            // layer. Example: m_kc 3, KL 1, thicknesses of 1/3 each, bottom -10,
                            // depth 9 and Z -5 give z1 = 0.556; the sum passes it at index 1, so k
                            // is 2.
                            float z1 = (float)(drf.Z[0] - bElv);
                            z1 /= depth;
                            float dzk = 0;
                            k = cell.KL - 1;
                            for (; k < m_kc; k++)
                            {
                                dzk += m_model.Grid.DZCK(cell.ID, k);
                                if (z1 <= dzk)
                                    break;
                            }
                            k++;
                            // A particle above the summed thickness, for instance through
                            // rounding, is capped at the top layer.
                            if (k > m_kc)
                                k = m_kc;
                        }
                    }
                    isIn = Utilities.IsBetween(k, ColorRamp.MinValue, ColorRamp.MaxValue);
                }
                else if (LayerOption == 1)
                {
                    // Elevation option: the particle's initial Z is compared with the ramp limits.
                    var cell = m_model.Grid.Cell(drf.L[0]);
                    if (cell != null)
                    {
                        if (TimeIdx == 0)
                        {
                            z = (float)drf.Z[0];
                        }
                        else if (t < BotElv.Length && BotElv[t] != null)
                        {
                            z = (float)drf.Z[0];
                        }
                        isIn = Utilities.IsBetween(z, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                }
                else if (LayerOption == 2)
                {
                    // Depth-below-top option: bottom elevation plus depth minus Z, taken from
                    // static cell values for t 0 and from rows t otherwise.
                    var cell = m_model.Grid.Cell(drf.L[0]);

                    if (cell != null)
                    {
                        if (li < 0)
                            li = cell.ID - 1;
                        if (t == 0)
                        {
                            z = cell.BELV + cell.Depth - (float)drf.Z[0];
                        }
                        else if (t < BotElv.Length && BotElv[t] != null && Depth[t] != null)
                        {
                            z = BotElv[t][li] + Depth[t][li] - (float)drf.Z[0];
                        }

                        isIn = Utilities.IsBetween(z, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                }
                else if (LayerOption == 5)
                {
                    // Group option: Group is 1-based, so group 1 is checked at index 0 of the
                    // module's groups before the group number itself is compared with the ramp.
                    var groupIdx = (int)drf.Group - 1;
                    if (Utilities.IsBetween(groupIdx, 0, m_model.LPTModule.DrifterGroup.Count) && m_model.LPTModule.DrifterGroup[groupIdx] != null)
                    {
                        isIn = Utilities.IsBetween(drf.Group, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                }
                else if (LayerOption == 4)
                {
                    // Release option: either the release day, or the age at the layer's TimeIdx
                    // (module time minus release day), is compared with the ramp.
                    if (UseTimeRelease)
                    {
                        isIn = Utilities.IsBetween(drf.DayStart, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                    else
                    {
                        if (m_model.LPTModule.Times != null)
                        {
                            isIn = Utilities.IsBetween((double)(m_model.LPTModule.Times[TimeIdx] - drf.DayStart), ColorRamp.MinValue, ColorRamp.MaxValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            return isIn;
        }

        /// <summary>
        /// Widens m_min and m_max with the value at snapshot slot i+1, reading the per-time rows at
        /// index i. Option 1 uses Z, and option 2 uses bottom plus depth minus Z, with m_min kept
        /// at 0 or above. Example: bottom -10, depth 8 and Z -5 give 3. Other options rely on the
        /// fixed ranges from SetColorBy.
        /// </summary>
        private void SetColorByDrifter(DrifterPosition drf, int li, int i = 0)
        {
            if (LayerOption == 1)
            {
                m_min = (float)Math.Min(m_min, drf.Z[i + 1]);
                m_max = (float)Math.Max(m_max, drf.Z[i + 1]);
            }
            else if (LayerOption == 2)
            {
                Cell cell = m_model.Grid.Cell(drf.L[i + 1]);
                if (cell == null) return;
                if (li == -1)
                    li = cell.ID - 1;
                // Missing per-time rows, or an index past the row's end, leave the range
                // unchanged.
                if (BotElv == null || BotElv[i] == null || li > BotElv[i].Length)
                    return;
                if (cell != null && BotElv[i] != null && Depth[i] != null)
                {
                    double dm = BotElv[i][li] + Depth[i][li] - drf.Z[i + 1];
                    m_min = (float)Math.Min(m_min, dm);
                    if (m_min < 0)
                        m_min = 0;
                    m_max = (float)Math.Max(m_max, dm);
                }
            }

        }

        /// <summary>
        /// View-range counterpart of SetColorByDrifter: it widens m_minView and m_maxView from slot
        /// i+1. It also covers the layer, group and release options, because the view range has no
        /// fixed defaults.
        /// </summary>
        private void SetColorByDrifterbyView(DrifterPosition drf, int li, int i = 0)
        {
            if (LayerOption == 1)
            {
                m_minView = (float)Math.Min(m_minView, drf.Z[i + 1]);
                m_maxView = (float)Math.Max(m_maxView, drf.Z[i + 1]);
            }
            else if (LayerOption == 2)
            {
                Cell cell = m_model.Grid.Cell(drf.L[i + 1]);
                if (cell == null) return;
                if (li == -1) li = cell.ID - 1;
                if (li > BotElv[i].Length) { return; }

                if (cell != null && BotElv[i] != null && Depth[i] != null)
                {
                    double dm = BotElv[i][li] + Depth[i][li] - drf.Z[i + 1];
                    m_minView = (float)Math.Min(m_minView, dm);
                    if (m_min < 0)
                        m_min = 0;
                    m_maxView = (float)Math.Max(m_maxView, dm);
                }
            }
            else if (LayerOption == 3)
            {
                int k = 1;
                Cell cell = m_model.Grid.Cell(drf.L[i + 1]);
                if (cell != null)
                {
                    if (li == -1)
                        li = cell.ID - 1;
                    float depth = 0;
                    float bElv = 0;
                    // Without per-time rows the depth stays 0, so the particle is counted in the
                    // top layer m_kc.
                    if (i < BotElv.Length && BotElv[i] != null && Depth[i] != null)
                    {
                        depth = Depth[i][li];
                        bElv = BotElv[i][li];
                    }
                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else
                    {
                        float z1 = (float)(drf.Z[i + 1] - bElv);
                        z1 /= depth;
                        float dzk = 0;
                        k = cell.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            dzk += m_model.Grid.DZCK(cell.ID, k);
                            if (z1 <= dzk)
                                break;
                        }
                        k++;
                        if (k > m_kc)
                            k = m_kc;
                    }
                }
                m_minView = (float)Math.Min(m_minView, k);
                m_maxView = (float)Math.Max(m_maxView, k);
            }
            else if (LayerOption == 5)
            {
                m_minView = (float)Math.Min(m_minView, (float)drf.Group);
                m_maxView = (float)Math.Max(m_maxView, (float)drf.Group);
            }
            else if (LayerOption == 4)
            {
                if (UseTimeRelease)
                {

                    m_minView = (float)Math.Min(m_minView, (float)drf.DayStart);
                    m_maxView = (float)Math.Max(m_maxView, (float)drf.DayStart);
                }
                else
                {
                    // Age needs module times, and TimeIdx must be a valid index into them.
                    if (m_model.LPTModule.Times != null)
                    {
                        var tmp = m_model.LPTModule.Times[TimeIdx] - drf.DayStart;
                        m_minView = (float)Math.Min(m_minView, tmp);
                        m_maxView = (float)Math.Max(m_maxView, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Widens m_min and m_max with the initial position in slot 0. For the depth option it uses
        /// the cell's static bottom elevation and depth, because no time row applies to slot 0.
        /// </summary>
        private void SetColorByDrifterIC(DrifterPosition drf)
        {
            int i = 0;
            if (LayerOption == 1)
            {
                m_min = (float)Math.Min(m_min, drf.Z[i]);
                m_max = (float)Math.Max(m_max, drf.Z[i]);
            }
            else if (LayerOption == 2)
            {
                Cell cell = m_model.Grid.Cell(drf.L[i]);
                if (cell != null)
                {
                    double dm = cell.BELV + cell.Depth - drf.Z[i];
                    m_min = (float)Math.Min(m_min, dm);
                    m_max = (float)Math.Max(m_max, dm);
                }
            }
        }

        /// <summary>
        /// Sets all five per-snapshot arrays of a drifter to cnt entries, so a slot index stays
        /// valid across L, X, Y, Z and Volume.
        /// </summary>
        private void ResizeDrifter(DrifterPosition drf, int cnt)
        {
            ArrayResize.Resize1D<int>(ref drf.L, cnt);
            ArrayResize.Resize1D<double>(ref drf.X, cnt);
            ArrayResize.Resize1D<double>(ref drf.Y, cnt);
            ArrayResize.Resize1D<float>(ref drf.Z, cnt);
            ArrayResize.Resize1D<float>(ref drf.Volume, cnt);
        }



        /// <summary>
        /// Copies the i-th position of one time list into slot t+1 of the layer drifter with the
        /// same ID. It then updates that drifter's flags and, for an automatic ramp, the color
        /// range. timelen is the number of time lists, so the arrays hold timelen+1 slots.
        /// </summary>
        private void GetDrifters(List<DrifterPosition> ldrifters, int timelen, int t, int i, int[] cellIdx)
        {
            DrifterPosition drifter = new DrifterPosition(m_model, 1);
            bool valid = false;
            int li = 0;

            int id = ldrifters[i].ID - 1;
            int cnt = 0;

            // IDs are 1-based, and an ID outside 1..Drifters.Count is ignored.
            if (id < 0 || id >= Drifters.Count)
                return;
            drifter.GetT(ldrifters[i], 0);
            if (cellIdx == null)
            {
                // Without cellIdx, a position is valid when X and Y are non-zero, and li is the
                // cell index L minus one. With cellIdx, the drifter must also pass
                // ValidDrifter2DV, which returns li as the position within cellIdx.
                valid = id >= 0 && id < Drifters.Count && drifter.X[0] != 0 && drifter.Y[0] != 0;
                li = drifter.L[0] - 1;
            }
            else
            {
                valid = ValidDrifter2DV(drifter, 0, cellIdx, out li) && drifter.X[0] != 0 && drifter.Y[0] != 0;
            }

            // With clipping on, the ramp-range test alone decides validity.
            if (IsClipRange)
            {
                valid = this.ClipRangeLPT(drifter, li, t);
            }
            if (valid)
            {

                // Arrays are resized only when their length differs from timelen+1.
                if (Drifters[id].L.Length != timelen + 1)
                {
                    ResizeDrifter(Drifters[id], timelen + 1);
                }
                if (ShowExit)
                {
                    Drifters[id].isExitPos = false;
                }
                // isInit is set by InitDrifters, so InitDrifter runs on the first position written
                // after that.
                if (Drifters[id].isInit)
                {
                    Drifters[id].InitDrifter();
                }
                Drifters[id].isCurPos = true;
                // When the last time list writes a drifter, the drifter's TimeIdx records the
                // layer's time index. GetDrifterSnapshots compares against this value.
                if (t + 1 == timelen)
                    Drifters[id].TimeIdx = TimeIdx;
                Drifters[id].L[t + 1] = drifter.L[0];
                Drifters[id].X[t + 1] = drifter.X[0];
                Drifters[id].Y[t + 1] = drifter.Y[0];
                Drifters[id].Z[t + 1] = (float)drifter.Z[0];
                Drifters[id].Volume[t + 1] = drifter.Volume[0];

                if (this.ColorRamp.IsAuto)
                {
                    SetColorByDrifter(Drifters[id], li, t);
                }
                if (t == timelen - 2)
                {
                    cnt++;
                }
                // A cell index L of 1 or more means the particle is on the grid, and a value below
                // 1 marks it as exited. If the drifter's release window lies wholly outside the
                // module's DrifterBeg..DrifterEnd, it loses its current flag in the first case and
                // its exit flag in the second.
                if (Drifters[id].L[t + 1] >= 1)
                {
                    Drifters[id].isExitPos = false;
                    if (Drifters[id].DayStart > m_model.LPTModule.DrifterEnd || Drifters[id].DayEnd < m_model.LPTModule.DrifterBeg)
                    {
                        Drifters[id].isCurPos = false;
                    }
                }
                else
                {
                    Drifters[id].isExitPos = true;
                    if (Drifters[id].DayStart > m_model.LPTModule.DrifterEnd || Drifters[id].DayEnd < m_model.LPTModule.DrifterBeg)
                    {
                        Drifters[id].isExitPos = false;
                    }
                }
            }
        }
        /// <summary>
        /// Prepares every drifter before binding. With TimeOption other than 0, all drifters are
        /// marked for re-initialization and the current flag is cleared. The exit flag starts as
        /// ShowExit, except for drifters released outside the module window. Arrays get 2 slots at
        /// TimeIdx 0 unless TimeOption is 2, and cnt slots otherwise. With TimeOption 0 nothing is
        /// resized, and only drifters not yet released at Time lose their exit flag.
        /// </summary>
        private void InitDrifters(int cnt)
        {
            if (this.TimeOption != 0)
            {
                foreach (DrifterPosition drifter in this.Drifters)
                {
                    drifter.isInit = true;
                    drifter.isCurPos = false;
                    drifter.isExitPos = ShowExit;
                    if (ShowExit)
                    {
                        if (drifter.DayStart > m_model.LPTModule.DrifterEnd || drifter.DayEnd < m_model.LPTModule.DrifterBeg)
                        {
                            drifter.isExitPos = false;
                        }
                    }
                    if (TimeIdx == 0 && TimeOption != 2)
                    {
                        ResizeDrifter(drifter, 2);
                    }
                    else { ResizeDrifter(drifter, cnt); }
                }
            }
            else
            {
                foreach (DrifterPosition drifter in this.Drifters)
                {
                    drifter.isInit = true;
                    drifter.isCurPos = false;
                    if (Time < drifter.DayStart && drifter.isExitPos)
                        drifter!.isExitPos = false;
                }
            }
        }



        /// <summary>
        /// Binds several time steps. Element t of ldrifters holds the positions at step t and goes
        /// to slot t+1, so three lists give four slots, with the initial position kept in slot 0.
        /// For an automatic ramp the range restarts from sentinels. Exceptions during binding are
        /// swallowed, leaving whatever was bound so far, and ReDraw follows unless cellIdx is
        /// given.
        /// </summary>
        public void BindingDrifters(List<DrifterPosition>[] ldrifters, int[] cellIdx = null)
        {
            if (ldrifters == null)
                return;
            int timelen = ldrifters.Length;
            try
            {


                if (timelen > 0)
                {
                    InitDrifters(timelen + 1);
                    DrifterPosition drifter = new DrifterPosition(m_model, 1);
                    if (this.ColorRamp.IsAuto)
                    {
                        m_min = float.MaxValue;
                        m_max = float.MinValue;
                    }
                    for (int t = 0; t < timelen; t++)
                    {
                        if (ldrifters != null && ldrifters[t] != null)
                        {
                            for (int i = 0; i < ldrifters[t].Count; i++)
                            {
                                GetDrifters(ldrifters[t], timelen, t, i, cellIdx);
                            }
                        }
                    }
                    if (this.ColorRamp.IsAuto)
                    {
                        // The fixed ranges are applied after accumulation, so they win for options
                        // 3 to 5.
                        SetColorBy();
                    }
                    SetAutoColorRange();
                    if (IsAutoScaleView)
                    {
                        AutoScaleView();
                    }
                }

            }
            catch (Exception ex)
            {

            }
            if (cellIdx == null)
            {
                ReDraw();
            }
        }

        /// <summary>
        /// Shows only initial positions, and runs once until IsBindIC is cleared. For an automatic
        /// ramp each drifter is cut to two slots with slot 1 zeroed, so the drawing code sees no
        /// current snapshot, and the range comes from slot 0. With a manual ramp the arrays are
        /// left untouched.
        /// </summary>
        public void BindingDriftersIC(int[] cellIdx = null)
        {
            if (IsBindIC)
                return;
            if (this.ColorRamp.IsAuto)
            {
                m_min = float.MaxValue;
                m_max = float.MinValue;
                foreach (DrifterPosition drifter in this.Drifters)
                {
                    ResizeDrifter(drifter, 2);
                    drifter.L[1] = 0;
                    drifter.X[1] = 0;
                    drifter.Y[1] = 0;
                    drifter.Z[1] = 0;
                    drifter.Volume[1] = 0;
                    SetColorByDrifterIC(drifter);
                }
                SetColorBy();
            }
            SetAutoColorRange();
            if (cellIdx == null)
            {
                ReDraw();
            }
            IsBindIC = true;
        }

        /// <summary>
        /// Guard for BindingDriftersIC. It is set after the first call and is not cleared anywhere
        /// in this class.
        /// </summary>
        public bool IsBindIC = false;

        /// <summary>
        /// Tests snapshot t of a drifter against the cells in cellIdx. It returns li as the index
        /// in cellIdx of the first match, or -1 with false. In tolerance mode the test uses only
        /// ExtractLine and not the cell, so any match happens at the first cell and li is 0.
        /// Otherwise L[t] minus one must equal a cell index, and an empty cellIdx returns false.
        /// </summary>
        public bool ValidDrifter2DV(DrifterPosition drifter, int t, int[] cellIdx, out int li)
        {
            li = -1;
            for (int i = 0; i < cellIdx.Length; i++)
            {
                var cell = m_model.Grid.Cells[cellIdx[i]];
                if (UseTolerance && ToleraceWid > 0 && ExtractLine != null)
                {
                    for (int j = 0; j < ExtractLine.Count; j++)
                    {
                        var pt = ExtractLine[j];
                        if (t < drifter.X?.Length && Utilities.IsBetween(drifter.X[t], pt.X - ToleraceWid, pt.X + ToleraceWid)
                            && Utilities.IsBetween(drifter.Y[t], pt.Y - ToleraceWid, pt.Y + ToleraceWid))
                        {
                            li = i;
                            return true;
                        }
                    }
                }
                else
                {
                    if (t < drifter.X?.Length && drifter.L[t] - 1 == cellIdx[i])
                    {
                        li = i;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the layer drifters whose snapshot t passes ValidDrifter2DV, in list order.
        /// </summary>
        public List<DrifterPosition> GetDrifters2DV(int t, int[] cellIdx)
        {
            List<DrifterPosition> drifter = new List<DrifterPosition>();
            int li = 0;
            foreach (var d in Drifters)
            {
                if (ValidDrifter2DV(d, t, cellIdx, out li))
                    drifter.Add(d);
            }
            return drifter;
        }



        #endregion

        #region 2D Drawing

        /// <summary>
        /// Display list id of the background domain. A value of 0 or below means none, which makes
        /// Draw_BGDomain compile it.
        /// </summary>
        protected int m_glBG_id = -1;

        /// <summary>
        /// Last rectangle given to SetViewColorRange, stored as x1, y1, x2, y2.
        /// </summary>
        private double[] m_view = new double[4];



        /// <summary>
        /// True draws particles as plain OpenGL points of the symbol's size and fill color; false
        /// draws each styled symbol. It is stored in ini files as Use_OpenGL_Point.
        /// </summary>
        public bool NoSymStyle = true;

        /// <summary>
        /// Overwritten by DrawTrack and DrawSymbol in point mode before each point batch.
        /// </summary>
        public float Scale = 1f;

        /// <summary>
        /// Line style applied to the 3D track buffers in DrawVBOTrack.
        /// </summary>
        public Pen Style = new Pen(Color.Green, 1.5f);

        /// <summary>
        /// Fill color of the active cells in the background domain.
        /// </summary>
        public Color BGColor = Color.LightYellow; // Color.FromArgb(255, 255, 224)


        /// <summary>
        /// When true, the grid outline is drawn with DomainOutLine over the background cells.
        /// </summary>
        public bool IsDomain_Outline = true;

        public Pen DomainOutLine = new Pen(Color.Gray, 1);



        //---- regarding to LPT line or IC symbol

        //VBOs



        protected List<Vector3> m_vertices_LPT = new List<Vector3>();

        /// <summary>
        /// Point vertices and colors gathered by AddToSymbol3D and AddToTrackSymbol3D during
        /// UpdateVBO, then converted into m_vertices and m_colors.
        /// </summary>
        protected List<Vector4> m_colors_LPT = new List<Vector4>();

        protected List<int> m_indices_LPT = new List<int>();

        /// <summary>
        /// Track line vertices, colors and index pairs gathered by AddToTrackLine3D. The indices
        /// refer to positions in m_verticesTrack_LPT.
        /// </summary>
        protected List<Vector3> m_verticesTrack_LPT = new List<Vector3>();

        protected List<Vector4> m_colorsTrack_LPT = new List<Vector4>();

        protected List<int> m_indicesTrack_LPT = new List<int>();

        /// <summary>
        /// Track vertex array object; only element 0 is used.
        /// </summary>
        protected int[] m_vaoTrack = new int[6];

        protected Vector3[] m_verticesTrack;

        protected Vector4[] m_colorsTrack;

        protected int[] m_indicesTrack;

        /// <summary>
        /// Track buffer slots: 0 holds the index count, 1 the vertices, 2 the indices, 3 the
        /// normals, 4 the texture coordinates and 5 the colors. A 0 in a slot means no buffer.
        /// </summary>
        protected int[] m_vboTrack = new int[6];

        /// <summary>
        /// Vertex shader: places each point with the MVP uniform and passes its color through
        /// unchanged.
        /// </summary>
        private string srcVertexShader = @"#version 330 core
            layout(location = 0) in vec3 position;
            layout(location = 1) in vec4 color;

            out vec4 fColor;
            uniform mat4 MVP;
            void main() {
              gl_Position = MVP * vec4(position, 1.0);
              fColor = color;
            }";

        /// <summary>
        /// Fragment shader that shades each point sprite as a lit ball. gl_PointCoord is mapped to
        /// -1..1, fragments outside the unit circle are discarded, and N.z = sqrt(1 - x^2 - y^2)
        /// completes the normal. Diffuse light from lightDir is added to a specular term with
        /// exponent 250. At the sprite center N is (0,0,1), giving full diffuse light and the peak
        /// highlight; toward the rim N.z falls to 0 and the color darkens.
        /// </summary>
        private string srcFragmentShader = @"#version 330 core
            in vec4 fColor;
            out vec4 vFragColor;

            uniform vec3 lightDir = vec3(0,0,1);
            void main(void)
            {
                float Ns = 250;
                vec4 mat_specular=vec4(1); 
                vec4 light_specular=vec4(1); 
                vec3 N;
                N.xy = gl_PointCoord* 2.0 - vec2(1.0);    
                float mag = dot(N.xy, N.xy);
                if (mag > 1.0) discard;
                N.z = sqrt(1.0-mag);
                float diffuse = max(0.0, dot(lightDir, N));
                vec3 eye = vec3 (0.0, 0.0, 1.0);
                vec3 halfVector = normalize( eye + lightDir);
                float spec = max( pow(dot(N,halfVector), Ns), 0.0); 
                vec4 S = light_specular*mat_specular* spec;
                vFragColor = fColor * diffuse + S; 
            }";

        /// <summary>
        /// Deletes the background display list
        /// </summary>
        private void ReDrawBG()
        {
            // Deletes the compiled background list, if any, and marks it missing so the next
            // Draw_BGDomain compiles it again.
            if (m_glBG_id > 0)
            {
                GL.DeleteLists(m_glBG_id, 1);
            }
            m_glBG_id = -1;
        }

        /// <summary>
        /// Recomputes the color range of the drifters for the 2D view
        /// </summary>
        public void Update2DH()
        {
            // Recomputes the full color range for the 2D view from scratch. Options 3 to 5 get
            // fixed ranges, and options 1 and 2 get the values of all valid snapshots.
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int t = 0;
            SetColorBy();
            if (LayerOption == 1 || LayerOption == 2)
            {
                foreach (DrifterPosition drf in Drifters)
                {
                    // Initial positions count at the first time index, or whenever they are shown.
                    if (TimeIdx == 0 || ShowIP)
                    {
                        t = 0;
                        // A snapshot counts when its cell index is in 1..m_lc and its X and Y,
                        // truncated to integers, are non-zero. Coordinates strictly between -1 and
                        // 1 are therefore skipped.
                        if (drf.L[t] > 0 && drf.L[t] <= m_lc && (int)drf.X[t] != 0 && (int)drf.Y[t] != 0)
                        {
                            SetColorByDrifterIC(drf);
                        }
                    }
                    if (TimeIdx > 0)
                    {
                        for (t = 0; t < drf.X.Length - 1; t++)
                        {
                            if (drf.L[t + 1] > 0 && drf.L[t + 1] <= m_lc && (int)drf.X[t + 1] != 0 && (int)drf.Y[t + 1] != 0)
                            {
                                // Passing t reads slot t+1 together with per-time row t.
                                SetColorByDrifter(drf, -1, t);
                            }
                        }
                    }
                }
            }
            SetAutoColorRange();
        }

        /// <summary>
        /// Draws the background domain and the drifters into the given viewer
        /// </summary>
        /// <param name="viewer"></param>
        public override void Draw(Viewer viewer)
        {
            // Skips the whole draw while the layer is marked as drawn; the mark is set at the end
            // of this method.
            if (IsReDrawn)//only needed if null.
                return;
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.WaitCursor;
            }
            base.UpdateTransformations(viewer);

            Draw_BGDomain(viewer);
            // Drifters are drawn only for the drifter-count parameter; other parameters show just
            // the background.
            if (this.Parameter.ID == Parameters.LPT_Count)
            {
                DrawDrifters(viewer);
            }
            IsReDrawn = true;
            // Restores line width and turns stipple off, since SetLineStyle may have left it on.
            GL.LineWidth(1);
            GL.Disable(EnableCap.LineStipple);
            if (m_parent != null)
            {
                m_parent.Cursor = Cursors.Default;
            }
        }

        public void Draw_BGDomain(Viewer viewer)
        {
            // Draws the active cells filled with BGColor at their bottom elevation and,
            // optionally, the grid outline. During animation it draws directly on each call.
            // Otherwise it compiles a display list when the background or drifter list id is
            // missing, then replays that list.
            if (!m_visible)
                return;
            if (viewer.IsAnimate)
            {
                int idx = 0;
                foreach (var cell in m_model.Grid.Cells)
                {
                    if (cell.IsActive)
                    {
                        cell.Draw(viewer, this._toViewer, BGColor, cell.BELV, 0);
                    }
                    idx++;
                }

                if (IsDomain_Outline)
                {
                    List<Polyline3D> allBoundaries = null;
                    if (m_model != null && allBoundaries == null)
                    {
                        allBoundaries = m_model.Grid.Outline();
                    }

                    Viewer.SetLineStyle(DomainOutLine);

                    foreach (var b in allBoundaries)
                    {
                        b.Style = DomainOutLine;
                        viewer.DrawOutline(DomainOutLine, b, _toViewer);
                    }
                }

            }
            else
            {
                // Either list id being invalid forces recompilation, so clearing the drifter list
                // also rebuilds the background.
                if (m_glBG_id <= 0 || m_gl_id <= 0)
                {
                    int idx = 0;

                    if (!viewer.IsAnimate)
                    {
                        // Generate a list id, and define a list
                        ReDrawBG();
                        m_glBG_id = GL.GenLists(1);
                        GL.NewList((int)m_glBG_id, ListMode.Compile);
                    }

                    foreach (var cell in m_model.Grid.Cells)
                    {
                        if (cell.IsActive)
                        {
                            cell.Draw(viewer, this._toViewer, BGColor, cell.BELV, 0);
                        }
                        idx++;
                    }
                    if (IsDomain_Outline)
                    {
                        List<Polyline3D> allBoundaries = null;
                        if (m_model != null && allBoundaries == null)
                        {
                            allBoundaries = m_model.Grid.Outline();
                        }

                        Viewer.SetLineStyle(DomainOutLine);

                        foreach (var b in allBoundaries)
                        {
                            b.Style = DomainOutLine;
                            viewer.DrawOutline(DomainOutLine, b, _toViewer);
                        }
                    }
                    if (!viewer.IsAnimate)
                    {
                        // Now we're done with the definition, make sure OpenGL knows we're done. 
                        GL.EndList();
                    }
                }

                if (m_glBG_id >= 0)
                {
                    // A failing CallList drops the id, so the next call compiles the list again.
                    try { GL.CallList((int)m_glBG_id); }
                    catch { this.ReDrawBG(); }
                }
            }
        }


        //************************** Regarding to LPT IC symbol
        #region

        private bool IsRedrawSymbol()
        {
            // Reports whether styled symbols are in use. It returns false when the module reports
            // no symbol style. It returns true when a group has a styled initial symbol while
            // initial positions are shown, or, past the first time index, a styled symbol that is
            // shown. DrawDrifters then rebuilds its list on every call.
            bool b = false;
            if (m_model.LPTModule.NoSymbolStyle())
            {
                return false;
            }
            for (int i = 0; i < m_driftergroup.Count; i++)
            {
                var drifterIC = m_driftergroup[i];
                //----show IC
                if (ShowIP && !drifterIC.SymbolIC.NoStyle)
                {
                    return true;
                }
                if (TimeIdx > 0)
                {
                    //----Exit
                    if (drifterIC.ShowSymbol && !drifterIC.Symbol.NoStyle)
                    {
                        return true;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Creates a display list containing the object
        /// </summary>
        public void DrawDrifters(Viewer viewer)
        {
            // Compiles (unless animating) and replays a display list of all drifter symbols and
            // tracks, built group by group. m_objects is refilled with the drawn drifters and
            // track lines for hit testing.
            if (!m_visible)
                return;

            // Styled symbols call ReDraw here, so the list below is rebuilt on this call.
            if (IsRedrawSymbol())
            {
                ReDraw();
            }

            if (m_gl_id <= 0)
            {
                int i = 0;
                var symbP = new SymbolObject();
                var symbIC = new SymbolObject();
                int tex_id = symbP.SymbolTexture();
                List<DrifterPosition> tmpDrifters = null;
                var drifter = new EEDrifterGroup(this.Model, 0);
                m_objects = new List<object>();
                // Generate a display list id, and define a list
                if (!viewer.IsAnimate)
                {
                    BeginDisplayList();
                }
                ParticleCount = 0;
                var pt = new Point3D();
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
                if (ShowIP)//show IC
                {
                    // Group numbers run from 1, so group g uses m_driftergroup[g-1]. A scratch
                    // group object receives the settings through Get.
                    for (int g = 1; g <= this.m_driftergroup.Count; g++)
                    {
                        tmpDrifters = Drifters.Where(s => s.Group == g).ToList();
                        drifter.Get(this.m_driftergroup[g - 1]);
                        if (drifter.IsVisible)
                        {
                            symbIC = drifter.SymbolIC;
                            // For styled symbols not sized in pixels, the first drifter's initial
                            // position is the reference point for SetScale.
                            if (!NoSymStyle && tmpDrifters.Count > 0 && !symbIC.IsPixels)
                            {
                                pt = new Point3D(tmpDrifters[0].X[0], tmpDrifters[0].Y[0], tmpDrifters[0].Z[0]);
                            }
                            symbIC.SetScale(viewer, _toViewer, pt, NoSymStyle);
                            this.DrawDriftersSymbolsIC(viewer, drifter, tmpDrifters, symbIC);
                        }
                    }
                }
                int j = 0;
                for (int g = 1; g <= this.m_driftergroup.Count; g++)
                {
                    tmpDrifters = Drifters.Where(s => s.Group == g).ToList();
                    drifter = this.m_driftergroup[g - 1];
                    if (drifter.IsVisible)
                    {
                        // Tracks are off when the trace pen has zero width, a custom dash style or
                        // a transparent color.
                        drifter.ShowTrack = drifter.DrifterTrace.Width == 0 || drifter.DrifterTrace.DashStyle == DashStyle.Custom || drifter.DrifterTrace.Color == Color.Transparent ? false : true;
                        symbP = drifter.Symbol;
                        // With the release option, each group sets its own range before drawing:
                        // DayStart..DayEnd, or 0 to DayEnd minus DayStart for age. Example:
                        // DayStart 5 and DayEnd 12 give 0..7.
                        if (LayerOption == 4)
                        {
                            if (UseTimeRelease)
                            {
                                m_min = (float)drifter.DayStart;
                                m_max = (float)drifter.DayEnd;
                            }
                            else
                            {
                                m_min = 0;
                                m_max = (float)drifter.DayEnd - (float)drifter.DayStart;
                            }
                            if (m_min == float.MaxValue)
                            {
                                m_min = float.NaN;
                            }
                            if (m_max == float.MinValue)
                            {
                                m_max = float.NaN;
                            }
                            SetAutoColorRange();
                        }

                        this.DrawDriftersSymbols(viewer, drifter, tmpDrifters, symbP);
                    }
                }

                GL.Disable(EnableCap.Blend);

                if (!viewer.IsAnimate)
                {
                    // Now we're done with the definition, make sure OpenGL knows we're done. 
                    this.EndDisplayList();
                }
            }

            base.CallDisplayList();
        }

        public void DrawDriftersSymbolsIC(Viewer viewer, EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters, SymbolObject symbIC)
        {
            // Draws the initial positions of one group. SetColorByGroup sets the group's fill only
            // for the release option, and a symbol size of 0 or less draws nothing.
            SetColorByGroup(symbIC, TimeIdx, dgroup);
            if (symbIC.Size <= 0)
            {
                return;
            }
            // Point mode sends the group's fill color once and emits all initial positions as one
            // point batch. The per-drifter SetColorBy call below supplies the projected position.
            if (NoSymStyle)
            {
                GL.Color4(symbIC.FillColor);
                GL.Enable(EnableCap.PointSmooth);
                GL.PointSize(symbIC.Size);
                GL.Begin(PrimitiveType.Points);
            }
            foreach (DrifterPosition drf in tmpDrifters)
            {
                double x, y, z;
                SetColorBy(viewer, symbIC, drf, 0, out x, out y, out z);
                Vector3 position = new Vector3((float)x, (float)y, (float)z);
                if (NoSymStyle)
                {
                    GL.Vertex3(position);
                }
                else
                {
                    // Styled symbols are scaled at each drifter's initial position before drawing.
                    Point3D pt = new Point3D((float)drf.X[0], (float)drf.Y[0], (float)drf.Z[0]);
                    symbIC.SetScale(viewer, _toViewer, pt, NoSymStyle);
                    symbIC.DrawOpenGL(viewer, _toViewer, position);
                }
                this.m_objects.Add(drf);
            }
            // ParticleCount is replaced by this group's count rather than added to.
            ParticleCount = tmpDrifters.Count;
            if (NoSymStyle)
            {
                GL.End();
            }
        }

        /// <summary>
        /// Finds the snapshot slot to draw for a drifter and sets its current and exit flags. Slots
        /// are scanned from the last one down to 1. The first slot with non-zero X and Y is
        /// returned unless TimeOption is 2, in which case the scan continues until a current
        /// position is found. Example: X = [x0, x1, x2, 0], equal time indices, L[2] = 5 and
        /// TimeOption 1: slot 3 marks the drifter exited, then slot 2 clears that, marks it current
        /// and is returned.
        /// </summary>
        public int GetDrifterSnapshots(DrifterPosition drf)
        {
            int len;
            int k = 1;
            len = drf.X.Length;
            for (int j = len - 1; j > 0; j--)
            {
                if (drf.X[j] != 0 && drf.Y[j] != 0)
                {

                    // A layer time index past the drifter's recorded one means the drifter has no
                    // newer position, so it is drawn as exited.
                    if (TimeIdx > drf.TimeIdx && j > 0)//previous timestep
                    {
                        k = j;
                        drf.isExitPos = true;
                        drf.isCurPos = false;
                        if (TimeOption != 2)
                        {
                            break;
                        }
                    }
                    else if (TimeIdx == drf.TimeIdx)//current timestep
                    {
                        k = j;
                        if (drf.L[j] < 1)
                        {
                            drf.isExitPos = true;
                            drf.isCurPos = false;
                        }
                        else
                        {
                            drf.isCurPos = true;
                            drf.isExitPos = false;
                        }
                        if (TimeOption != 2)
                        {
                            break;
                        }
                    }
                    if (TimeOption != 2)
                    {
                        return j;
                    }
                    else if (drf.isCurPos)
                    {
                        return j;
                    }
                }
                else if (drf.L[j] < 1 || (drf.X[j] == 0 && drf.Y[j] == 0))
                {
                    k = j;
                    drf.isExitPos = true;
                    drf.isCurPos = false;
                }
            }
            return k;
        }

        /// <summary>
        /// 3D counterpart of the 2D DrawDriftersSymbols: instead of drawing, it appends points to
        /// the point lists and track vertices to the track lists. idx is the index of the last
        /// track vertex added. It is shared across all drifters and groups, so it must start at -1
        /// for each rebuild. Nothing is added when TimeIdx is 0 and TimeOption is not 2.
        /// </summary>
        public void DrawDriftersSymbols(View3D viewer, EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters, SymbolObject symb, ref int idx)
        {

            int timestep = 0;
            bool b = false;
            if (TimeIdx > 0 || TimeOption == 2)//previous timestep
            {
                //----Exit
                if (ShowExit || ShowIP)
                {
                    // The exit pass runs when either ShowExit or ShowIP is on, because it also
                    // adds the initial-position symbols.
                    symb = dgroup.SymbolExit;
                    foreach (DrifterPosition drf in tmpDrifters)
                    {

                        if (dgroup.SymbolIC.Size > 0 && ShowIP)
                        {
                            AddToSymbol3D(viewer, drf, 0, dgroup.SymbolIC);
                        }

                        // Exit symbols apply only to drifters released before the current module
                        // time.
                        b = ShowExit && Times != null && TimeIdx < Times.Length && Times[TimeIdx] > drf.DayStart;
                        if (b)
                        {
                            timestep = GetDrifterSnapshots(drf);
                            if (drf.isExitPos && (drf.X[timestep] != 0 && drf.Y[timestep] != 0))
                            {
                                if (symb.Size > 0)
                                {
                                    AddToSymbol3D(viewer, drf, timestep, symb);
                                }
                                if (TimeOption != 0)//track and symbol exit
                                {
                                    // An exit track needs a chosen slot above 0, while a current
                                    // track below needs one above 1, that is at least two
                                    // snapshots.
                                    if (dgroup.ShowTrack && timestep > 0)
                                    {
                                        if (UseSymbTrack)
                                        {
                                            AddToTrackSymbol3D(viewer, drf, timestep, dgroup);
                                        }
                                        else
                                        {
                                            AddToTrackLine3D(viewer, drf, timestep, dgroup, ref idx);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //----------
                //----drifter
                symb = dgroup.Symbol;
                foreach (DrifterPosition drf in tmpDrifters)
                {
                    // Current symbols cover drifters whose release window contains the current
                    // time, or all drifters when TimeOption is 2.
                    b = Times != null && TimeIdx < Times.Length && (TimeOption == 2 || Utilities.IsBetween(Times[TimeIdx], drf.DayStart, drf.DayEnd));
                    if (b)
                    {
                        timestep = GetDrifterSnapshots(drf);
                        if (TimeOption != 2)
                        {
                            // Outside TimeOption 2 the chosen slot must lie in a grid cell
                            // 1..m_lc; with TimeOption 2 a non-zero position is enough.
                            b = (drf.L[timestep] > 0 && drf.L[timestep] <= m_lc && drf.X[timestep] != 0 && drf.Y[timestep] != 0);
                        }
                        else
                        {
                            b = (TimeOption == 2 && (drf.X[timestep] != 0 && drf.Y[timestep] != 0));
                        }
                        if (b && drf.isCurPos && !drf.isExitPos)
                        {
                            if (symb.Size > 0)
                            {
                                AddToSymbol3D(viewer, drf, timestep, symb);
                            }
                            if (TimeOption != 0)
                            {
                                if (dgroup.ShowTrack && timestep > 1)
                                {
                                    if (UseSymbTrack)
                                    {
                                        AddToTrackSymbol3D(viewer, drf, timestep, dgroup);
                                    }
                                    else
                                    {
                                        AddToTrackLine3D(viewer, drf, timestep, dgroup, ref idx);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the exit and current symbols and tracks of one group directly with OpenGL, and
        /// records the drawn items in m_objects. It follows the selection rules of the 3D overload,
        /// except that exit symbols depend only on ShowExit and current symbols also need the
        /// group's ShowSymbol.
        /// </summary>
        public void DrawDriftersSymbols(Viewer viewer, EEDrifterGroup dgroup, List<DrifterPosition> tmpDrifters, SymbolObject symb)
        {
            int timestep = 0;
            bool b = false;
            if (TimeIdx > 0 || TimeOption == 2)
            {
                if (ShowExit)//--- Exit
                {
                    symb = dgroup.SymbolExit;
                    foreach (DrifterPosition drf in tmpDrifters)
                    {
                        b = Times != null && TimeIdx < Times.Length && (Times[TimeIdx] > drf.DayStart);
                        if (b)
                        {
                            timestep = GetDrifterSnapshots(drf);
                            // Exit drawing needs the slot chosen by GetDrifterSnapshots to be
                            // flagged as exited and to hold a filled position.
                            if (drf.isExitPos && (drf.X[timestep] != 0 && drf!.Y[timestep] != 0))
                            {
                                if (symb.Size > 0)
                                {
                                    DrawSymbol(viewer, drf, timestep, dgroup);
                                }
                                if (TimeOption != 0)//track and symbol exit
                                {
                                    if (dgroup.ShowTrack && timestep > 0)
                                    {
                                        DrawTrack(viewer, drf, timestep, dgroup);
                                    }
                                }
                            }
                        }
                    }
                }
                //----Symbol
                symb = dgroup.Symbol;
                foreach (DrifterPosition drf in tmpDrifters)
                {
                    b = Times != null && TimeIdx < Times.Length && (TimeOption == 2 || Utilities.IsBetween(Times[TimeIdx], drf.DayStart, drf.DayEnd));
                    if (b)
                    {
                        timestep = GetDrifterSnapshots(drf);
                        if (TimeOption != 2)
                        {
                            b = (drf.L[timestep] > 0 && drf.L[timestep] <= m_lc && drf.X[timestep] != 0 && drf.Y[timestep] != 0);
                        }
                        else
                        {
                            b = (TimeOption == 2 && (drf.X[timestep] != 0 && drf.Y[timestep] != 0));
                        }
                        // Only drifters flagged current and not exited by GetDrifterSnapshots get
                        // symbols and tracks in this pass.
                        if (b && drf.isCurPos && !drf.isExitPos)
                        {
                            if (dgroup.ShowSymbol)
                            {
                                if (symb.Size > 0)
                                {
                                    DrawSymbol(viewer, drf, timestep, dgroup);
                                }
                            }
                            if (TimeOption != 0)//tracing
                            {
                                if (dgroup.ShowTrack && timestep > 1)
                                {
                                    DrawTrack(viewer, drf, timestep, dgroup);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a pen's width and color to OpenGL lines and picks a stipple pattern for its dash
        /// style. Stipple is enabled first and turned off again only for Custom, so callers disable
        /// it after drawing.
        /// </summary>
        private void SetLineStyle(Pen style)
        {
            GL.LineWidth(style.Width);
            GL.Color4(style.Color);
            GL.Enable(EnableCap.LineStipple);
            if (style.DashStyle == DashStyle.Dot)
            {
                GL.LineStipple(1, 0x0101);  /*  Dotted  */
            }
            else if (style.DashStyle == DashStyle.Dash)
            {
                GL.LineStipple(1, 0x00FF);  /*  dashed  */
            }
            else if (style.DashStyle == DashStyle.DashDot)
            {
                GL.LineStipple(1, 0x0F0F);  /*  dash/dot/dash  */
            }
            else if (style.DashStyle == DashStyle.DashDotDot)
            {
                GL.LineStipple(1, 0x1C47);  /*  dash/dot/dot  */
            }
            else if (style.DashStyle == DashStyle.Custom)
            {
                GL.Disable(EnableCap.LineStipple);
            }
        }

        /// <summary>
        /// Draws one drifter's path through snapshots 1..timelength, either as symbols at each
        /// snapshot or as a line strip. For hit tests it adds the drifter (symbols) or a named
        /// polyline (line) to m_objects. The group symbol is cloned before colors are written to
        /// it.
        /// </summary>
        private void DrawTrack(Viewer viewer, DrifterPosition drf, int timelength, EEDrifterGroup dgroup)
        {
            double x, y, z;
            Color color;
            var symbol = dgroup.Symbol.Clone();
            Polyline3D poly = new Polyline3D();
            if (UseSymbTrack)
            {
                if (NoSymStyle)
                {
                    // Pixel-sized symbols get a scale from the viewer distance that their size
                    // covers; all others use 0.5.
                    Scale = symbol.IsPixels ? (float)viewer.Distance(symbol.Size, _toViewer) / symbol.Size * 0.5f : 0.5f;
                    symbol.Scale = Scale;
                    GL.Color4(symbol.FillColor);
                    GL.Enable(EnableCap.PointSmooth);
                    GL.PointSize(symbol.Size);
                    GL.Begin(PrimitiveType.Points);
                }
            }
            else
            {
                SetLineStyle(dgroup.DrifterTrace);
                GL.Begin(PrimitiveType.LineStrip);
                if (string.IsNullOrWhiteSpace(poly.Name))
                {
                    // The track is named "ID_" followed by the drifter ID plus one.
                    poly.Name = "ID_" + (drf.ID + 1).ToString();
                }
            }
            for (int t = 1; t <= timelength; t++)
            {
                if (t < drf.X.Length && ((drf.X[t] != 0 && drf.Y[t] != 0)))
                {
                    if (drf.isCurPos || drf.isExitPos)
                    {
                        SetColorBy(viewer, symbol, drf, t, out x, out y, out z);
                        // With UseOpacity, the integer alpha rises with the slot index. Example:
                        // timelength 4 gives 63, 127, 191 and 255 for slots 1 to 4.
                        var alpha = UseOpacity ? t * 255 / timelength : 255;
                        // Options 0 and 5 color tracks with the group's trace pen; the others use
                        // the fill computed by SetColorBy.
                        if (LayerOption == 0 || LayerOption == 5)
                        {
                            color = Color.FromArgb(alpha, dgroup.DrifterTrace.Color);
                        }
                        else
                        {
                            color = Color.FromArgb(alpha, symbol.FillColor);
                        }
                        if (UseSymbTrack)
                        {
                            if (NoSymStyle)
                            {
                                GL.Color4(color);
                                GL.Vertex2(drf.X[t], drf.Y[t]);
                            }
                            else
                            {
                                symbol.FillColor = color;
                                if (!symbol.IsOutline)
                                {
                                    symbol.Outline.Color = symbol.FillColor;
                                }
                                var pt = new Point3D((float)drf.X[t], (float)drf.Y[t], (float)drf.Z[t]);
                                symbol.SetScale(viewer, _toViewer, pt, NoSymStyle);
                                symbol.DrawOpenGL(viewer, _toViewer, pt);
                            }
                            this.m_objects.Add(drf);
                        }
                        else//--- moment arc
                        {
                            GL.Color4(color);
                            poly.Style = new Pen(color, LineStyle.Width);
                            // Each step emits the current slot and, when it is filled, the next
                            // one.
                            viewer.Vertex(new Point3D(drf.X[t], drf.Y[t], (float)drf.Z[t]), _toViewer);
                            ((PointCollection)poly).Add(new Point3D(drf.X[t], drf.Y[t], (float)drf.Z[t]));
                            if (t + 1 < drf.X.Length)
                            {
                                if (drf.X[t + 1] != 0 && drf.Y[t + 1] != 0)
                                {
                                    viewer.Vertex(new Point3D(drf.X[t + 1], drf.Y[t + 1], (float)drf.Z[t + 1]), _toViewer);
                                }
                            }
                        }
                    }
                }
            }
            // GL.End closes the batch begun above: the line strip, or the point batch of point
            // mode. Styled symbols open no batch.
            if (!UseSymbTrack || (UseSymbTrack && NoSymStyle))
            {
                GL.End();
            }
            // Stipple is switched off after a line track, and the polyline is kept for hit
            // testing.
            if (!UseSymbTrack)
            {
                GL.Disable(EnableCap.LineStipple);
                this.m_objects.Add(poly);
            }
        }

        #endregion

        /// <summary>
        /// Adds one projected, opaque point for slot j. Initial positions (j is 0) and exit
        /// positions past slot 0 use the symbol's fill color as given; other slots are colored by
        /// SetColorBy3D.
        /// </summary>
        private void AddToSymbol3D(View3D viewer, DrifterPosition drf, int j, SymbolObject symb)
        {
            var I = 1 / 255f;
            var pos = viewer.Forward((float)drf.X[j], (float)drf.Y[j], (float)drf.Z[j], _toViewer);
            m_vertices_LPT.Add(pos);
            // Parsed as (isExitPos && j > 0) || j == 0.
            Color color = drf.isExitPos && j > 0 || j == 0 ? symb.FillColor : SetColorBy3D(viewer, symb, drf, j);
            m_colors_LPT.Add(new Vector4(color.R * I, color.G * I, color.B * I, 1));
            ParticleCount++;
        }

        /// <summary>
        /// Adds a point for each filled snapshot 1..timelength. With UseOpacity, alpha is
        /// t*255/timelength scaled to 0..1, and options 0 and 5 replace the color with the trace
        /// pen's color. Example: timelength 5 at slot 2 gives alpha 102, which is 0.4.
        /// </summary>
        private void AddToTrackSymbol3D(View3D viewer, DrifterPosition drf, int timelength, EEDrifterGroup dgroup)
        {
            float alpha = 1;
            var I = 1 / 255f;
            SymbolObject symbol = dgroup.Symbol.Clone();
            for (int t = 1; t <= timelength; t++)
            {
                if (t < drf.X.Length && ((drf.X[t] != 0 && drf.Y[t] != 0)))
                {
                    if (UseSymbTrack)
                    {
                        Vector3 position = viewer.Forward((float)drf.X[t], (float)drf.Y[t], (float)drf.Z[t], _toViewer);
                        Color color = SetColorBy3D(viewer, symbol, drf, t);
                        alpha = UseOpacity ? t * 255f / timelength : 255;
                        m_vertices_LPT.Add(position);
                        if (LayerOption == 0 || LayerOption == 5)
                        {
                            color = dgroup.DrifterTrace.Color;
                        }
                        m_colors_LPT.Add(new Vector4(color.R * I, color.G * I, color.B * I, alpha * I));
                        ParticleCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a track vertex for each filled snapshot 1..timelength, and an index pair linking it
        /// to the next vertex when the next slot is filled. idx starts at -1 in UpdateVBO and goes
        /// up by one per vertex, so it holds the index of the vertex just added. The pair (idx,
        /// idx+1) therefore joins it to the vertex added next.
        /// </summary>
        private void AddToTrackLine3D(View3D viewer, DrifterPosition drf, int timelength, EEDrifterGroup dgroup, ref int idx)
        {
            float alpha = 1;
            var I = 1 / 255f;
            SymbolObject symbol = dgroup.Symbol.Clone();
            for (int t = 1; t <= timelength; t++)
            {
                if (t < drf.X.Length && ((drf.X[t] != 0 && drf.Y[t] != 0)))
                {
                    if (!UseSymbTrack)
                    {
                        Vector3 position = viewer.Forward(drf.X[t], drf.Y[t], (float)drf.Z[t], _toViewer);
                        Color color = SetColorBy3D(viewer, symbol, drf, t);
                        // Alpha runs 0..255 as in AddToTrackSymbol3D, and Color.FromArgb truncates
                        // it to an integer.
                        alpha = UseOpacity ? t * 255f / timelength : 255;
                        if (LayerOption == 0 || LayerOption == 5)
                        {
                            color = Color.FromArgb((int)alpha, dgroup.DrifterTrace.Color);
                        }
                        else
                        {
                            color = Color.FromArgb((int)alpha, symbol.FillColor);
                        }
                        m_verticesTrack_LPT.Add(position);
                        idx = idx + 1;
                        Vector4 color1;
                        // A truncated alpha of 0 gives a fully transparent vertex. Example:
                        // UseOpacity with timelength 300 gives 0.85 at slot 1, which truncates to
                        // 0.
                        if (color.A == 0)
                        {
                            color1 = new Vector4(I * color.R, I * color.G, I * color.B, 0);
                        }
                        else
                        {
                            color1 = new Vector4(I * color.R, I * color.G, I * color.B, I * alpha);
                        }
                        m_colorsTrack_LPT.Add(color1);
                        if (t + 1 < drf.X.Length)
                        {
                            if (drf.X[t + 1] != 0 && drf.Y[t + 1] != 0)
                            {
                                m_indicesTrack_LPT.Add(idx);
                                m_indicesTrack_LPT.Add(idx + 1);
                            }
                        }
                        ParticleCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one symbol for slot j of a drifter unless the group hides symbols. Exit positions
        /// use the exit symbol and others the normal symbol, each cloned before SetColorBy recolors
        /// it.
        /// </summary>
        private void DrawSymbol(Viewer viewer, DrifterPosition drf, int j, EEDrifterGroup dgroup)
        {
            if (!dgroup.ShowSymbol)
                return;
            double x, y, z;
            var symbol = drf.isExitPos ? dgroup.SymbolExit.Clone() : dgroup.Symbol.Clone();
            SetColorBy(viewer, symbol, drf, j, out x, out y, out z);
            Vector3 position = new Vector3((float)x, (float)y, (float)z);
            if (NoSymStyle)
            {
                // In point mode each symbol is drawn as its own one-point batch.
                Scale = symbol.IsPixels ? (float)viewer.Distance(symbol.Size, _toViewer) / symbol.Size * 0.5f : 0.5f;
                symbol.Scale = Scale;
                GL.Color4(symbol.FillColor);
                GL.Enable(EnableCap.PointSmooth);
                GL.PointSize(symbol.Size);
                GL.Begin(PrimitiveType.Points);
                GL.Vertex3(position);
                GL.End();
            }
            else
            {
                var pt = new Point3D((float)drf.X[j], (float)drf.Y[j], (float)drf.Z[j]);
                symbol.SetScale(viewer, _toViewer, pt, NoSymStyle);
                symbol.DrawOpenGL(viewer, _toViewer, pt);
            }
            this.m_objects.Add(drf);
            ParticleCount++;
        }
        /// <summary>
        /// Setup color based upon layer option
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="symb"></param>
        /// <param name="drf"></param>
        /// <param name="tIdx"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        private void SetColorBy(Viewer viewer, SymbolObject symb, DrifterPosition drf, int tIdx, out double x, out double y, out double z)
        {
            // Projects slot tIdx into viewer coordinates through x, y and z, and recolors symb for
            // the active LayerOption. Option 1 colors by Z, except at slot 0, where it uses the
            // cell's bottom elevation. Option 2 uses bottom plus depth minus Z from row tIdx when
            // present, or static cell values otherwise. Option 3 colors by layer number, and
            // option 4 by release day or by age at module time tIdx. Alpha comes from the ramp's
            // opacity.
            x = drf.X[tIdx];
            y = drf.Y[tIdx];
            z = drf.Z[tIdx];
            int k = 1;
            float dm = 0;
            viewer.Forward(drf.X[tIdx], drf.Y[tIdx], drf.Z[tIdx], ref x, ref y, ref z, _toViewer);
            var include = symb.FillColor;
            if (LayerOption == 1)
            {
                var cell = m_model.Grid.Cell(drf.L[tIdx]);
                if (cell != null)
                {
                    if (tIdx == 0)
                    {
                        dm = cell.BELV;
                    }
                    else
                    {
                        if (tIdx < drf.Z.Length)
                        {
                            dm = (float)drf.Z[tIdx];
                        }
                    }
                    include = ColorRamp.Interpolate(dm);
                    symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
                }
            }
            else if (LayerOption == 2)
            {
                var cell = m_model.Grid.Cell(drf.L[tIdx]);
                if (cell != null)
                {
                    if (Utilities.IsBetween(tIdx, 0, BotElv.Length - 1) && BotElv[tIdx] != null && Depth[tIdx] != null)
                    {
                        dm = BotElv[tIdx][cell.ID - 1] + Depth[tIdx][cell.ID - 1] - (float)drf.Z[tIdx];
                    }
                    else
                    {
                        dm = cell.BELV + cell.Depth - (float)drf.Z[tIdx];
                    }
                    include = ColorRamp.Interpolate(dm);
                    symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
                }
            }
            else if (LayerOption == 3)
            {
                k = 1;
                var cell = m_model.Grid.Cell(drf.L[tIdx]);
                if (cell != null)
                {
                    float depth = 0;
                    float bElv = 0;
                    if (Utilities.IsBetween(tIdx, 0, BotElv.Length - 1) && BotElv[tIdx] != null && Depth[tIdx] != null)
                    {
                        depth = Depth[tIdx][cell.ID - 1];
                        bElv = BotElv[tIdx][cell.ID - 1];
                    }
                    else
                    {
                        depth = cell.Depth;
                        bElv = cell.BELV;
                    }
                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else
                    {
                        float z1 = (float)(drf.Z[tIdx] - bElv);
                        z1 /= depth;
                        float dzk = 0;
                        k = cell.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            dzk += m_model.Grid.DZCK(cell.ID, k);
                            if (z1 <= dzk)
                                break;
                        }
                        k++;
                        if (k > m_kc)
                            k = m_kc;
                    }
                }

                include = ColorRamp.Interpolate(k, false);
                symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
            }
            else if (LayerOption == 4)
            {
                if (UseTimeRelease)
                {
                    include = ColorRamp.Interpolate((float)drf.DayStart);
                }
                else
                {
                    if (m_model.LPTModule.Times != null && Utilities.IsBetween(tIdx, 0, m_model.LPTModule.Times.Length - 1))
                    {
                        include = ColorRamp.Interpolate((float)m_model.LPTModule.Times[tIdx] - (float)drf.DayStart);
                    }
                }
                symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
            }
            // Without an outline, the outline color is set to the fill so the symbol appears in a
            // single color.
            if (!symb.IsOutline)
            {
                symb.Outline.Color = symb.FillColor;
            }
        }

        /// <summary>
        /// Colors a whole group for the release option, by the group's DayStart or by its age at
        /// the layer's TimeIdx; for other options the fill is left as it is. The outline follows
        /// the fill when outlines are off.
        /// </summary>
        private void SetColorByGroup(SymbolObject symb, int timeIdx, EEDrifterGroup dgroup)
        {
            if (LayerOption == 4)
            {
                if (UseTimeRelease)
                {
                    symb.FillColor = ColorRamp.Interpolate((float)dgroup.DayStart);
                }
                else
                {
                    if (m_model.LPTModule.Times != null)
                    {
                        symb.FillColor = ColorRamp.Interpolate((float)m_model.LPTModule.Times[TimeIdx] - (float)dgroup.DayStart);
                    }
                }
            }
            if (!symb.IsOutline)
            {
                symb.Outline.Color = symb.FillColor;
            }
        }

        /// <summary>
        /// Returns the color for slot timeIdx of a drifter in 3D and also stores it in symb. Slot 0
        /// uses static cell values, and later slots read the per-time rows at timeIdx-1 where those
        /// rows exist. Age under option 4 uses the layer's TimeIdx, not timeIdx.
        /// </summary>
        private Color SetColorBy3D(View3D viewer, SymbolObject symb, DrifterPosition drf, int timeIdx)
        {
            int k = 1;
            float dm = 0;
            var include = symb.FillColor;
            if (LayerOption == 1)
            {
                var cell = m_model.Grid.Cell(drf.L[timeIdx]);
                if (cell != null)
                {
                    if (timeIdx == 0)
                    {
                        dm = cell.BELV;
                    }
                    else
                    {
                        if (timeIdx - 1 < drf.Z.Length)
                        {
                            dm = (float)drf.Z[timeIdx];
                        }
                    }
                    include = ColorRamp.Interpolate(dm);
                    symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
                    if (!symb.IsOutline)
                    {
                        symb.Outline.Color = symb.FillColor;
                    }
                }
            }
            else if (LayerOption == 2)
            {
                var cell = m_model.Grid.Cell(drf.L[timeIdx]);
                if (cell != null)
                {
                    if (timeIdx == 0)
                    {
                        dm = cell.BELV + cell.Depth - (float)drf.Z[timeIdx];
                    }
                    else if (Utilities.IsBetween(timeIdx, 0, BotElv.Length) && BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                    {
                        dm = BotElv[timeIdx - 1][cell.ID - 1] + Depth[timeIdx - 1][cell.ID - 1] - (float)drf.Z[timeIdx];
                    }
                    include = ColorRamp.Interpolate(dm);
                    symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
                    if (!symb.IsOutline)
                    {
                        symb.Outline.Color = symb.FillColor;
                    }
                }
            }
            else if (LayerOption == 3)
            {
                k = 1;
                var cell = m_model.Grid.Cell(drf.L[timeIdx]);
                if (cell != null)
                {
                    float depth = 0;
                    float bElv = 0;
                    if (timeIdx == 0)
                    {
                        depth = cell.Depth;
                        bElv = cell.BELV;
                    }
                    else if (Utilities.IsBetween(timeIdx, 0, BotElv.Length) && BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                    {
                        depth = Depth[timeIdx - 1][cell.ID - 1];
                        bElv = BotElv[timeIdx - 1][cell.ID - 1];
                    }
                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else
                    {
                        float z1 = (float)(drf.Z[timeIdx] - bElv);
                        z1 /= depth;
                        float dzk = 0;
                        k = cell.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            dzk += m_model.Grid.DZCK(cell.ID, k);
                            if (z1 <= dzk)
                                break;
                        }
                        k++;
                        if (k > m_kc)
                            k = m_kc;
                    }
                }
                include = ColorRamp.Interpolate(k, false);
                symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
                if (!symb.IsOutline)
                {
                    symb.Outline.Color = symb.FillColor;
                }
            }
            else if (LayerOption == 4)
            {
                if (UseTimeRelease)
                {
                    include = ColorRamp.Interpolate((float)drf.DayStart);
                }
                else
                {
                    if (m_model.LPTModule.Times != null && Utilities.IsBetween(timeIdx, 0, m_model.LPTModule.Times.Length - 1))
                    {
                        include = ColorRamp.Interpolate((float)m_model.LPTModule.Times[TimeIdx] - (float)drf.DayStart);
                    }
                }
                symb.FillColor = Color.FromArgb((int)ColorRamp.Opacity, include);
            }
            return symb.FillColor;
        }

        #region 3D OpenGL Drawing Methods

        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            // Stores the viewer, time and time index, then rebuilds the buffers. The viewer must
            // be a View3D because of the cast below.
            m_viewer = viewer;
            Time = time;
            TimeIdx = timeIdx;
            base.UpdateTransformations(viewer);

            UpdateVBO((EVRALIX.Common.OpenGL.View3D)m_viewer);
        }

        public void UpdateVBO(View3D viewer, bool useNormals = false)
        {
            // Rebuilds the 3D point and track arrays from scratch for the current time, then
            // uploads them. Drifters must hold at least one entry because Drifters[0] is read.
            m_viewer = viewer;
            var I = 1 / 255f;
            ParticleCount = 0;
            float alpha = 1;
            m_vertices_LPT = new List<Vector3>();
            m_colors_LPT = new List<Vector4>();
            m_indices_LPT = new List<int>();
            m_verticesTrack_LPT = new List<Vector3>();
            m_colorsTrack_LPT = new List<Vector4>();
            m_indicesTrack_LPT = new List<int>();
            // Track vertex counter: -1 means no vertex added yet, so the first vertex gets index
            // 0.
            int idx = -1;
            int l = Drifters[0].X.Length;
            bool b = false;
            bool isTrack = false;
            EEDrifterGroup drifter = new EEDrifterGroup(this.Model, 0);
            int i;
            int j = 0;
            SymbolObject symbIC = new SymbolObject();
            SymbolObject symbP = new SymbolObject();
            int tex_id = symbIC.SymbolTexture();
            List<DrifterPosition> tmpDrifters = null;
            for (int g = 1; g <= this.m_driftergroup.Count; g++)
            {
                tmpDrifters = Drifters.Where(s => s.Group == g).ToList();
                drifter = this.m_driftergroup[g - 1];
                if (drifter.IsVisible)
                {
                    drifter.ShowTrack = drifter.DrifterTrace.Width == 0 || drifter.DrifterTrace.DashStyle == DashStyle.Custom || drifter.DrifterTrace.Color == Color.Transparent ? false : true;
                    symbP = drifter.Symbol;
                    this.DrawDriftersSymbols(viewer, drifter, tmpDrifters, symbP, ref idx);
                }
            }
            m_vertices = m_vertices_LPT.ToArray();
            m_colors = m_colors_LPT.ToArray();
            // Track arrays are kept only when tracks are drawn as lines; otherwise they are set to
            // null and no track is drawn.
            if (TimeOption != 0 && !UseSymbTrack)
            {
                m_verticesTrack = m_verticesTrack_LPT.ToArray();
                m_colorsTrack = m_colorsTrack_LPT.ToArray();
                m_indicesTrack = m_indicesTrack_LPT.ToArray();
            }
            else
            {
                m_verticesTrack = null;
                m_colorsTrack = null;
                m_indicesTrack = null;
            }
            // Uploads the arrays, then clears the display list so the immediate-mode path
            // recompiles.
            UpdateVBO();//Move the VBO into the 3D viewer, so that viewer can check for VBO clean up.
            base.ClearDisplayList();
        }

        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            // Sets up blending, smoothing and polygon state, then draws points through the best
            // path the context supports. That is buffers with the shader at version 1500 or above,
            // client vertex arrays from 1100, and immediate mode below that. Client vertex array
            // state is pushed and popped around the draw.
            if (!m_visible)
                return;
            base.UpdateTransformations(viewer);
            GL.PointSize(10);

            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);

            if (m_cullface)
                GL.Enable(EnableCap.CullFace);

            GL.FrontFace(m_frontface);

            if (Light.LightOn && m_material != null && m_material.UseMaterial)
                m_material.Setup();

            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.PointSmooth);
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.Multisample);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            if (m_wireframe)
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            }
            else
            {
                GL.PolygonMode(MaterialFace.Front, m_frontmode);
                GL.PolygonMode(MaterialFace.Back, m_backmode);
            }

            // A texture is bound only when texturing is already enabled and the layer has a
            // texture id and texture coordinates.
            bool bindTexture = GL.IsEnabled(EnableCap.Texture2D);
            bindTexture = bindTexture && m_texId > 0 &&
                            m_texcoords != null && m_texcoords.Length > 0;

            if (bindTexture)
            {
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, m_texId);
            }

            if (viewer.VersionGL >= 1500)
            {
                DrawVBO(viewer, PrimitiveType.Points, false, selectionMode);
            }
            else if (viewer.VersionGL >= 1100)
            {
                DrawVertexArrays(viewer, PrimitiveType.Points, false, selectionMode);
            }
            else
            {
                DrawImmediate(viewer, PrimitiveType.Points, false, selectionMode);
            }

            if (bindTexture)
            {
                GL.BindTexture(TextureTarget.Texture2D, 0);
            }

            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.LineSmooth);
            GL.Disable(EnableCap.Multisample);

            if (!m_wireframe && m_cullface)
                GL.Disable(EnableCap.CullFace);

            GL.PopClientAttrib();
        }

        /// <summary>
        /// Clears all the vbo buffers and deletes memory of object
        /// </summary>
        public override void ClearVBO()
        {


            //Clear all vbo buffers
            base.ClearVBO();
            ClearVBOTrack();
        }

        public virtual void ClearVBOTrack()
        {
            // Deletes the track buffers in slots 1 to 5 (slot 0 is a count, not a buffer), zeros
            // all slots and deletes the track vertex array.
            for (int i = 1; i < m_vboTrack.Length; i++)
            {
                if (m_vboTrack[i] > 0)
                    GL.DeleteBuffers(1, ref m_vboTrack[i]);
            }

            //Reinitialize the values
            System.Array.Clear(m_vboTrack, 0, m_vboTrack.Length);

            if (m_vaoTrack[0] > 0)
            {
                GL.DeleteVertexArrays(1, ref m_vaoTrack[0]);
                m_vaoTrack[0] = 0;
            }
        }

        /// <summary>
        /// Uploads the track colors, vertices and indices into slots 5, 1 and 2 when the context
        /// supports buffers. The index count is stored in slot 0 in any case. It must run after
        /// UpdateVBO has filled the track arrays.
        /// </summary>
        public virtual void LoadVBOTrack()
        {
            //Make sure our extension VBO is supported on the viewer.
            //OpenGL Core version is greator than 1.5
            //http://www.opengl.org/registry/specs/ARB/vertex_buffer_object.txt
            if (m_viewer.VersionGL >= 1500)
            {
                //Load Color Array
                if (m_colorsTrack != null)
                {
                    m_vboTrack[5] = SetArrayBuffer<Vector4>(
                        m_colorsTrack, Vector4.SizeInBytes,
                        "Color array is not loaded correctly");
                }

                //Load Vertex Array
                if (m_verticesTrack != null)
                {
                    m_vboTrack[1] = SetArrayBuffer<Vector3>(
                        m_verticesTrack, Vector3.SizeInBytes,
                        "Vertex array is not loaded correctly");
                }
                if (m_indicesTrack != null)
                {
                    m_vboTrack[2] = SetElementArrayBuffer(
                        m_indicesTrack,
                        "Element array is not loaded correctly");
                }
            }

            // Store the number of vertices and indices for drawing.
            //
            if (m_indicesTrack != null) m_vboTrack[0] = m_indicesTrack.Length;
        }
        /// <summary>
        /// Loads the vertex array buffers for use in the VBO objects.
        /// </summary>
        /// <remarks>
        /// This routine needs to be called after arrays are populated and any time the arrays are changed.
        /// </remarks>

        public override void LoadVBO()
        {

            if (m_viewer.VersionGL >= 1500)//Use shader
            {
                // Attribute locations: position at 0 and color at 1. They are stored in m_vao[1]
                // and m_vao[5] and bound by name when the shader is linked.
                m_vao[1] = 0;
                m_vao[5] = 1;
                var attribLocation = new Dictionary<int, string>
                        {
                            {m_vao[1],"position" },
                            {m_vao[5],"color" }
                        };
                m_shader = EVRALIX.Common.OpenGL.Shader.CreateProgram(srcVertexShader, srcFragmentShader, "", attribLocation);

                //Initialize vertex array buffer - positions of the vertices                
                GL.GenBuffers(1, out m_vbo[1]);
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
                GL.BufferData(BufferTarget.ArrayBuffer,
                        m_vertices.Length * Vector3.SizeInBytes,
                        m_vertices, BufferUsageHint.StaticDraw);

                GL.GenBuffers(1, out m_vbo[5]);
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[5]);
                GL.BufferData(BufferTarget.ArrayBuffer,
                    m_colors.Length * Vector4.SizeInBytes,
                    m_colors, BufferUsageHint.StaticDraw);

                // The vertex array records both attribute pointers, so DrawVBO only has to bind
                // it. The normalized flag has no effect on float data.
                GL.GenVertexArrays(1, out m_vao[0]);
                GL.BindVertexArray(m_vao[0]);

                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
                GL.VertexAttribPointer(m_vao[1], 3, VertexAttribPointerType.Float, true, 0, 0);
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[5]);
                GL.VertexAttribPointer(m_vao[5], 4, VertexAttribPointerType.Float, true, 0, 0);
            }

            // m_vbo[0] holds the vertex count; points need no index buffer.
            m_vbo[0] = m_vertices.Length; //removed the Indices Array stuff, not needed for point drawings.
            LoadVBOTrack();
        }

        /// <summary>
        /// Draws the GeoModel using VBO objects
        /// </summary>
        public override void DrawVBO(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
        {
            // m_vboTrack[0] is the track index count, so this rebuild also runs whenever no track
            // lines exist.
            if (m_vboTrack[0] == 0 || m_vboTrack[1] == 0)
            {
                Update3D(viewer, Time, TimeIdx);
            }
            // Draw Symbols
            GL.Enable(EnableCap.ProgramPointSize);
            GL.UseProgram(m_shader);

            Matrix4 modelview = Matrix4.Identity;
            GL.GetFloat(GetPName.ModelviewMatrix, out modelview);
            Matrix4 projection = Matrix4.Identity;
            GL.GetFloat(GetPName.ProjectionMatrix, out projection);
            Matrix4 MVP = Matrix4.Identity;
            // The fixed-function modelview and projection matrices are read back and combined, so
            // the shader's points line up with the rest of the scene.
            Matrix4 pvm = MVP * projection * modelview;

            int vpIdx = GL.GetUniformLocation(m_shader, "MVP");
            GL.UniformMatrix4(vpIdx, false, ref pvm);

            GL.EnableVertexAttribArray(m_vao[1]);
            GL.EnableVertexAttribArray(m_vao[5]);

            GL.BindVertexArray(m_vao[0]);
            GL.DrawArrays(type, 0, m_vertices.Length);

            GL.DisableVertexAttribArray(m_vao[5]);
            GL.DisableVertexAttribArray(m_vao[1]);
            GL.Disable(EnableCap.ProgramPointSize);
            GL.UseProgram(0);

            // Tracks are drawn afterwards as indexed line pairs through the fixed pipeline.
            DrawVBOTrack(viewer, PrimitiveType.Lines, false, selectionMode);
        }

        public virtual void DrawVBOTrack(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
        {
            // Draws track segments from the buffers as index pairs. Nothing is drawn without
            // indices or vertices, or without an element buffer outside selection mode. Normals,
            // texture coordinates or colors are enabled from their slots when present.
            if (m_vboTrack[0] == 0 || m_vboTrack[1] == 0)
            {
                return;
            }

            if (m_vboTrack[2] == 0 && !selectionMode)
            {
                return;
            }

            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.PointSmooth);
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.Multisample);
            Viewer.SetLineStyle(this.Style);

            if (!selectionMode)
            {
                if (m_vboTrack[3] != 0)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, m_vboTrack[3]);
                    GL.NormalPointer(NormalPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.NormalArray);
                }

                // Texture coordinates take precedence over colors when texturing is requested and
                // their buffer exists.
                if (m_vboTrack[4] != 0 & texturing)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, m_vboTrack[4]);
                    GL.TexCoordPointer(2, TexCoordPointerType.Float, 2 * sizeof(float), IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.TextureCoordArray);
                }
                else if (m_vboTrack[5] != 0)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, m_vboTrack[5]);
                    GL.ColorPointer(4, ColorPointerType.Float, Vector4.SizeInBytes, IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.ColorArray);
                }
            }

            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vboTrack[1]);
            GL.VertexPointer(3, VertexPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
            GL.EnableClientState(ArrayCap.VertexArray);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_vboTrack[2]);
            GL.DrawElements(type, m_vboTrack[0], DrawElementsType.UnsignedInt, IntPtr.Zero);

            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.LineSmooth);
            GL.Disable(EnableCap.Multisample);
            GL.Disable(EnableCap.LineStipple);
        }

        /// <summary>
        /// Draws the GeoModel using vertex arrays
        /// </summary>
        public override void DrawVertexArrays(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
        {
            // Draws points from client-side arrays with the shader bound, then draws track
            // segments through the index pairs.
            GL.UseProgram(m_shader);

            Matrix4 modelview = Matrix4.Identity;
            GL.GetFloat(GetPName.ModelviewMatrix, out modelview);
            Matrix4 projection = Matrix4.Identity;
            GL.GetFloat(GetPName.ProjectionMatrix, out projection);
            Matrix4 MVP = Matrix4.Identity;
            Matrix4 pvm = MVP * projection * modelview;

            int vpIdx = GL.GetUniformLocation(m_shader, "MVP");
            GL.UniformMatrix4(vpIdx, false, ref pvm);

            GL.EnableVertexAttribArray(0);
            GL.EnableVertexAttribArray(1);
            GL.EnableClientState(ArrayCap.ColorArray);
            GL.ColorPointer(4, ColorPointerType.Float, 0, m_colors);
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);

            //Draws the particle
            GL.DrawArrays(type, 0, m_vertices.Length);

            //Draws the trace of the particle
            if (m_indicesTrack != null && m_indicesTrack.Length > 0)
            {
                GL.ColorPointer(4, ColorPointerType.Float, 0, m_colorsTrack);
                GL.EnableClientState(ArrayCap.VertexArray);
                GL.VertexPointer(3, VertexPointerType.Float, 0, m_verticesTrack);
                // The track is drawn through the index pairs into the track vertex array.
                GL.DrawElements(PrimitiveType.Lines, m_indicesTrack.Length, DrawElementsType.UnsignedInt, m_indicesTrack);
            }

            GL.DisableClientState(ArrayCap.VertexArray);
            if (m_colors != null)
            {
                GL.DisableClientState(ArrayCap.ColorArray);
            }
            GL.DisableVertexAttribArray(1);
            GL.DisableVertexAttribArray(0);
            GL.UseProgram(0);
        }

        /// <summary>
        /// Draws the GeoModel using immediate mode graphics commands
        /// </summary>
        public override void DrawImmediate(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
        {
            // Draws points and track segments one vertex at a time, compiled into a display list
            // unless animating, then replays the list. Track indices outside the color or vertex
            // arrays are skipped.
            if (m_vertices == null)
                return;
            if (m_gl_id < 0)
            {
                int l = m_vertices.Length;

                if (!viewer.IsAnimate)
                {
                    // Generate a display list id, and define a list
                    BeginDisplayList();
                }

                if (l > 0)
                {
                    GL.Begin(type);

                    for (int j = 0; j < l; j++)
                    {
                        if (m_colors != null)
                        {
                            GL.Color4(m_colors[j]);
                        }
                        GL.Vertex3(m_vertices[j]);
                    }

                    GL.End();

                    if (m_indicesTrack != null && m_indicesTrack.Length > 0)
                    {
                        GL.Begin(PrimitiveType.Lines);
                        for (int j = 0; j < m_indicesTrack.Length; j++)
                        {
                            if (m_colorsTrack != null)
                            {
                                if (m_indicesTrack[j] < m_colorsTrack.Length)
                                {
                                    GL.Color4(m_colorsTrack[m_indicesTrack[j]]);
                                }
                            }

                            if (m_verticesTrack != null)
                            {
                                if (m_indicesTrack[j] < m_verticesTrack.Length)
                                {
                                    GL.Vertex3(m_verticesTrack[m_indicesTrack[j]]);
                                }
                            }
                        }
                        GL.End();
                    }
                }

                if (!viewer.IsAnimate)
                {
                    // Now we're done with the definition, make sure OpenGL knows we're done.
                    EndDisplayList();
                }
            }

            //actually draw  the shape
            CallDisplayList();
        }

        #endregion

        #endregion

        #region APPDATA let APPDATA retrieve or save

        /// <summary>
        /// Gets and sets ia.ini file values
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            // Writes layer settings as key=value lines, then one [Drifter_n] section per group,
            // numbered from 1. Some keys differ from the field names: ShowExist for ShowExit,
            // ShowIC for ShowIP, and Use_OpenGL_Point for NoSymStyle. ReadIniFile reads the same
            // keys.
            base.WriteIniFile(fo, Section);
            fo.WriteLine("Min={0}", m_min);
            fo.WriteLine("Max={0}", m_max);
            fo.WriteLine("ShowExist={0}", ShowExit);
            fo.WriteLine("ShowIC={0}", ShowIP);
            fo.WriteLine("UseSymbTrack={0}", UseSymbTrack);
            fo.WriteLine("UseOpacity={0}", UseOpacity);
            fo.WriteLine("Use_OpenGL_Point={0}", NoSymStyle);
            fo.WriteLine("TimeOption={0}", TimeOption);
            fo.WriteLine("UseTimeRelease={0}", UseTimeRelease);
            fo.WriteLine("ToleraceWid={0}", ToleraceWid);
            fo.WriteLine("UseTolerance={0}", UseTolerance);
            fo.WriteLine("LayerOption={0}", LayerOption);
            fo.WriteLine("UseTimeRelease={0}", UseTimeRelease);
            fo.WriteLine("Outline_Domain={0}", IsDomain_Outline);//For efdc/WQ and LPT, exporting grid
            IniFile.WriteColor(fo, "BGColor={0}", BGColor);

            //Global for IC                        
            int i = 0;
            foreach (EEDrifterGroup drifter in m_driftergroup)
            {
                i++;
                string section = string.Format("[Drifter_{0}]", i);
                fo.WriteLine(section);
                drifter.WriteEEFile(fo);
            }
        }

        public override void WriteIniFile(IniFile fi, string Section)
        {
            // The IniFile variant writes only the range and the interpolation flag before the base
            // settings.
            fi.WriteDouble(Section, "Min", m_min);
            fi.WriteDouble(Section, "Max", m_max);
            fi.WriteBoolean(Section, "Interp", m_interp);
            base.WriteIniFile(fi, Section);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Missing keys fall back to defaults: 0 for the range, false for the flags, and the
            // current value for the outline flag.
            m_min = (float)fi.ReadDouble(Section, "Min", 0);
            m_max = (float)fi.ReadDouble(Section, "Max", 0);
            ShowExit = fi.ReadBoolean(Section, "ShowExist", false);
            ShowIP = fi.ReadBoolean(Section, "ShowIC", false);
            UseSymbTrack = fi.ReadBoolean(Section, "UseSymbTrack", false);
            UseOpacity = fi.ReadBoolean(Section, "UseOpacity", false);
            NoSymStyle = fi.ReadBoolean(Section, "Use_OpenGL_Point", false);
            m_interp = fi.ReadBoolean(Section, "Interp", false);
            TimeOption = fi.ReadInteger(Section, "TimeOption", 0);
            UseTimeRelease = fi.ReadBoolean(Section, "UseTimeRelease", false);
            ToleraceWid = fi.ReadInteger(Section, "ToleraceWid", 0);
            UseTolerance = fi.ReadBoolean(Section, "UseTolerance", false);
            IsDomain_Outline = fi.ReadBoolean(Section, "Outline_Domain", IsDomain_Outline);
            BGColor = fi.ReadColor(Section, "BGColor", "ffffe0");

            // Without an LPT module, the group sections, base settings and LayerOption are not
            // read, and ReDraw does not run.
            if (m_model.LPTModule == null)
                return;

            int i = 0;
            foreach (EEDrifterGroup drifter in m_driftergroup)
            {
                i++;
                // Group sections are read by position, so the file's Drifter_n sections must
                // follow the layer's group order.
                drifter.ReadIniFile(fi, string.Format("Drifter_{0}", i), true);
            }
            base.ReadIniFile(fi, Section);
            // LayerOption is read after the base settings, and ReDraw then runs with everything
            // loaded.
            LayerOption = fi.ReadInteger(Section, "LayerOption", 0);
            ReDraw();
        }

        #endregion
    }
}
