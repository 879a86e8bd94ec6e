/*
 * Builds the calibration comparison plots for cruise lines and vertical profiles, and reads and
 * writes chart layouts as INI sections. BindCalibData and BindingCalDataProfile fill the shared
 * static Stations list from GroupsIdx, attach the form's navigation, layout and size handlers, and
 * then draw the first page. DrawCruiseLines and DrawVPGroup load model results through
 * Calibration.CalibrationLoadModel and plot one station. They then apply the stored layout and,
 * when exporting is enabled, write .dat files. The code shares static state: m_model, Stations,
 * GroupsIdx, Calitype, Parent and the ChartTS/ChartVP layout lists. Layouts use a bare section for
 * a shared style and "section_group" sections for per-group styles that differ from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using Sentry;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        #region Draw Lines

        /// <summary>
        /// Draw Transect Lines
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DrawCruiseLines(object sender, EventArgs e)
        {
            // Only cruise-line time-series forms are handled; any other sender returns without
            // drawing.
            if (!(sender is frmPlotCalibTS)) return;
            frmPlotCalibTS frm = sender as frmPlotCalibTS;
            int index = frm.GroupIdx;
            // An out-of-range group position falls back to the first group, so GroupsIdx must hold
            // at least one entry.
            if (index < 0 || index >= GroupsIdx.Count) index = 0;
            // GroupsIdx values are 1-based and become a 0-based begin, with 0 or negative values
            // mapping to 0; GroupsIdx[index]=5 gives begin 4 and later the prefix "TimeSeries_5".
            int begin = GroupsIdx[index] > 0 ? GroupsIdx[index] - 1 : 0;
            frm.Calitype = ComparisonType.CR;
            frm.LayoutFile = @"CalCR_Layout.crl";
            frm.LayoutFilter = @"CalCR_Layout (*.crl)|*.crl";
            string outfile = "";
            if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
            if (begin < 0) begin = 0;

            Calibration cal = m_model.Calibration;
            // Loads cruise-line results for every station in Stations and passes -1 for both time
            // arguments, whereas the profile path passes cal.TBegin and cal.TEnd.
            cal.CalibrationLoadModel(ViewLayerFactory.Source, m_model, Stations, ComparisonType.CR, -1d, -1d, true);
            // The station is picked by group position, not by the GroupsIdx value, so Stations
            // must follow the same order as GroupsIdx.
            Station t = Stations[index];

            EFDCChart o_chart = frm.EFDC_Chart;
            ChartAxis Baxis = o_chart.BottomAxis;
            ChartAxis Laxis = o_chart.LeftAxis;
            // Automatic resizing is switched off while the axes and series are rebuilt.
            o_chart.UpdateSize = false; 
            Baxis.Visible = true;
            Laxis.Visible = true;
            Baxis.Units = new Units[] { 
                new UnitTimeDay(), new UnitTimeDay() };
            Baxis.Title.Text = "Time";
            IODiagnostic.Instance.SetText("Plotting Cruise Line", true);
            
            // Clears the previous group's series and comments so that the plotted group does not
            // add to them.
            o_chart.Series.Clear();
            o_chart.Comments.Clear();

            // The export name is refreshed before plotting so that the chart's FileName refers to
            // this station.
            t.UpdateFileName(ComparisonType.CR, "");
            o_chart.FileName = t.FileExport;
            // PlottingStationCR fills outfile through ref, and that value later names the exported
            // .dat file.
            PlottingStationCR(m_model, t,o_chart, index,ref outfile);

            // Picture comments are rebuilt only when the station produced a result.
            if (t.Result != null)
            {
                frm.RemovePicComments();
                o_chart.Invalidate();
                frm.InitPicComments();
            }

             o_chart.MainTitle.ShowGenerated(m_model.Title);
            o_chart.SubTitle.ShowGenerated("Calibration Results: Cruise Line Summary");

            // The layout prefix uses the 1-based group number, matching the per-group section
            // naming.
            string layoutPrefix = string.Format("{0}_{1}", "TimeSeries", begin + 1);

            frm.UpdateAxis(true, false, false);
            UpdateLayoutTS(frm, m_model, o_chart, TS_General.CalCR, LayoutFile, layoutPrefix, index, false);
            // Series axes are re-synced only when a stored setting exists for this group position.
            if (index < TS_General.CalCR.Count && TS_General.CalCR[index].IsSettingLoaded)
            {
                frm.UpdateSeriesAxis();
            }
            string folder;
            // Data is written only when export is enabled and an export folder could be resolved.
            if (cal.isGenExported && TryGetExportFolder(cal, out folder))
            {//save data
                // Drops the directory and extension, so a plotted "dir\cr1.png" becomes "cr1.dat"
                // inside the export folder.
                outfile = Path.GetFileNameWithoutExtension(outfile) +
                          ".dat";
                bool zdata = false;
                if (o_chart.Series != null || o_chart.Series.Count > 0)
                {
                    foreach (EFDCSeries s in o_chart.Series)
                    {
                        // A group counts as having data only if some series has more than one
                        // point; single-point series alone skip the export.
                        if (s.Points.Count > 1)
                        {
                            zdata = true;
                            break;
                        }
                    }
                }
                if (zdata)
                {
                    // In multi-column mode every station is written to its own file named after
                    // its image path, not only the plotted one; otherwise the form exports the
                    // chart contents to one file.
                    if (cal.isMultiColumn)
                    {
                        for (int i = 0; i < Stations.Count; i++)
                        {
                            Station sta = Stations[i];
                            outfile = Path.ChangeExtension(sta.FileImage, ".dat");
                            IODiagnostic.Instance.SetText(
                                IODiagnostic.Instance.Prefix +
                                string.Format("Station ({0}/{1}): Exported Data: {2}",
                                    i + 1, Stations.Count, outfile), true);
                            sta.ExportCalibrationTimeSeries(Path.Combine(folder, outfile));
                        }
                    }
                    else
                    {
                        frm.ExportToFile(Path.Combine(folder, outfile));
                        IODiagnostic.Instance.SetText(
                            IODiagnostic.Instance.Prefix +
                            string.Format("Station ({0}/{1}): Exported Data: {2}",
                                index + 1, GroupsIdx.Count, outfile), true);
                    }
                }
            }
            // Clears the status text and restores the cursor set at the start.
            IODiagnostic.Instance.SetText("", true);
            IODiagnostic.Instance.Done();
            if (Parent != null) Parent.Cursor = Cursors.Default;
        }
        #endregion
        #region set style from setting

        #endregion
        #region vertical profile

        /// <summary>
        /// Draw Profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DrawVPGroup(object sender, EventArgs e)
        {
            if (!(sender is frmPlotCalibVP)) return;
            if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
            frmPlotCalibVP frm = sender as frmPlotCalibVP;
            int index = frm.GroupIdx;
            string estacion = "";
            if (index < 0 || index >= GroupsIdx.Count) index = 0;
            // Same 1-based to 0-based conversion as the cruise path; the result only feeds the
            // "VProfile_n" layout prefix.
            int begin = GroupsIdx[index] > 0 ? GroupsIdx[index] - 1 : 0;
            MultiChart StationChart = frm.MTChart;
            StationChart.UpdateSize = false; 
            EFDCSeries Series = new EFDCSeries();
            EFDCSeries datos = new EFDCSeries();
            EFDCSeries LineCruise = new EFDCSeries();
            if (Parent != null) Parent.Cursor = Cursors.WaitCursor;
            IODiagnostic.Instance.SetText("Plotting vertical profile data", true);

            // A single station lying outside the model grid cannot be profiled, so drawing stops
            // here.
            if (Stations.Count == 1 && !(m_model.Grid.isInside(Stations[0].X, Stations[0].Y)))
                return;

            LineCruise.LineStyle = new Pen(Color.Black, 1);
            LineCruise.ShowSymbol = false;
            LineCruise.Title = "Line1";

            //style for model and data series
            setstyle_modelanddataseries(datos, Series);
            if (StationChart == null) return;
            StationChart.nMajorTick = 8;
            if (Series.Title == null || Series.Title == "")
                { Series.Title = m_model.Calibration.DataLabel; }
            if (datos.Title == null || datos.Title == "")
                { datos.Title = m_model.Calibration.ModelLabel; }

            Calibration cal = m_model.Calibration;

            // Profile results are loaded for the calibration's own begin and end times.
            cal.CalibrationLoadModel(ViewLayerFactory.Source, m_model, Stations, ComparisonType.VP, cal.TBegin, cal.TEnd, false);
            Station s = Stations[index];

            StationChart.FileName = s.FileExport;
            // PlottingStationVP returns through estacion the file name that becomes the form's
            // FileName and the base of the export name.
            PlottingStationVP(m_model, s, StationChart, frm, index, ref estacion);

            var prefix = string.Format("{0}_{1}", "VProfile", begin + 1);
            // Applies the stored profile layout from ChartVP using the "VProfile_n" prefix.
            UpdateLayout(cal, StationChart, ChartVP, LayoutFile, prefix, index, frm, Parent);
            frm.FileName = estacion;
            string folder;
            // Export also requires the multi-chart to have a chart list.
            if (cal.isGenExported && StationChart.ListCharts != null && TryGetExportFolder(cal, out folder))
            {//save data
                if (cal.isMultiColumn)
                {
                    // Unlike the cruise path, multi-column mode here exports only the current
                    // station.
                    estacion = Path.ChangeExtension(s.FileImage, ".dat");
                    IODiagnostic.Instance.SetText(
                        IODiagnostic.Instance.Prefix +
                        string.Format("Station ({0}/{1}): Exported Data: {2}",
                            index + 1, Stations.Count, estacion), true);
                    s.ExportCalibrationTimeSeries(Path.Combine(folder, estacion));
                }
                else
                {
                    string outfile = Path.GetFileNameWithoutExtension(estacion) +
                                     ".dat";
                    frm.ExportToFile(Path.Combine(folder, outfile));
                    IODiagnostic.Instance.SetText(
                        string.Format("Exported Data: {0}", outfile), true);
                }
            }
                    
            if (Parent != null) Parent.Cursor = Cursors.Default;
            IODiagnostic.Instance.SetText("", true);
            IODiagnostic.Instance.Done();
        }
        #endregion
        #region auxialries

        /// <summary>
        /// Forwards a resize to the matching layout list: time-series forms resize ChartTS, profile
        /// forms resize ChartVP, and other senders are ignored.
        /// </summary>
        private static void OnSize(object sender, EventArgs e)
        {
            if (sender is frmPlotCalibTS)
            {
                frmPlotCalibTS frm = sender as frmPlotCalibTS;
                ApplySize(frm.EFDC_Chart.cWidth, frm.EFDC_Chart.cHeight, ChartTS);
                return;
            }
            if (sender is frmPlotCalibVP)
            {
                frmPlotCalibVP frm = sender as frmPlotCalibVP;
                ApplySizeMT(frm.MTChart.cWidth, frm.MTChart.cHeight, ChartVP);
            }
        }

        /// <summary>
        /// Plot a group that has not been shown yet so its layout can be applied right away.
        /// Returns false when the group cannot be drawn.
        /// </summary>
        private static bool CaptureUnplottedLayout(frmPlotCalibTS form, int i)
        {
            // Cruise-line groups are never captured this way and always report false.
            if (Calitype == ComparisonType.CR) return false;
            if (i < 0 || i >= GroupsIdx.Count) return false;
            // Collects the stations of group i, starting from its 0-based first station.
            var stations = GetStations(GroupsIdx[i] > 0 ? GroupsIdx[i] - 1 : 0, i);
            if (stations == null) return false;
            bool isCP = Calitype == ComparisonType.CP;
            Calibration cal = m_model.Calibration;
            // ChartTS must already hold an entry at position i; it receives the captured layout.
            EFDCChart target = ChartTS[i];
            // The group is drawn into a disposable off-screen chart that copies the form chart's
            // properties, date base and init flag, so the capture follows the current form
            // settings.
            using (var scratch = new EFDCChart() { UpdateSize = false })
            {
                scratch.Set_Properties(form.EFDC_Chart, true, isCP, true, false, true);
                scratch.DateBase = form.EFDC_Chart.DateBase;
                scratch.IsInit = form.EFDC_Chart.IsInit;
                string fileName = "";
                // FX and CP have their own plotters; every other type goes to the time-series
                // plotter with the calibration's split and duration settings.
                switch (Calitype)
                {
                    case ComparisonType.FX:
                        PlottingStationFX(m_model, stations, scratch, i, ref fileName);
                        break;
                    case ComparisonType.CP:
                        PlottingStationCP(m_model, stations, scratch, i, ref fileName);
                        break;
                    default:
                        PlottingStationTS(m_model, stations, Calitype, scratch, i, ref fileName,
                            out _, cal.isSplit, cal.Duration, 1, false, cal.UseExistingModelExtraction);
                        break;
                }
                // The target gets new series objects that take the scratch series' properties, so
                // it keeps none of the scratch chart's series after disposal.
                target.Series.Clear();
                foreach (EFDCSeries s in scratch.Series)
                {
                    var series = new EFDCSeries();
                    series.Set_Properties(s, true, true);
                    target.Series.Add(series);
                }
                target.Set_Properties(scratch, true, isCP, true, false, true);
                // Marking the target initialised lets WriteStationLayouts save it even though no
                // setting was loaded.
                target.IsInit = true;
            }
            return true;
        }

        /// <summary>
        /// Writes the shared layout, if any, and the per-group layouts that differ from it.
        /// </summary>
        public static void WriteStationLayouts(StreamWriter fo, string section, IReadOnlyList<EFDCChart> layouts, List<int> groups, EFDCChart shared = null)
        {
            // The shared style goes under the bare section name, so readers find it through
            // HasSharedLayout.
            if (shared != null)
            {
                shared.WriteIniFile(fo, section, false);
            }
            // Iteration stops at the shorter of layouts and groups, and a null groups list writes
            // no per-group sections.
            for (int i = 0; i < layouts.Count && groups != null && i < groups.Count; i++)
            {
                // Charts that were never loaded or initialised carry no layout and are skipped.
                if (!layouts[i].IsSettingLoaded && !layouts[i].IsInit) continue;
                // Groups whose style matches the shared one are left out; on reading they fall
                // back to the shared section. With section "CalTS" and groups[2]=7 a differing
                // chart goes to "CalTS_7".
                if (shared != null && StationLayoutStyle.SameStyle(layouts[i], shared)) continue;
                layouts[i].WriteIniFile(fo, string.Format(section + "_{0}", groups[i]), true);
            }
        }

        /// <summary>
        /// Reads a per-station layout; returns false when none was saved for the station.
        /// </summary>
        public static bool ReadStationLayout(IniFile fi, string section, int group, EFDCChart layout, bool[] layoutOpts)
        {
            // The group-specific section takes priority, then the shared section; if neither
            // exists, layout is left untouched and false is returned.
            string sectionName = string.Format("{0}_{1}", section, group);
            if (fi.ReadSection(sectionName).Count > 0)
            {
                layout.ReadIniFile(fi, sectionName, layoutOpts);
                return true;
            }
            if (HasSharedLayout(fi, section))
            {
                layout.ReadIniFile(fi, section, layoutOpts);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one plot's layout without station names; the finally block turns them back on
        /// even if the write throws.
        /// </summary>
        public static void WriteSinglePlotLayout(StreamWriter fo, string section, EFDCChart plot)
        {
            if (plot == null) return;
            plot.WriteStationNames = false;
            try
            {
                plot.WriteIniFile(fo, section, false);
            }
            finally
            {
                plot.WriteStationNames = true;
            }
        }

        /// <summary>
        /// Reads one layout into the list entry for the form's group; a negative or zero GroupIdx
        /// uses entry 0.
        /// </summary>
        public static void ReadSingleChartLayout(IniFile fi, string section, frmPlotCalibTS form, List<EFDCChart> cal, bool[] layoutOpts)
        {
            if (string.IsNullOrEmpty(section) || cal == null || form == null) return;
            int index = 0;
            if (form.GroupIdx > 0) index = form.GroupIdx;
            while (cal.Count <= index) cal.Add(new EFDCChart());
            EFDCChart chart = cal[index];
            // isClearData is set only while reading and is reset right after.
            chart.isClearData = true;
            chart.ReadIniFile(fi, section, layoutOpts);
            chart.isClearData = false;
            // Marks the chart as loaded from a file rather than initialised, and tags it with the
            // current layout setting.
            chart.IsSettingLoaded = true;
            chart.IsInit = false;
            chart.LayoutOpts = ApplyLayoutOption.CurrentSetting;
        }

        public static EFDCChart ReadSharedLayout(IniFile fi, string section, bool[] layoutOpts)
        {
            // Returns null when the file holds no shared layout, so callers can tell "none" from
            // an empty chart.
            if (!HasSharedLayout(fi, section)) return null;
            EFDCChart layout = new EFDCChart() { UpdateSize = false, isClearData = true };
            layout.ReadIniFile(fi, section, layoutOpts);
            layout.isClearData = false;
            layout.IsInit = true;
            return layout;
        }

        public static MultiChart ReadSharedProfileLayout(IniFile fi, string section, bool[] layoutOpts)
        {
            // Same check as ReadSharedLayout, for multi-chart profile layouts.
            if (!HasSharedLayout(fi, section)) return null;
            MultiChart layout = new MultiChart() { UpdateSize = false };
            layout.ReadIniFile(fi, section, layoutOpts);
            layout.IsInit = true;
            return layout;
        }

        private static bool HasSharedLayout(IniFile fi, string section)
        {
            // A shared layout counts as present only if the "<section>.Legend" section has
            // entries.
            return fi.ReadSection(section + ".Legend").Count > 0;
        }

        private static bool SameParameter(Station a, Station b)
        {
            // Stations match only if both parameters are non-null with equal IDs and the class IDs
            // are equal; any null parameter gives false.
            return a.Parameter != null && b.Parameter != null &&
                   a.Parameter.ID == b.Parameter.ID && a.ClsID == b.ClsID;
        }

        /// <summary>
        /// Returns null for a group position outside GroupsIdx.
        /// </summary>
        private static Station GroupStation(int groupIndex)
        {
            if (groupIndex < 0 || groupIndex >= GroupsIdx.Count) return null;
            int group = GroupsIdx[groupIndex];
            // Cruise-line and profile groups hold station IDs, while other types hold group IDs.
            bool byId = Calitype == ComparisonType.CR || Calitype == ComparisonType.VP;
            Station t = Stations.FirstOrDefault(
                s => (byId ? s.ID : s.GrpID) == group);
            // When no station matches, falls back to the station at the same position, if one
            // exists.
            if (t == null && groupIndex < Stations.Count) t = Stations[groupIndex];
            return t;
        }

        private static void ApplyLayoutPart(EFDCChart target, EFDCChart source, CalibrationLayoutAction part, bool isCP)
        {
            // The Axes part copies only the bottom and top axes.
            if (part == CalibrationLayoutAction.Axes)
            {
                target.BottomAxis.SetProperties(source.BottomAxis, true, isCP, false);
                target.TopAxis.SetProperties(source.TopAxis, true, isCP, false);
                return;
            }
            // The Station part hands the copy to StationLayoutStyle.
            if (part == CalibrationLayoutAction.Station)
            {
                StationLayoutStyle.Apply(target, source, isCP);
                return;
            }
            // Other parts first pad the target with empty series so every source series has a
            // partner, then apply the layout by role.
            while (target.Series.Count < source.Series.Count)
            {
                target.Series.Add(new EFDCSeries());
            }
            target.ApplyLayoutByRole(source, true, isCP, false, false, !isCP);
        }

        #endregion
        #region bind data

        /// <summary>
        /// Plot data for cruise profiles
        /// </summary>
        public static void BindingCalDataProfile(object sender, EventArgs e, bool isEvent)
        {
            // The plot type and track stations are set before the sender check, so they change
            // even when the sender is not a profile form.
            Cruise.TypePlot = 2;
            Calibration cal = m_model.Calibration;
            if (File.Exists(cal.CalTrackStationFile))
            {
                Cruise.GetStation(cal.CalTrackStationFile);
            }
            if (!(sender is frmPlotCalibVP)) return;
            frmPlotCalibVP frm = sender as frmPlotCalibVP;
            // Profiles are laid out as two stacked charts in one column.
            frm.MTChart.nRows = 2;
            frm.MTChart.nCols = 1;
            frm.ShowPage = true;
            frm.ShowCruise = true;
            frm.ShowSeries = false;
            frm.Groups = GroupsIdx; 
            // Handlers are attached only on the first binding; calling again with isEvent true
            // would attach each handler a second time.
            if(isEvent)
            {
                frm.OnPlotNextPage += PlotCruiseProfiles;
                frm.OnPlotPrevPage += PlotCruiseProfiles;
                frm.OncurPage += PlotCruiseProfiles;
                frm.OncurStation += PlotCruiseProfiles;
                frm.OnLayout += UpdateLayout;
                frm.OnPlotSave += OnSaveLayout;
                frm.OnPlotLoad += OnLoadLayout;
                frm.OnSize += OnSize;
                frm.OnApply += OnApplyProfile;
            }
            // Draws the current page before the form is shown.
            PlotCruiseProfiles(frm, e);
            if (isEvent)
            {
                // A form without a parent opens modally, centred on the shared Parent; otherwise
                // it is shown modelessly.
                if (frm.Parent == null)
                {
                    Utilities.SetControlCenter(Parent, frm);
                    frm.ShowDialog(Parent);
                }
                else
                {
                    frm.Show();
                }
            }
        }
        #endregion
        #region bind data
        /// <summary>
        /// binding model and data for calibration/profiling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="m_CalTS">xs and ys for stations</param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static void BindCalibData(object sender,
            List<Station> m_CalTS, EventArgs e, bool isEvent)
        {
            try
            {
                if (!(sender is frmPlotCalibTS)) return;
                frmPlotCalibTS frm = sender as frmPlotCalibTS;
                // Replaces the shared station list that the plot handlers and export code read.
                Stations = new List<Station>();
                // With no groups, the form's GroupIdx is used directly as a 0-based index into
                // m_CalTS.
                if (GroupsIdx != null && GroupsIdx.Count == 0 &&
                    frm.GroupIdx < m_CalTS.Count)
                {
                    m_CalTS[frm.GroupIdx].IsUsed = true;
                    Stations.Add(m_CalTS[frm.GroupIdx]);
                }
                for (int i = 0; i < GroupsIdx.Count; i++)
                {
                    // GroupsIdx entries are 1-based and out-of-range ones are skipped; {2, 9} with
                    // five stations adds only m_CalTS[1].
                    if (GroupsIdx[i] > 0 && GroupsIdx[i] <= m_CalTS.Count)
                    {
                        m_CalTS[GroupsIdx[i] - 1].IsUsed = true;
                        Stations.Add(m_CalTS[GroupsIdx[i] - 1]);
                    }
                }
                frm.Groups = GroupsIdx;
                frm.ShowPage = true;
                // Cruise-line forms page through cruise plots, and all others through time-series
                // groups; next, previous and station selection share the same handler.
                EventHandler plot = frm.Calitype == ComparisonType.CR ?
                        PlotCruiseLines :
                        TimeseriesPlotGroup;
                if (isEvent)
                {
                    frm.OnPlotSave += OnSaveLayout;
                    frm.OnPlotLoad += OnLoadLayout;
                    frm.OnPlotNext += plot;
                    frm.OnPlotPrev += plot;
                    frm.OncurStation += plot;
                    frm.OnSize += OnSize;
                    frm.OnApply += OnApply;
                }
                plot(frm, e);
                // If the first plot produced no series, the form is not shown.
                if (frm.EFDC_Chart.Series.Count < 1) return;
                if (isEvent)
                {
                    if (frm.Parent == null)
                    {
                        // A parentless form opens modally, centred on its MDI parent.
                        Utilities.SetControlCenter(frm.MdiParent, frm);
                        frm.ShowDialog(frm.MdiParent);
                    }
                    else
                    {
                        frm.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during binding or plotting is reported to Sentry and not rethrown.
                SentrySdk.CaptureException(ex);
            }
        }
        #endregion
    }
}
