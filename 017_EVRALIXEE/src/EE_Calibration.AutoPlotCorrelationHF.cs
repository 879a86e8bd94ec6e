/*
 * Generates calibration comparison plots and exports in one batch pass. GenAutoPlot_HF and
 * GenAutoPlot_CP set the shared static Calitype, m_model and GroupsIdx, build a frmPlotCalibTS
 * form with its chart, and load model results for the used stations. They then walk the station
 * groups: GenAutoPlot_HF hands that loop to ProcessCalibHFData, ProcessCalibTSData runs the same
 * loop over the TS stations, and GenAutoPlot_CP runs its own correlation loop. Each pass plots,
 * applies a layout, then exports an image and/or data as the isGen flags ask. FilePaths[0], [1],
 * [2] and [4] serve images, data, statistics and layouts.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EE;

public partial class EE_Calibration
{
  /// <summary>
  /// Plots the HF groups from i1 up to but not including i2, one chart per time window, and exports
  /// each chart. If isGen[3] is set it then writes error statistics. Index 0 of isGen selects image
  /// export, 1 data export, 5 per-station data files, and 3 statistics.
  /// </summary>
  private static void ProcessCalibHFData(
    Calibration calb,
    Model m_model,
    List<int> GroupsIdx,
    List<Station> Stations,
    bool[] isGen,
    string[] FilePaths,
    bool[] Errors,
    int FileOpt,
    frmPlotCalibTS form,
    EFDCChart chart,
    IODiagnostic diag,
    int i1,
    int i2)
  {
    int stnIdx;
    EE_Calibration.CheckFolderAutoGen(isGen, FilePaths);
    List<Station> stationList = new List<Station>();
    for (int groupIndex = i1; groupIndex < i2; ++groupIndex)
    {
      // Escape uses break, not return, so statistics below still run for the groups already done.
      if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
        break;
      // Converts the group id to zero-based. For example, GroupsIdx 3 gives stnIdx 2, which
      // matches GrpID 3 below; a value of 0 or less falls back to group 1.
      stnIdx = GroupsIdx[groupIndex] > 0 ? GroupsIdx[groupIndex] - 1 : 0;
      // When the used stations carry more than one distinct GrpID, only this group's stations are
      // plotted. Otherwise every used station is plotted on each pass.
      if (Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).Select<Station, int>((Func<Station, int>) (s => s.GrpID)).Distinct<int>().ToList<int>().Count > 1)
        stationList = Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed && s.GrpID == stnIdx + 1)).ToList<Station>();
      else
        stationList = Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
      // Uses return rather than break, so an empty group also skips the statistics step.
      if (stationList == null || stationList.Count == 0)
        return;
      // Starting file name only; PlottingStationTS receives it by ref and may replace it.
      string fileExport = FilePaths[1] + stationList[0].FileExport;
      int plotCount = 0;
      if (calb.isSplit)
      {
        foreach (Station station in stationList)
        {
          double span = 0.0;
          if (station.Data != null && station.Data.Data.Count > 0)
            span = station.Data.Data[station.Data.Data.Count - 1].X - station.Data.Data[0].X;
          // The number of windows is the largest ceil(span / Duration) over the observed and model
          // series. For example, 10 days of data with a Duration of 3 gives ceil(3.33) = 4 plots.
          // If no station has points, the count stays 0 and this group draws nothing.
          plotCount = Math.Max(plotCount, (int) Math.Ceiling(span / calb.Duration));
          // When Result is empty, the span from Data is counted again, which leaves the maximum
          // unchanged.
          if (station.Result != null && station.Result.Data.Count > 0)
            span = station.Result.Data[station.Result.Data.Count - 1].X - station.Result.Data[0].X;
          plotCount = Math.Max(plotCount, (int) Math.Ceiling(span / calb.Duration));
        }
      }
      else
        plotCount = 1;
      for (int splitIndex = 0; splitIndex < plotCount; ++splitIndex)
      {
        int countSplits = 0;
        // Window numbers passed to PlottingStationTS are one-based, and the split count it returns
        // is discarded.
        EVRALIX.EE.EE_Calibration.PlottingStationTS(m_model, stationList, form.Calitype, chart, groupIndex, ref fileExport, diag, out countSplits, calb.isSplit, calb.Duration, splitIndex + 1, false, calb.UseExistingModelExtraction);
        // With UseExistingModelExtraction on and the export file present, the first station is
        // marked as loaded from that export. If the chart then has no series, that station is
        // dropped from use.
        if (calb.UseExistingModelExtraction && File.Exists(fileExport))
        {
          stationList[0].IsLoadExported = true;
          if (chart.Series.Count < 1)
          {
            stationList[0].IsUsed = false;
            stationList[0].IsLoadExported = false;
          }
        }
        // The layout key follows the one-based group number, for example "TimeSeries_3".
        string layoutName = string.Format("{0}_{1}", (object) "TimeSeries", (object) (stnIdx + 1));
        string layoutPath = "";
        if (calb.isUseLayout)
        {
          // Prefers the HF layout at LayoutFile[3] when that file exists, and otherwise uses the
          // default name in the image folder.
          layoutPath = Path.Combine(FilePaths[0], "CalHF_Layout.chf");
          string path = calb.LayoutFile[3];
          layoutPath = File.Exists(path) ? path : layoutPath;
        }
        form.UpdateAxis(Calitype != ComparisonType.VP, false, false);
        EVRALIX.EE.EE_Calibration.UpdateLayoutTS(form, m_model, chart, EVRALIX.EE.EE_Calibration.ChartTS, layoutPath, layoutName, groupIndex, diag, false);
        // When this group has saved chart settings, the axes are refreshed again after the layout
        // is applied, and the series axes are refreshed too.
        if (groupIndex < EE_Calibration.ChartTS.Count && EE_Calibration.ChartTS[groupIndex].IsSettingLoaded)
        {
          form.UpdateAxis(Calitype != ComparisonType.VP, false, false);
          form.UpdateSeriesAxis();
        }
        if (form.Calitype == ComparisonType.HF)
        {
          form.RemovePicComments();
          form.InitPicComments();
        }
        // The message prefix is set only here, so the data-export messages below reuse whatever
        // prefix the last image export set.
        if (isGen[0])
        {
          if (diag != null)
            diag.Prefix = calb.isShowtype ? Utilities.GetDescription(ComparisonType.HF) + ": " : "";
          if (diag != null)
            diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Plot: {2}", (object) (groupIndex + 1), (object) GroupsIdx.Count, (object) fileExport));
          form.ExportImage(Path.Combine(FilePaths[0], fileExport), false, false);
        }
        if (isGen[1])
        {
          // With isGen[5] set, each station gets its own .dat file named after its FileImage.
          // Because fileExport is passed by ref, the next window's PlottingStationTS call starts
          // from the last name written here.
          if (isGen[5])
          {
            FolderEE.CheckFolder(FilePaths[1], "", true);
            for (int stationIndex = 0; stationIndex < stationList.Count; ++stationIndex)
            {
              Station station = stationList[stationIndex];
              fileExport = Path.ChangeExtension(station.FileImage, ".dat");
              diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", (object) (splitIndex + 1), (object) stationList.Count, (object) fileExport));
              station.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], fileExport));
            }
          }
          else
          {
            // Without isGen[5], the chart contents go to one .dat file named after the plot.
            fileExport = Path.GetFileNameWithoutExtension(fileExport) + ".dat";
            form.ExportToFile(Path.Combine(FilePaths[1], fileExport));
            if (diag != null)
              diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", (object) (groupIndex + 1), (object) GroupsIdx.Count, (object) fileExport));
          }
        }
      }
    }
    // Statistics cover every used CalHF station over TBegin..TEnd, not only the groups in i1..i2.
    if (!isGen[3])
      return;
    // FileOpt 1 selects an HTML report; any other value gives text.
    string extension = FileOpt == 1 ? ".htm" : ".txt";
    string fname = "calibHF_stats" + extension;
    m_model.isCalViewMenu = false;
    stationList = m_model.CalHF.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    calb.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, stationList, ComparisonType.HF, false, 0, m_model.Calibration.TBegin, m_model.Calibration.TEnd);
    // The report path and the Errors flags go to frmReportsOpts, which is built after the
    // statistics have been computed.
    new frmReportsOpts(m_model, stationList, ComparisonType.HF, Path.Combine(FilePaths[2], fname), Errors);
    if (diag == null)
      return;
    diag.SetText(diag.Prefix + string.Format("Exported Error Statistics: {0}", (object) fname));
  }

  /// <summary>
  /// Same flow as ProcessCalibHFData, but for TS stations. Group ids are kept one-based, the split
  /// count comes from GetNumberOfSteps, and layouts come from LayoutFile[0] and TS_General.CalTS.
  /// </summary>
  private static void ProcessCalibTSData(
    Calibration calb,
    Model m_model,
    List<int> GroupsIdx,
    List<Station> Stations,
    bool[] isGen,
    string[] FilePaths,
    bool[] Errors,
    int FileOpt,
    frmPlotCalibTS form,
    EFDCChart chart,
    IODiagnostic diag,
    int i1,
    int i2)
  {
    int stnIdx;
    EE_Calibration.CheckFolderAutoGen(isGen, FilePaths);
    List<Station> stationList = new List<Station>();
    for (int index = i1; index < i2; ++index)
    {
      if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
        break;
      // One-based here, unlike the HF method; a value of 0 or less maps to group 1.
      stnIdx = GroupsIdx[index] > 0 ? GroupsIdx[index] : 1;
      if (Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).Select<Station, int>((Func<Station, int>) (s => s.GrpID)).Distinct<int>().ToList<int>().Count > 1)
        stationList = Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed && s.GrpID == stnIdx)).ToList<Station>();
      else
        stationList = Stations.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
      if (stationList == null || stationList.Count == 0)
        return;
      string fileExport = FilePaths[1] + stationList[0].FileExport;
      // The loop bound is the group's count; PlottingStationTS's own count for a station is not kept.
      int countSplits = calb.isSplit ? EVRALIX.EE.EE_Calibration.GetNumberOfSteps(stationList, calb.Duration) : 1;
      for (int i = 0; i < countSplits; ++i)
      {
        // The comparison type is fixed to TS, and false is passed for UseExistingModelExtraction,
        // yet the flag is still checked on the next line.
        EVRALIX.EE.EE_Calibration.PlottingStationTS(m_model, stationList, ComparisonType.TS, chart, index, ref fileExport, diag, out _, calb.isSplit, calb.Duration, i + 1, false, false);
        if (calb.UseExistingModelExtraction && File.Exists(fileExport))
        {
          stationList[0].IsLoadExported = true;
          if (chart.Series.Count < 1)
          {
            stationList[0].IsUsed = false;
            stationList[0].IsLoadExported = false;
          }
        }
        string layoutName = string.Format("{0}_{1}", (object) "TimeSeries", (object) stnIdx);
        string layoutPath = "";
        if (calb.isUseLayout)
        {
          layoutPath = Path.Combine(FilePaths[0], "CalTS_Layout.cts");
          // Uses the TS layout at LayoutFile[0] if it exists, otherwise CalTS_Layout.cts in the
          // image folder.
          string path = calb.LayoutFile[0];
          layoutPath = File.Exists(path) ? path : layoutPath;
        }
        form.UpdateAxis(Calitype != ComparisonType.VP, false, false);
        EVRALIX.EE.EE_Calibration.UpdateLayoutTS(form, m_model, chart, TS_General.CalTS, layoutPath, layoutName, index, diag, false);
        if (index < TS_General.CalTS.Count && TS_General.CalTS[index].IsSettingLoaded)
        {
          form.UpdateAxis(Calitype != ComparisonType.VP, false, false);
          form.UpdateSeriesAxis();
        }
        // Picture comments are rebuilt only when the form itself is set to HF.
        if (form.Calitype == ComparisonType.HF)
        {
          form.RemovePicComments();
          form.InitPicComments();
        }
        if (isGen[0])
        {
          if (diag != null)
            diag.Prefix = calb.isShowtype ? Utilities.GetDescription(ComparisonType.TS) + ": " : "";
          if (diag != null)
            diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Plot: {2}", (object) (index + 1), (object) GroupsIdx.Count, (object) fileExport));
          form.ExportImage(Path.Combine(FilePaths[0], fileExport), false, false);
        }
        if (isGen[1])
        {
          if (isGen[5])
          {
            FolderEE.CheckFolder(FilePaths[1], "", true);
            for (int stationIndex = 0; stationIndex < stationList.Count; ++stationIndex)
            {
              Station station = stationList[stationIndex];
              fileExport = Path.ChangeExtension(station.FileImage, ".dat");
              if (diag != null)
                diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", (object) (i + 1), (object) stationList.Count, (object) fileExport));
              station.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], fileExport));
            }
          }
          else
          {
            fileExport = Path.GetFileNameWithoutExtension(fileExport) + ".dat";
            form.ExportToFile(Path.Combine(FilePaths[1], fileExport));
            if (diag != null)
              diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", (object) (index + 1), (object) GroupsIdx.Count, (object) fileExport));
          }
        }
      }
    }
    // Statistics use all used CalTS stations, written as calibTS_stats with the FileOpt extension.
    if (!isGen[3])
      return;
    string extension = FileOpt == 1 ? ".htm" : ".txt";
    string fname = "calibTS_stats" + extension;
    m_model.isCalViewMenu = false;
    stationList = m_model.CalTS.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    calb.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, stationList, ComparisonType.TS, false, 0, m_model.Calibration.TBegin, m_model.Calibration.TEnd);
    new frmReportsOpts(m_model, stationList, ComparisonType.TS, Path.Combine(FilePaths[2], fname), Errors);
    if (diag == null)
      return;
    diag.SetText(diag.Prefix + string.Format("Exported Error Statistics: {0}", (object) fname));
  }

  /// <summary>
  /// Draws one correlation plot per TS station group and exports it as an image when isGen[0] is
  /// set. No data or statistics are exported here, and m_diag must not be null.
  /// </summary>
  public static void GenAutoPlot_CP(
    System.Windows.Forms.Form parent,
    Model model,
    bool[] isGen,
    string[] FilePaths,
    bool[] Errors,
    bool isReload,
    int FileOpt,
    IODiagnostic m_diag,
    bool showType = false)
  {
    // Calitype, m_model and GroupsIdx are static, so later calls in this class see the CP
    // settings.
    EVRALIX.EE.EE_Calibration.Calitype = ComparisonType.CP;
    EVRALIX.EE.EE_Calibration.m_model = model;
    List<Station> TSStations = model.CalTS.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    if (TSStations.Count < 1)
      return;
    Calibration calib = model.Calibration;
    // Stops when there are no used TS stations or no groups can be built from them.
    List<int> TSGroup = EVRALIX.EE.EE_Calibration.Get_TSGroup(model, 0, calib, TSStations);
    if (TSGroup == null || TSGroup.Count == 0)
      return;
    EVRALIX.EE.EE_Calibration.GroupsIdx = TSGroup;
    if (EVRALIX.EE.EE_Calibration.GroupsIdx.Count < 1)
      return;
    frmPlotCalibTS form = new frmPlotCalibTS(parent, model, model.Manager, null);
    form.LayoutFile = "CalCP_Layout.ccp";
    form.Calitype = ComparisonType.CP;
    form.LayoutFilter = "CalCP_Layout (*.ccp)|*.ccp";
    EFDCChart chart = form.EFDC_Chart;
    chart.UpdateSize = false;
    m_diag.SetText("Generating Correlation Plot Comparison...");
    ColorChart colorChart = new ColorChart(false);
    string layoutFile;
    calib.isShowtype = showType;
    calib.UseExistingModelExtraction = isGen[2];
    string layoutName = "";
    int stnIdx = 0;
    // InitCalChart supplies layoutFile. PlottingStationCP later updates it by ref, and it then
    // serves as the exported image name.
    EVRALIX.EE.EE_Calibration.InitCalChart(model, calib, EVRALIX.EE.EE_Calibration.Calitype, TSGroup, form, parent, out layoutFile);
    // Layouts for all groups are loaded once, from LayoutFile[1] if that file exists, else from
    // the layout folder FilePaths[4].
    if (calib.isUseLayout)
    {
      string layoutPath = Path.Combine(FilePaths[4], "CalCP_Layout.ccp");
      string path = calib.LayoutFile[1];
      layoutPath = File.Exists(path) ? path : layoutPath;
      EVRALIX.EE.EE_Calibration.UpdateLayoutTSfromfile(form, model, EVRALIX.EE.EE_Calibration.GroupsIdx, EVRALIX.EE.EE_Calibration.ChartTS, layoutPath, m_diag);
    }
    // A reload clears both loaded flags so everything is read again. Without a reload,
    // each station keeps its flags.
    foreach (Station station in model.CalTS)
    {
      station.IsModelLoaded = !isReload && station.IsModelLoaded;
      station.IsDataLoaded = !isReload && station.IsDataLoaded;
    }
    List<Station> list = model.CalTS.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    // Model results are loaded once for every used station before the group loop, over the
    // calibration period TBegin..TEnd.
    calib.CalibrationLoadModel(ViewLayerFactory.Source, model, list, EVRALIX.EE.EE_Calibration.Calitype, model.Calibration.TBegin, model.Calibration.TEnd, false);
    // Clears any earlier escape request so the loop below can run.
    Utilities.isEscape = false;
    EVRALIX.EE.EE_Calibration.CheckFolderAutoGen(isGen, FilePaths);
    for (int index = 0; index < EVRALIX.EE.EE_Calibration.GroupsIdx.Count; ++index)
    {
      if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
        break;
      // Zero-based as in ProcessCalibHFData, so the GrpID compared below is stnIdx + 1.
      stnIdx = EVRALIX.EE.EE_Calibration.GroupsIdx[index] > 0 ? EVRALIX.EE.EE_Calibration.GroupsIdx[index] - 1 : 0;
      if (list.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).Select<Station, int>((Func<Station, int>) (s => s.GrpID)).Distinct<int>().ToList<int>().Count > 1)
        TSStations = list.Where<Station>((Func<Station, bool>) (s => s.IsUsed && s.GrpID == stnIdx + 1)).ToList<Station>();
      else
        TSStations = list.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
      // Returning here also skips m_diag.Done().
      if (TSStations == null || TSStations.Count == 0)
        return;
      EVRALIX.EE.EE_Calibration.PlottingStationCP(model, TSStations, chart, index, ref layoutFile, m_diag);
      layoutName = string.Format("{0}_{1}", (object) "TimeSeries", (object) (stnIdx + 1));
      string path = "";
      // The per-group layout is looked up in the image folder, not FilePaths[4], unless
      // LayoutFile[1] exists.
      if (calib.isUseLayout)
      {
        path = Path.Combine(FilePaths[0], "CalCP_Layout.ccp");
        string settingsPath = calib.LayoutFile[1];
        path = File.Exists(settingsPath) ? settingsPath : path;
      }
      form.UpdateAxis(true, false, false);
      EVRALIX.EE.EE_Calibration.UpdateLayoutTS(form, model, chart, EVRALIX.EE.EE_Calibration.ChartTS, path, layoutName, index, m_diag, false);
      // Comments are removed before resizing and redrawing, then recreated, so they are placed on
      // the redrawn chart.
      form.RemovePicComments();
      form.UpdateSize(null);
      chart.Invalidate();
      form.InitPicComments();
      form.UpdateSeriesAxis();
      if (isGen[0])
      {
        form.ExportImage(Path.Combine(FilePaths[0], layoutFile), false, false);
        m_diag.SetText(string.Format("Exported Plot: {0}", (object) layoutFile));
      }
    }
    m_diag.Done();
  }

  /// <summary>
  /// Sets up the HF form and chart, loads model results, and passes the whole group range to
  /// ProcessCalibHFData. Unlike the CP entry point, it does not return early when there are no used
  /// stations; it returns only when Get_TSGroup gives no groups.
  /// </summary>
  public static void GenAutoPlot_HF(
    System.Windows.Forms.Form parent,
    Model model,
    bool[] isGen,
    string[] FilePaths,
    bool[] Errors,
    bool isReload,
    int FileOpt,
    IODiagnostic diag,
    bool showType = false)
  {
    Calibration calib = model.Calibration;
    EVRALIX.EE.EE_Calibration.Calitype = ComparisonType.HF;
    EVRALIX.EE.EE_Calibration.m_model = model;
    List<Station> TSStations = model.CalHF.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    List<int> TSGroup = EVRALIX.EE.EE_Calibration.Get_TSGroup(model, 0, calib, TSStations);
    if (TSGroup == null || TSGroup.Count == 0)
      return;
    EVRALIX.EE.EE_Calibration.GroupsIdx = TSGroup;
    if (EVRALIX.EE.EE_Calibration.GroupsIdx.Count < 1)
      return;
    frmPlotCalibTS form = new frmPlotCalibTS(parent, model, model.Manager, null);
    form.LayoutFile = "CalHF_Layout.chf";
    form.Calitype = ComparisonType.HF;
    form.LayoutFilter = "CalHF_Layout (*.chf)|*.chf";
    EFDCChart chart = form.EFDC_Chart;
    chart.UpdateSize = false;
    diag.SetText("Generating Time Series Comparison...");
    calib.isShowtype = showType;
    calib.UseExistingModelExtraction = isGen[2];
    Utilities.isEscape = false;
    string layoutFile;
    EVRALIX.EE.EE_Calibration.InitCalChart(model, calib, EVRALIX.EE.EE_Calibration.Calitype, TSGroup, form, parent, out layoutFile);
    if (calib.isUseLayout)
    {
      // With layouts on, layoutFile from InitCalChart is replaced by a layout path: the configured
      // LayoutFile entry if it exists, else the default under FilePaths[4]. The index into
      // LayoutFile comes from the numeric value of Calitype.
      layoutFile = Path.Combine(FilePaths[4], form.LayoutFile);
      string path = calib.LayoutFile[(int) EVRALIX.EE.EE_Calibration.Calitype - 1];
      layoutFile = File.Exists(path) ? path : layoutFile;
      EVRALIX.EE.EE_Calibration.UpdateLayoutTSfromfile(form, model, EVRALIX.EE.EE_Calibration.GroupsIdx, EVRALIX.EE.EE_Calibration.ChartTS, layoutFile, diag);
    }
    // A reload clears both loaded flags so everything is read again; otherwise each station keeps
    // its flags, as in GenAutoPlot_CP.
    foreach (Station station in model.CalHF)
    {
      station.IsModelLoaded = !isReload && station.IsModelLoaded;
      station.IsDataLoaded = !isReload && station.IsDataLoaded;
    }
    List<Station> list = model.CalHF.Where<Station>((Func<Station, bool>) (s => s.IsUsed)).ToList<Station>();
    calib.CalibrationLoadModel(ViewLayerFactory.Source, model, list, EVRALIX.EE.EE_Calibration.Calitype, calib.TBegin, calib.TEnd, false);
    EVRALIX.EE.EE_Calibration.ApplytoLayout(form);
    form.ShowPage = true;
    form.OnSize += new EventHandler(EVRALIX.EE.EE_Calibration.OnSize);
    // Covers every group, from 0 to GroupsIdx.Count, using the used stations loaded just above.
    EVRALIX.EE.EE_Calibration.ProcessCalibHFData(calib, model, EVRALIX.EE.EE_Calibration.GroupsIdx, list, isGen, FilePaths, Errors, FileOpt, form, chart, diag, 0, EVRALIX.EE.EE_Calibration.GroupsIdx.Count);
    diag.Done();
  }

}
