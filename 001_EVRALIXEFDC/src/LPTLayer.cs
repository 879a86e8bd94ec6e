/*
 * Builds the LPT layer from the model's LPT module and provides its legend, settings copy,
 * color-range upkeep, property editing and export commands. The public constructor copies each
 * drifter group and each released particle, numbering particles from 1 to match the 1-based sample
 * IDs that PlacePosition maps back to list indices. UpdateIC rebuilds the same two lists. Color
 * limits pass through SetAutoColorRange into the ramp, or back from it when manual, and
 * SetViewColorRange narrows them to a view region. Exports read slot 1 of each drifter for current
 * positions, or ask the LPT_LLA parameter step by step for whole tracks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;

using NetTopologySuite.Geometries;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC
{
    public partial class LPTLayer: EVRALIX.EFDC_Layer
    {
        #region Constructor

        public LPTLayer(int id, Model model): base(id, model)
        {
            InitContexMenu();
            m_type = LayerType.Particle; ;
            ID = id;
            FixedLayer = true;
            LayerOption = 0;        
            DOCutoff = 0;
            IsLegendOn = true;
            // The layer and cell counts are copied once here and bound the layer walk and the
            // valid L range.
            m_kc = m_model.Grid.KC;
            m_lc = m_model.Grid.LC;

            m_driftergroup = new List<EEDrifterGroup>();
            // read LPT drifter groups
            int i = 0;
            // Each module group is copied through Get into a new group object, in the module's
            // order.
            foreach (EEDrifterGroup eeDrifter in model.LPTModule.DrifterGroup)
            {
                var temp = new EEDrifterGroup(Model, i);
                temp.Get(eeDrifter);
                m_driftergroup.Add(temp);
                i++;
            }

            Drifters = new List<DrifterPosition>();

            // read LPT released particles
            i = 0;
            foreach (DrifterPosition drf in model.LPTModule.Drifters)
            {
                i++;
                // Each drifter starts with two slots: slot 0 for the seed and slot 1 for the
                // current position.
                DrifterPosition drifter = new DrifterPosition(Model, 2);
                drifter.Get(drf);
                // IDs run from 1 in the module's order.
                drifter.ID = i;
                Drifters.Add(drifter);
            }

            if (m_model != null)
            {
                // The layer's bounds are set to the grid extent, which Zoom to Layer uses.
                Bounds.SetLimX(model.Grid.Xmin, model.Grid.Xmax);
                Bounds.SetLimY(model.Grid.Ymin, model.Grid.Ymax);
            }
            Objects = new List<object>();
        }

        /// <summary>
        /// Creates a lightweight LPT layer by ID or as a parent layer (non-grid specific rendering).
        /// </summary>
        protected LPTLayer(int id, Model model, int kc, int lc) : base(id)
        {
            // This lighter constructor skips the module copy and the context menu, leaving the
            // groups and drifters empty.
            m_model = model;           //store the identity of the module
            m_kc = kc;
            m_lc = lc;
            m_driftergroup = new List<EEDrifterGroup>();
            Drifters = new List<DrifterPosition>();
            Objects = new List<object>();
        }
        #endregion

        /// <summary>
        /// Legend for the LPT layer: color ramps (one per group for release time) unless the
        /// particles are colored by group or not at all, then one drifter marker per group.
        /// </summary>
        public override LegendContent GetLegend()
        {
            // No parameter means no legend.
            var par = Parameter;
            if (par == null) return null;
            var ramp = ColorRamp;
            string fmt = Format;

            // Group or no coloring shows drifter markers; every other coloring shows a ramp.
            bool continuous = par.ID != Parameters.DrifterMap || (LayerOption != -999 && LayerOption != (int)LPTColorBy.None && LayerOption != (int)LPTColorBy.byGrp);

            var items = new List<LegendItem>();
            // A ramp is shown unless the parameter is the drifter map and LayerOption is −999, no
            // color-by or group coloring; those cases show one drifter marker per entry.
            if (continuous)
            {
                var stops = ColorRampConverter.ToRectStops(ramp);
                // Release-time coloring gives one ramp per group. An automatic ramp labels it with
                // that group's DayStart/DayEnd, and a manual one with the ramp's limits.
                if (LayerOption == (int)LPTColorBy.byTime && UseTimeRelease)
                {
                    for (int i = 0; i < DrifterGroup.Count; i++)
                    {
                        EEDrifterGroup grp = DrifterGroup[i];
                        string min = ramp.IsAuto ? grp.DayStart.ToString(fmt) : ramp.MinValue.ToString(fmt);
                        string max = ramp.IsAuto ? grp.DayEnd.ToString(fmt) : ramp.MaxValue.ToString(fmt);
                        items.Add(new LegendLptRamp(LptTimeReleaseCaption(grp), stops, min, max));
                    }
                }
                else
                {
                    // With view auto-scaling the labels show the visible-region range, otherwise
                    // the data range, both converted through DisplayValue.
                    string minVal = IsAutoScaleView ? par.DisplayValue(MinView).ToString(fmt) : par.DisplayValue(Min).ToString(fmt);
                    string maxVal = IsAutoScaleView ? par.DisplayValue(MaxView).ToString(fmt) : par.DisplayValue(Max).ToString(fmt);
                    items.Add(new LegendLptRamp(LptRampCaption(par), stops, minVal, maxVal));
                }
            }
            else
            {
                // Group coloring lists every visible group; otherwise one entry is built from the
                // first group.
                int n = LayerOption == (int)LPTColorBy.byGrp ? DrifterGroup.Count : 1;
                // TimeOption 0 shows no track pen in the legend, and a group without an ID gets
                // none either.
                bool allTimesteps = TimeOption == 0;
                for (int i = 0; i < n; i++)
                {
                    if (i >= DrifterGroup.Count) break;
                    EEDrifterGroup grp = DrifterGroup[i];
                    if (LayerOption == (int)LPTColorBy.byGrp && !grp.IsVisible) continue; // hidden groups are skipped

                    PenStyle? track = allTimesteps || string.IsNullOrEmpty(grp.ID) ? (PenStyle?)null : MapLayerBridge.ToPenStyle(grp.DrifterTrace);
                    LegendGlyph ic = ShowIP ? LegendGlyphs.FromDrifterSymbol(grp.SymbolIC, NoSymStyle) : null;
                    LegendGlyph current = LegendGlyphs.FromDrifterSymbol(grp.Symbol, NoSymStyle);
                    items.Add(new LegendDrifter(LptDrifterCaption(grp), track, ic, current, allTimesteps, NoSymStyle));
                }
            }

            // Returns null rather than an empty legend.
            return items.Count == 0 ? null : new LegendContent(Name, items);
        }
        // Legend captions.
        private string LptTimeReleaseCaption(EEDrifterGroup grp)
        {
            // The caption is the group ID with a suffix for time coloring or for the track option.
            string s = string.Format("{0}", grp.ID);
            if (LayerOption == (int)LPTColorBy.byTime)
                s += UseTimeRelease ? " [Date Released]" : " [Elapsed Time]";
            else if (TimeOption == 1)
                s = s + ", Track: Last " + TimeLen.ToString() + " hrs";
            else if (TimeOption == 3)
                s += ", Track: To Current Time";
            else if (TimeOption == 0)
                s = s ?? "";
            else if (TimeOption == 2)
                s += "Entire Track";
            return s;
        }

        private string LptRampCaption(Parameter.Parameter par)
        {
            string s = Name;
            if (par.ID == Parameters.DrifterMap)
            {
                // Each numbered coloring option gets a fixed caption, and the track option is
                // appended after it.
                if (LayerOption == 1) s = "Particles Colored by Elevation";
                else if (LayerOption == 2) s = "Particles Colored by Depth";
                else if (LayerOption == 3) s = "Particles Colored by Layer";
                else if (LayerOption == 4) s = par.Name + (UseTimeRelease ? " [Date Released]" : " [Elapsed Time]");

                if (TimeOption == 1)
                    s = s + ", Track: Last " + TimeLen.ToString() + " hrs";
                else if (TimeOption == 3)
                    s += ", Track: To Current Time";
                else if (TimeOption == 0)
                    s = s ?? "";
                else if (TimeOption == 2)
                    s += "Entire Track";
            }
            else
            {
                // Other parameters use the layer name, with display units appended when present.
                s = par.DisplayUnits != null ? Name + par.DisplayUnits.AsPrefix() : Name;
            }
            return s;
        }

        private string LptDrifterCaption(EEDrifterGroup grp)
        {
            string s;
            // Group coloring captions each entry with its group ID; otherwise the caption
            // describes the track option.
            if (LayerOption == (int)LPTColorBy.byGrp) s = grp.ID;
            else
            {
                s = Name;
                if (LayerOption == (int)LPTColorBy.byTime)
                    s += UseTimeRelease ? " [Date Released]" : " [Elapsed Time]";
                else if (TimeOption == 1)
                    s = "Particles: Last " + TimeLen.ToString() + " hrs";
                else if (TimeOption == 3)
                    s = "Particles: To Current Time";
                else if (TimeOption == 0)
                    s = "Particles: Current Time";
                else if (TimeOption == 2)
                    s = "Entire Track";
            }
            return s;
        }
        
        /// <summary>
        /// Rebuilds the groups and drifters from the module the same way the constructor does,
        /// discarding any bound track data and current or exit flags.
        /// </summary>
        public void UpdateIC()
        {
            m_driftergroup = new List<EEDrifterGroup>();
            // read LPT drifter groups
            int i = 0;
            foreach (EEDrifterGroup eeDrifter in m_model.LPTModule.DrifterGroup)
            {
                var temp = new EEDrifterGroup(Model, i);
                temp.Get(eeDrifter);
                m_driftergroup.Add(temp);
                i++;
            }

            Drifters = new List<DrifterPosition>();

            // read LPT released particles
            i = 0;
            foreach (DrifterPosition drf in m_model.LPTModule.Drifters)
            {
                i++;
                DrifterPosition drifter = new DrifterPosition(Model, 2);
                drifter.Get(drf);
                drifter.ID = i;
                Drifters.Add(drifter);
            }
        }

        /// <summary>
        /// Copies another LPT layer's render settings. Group settings are copied by position, one
        /// for each group of this layer, and the copy returns before the base update when there is
        /// no LPT module.
        /// </summary>
        public override void UpdateSetting(object lyr)
        {
            if (lyr is LPTLayer)
            {
                LPTLayer ll = (LPTLayer)lyr;

                m_min = ll.Min;
                m_max = ll.Max;
                ShowExit = ll.ShowExit;
                ShowIP = ll.ShowIP;
                UseSymbTrack = ll.UseSymbTrack;
                UseOpacity = ll.UseOpacity;
                NoSymStyle = ll.NoSymStyle;
                m_interp = ll.m_interp;
                TimeOption = ll.TimeOption;
                UseTimeRelease = ll.UseTimeRelease;
                ToleraceWid = ll.ToleraceWid;
                UseTolerance = ll.UseTolerance;
                IsDomain_Outline = ll.IsDomain_Outline;
                BGColor = ll.BGColor;

                if (m_model.LPTModule == null) return;

                int i = 0;
                foreach (EEDrifterGroup eeDrifter in m_driftergroup)
                {
                    eeDrifter.Get(ll.DrifterGroup[i]);
                    i++;
                }
            }
            base.UpdateSetting(lyr);
        }

        /// <summary>
        /// Sentinels that no value replaced become NaN. An automatic ramp takes the limits and
        /// paints values beyond them with the end colors; a manual ramp's limits are copied back
        /// into m_min/m_max.
        /// </summary>
        public void SetAutoColorRange()
        {
            if (m_min == float.MaxValue) m_min = float.NaN;
            if (m_max == float.MinValue) m_max = float.NaN;
            if (m_colorramp.IsAuto)
            {
                m_colorramp.SetLimits(m_min, m_max);
                m_colorramp.OverColor = m_colorramp.Interpolate(m_max);
                m_colorramp.UnderColor = m_colorramp.Interpolate(m_min);
            }
            else
            {
                m_max = m_colorramp.MaxValue;
                m_min = m_colorramp.MinValue;
            }
        }

        public void AutoScaleView()
        {
            // Recomputes the view range only when auto-scaling is on and a region has been set.
            if (m_autoScaleView && m_view != null)
            {
                SetViewColorRange(m_view);
            }
        }

        public void ClipRange()
        {
            if (IsClipRange)
            {
                foreach (DrifterPosition d in Drifters)
                {
                    if (TimeOption == 0)
                        ClipRangeLPT(d, -1);
                    else
                    {
                        for (int t = 0; t < d.L.Length; t++)
                            ClipRangeLPT(d, -1, t);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a flat region from two opposite corners at z 0.
        /// </summary>
        public void SetViewColorRange(double x1, double y1, double x2, double y2)
        {
            SetViewColorRange(ViewRegion.FromBounds(new EVRALIX.Bounds(new Point3D(x1, y1, 0), new Point3D(x2, y2, 0))));
        }

        public void SetViewColorRange(ViewRegion region)
        {
            m_view = region;
            // The region is stored even when auto-scaling is off, so enabling it later through
            // AutoScaleView reuses it.
            if (!m_autoScaleView || region == null) return;

            double x, y;
            int j = 0;

            m_minView = float.MaxValue;
            m_maxView = float.MinValue;

            // Each drifter is tested at slot 1, its current position in both bind modes.
            for (int i = 0; i < Drifters.Count; i++)
            {
                x = Drifters[i].X[1];
                y = Drifters[i].Y[1];
                if (region.Contains(x, y))
                {
                    SetColorByDrifterbyView(Drifters[i], -1);
                    j++;
                }
            }

            // With drifters inside, the ramp takes the view range and the backdrop is marked for a
            // rebuild. With none, the view range falls back to the data range and the ramp is left
            // unchanged.
            if (j > 0)
            {
                m_colorramp.SetLimits(m_minView, m_maxView);
                ClearDisplayList();
            }
            else
            {
                m_minView = m_min;
                m_maxView = m_max;
            }
        }

        /// <summary>
        /// Recomputes the data range from all drifters. Seeds count at step 0 or with ShowIP, and
        /// every track slot counts after step 0. A slot counts only with L in 1..m_lc and
        /// coordinates whose integer part is nonzero.
        /// </summary>
        public void Update2DH()
        {
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int t = 0;
            // Fixed-extent options are set here. Elevation and depth keep the sentinels so the
            // loop below can widen them.
            SetColorBy();
            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev) || LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                foreach (DrifterPosition drf in Drifters)
                {
                    if (TimeIdx == 0 || ShowIP)
                    {
                        t = 0;
                        if (drf.L[t] > 0 && drf.L[t] <= m_lc && (int)drf.X[t] != 0 && (int)drf.Y[t] != 0) SetColorByDrifterIC(drf);
                    }
                    if (TimeIdx > 0)
                    {
                        for (t = 0; t < drf.X.Length - 1; t++)
                        {
                            if (drf.L[t + 1] > 0 && drf.L[t + 1] <= m_lc && (int)drf.X[t + 1] != 0 && (int)drf.Y[t + 1] != 0) SetColorByDrifter(drf, -1, t);
                        }
                    }
                }
            }
            SetAutoColorRange();
        }

        /// <summary>
        /// After editing, the layer is redrawn and the backdrop marked stale. In 2D the range is
        /// rebuilt, then view scaling and clipping run before the manager refreshes and listeners
        /// hear of the change.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            if (m_parent != null) m_parent.Cursor = Cursors.WaitCursor;
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            ReDraw();
            ReDrawBG();
            if (!m_isView3D) Update2DH();
            AutoScaleView();
            ClipRange();
            m_manager.RefreshData(null);
            OnPropertiesChanged(sender, e);
            if (m_parent != null) m_parent.Cursor = Cursors.Default;
        }

        #region Context Menu

        /// <summary>
        /// Exports each drifter's current position to text or to a shapefile, chosen by the file's
        /// extension.
        /// </summary>
        public void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                if (Drifters == null)
                {
                    DialogService.Show("There is no Particle to Export!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SaveFileDialog m_dlg = new SaveFileDialog();
                m_dlg.Title = "Save Drifter Positions";
                m_dlg.Filter =
                    "Text Files (*.txt)|*.txt|" +
                    "Shapefile (*.shp)|*.shp|" +
                    "All Files (*.*)|*.*";
                m_dlg.FilterIndex = 1;
                m_dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();
                if (m_dlg.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(m_dlg.FileName));
                    string fileName = m_dlg.FileName;
                    string extension = Path.GetExtension(fileName).ToLowerInvariant();

                    // If no extension was provided, apply based on selected filter
                    if (extension == "")
                    {
                        // Without an extension the shapefile filter adds .shp and any other filter
                        // adds .dat, which then goes to the text writer.
                        extension = m_dlg.FilterIndex == 2 ? ".shp" : ".dat";
                        fileName += extension;
                    }

                    if (m_parent != null) m_parent.Cursor = Cursors.WaitCursor;

                    try
                    {
                        if (extension == ".shp")
                            ExportShapefile(fileName);
                        else
                            ExportTxt(fileName);
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(fileName, ex, false);
                    }

                    if (m_parent != null) m_parent.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a header, then one row per drifter whose slot 1 has both X and Y nonzero. The
        /// cell column is c.ID + 1 from GetEFDCIndex, or 0 when the point is in no cell.
        /// </summary>
        private void ExportTxt(string fileName)
        {
            int counter = 0;
            Cell c = null;
            using (var input = new StreamWriter(fileName))
            {
                if (_coordSys != null)
                {
                    input.WriteLine("*Projection={0}", _coordSys.WKT);
                }

                input.WriteLine("$ UTMZone: {0} ", m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                input.WriteLine("**********************************************************************");
                input.WriteLine("* Exported Coordinates Of Drifters            Julian time(Day): " + Time.ToString());
                input.WriteLine("*          XLA           YLA           ZLA    REL_Time    END_Time   GROUP       L");

                for (int i = 0; i < Drifters.Count; i++)
                {
                    // Logs progress every 5000 drifters.
                    if (i % 5000 == 0) LimitedLogger.Log("Export Drifter ID " + i.ToString());

                    if (Drifters[i].X[1] != 0 && Drifters[i].Y[1] != 0)
                    {
                        bool inIJ = m_model.LPTModule.GetEFDCIndex(Drifters[i].X[1], Drifters[i].Y[1], out c);
                        int li = inIJ ? c.ID + 1 : 0;

                        counter++;
                        input.WriteLine(" {0,13:F3} {1,13:F3} {2,13:F3} {3,11:F4} {4,11:F4} {5,7:D} {6,7:D}",
                            Drifters[i].X[1], Drifters[i].Y[1], Drifters[i].Z[1], Drifters[i].DayStart,
                            Drifters[i].DayEnd, Drifters[i].Group, li);
                    }
                }
            }
            LimitedLogger.Log("Exported " + counter.ToString() + " Particles to " + Path.GetFullPath(fileName));
        }

        /// <summary>
        /// Writes one point feature per drifter at slot 1, skipped only when both X and Y are zero.
        /// DrifterID is the zero-based list index.
        /// </summary>
        private void ExportShapefile(string fileName)
        {
            var geometryFactory = new NetTopologySuite.Geometries.GeometryFactory();
            var writer = new ShapefileDataWriter(fileName, geometryFactory);

            var header = new NetTopologySuite.IO.DbaseFileHeader();
            header.AddColumn("DrifterID", 'N', 10, 0);
            header.AddColumn("X", 'N', 18, 6);
            header.AddColumn("Y", 'N', 18, 6);
            header.AddColumn("Z", 'N', 12, 4);
            header.AddColumn("DayStart", 'N', 15, 6);
            header.AddColumn("DayEnd", 'N', 15, 6);
            header.AddColumn("Group", 'N', 8, 0);
            header.AddColumn("CellID", 'N', 10, 0);
            writer.Header = header;

            var features = new List<IFeature>();
            Cell c = null;

            for (int i = 0; i < Drifters.Count; i++)
            {
                if (i % 5000 == 0) LimitedLogger.Log("Export Drifter ID " + i.ToString());
                double x = Drifters[i].X[1];
                double y = Drifters[i].Y[1];
                if (x != 0 || y != 0)
                {
                    bool inIJ = m_model.LPTModule.GetEFDCIndex(x, y, out c);
                    int cellId = inIJ ? c.ID + 1 : 0;

                    var point = geometryFactory.CreatePoint(new NetTopologySuite.Geometries.CoordinateZ(x, y, Drifters[i].Z[1]));
                    var attrs = new AttributesTable
                    {
                        { "DrifterID", i },
                        { "X", x },
                        { "Y", y },
                        { "Z", (double)Drifters[i].Z[1] },
                        { "DayStart", Drifters[i].DayStart },
                        { "DayEnd", Drifters[i].DayEnd },
                        { "Group", Drifters[i].Group },
                        { "CellID", cellId }
                    };

                    features.Add(new Feature(point, attrs));
                }
            }

            writer.Write(features);

            // A UTM zone between −60 and 60, other than 0, writes the projection file from the
            // zone; otherwise the coordinate system's WKT is written when one exists.
            if (UtmZone != 0 && UtmZone >= -60 && UtmZone <= 60)
            {
                Projection.WriteProjectionFile(fileName, UtmZone);
            }
            else if (_coordSys != null)
            {
                System.IO.File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), _coordSys.WKT);
            }

            LimitedLogger.Log("Exported " + features.Count.ToString() + " Particles to " + Path.GetFullPath(fileName));
        }
        
        /// <summary>
        /// Tests each drifter in Objects at its display slot, and at its seed as well while its
        /// TimeIdx is 0, before falling back to the base grid lookup.
        /// </summary>
        public override object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            int li = 1;
            foreach (object obj in Objects)
            {
                if (obj is DrifterPosition)
                {
                    DrifterPosition d = (DrifterPosition)obj;
                    li = TimeOption == 0 ? 1 : d.X.Length - 1;

                    Point3D p = new Point3D(d.X[li], d.Y[li], (double)d.Z[li]);
                    if (p.IsCloseTo(point, tolerance)) return d;

                    // Also match the release start position while the drifter is at its first timestep.
                    if (d.TimeIdx == 0)
                    {
                        p = new Point3D(d.X[0], d.Y[0], (double)d.Z[0]);
                        if (p.IsCloseTo(point, tolerance)) return d;
                    }
                }
            }

            object cell = base.GetGridCellAtPoint(point, tolerance);
            if (cell != null) return cell;

            return null;
        }


        /// <summary>
        /// Exports every drifter track by querying the LPT_LLA parameter at each model time. The
        /// .p2d format writes a "* Track" header and one row per step for each drifter; other
        /// extensions write one row per step with all positions side by side.
        /// </summary>
        public void ExportAllDriftersClick(object sender, EventArgs e)
        {
            var m_par = (ParticlePosition)Model.GetParameter(Parameters.LPT_LLA);
            var m_drifters = Model.LPTModule.Drifters;
            try
            {
                if (m_drifters == null)
                {
                    DialogService.Show("There is no Particle to Export!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SaveFileDialog m_dlg = new SaveFileDialog();
                m_dlg.Title = "Save Drifter Positions";
                m_dlg.Filter =
                    "Data Files (*.dat)|*.dat|" +
                    "P2D Files (*.p2d)|*.p2d|" +
                    "All Files (*.*)|*.*";
                m_dlg.FilterIndex = 1;
                m_dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();
                if (m_dlg.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(m_dlg.FileName));
                    string fileName = m_dlg.FileName;
                    string extension = Path.GetExtension(fileName);
                    // If no extension was provided, apply based on selected filter
                    if (Path.GetExtension(fileName) == "")
                    {
                        fileName = fileName + ".dat";
                    }

                    try
                    {
                        if (m_parent != null) m_parent.Cursor = Cursors.WaitCursor;

                        using (var input = new StreamWriter(fileName.ToString()))
                        {
                            if (_coordSys != null)
                            {
                                input.WriteLine("*Projection={0}", _coordSys.WKT);
                            }

                            input.WriteLine("$ UTMZone: {0} ", m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                            if (extension.ToLower() == ".p2d")
                            {
                                bool isDrftTitle = false;
                                foreach (DrifterPosition d in Drifters)
                                {
                                    isDrftTitle = false;
                                    for (int i = 0; i < Model.LPTModule.Times.Length; i++)
                                    {
                                        if (Utilities.AskToESC("Loading Data")) break;
                                        if (Utilities.isEscape) break;

                                        // In the .p2d branch the data is fetched once per drifter
                                        // per time step, so the work grows as drifters × steps.
                                        List<DrifterPosition>[] results = m_par.GetData(Model.LPTModule.Times[i], TimeOption, TimeLen);
                                        if (results == null || results.Length == 0 || results[0] == null || results[0].Count <= 0 || results[0][0] == null) continue;

                                        string line = "";
                                        string time = string.Format("{0:F4}      ", Model.LPTModule.Times[i]);
                                        bool valid2 = false;
                                        for (int j = 0; j < results[0].Count; j++)
                                        {
                                            if (results[0][j].ID == d.ID)
                                            {
                                                double xp = results[0][j].X[0];
                                                double yp = results[0][j].Y[0];
                                                double zp = results[0][j].Z[0];
                                                line = line + string.Format(" {0,15:F3} {1,15:F3} {2,15:F3}", xp, yp, results[0][j].Z[0]);
                                                valid2 = true;
                                            }
                                        }
                                        if (!isDrftTitle && valid2)
                                        {
                                            input.WriteLine(string.Format("* Track: {0}", d.ID));
                                            isDrftTitle = true;
                                        }
                                        if (valid2)
                                            input.WriteLine(line);
                                    }
                                }
                            }
                            else
                            {
                                input.WriteLine("**********************************************************************");
                                string s = "*  Julian time(Day)";
                                s += string.Format(" {0,8} {1,10} {2,17}", "X1", "Y1", "Z1");
                                // Column headers run from X1/Y1/Z1 to one triple per module
                                // drifter, while each row lists the positions returned for that
                                // step in their returned order.
                                for (int i = 2; i < m_drifters.Count + 1; i++)
                                {
                                    s = s + string.Format(" {0,15} {1,15} {2,15}", "X" + i, "Y" + i, "Z" + i);
                                }
                                input.WriteLine(s);

                                for (int i = 0; i < Model.LPTModule.Times.Length; i++)
                                {
                                    List<DrifterPosition>[] results = m_par.GetData(Model.LPTModule.Times[i], TimeOption, TimeLen);
                                    if (results == null || results.Length == 0 || results[0] == null || results[0].Count <= 0 || results[0][0] == null) continue;

                                    string time = string.Format("{0:F4}      ", Model.LPTModule.Times[i]);
                                    string line = time;
                                    for (int j = 0; j < results[0].Count; j++)
                                    {
                                        double xp = results[0][j].X[0];
                                        double yp = results[0][j].Y[0];
                                        double zp = results[0][j].Z[0];
                                        line = line + string.Format(" {0,15:F3} {1,15:F3} {2,15:F3}", xp, yp, results[0][j].Z[0]);
                                    }
                                    input.WriteLine(line);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(fileName, ex, false);
                    }

                    LimitedLogger.Log("Exported " + m_drifters.Count.ToString() + " Particles to " + Path.GetFullPath(fileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (m_parent != null) m_parent.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Exports the tracks of the selected drifters. Cells in the selection become the drifters
        /// shown inside them, and an empty result returns before the dialog. Escape stops at the
        /// current step, and progress goes to IODiagnostic.
        /// </summary>
        public void ExportSelectedDrifter(List<object> objs, IODiagnostic m_diag = null)
        {
            if (objs == null) return;
            if (objs.Count < 1) return;

            var m_par = (ParticlePosition)Model.GetParameter(Parameters.LPT_LLA);
            var m_drifters = Model.LPTModule.Drifters;

            try
            {
                if (m_drifters == null)
                {
                    DialogService.Show("There is no Particle to Export!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SaveFileDialog m_dlg = new SaveFileDialog();
                m_dlg.Title = "Save Drifter Positions";
                m_dlg.Filter =
                    "Data Files (*.dat)|*.dat|" +
                    "P2D Files (*.p2d)|*.p2d|" +
                    "All Files (*.*)|*.*";
                m_dlg.FilterIndex = 1;
                m_dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder();

                List<object> objects = SelectDrifters(m_viewer, objs);
                if (objects == null || objects.Count == 0) return;

                if (m_dlg.ShowDialog() == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(m_dlg.FileName));
                    string fileName = m_dlg.FileName;
                    string extension = Path.GetExtension(fileName);

                    // If no extension was provided, apply based on selected filter
                    if (Path.GetExtension(fileName) == "")
                    {
                        fileName = fileName + ".dat";
                    }

                    if (m_parent != null) m_parent.Cursor = Cursors.WaitCursor;

                    int total;
                    try
                    {
                        using (var input = new StreamWriter(fileName.ToString()))
                        {
                            int jCnt = 0;

                            IODiagnostic.Instance.SetText("Exporting selected particles to file...", true);
                            Utilities.isEscape = false;
                            int iCnt = Model.LPTModule.Times.Length;
                            IODiagnostic.Instance.Reset(iCnt);

                            if (_coordSys != null)
                            {
                                input.WriteLine("*Projection={0}", _coordSys.WKT);
                            }

                            input.WriteLine("$ UTMZone: {0} ", m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

                            if (extension.ToLower() == ".p2d")
                            {
                                foreach (object obj in objects)
                                {
                                    if (!(obj is DrifterPosition)) continue;
                                    DrifterPosition d = obj as DrifterPosition;
                                    input.WriteLine(string.Format("* Track: {0}", d.ID));

                                    for (int i = 0; i < Model.LPTModule.Times.Length; i++)
                                    {
                                        // On escape the progress total is reset to the step
                                        // reached before the loop ends.
                                        if (Utilities.AskToESC("Loading Data")) { iCnt = i; break; }
                                        if (Utilities.isEscape) { iCnt = i; break; }

                                        List<DrifterPosition>[] results = m_par.GetData(Model.LPTModule.Times[i], TimeOption, TimeLen);
                                        if (results == null || results.Length == 0 || results[0] == null || results[0].Count <= 0 || results[0][0] == null) continue;

                                        string line = "";
                                        string time = string.Format("{0:F4}      ", Model.LPTModule.Times[i]);
                                        bool valid2 = false;

                                        for (int j = 0; j < results[0].Count; j++)
                                        {
                                            if (results[0][j].ID == d.ID)
                                            {
                                                double xp = results[0][j].X[0];
                                                double yp = results[0][j].Y[0];
                                                double zp = results[0][j].Z[0];
                                                // X and Y are written with six decimals here, z with
                                                // three.
                                                line = line + string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", xp, yp, results[0][j].Z[0]);
                                                valid2 = true;
                                            }
                                        }
                                        if (valid2) input.WriteLine(line);
                                        IODiagnostic.Instance.UpdateProgress(iCnt, i, -1d, -1d, true);
                                    }
                                }
                            }
                            else
                            {
                                input.WriteLine("**********************************************************************");
                                string s = "*  Julian time(Day)";
                                s += string.Format(" {0}   {1}   {2}", "X1", "Y1", "Z1");
                                foreach (object obj in objects)
                                {
                                    if (!(obj is DrifterPosition)) continue;
                                    {
                                        jCnt = jCnt + 1;
                                        // The first drifter uses the X1 Y1 Z1 header, and each
                                        // later one adds X, Y and Z suffixed with its position in
                                        // the selection.
                                        if (jCnt > 1) s += string.Format(" {0}{3} {1}{3}  {2}{3}", "X", "Y", "Z", jCnt);
                                    }
                                }

                                input.WriteLine(s);

                                for (int i = 0; i < Model.LPTModule.Times.Length; i++)
                                {
                                    if (Utilities.AskToESC("Loading Data")) { iCnt = i; break; }
                                    if (Utilities.isEscape) { iCnt = i; break; }

                                    List<DrifterPosition>[] results = m_par.GetData(Model.LPTModule.Times[i], TimeOption, TimeLen);
                                    if (results == null || results.Length == 0 || results[0] == null || results[0].Count <= 0 || results[0][0] == null) continue;

                                    string time = string.Format("{0:F4}      ", Model.LPTModule.Times[i]);
                                    string line = time;
                                    bool valid2 = false;

                                    foreach (object obj in objects)
                                    {
                                        if (!(obj is DrifterPosition)) continue;
                                        {
                                            DrifterPosition d = obj as DrifterPosition;
                                            bool found = false;
                                            for (int j = 0; j < results[0].Count; j++)
                                            {
                                                if (results[0][j].ID == d.ID)
                                                {
                                                    double xp = results[0][j].X[0];
                                                    double yp = results[0][j].Y[0];
                                                    double zp = results[0][j].Z[0];
                                                    line = line + string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", xp, yp, results[0][j].Z[0]);
                                                    valid2 = true;
                                                    found = true;
                                                }
                                            }
                                            if (!found) line = line + string.Format(" {0,15:F6} {1,15:F6} {2,15:F3}", double.NaN, double.NaN, double.NaN);
                                        }
                                    }
                                    // A row is written only when at least one selected drifter has
                                    // a position at that step. Drifters without one get NaN columns
                                    // in that row.
                                    if (valid2) input.WriteLine(line);
                                    IODiagnostic.Instance.UpdateProgress(iCnt, i, -1d, -1d, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(fileName, ex, false);
                    }

                    // The logged count covers every selected drifter, not only those that had rows
                    // written.
                    total = objects.OfType<DrifterPosition>().ToList().Count;
                    LimitedLogger.Log(String.Format("Exported {0} Particles to {1}", total, Path.GetFullPath(fileName)));
                    IODiagnostic.Instance.Done();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (m_parent != null) m_parent.Cursor = Cursors.Default;
        }
        #endregion
    }
}
