/*
 * Builds HTML report strings for an EFDC model and shows them in a WinForms WebBrowser.
 * ModelReport joins many section reports into one page, each written with isSeparated false, while
 * ModelCalibReport writes a table of calibration stations. GeneralStatistics picks scalar
 * statistics (Stats_Model) or velocity statistics (Stats_Velocities) by the layer's parameter
 * group. Both walk the selected cells, or every grid cell when nothing is selected, and fill small
 * double[,] accumulators through UpdateStats and the ByCell helpers before averaging and
 * formatting them. The Show methods display a returned string directly, load a link, or display a
 * file written to disk.
 */
namespace EVRALIX.EFDC {
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using EVRALIX.Common;

  public static partial class Report {
    /// <summary>
    /// Generate the EFDC Model Report for calibration
    /// </summary>
    public static string ModelCalibReport(Model model, List<Station> list, string caption, string fileStats, bool isSeparated = true) {
      StringWriter rs = new StringWriter();

      // Output is built in memory and returned: header and category row first, then one table row
      // per station in list order.
      WriteReportHeader(rs, "Model Calibration", isSeparated);
      WriteTableCategoryRow(rs, caption);

      rs.WriteLine("<table>");
      rs.Write("<tr><th>#</th><th>Name</th><th>X (m)</th><th>Y (m)</th><th>Parameter</th><th>Layer</th>");
      rs.WriteLine("<th>File name</th><th>Filter</th><th>Group</th><th>Used</th></tr>");

      // parName is set anew for each station: GetUnitOptions fills it through its out parameter,
      // Calibration.GetParName then replaces it, and the velocity case may overwrite it again
      // before it is written.
      string parName = "";
      string unitName = "";
      // po holds the unit options from GetUnitOptions and is read only by the default case,
      // indexed by the parameter's unit system.
      EVRALIX.Common.UnitConversion.Units[]? po = null;
      for (int i = 0; i < list.Count; i++) {
        Station s = list[i];
        po = Station.GetUnitOptions(s, s.SubOpt, out parName, unitName);
        parName = Calibration.GetParName(model, s);
        // Row numbers are 1-based, so the first station is shown as 1.
        rs.Write("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td>", new object[] { i + 1, s.Name, s.X, s.Y });
        // A station with no parameter gets NA in the parameter column but still gets its layer and
        // file columns.
        if (s.Parameter == null) {
          rs.Write("<td>NA</td>");
        } else {
          // For flux comparisons, NWSE stations are labelled as flow/discharge here. WSE stations
          // hit continue, which moves on to the next station, so nothing after their first four
          // cells is written. For this caption the WSE and Depth cases below break without
          // writing.
          if (caption == "Flux Comparisons") {
            if (s.ParID == (int)EFDC_Par.WSE || s.ParID == (int)EFDC_Par.NWSE) {
              if (s.ParID == (int)EFDC_Par.NWSE) { rs.Write("<td>Flow/Discharge{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); }
              if (s.ParID == (int)EFDC_Par.WSE) { continue; }
            }
          }


          switch (s.ParID) {
            case (int)EFDC_Par.WSE:
              if (caption == "Flux Comparisons") { break; }
              rs.Write("<td>Water Surface Elevation{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); break;
            case (int)EFDC_Par.Depth:
              if (caption == "Flux Comparisons") { break; }
              rs.Write("<td>Water Depth{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); break;
            case (int)EFDC_Par.Salinity:
              rs.Write("<td>Salinity{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); break;
            case (int)EFDC_Par.Temperature:
              rs.Write("<td>Temperature{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); break;
            case (int)EFDC_Par.Dye:
              // Dye cells are written only for a class between 1 and NDYE; any other ClsID leaves
              // the parameter column out of this row.
              if (s.ClsID > 0 && s.ClsID <= model.NDYE) {
                rs.Write("<td>Dye class {0}{1}</td>", s.ClsID, s.Parameter.DisplayUnits.AsPrefix()); }
              break;
            case (int)EFDC_Par.Toxic:
              rs.Write("<td>Contaminant {0}{1}</td>", s.ClsID, s.Parameter.DisplayUnits.AsPrefix()); break;
            case (int)EFDC_Par.SFL:
              // ClsID 0 is total suspended solids, 1..NSED are cohesive classes, and
              // NSED+1..NSED+NSND are non-cohesive classes renumbered from 1. With NSED = 2 and
              // NSND = 3, ClsID 4 prints Non-cohesive class 2. Anything else falls back to
              // Sediment.
              if (s.ClsID == 0) { rs.Write("<td>TSS{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); }
              else if (s.ClsID > 0 && s.ClsID <= model.NSED) { rs.Write("<td>Cohesive class {0}{1}</td>", s.ClsID, s.Parameter.DisplayUnits.AsPrefix()); } //cohesive
              else if (s.ClsID > model.NSED && s.ClsID <= model.NSED + model.NSND) { rs.Write("<td>Non-cohesive class {0}{1}</td>", s.ClsID - model.NSED, s.Parameter.DisplayUnits.AsPrefix()); }//non-cohesive
              else { rs.Write("<td>Sediment{0}</td>", s.Parameter.DisplayUnits.AsPrefix()); }
              break;
            case (int)EFDC_Par.Velocity:
              // ClsID selects the velocity component label; codes outside 1 to 6 print plain
              // Velocity.
              if (s.ClsID == 1) { parName = "Velocity Magnitude (XY)"; }
              else if (s.ClsID == 2) { parName = "X-Velocity"; }
              else if (s.ClsID == 3) { parName = "Y-Velocity"; }
              else if (s.ClsID == 4) { parName = "Z-Velocity"; }
              else if (s.ClsID == 5) { parName = "Velocity Magitude (XYZ)"; }
              else if (s.ClsID == 6) { parName = "Velocity Direction"; }
              else { parName = "Velocity"; }
              rs.Write("<td>{0}{1}</td>", parName, s.Parameter.DisplayUnits.AsPrefix()); break;
            default:
              // Other parameters use the name from Calibration.GetParName and a unit prefix taken
              // from po by the parameter's unit system; without unit options no cell is written.
              if (s.Parameter != null && po != null) {
                rs.Write("<td>{0}{1}</td>", parName, po[(int)s.Parameter.UnitSystem].AsPrefix());
              } break;
          }
        }

        // K encodes the vertical option: a positive value is a layer number and 0 is depth
        // averaged. The negative codes -6, -2, -3 and -4 have labels, with Z giving the fixed
        // depth or elevation in metres. Any other value, such as -1, prints as Code -1.
        if (s.K > 0) { rs.Write("<td>Layer {0}</td>", s.K); }
        else if (s.K == 0) { rs.Write("<td>Depth Averaged</td>"); }
        else if (s.K == -6) { rs.Write("<td>Min - Avg - Max</td>"); }
        else if (s.K == -2) { rs.Write("<td>Fixed Depth {0} m</td>", s.Z); }
        else if (s.K == -3) { rs.Write("<td>Fixed Elevation {0} m</td>", s.Z); }
        else if (s.K == -4) { rs.Write("<td>Flow weighted</td>"); }
        else { rs.Write("<td>Code {0}</td>", s.K); }

        // The last cells are the data file name, Ravg under the Filter heading, the group ID and
        // whether the station is used.
        rs.WriteLine("<td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", s.FileData, s.Ravg, s.GrpID, s.IsUsed);
      }
      rs.WriteLine("</table>");

      // The footer or <hr> is added only when there are no stations or the statistics file is
      // absent; otherwise the string ends right after the table.
      if (list.Count <= 0 || !File.Exists(fileStats)) {
        if (isSeparated) { WriteReportFooter(rs); } else { rs.WriteLine("<hr>"); }
      }
      return rs.ToString();
    }

    /// <summary>
    /// Generate the whole EFDC Model Report
    /// </summary>
    public static string ModelReport(Model model) {
      // The whole page is built in one writer. Each section comes from its own report method with
      // isSeparated false, and a single footer closes the page at the end.
      using (StringWriter rs = new StringWriter()) {
        rs.WriteLine("<html>");
        rs.WriteLine("<header>");
        rs.WriteLine("<meta charset=\"utf-8\">");
        // The stylesheet is linked by file URI from the application's base directory, so the page
        // looks for EFDC_Explorer.css next to the executable.
        rs.WriteLine("<link rel=\"stylesheet\" href=\"file://{0}EFDC_Explorer.css\" type=\"text/css\">", AppDomain.CurrentDomain.BaseDirectory);
        rs.WriteLine("</header>");
        rs.WriteLine("<body>");

        // Sections come in a fixed order: general and grid description, active modules, per-module
        // settings, timing and restart, initial conditions, IC statistics, then boundaries and
        // analysis.
        rs.WriteLine(GeneralReport(model, false));
        rs.WriteLine(DomainReport(model, false));

        rs.WriteLine(HorizontalGridReport(model, false));
        rs.WriteLine(VerticalGridReport(model, false));

        rs.WriteLine(ActiveModuleReport(model, false));

        rs.WriteLine(HydrodynamicReport(model, false));
        rs.WriteLine(GroundwaterReport(model, false));
        // Module sections appear only when the model has that module switched on; temperature and
        // water quality each add four sections.
        if (model.IsWaveOn) { rs.WriteLine(WaveReport(model, false)); }
        if (model.IsTemperatureOn) { rs.WriteLine(TemperatureReport(model, false)); rs.WriteLine(TemperatureGeneralReport(model, false)); rs.WriteLine(TemperatureSHExchangeReport(model, false)); rs.WriteLine(TemperatureHeatExchangeReport(model, false)); }
        if (model.IsIceOn) { rs.WriteLine(IceReport(model, false)); }
        if (model.IsSalinityOn) { rs.WriteLine(SalinityReport(model, false)); }
        if (model.IsDyeOn) { rs.WriteLine(DyeReport(model, false)); }
        if (model.IsSedimentOn) { rs.WriteLine(SedimentReport(model, false)); }
        if (model.IsToxicsOn) { rs.WriteLine(ToxicReport(model, false)); }
        if (model.IsWaterQualityOn) { rs.WriteLine(WaterQualityReport(model, false)); rs.WriteLine(WQKineticsReport(model, false)); rs.WriteLine(WQBenthicFluxReport(model, false)); rs.WriteLine(WQRPEMReport(model, false)); }
        if (model.IsLPTOn) { rs.WriteLine(LPTReport(model, false)); }
        if (model.IsEFDC_GVC) { rs.WriteLine(GVCReport(model, false)); }

        rs.WriteLine(TimingLinkageReport(model, false));
        rs.WriteLine(ModelRestartReport(model, false));

        rs.WriteLine(InitialConditionsReport(model, false));
        rs.WriteLine(ICReport_Bathymetry(model, false));
        rs.WriteLine(ICReport_Roughness(model, false));
        rs.WriteLine(ICReport_WaterDepth(model, false));

        // Initial-condition sections follow the same module flags as the settings sections above.
        if (model.IsTemperatureOn) { rs.WriteLine(ICReport_Temperature(model, false)); rs.WriteLine(TemperatureICReport(model, false)); }
        if (model.IsIceOn) { rs.WriteLine(IceReport(model, false)); }
        if (model.IsSalinityOn) { rs.WriteLine(ICReport_Salinity(model, false)); }
        if (model.IsDyeOn) { rs.WriteLine(ICReport_Dye(model, false)); }
        if (model.IsSedimentOn) { rs.WriteLine(ICReport_SedimentWC(model, false)); rs.WriteLine(ICReport_SedimentBed(model, false)); }
        if (model.IsToxicsOn) { rs.WriteLine(ICReport_ToxicWC(model, false)); }
        if (model.IsWaterQualityOn) { rs.WriteLine(ICReport_WQ(model, false)); }

        if (model.IsTemperatureOn) { rs.WriteLine(TemperatureICStatistics(model, false)); }
        if (model.IsIceOn) { rs.WriteLine(IceICStatistics(model,false)); }
        if (model.IsSalinityOn) { rs.WriteLine(SalinityICStatistics(model, false)); }

        rs.WriteLine(BoundaryReport(model, false));
        rs.WriteLine(ModelAnalysisReport(model, false));

        WriteReportFooter(rs);

        return rs.ToString();
      }
    }

    public static void ShowHtmlReport(WebBrowser wbReport, string html) {
      // Navigating to about:blank first gives the control a document to write into; the HTML is
      // then written into it and the control refreshed.
      wbReport.Navigate("about:blank");

      wbReport.Document.Write(html);
      wbReport.Refresh();
    }

    public static void ShowLinkReport(WebBrowser wbReport, string link) {
      // The link is loaded by the browser control as given, then refreshed.
      wbReport.Navigate(link);
      wbReport.Refresh();
    }

    public static void ShowFileReport(WebBrowser wbReport, string html, string filepath) {
      // The HTML replaces any existing file, and the file is closed before the control is pointed
      // at it, so the browser reads complete content. new Uri needs an absolute path here; a
      // relative one throws UriFormatException.
      using (StreamWriter sw = new StreamWriter(filepath)) {
        sw.Write(html);
      }
      wbReport.Url = new Uri(filepath);
    }

    /// <summary>
    /// Adds value into row idx: column 0 is a running sum, 1 the minimum, 2 the maximum, and column
    /// 3, if present, the sum of absolute values. Min and max only work if the row was seeded with
    /// double.MaxValue and double.MinValue. For example, values 3 and -5 give sum -2, min -5, max 3
    /// and absolute sum 8.
    /// </summary>
    private static void UpdateStats(ref double[,] stats, int idx, double value) {
      stats[idx, 0] += value;
      if (stats[idx, 1] > value) { stats[idx, 1] = value; }
      if (stats[idx, 2] < value) { stats[idx, 2] = value; }
      if (stats.GetLength(1) > 3) { stats[idx, 3] += Math.Abs(value); }
    }

    public static string GeneralStatistics(Model model, EE_Selection selection, int timeIdx, double timevalue, object layer, bool isSeparated = true) {
      // The layer must be an EFDC_Layer. Velocity parameters go to the vector statistics, which
      // further cast it to EE_Vector2D; all other groups go to Stats_Model.
      EVRALIX.EFDC.Parameter.Parameter par = (layer as EFDC_Layer).Parameter;
      if (par.Group == Group.Velocities) {
        return Stats_Velocities(model, selection, timeIdx, timevalue, layer, isSeparated);
      }

      return Stats_Model(model, selection, timeIdx, timevalue, layer, isSeparated);
    }

    /// <summary>
    /// Accumulates one cell into stats. Row 0 holds the cell count (kept by the caller), total area
    /// and total volume; rows 1 and 2 hold DX and DY; row 3 holds the parameter value. The out type
    /// tells Stats_ModelAvg what to divide row 3 by: 0 the cell count, 1 the area, 2 the volume.
    /// </summary>
    private static void Stats_ModelByCell(EVRALIX.EFDC.Parameter.Parameter par, Group group, Cell cell, double dzck, float depth, float value, ref double[,] stats, out int type) {
      type = 0;
      // Cell volume is layer fraction times depth times area; with dzck 1 it is the full water
      // column. LPT volume is not added here.
      double vol = dzck * depth * cell.Area;
      stats[0, 1] += cell.Area;
      if (group != Group.LPT) { stats[0, 2] += vol; }

      UpdateStats(ref stats, 1, cell.DX);
      UpdateStats(ref stats, 2, cell.DY);

      if (!float.IsNaN(value)) {
        if (group == Group.WaterColumn) {
          // dzck 1 means a whole-column value: most parameters are weighted by column volume (area
          // times depth), while Age is weighted by area only and leaves type at 0.
          if (dzck == 1.0) {
            if (par.Name.Equals("Age")) {
              stats[3, 0] += value * cell.Area;
              stats[3, 3] += Math.Abs(value * cell.Area);
            } else {
              stats[3, 0] += value * cell.Area * depth;
              stats[3, 3] += Math.Abs(value * cell.Area * depth);
              type = 2;
            }
          } else {
            // For a single layer the weight is that layer's volume.
            stats[3, 0] += value * vol;
            stats[3, 3] += Math.Abs(value * vol);
            type = 2;
          }
        } else if (group == Group.WaterLevel || group == Group.SedimentBed) {
          // Water level and bed values are area-weighted.
          stats[3, 0] += value * cell.Area;
          stats[3, 3] += Math.Abs(value * cell.Area);
          type = 1;
        } else {
          // Other groups sum raw values, giving a plain mean per cell.
          stats[3, 0] += value;
          stats[3, 3] += Math.Abs(value);
          type = 0;
        }

        // Min and max track the raw value, not the weighted one. A NaN value skips row 3 entirely
        // but still adds to area, volume and DX/DY.
        if (stats[3, 1] > value) { stats[3, 1] = value; }
        if (stats[3, 2] < value) { stats[3, 2] = value; }
      }
    }

    /// <summary>
    /// Turns sums into averages. Row 3 is divided by count, area or volume according to type. For
    /// example, two cells holding 10 and 20 over volumes 100 and 300 give, for type 2, (1000 +
    /// 6000) / 400 = 17.5. Without data, row 3 becomes NaN.
    /// </summary>
    private static void Stats_ModelAvg(Group group, int verAgg, float[]? data, ref double[,] stats, int type, bool isHectares = true) {
      if (data == null) {
        for (int j = 0; j < 4; j++) { stats[3, j] = double.NaN; }
      } else {
        if (type == 0) {
          stats[3, 0] /= stats[0, 0];
          stats[3, 3] /= stats[0, 0];
        } else if (type == 1) {
          stats[3, 0] /= stats[0, 1];
          stats[3, 3] /= stats[0, 1];
        } else if (type == 2) {
          stats[3, 0] /= stats[0, 2];
          stats[3, 3] /= stats[0, 2];
        }
      }

      // Area is scaled to hectares only when isHectares is set. Volume, except for LPT, is scaled
      // by 1e-6 to the 10⁶ m³ shown in the report. Both happen after row 3 is divided, so averages
      // use unscaled totals.
      if (isHectares) { stats[0, 1] *= 0.0001; }
      if (group != Group.LPT) { stats[0, 2] *= 0.000001; }

      // DX and DY sums become means per cell; with no cells the division gives NaN.
      for (int j = 1; j < 3; j++) { stats[j, 0] /= stats[0, 0]; }
    }

    private static string Stats_Model(Model model, EE_Selection selection, int timeIdx, double timeValue, object layer, bool isSeparated = true) {
      //Initialize
      EVRALIX.Common.UnitConversion.UnitArea unitArea; EVRALIX.Common.UnitConversion.UnitLength unitLength, unitDepth;
      int type = 0;

      // Display units follow the model's unit system; DX and DY are shown in unitDepth.
      if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.English) {
        unitArea = new EVRALIX.Common.UnitConversion.UnitAreaAcre();
        unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMile();
        unitDepth = new EVRALIX.Common.UnitConversion.UnitLengthFoot();
      } else {
        unitArea = new EVRALIX.Common.UnitConversion.UnitAreaSqKilometer();
        unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        unitDepth = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
      }

      //Evaluate
      float[] depth = model.Results.GetWaterDepth(timeValue, timeIdx); if (depth == null) { return ""; }
      double dzck = 1.0; float value; int k = 0;
      float[]? data = null;

      EVRALIX.EFDC.Parameter.Parameter par = (layer as EFDC_Layer).Parameter;
      Group group = par.Group;
      float[]? volume = null;

      // Surface layers supply values and a layer option k. LPT layers supply values only, and k
      // stays 0, meaning whole column.
      if (layer is EE_Surface) {
        data = ((EE_Surface)layer).Data;
        k = ((EE_Surface)layer).LayerOption;
      } else if (layer is LPTLayer) {
        data = ((LPTLayer)layer).Data;
      }

      // Particle tracking is treated as whole column, and its per-cell Volume array is later
      // summed into the wet totals.
      if (par.Group == Group.LPT) { k = 0; volume = ((Parameter.LagrangianParticleTracking)par).Volume; }

      double[,] stats = new double[4, 4];
      double[,] statsWET = new double[4, 4];

      // Rows 1 to 3 are seeded for min and max tracking; row 0 stays zero because it holds plain
      // totals.
      for (int i = 1; i < 4; i++) {
        stats[i, 0] = 0.0; stats[i, 1] = double.MaxValue; stats[i, 2] = double.MinValue; stats[i, 3] = 0.0;
        statsWET[i, 0] = 0.0; statsWET[i, 1] = double.MaxValue; statsWET[i, 2] = double.MinValue; statsWET[i, 3] = 0.0;
      }

      List<Cell> cells = model.Grid.Cells;
      // A non-empty selection replaces the full cell list; its objects are cast to Cell.
      if (selection != null && selection.Objects != null && selection.Objects.Count > 0) {
        cells = selection.Objects.Cast<Cell>().ToList();
      }

      int idx = 0;

      bool isWet = false;

      foreach (Cell cell in cells) {
        // Cell IDs are 1-based while the depth, data and grid arrays are 0-based.
        idx = cell.ID - 1;
        // k 0 uses the full column (dzck 1); otherwise DZCK gives layer k's fraction for this
        // cell.
        dzck = k == 0 ? 1.0f : model.Grid.DZCK(idx, k);
        value = data == null ? float.NaN : data[idx];
        stats[0, 0]++;
        Stats_ModelByCell(par, group, model.Grid.Cells[idx], dzck, depth[idx], value, ref stats, out type);

        // A cell also counts toward the wet statistics when its value is volume-weighted, its
        // depth exceeds HOFF and the value is not NaN.
        if (type == 2 && depth[idx] > model.HOFF && !float.IsNaN(value)) {
          isWet = true;
          statsWET[0, 0]++;
          Stats_ModelByCell(par, group, model.Grid.Cells[idx], dzck, depth[idx], value, ref statsWET, out type);
          if (volume != null && !float.IsNaN(volume[idx])) { statsWET[0, 2] += volume[idx]; }
        }
      }

      // type holds the result of the last Stats_ModelByCell call, so that divisor applies to the
      // whole set. Area stays in its base unit here (isHectares false) and is converted by
      // unitArea at output.
      Stats_ModelAvg(group, k, data, ref stats, type, false);
      if (type == 2) { Stats_ModelAvg(group, k, data, ref statsWET, type, false); }
      // When no cell qualified as wet, or values are not volume-weighted, statsWET refers to the
      // same array as stats, so the wet section shows the same numbers as the full set.
      if (!isWet || type != 2) { statsWET = stats; }

      //Report
      string numFormat = "G6";
      StringWriter rs = new StringWriter();

      WriteReportHeader(rs, "General Statistics - " + ((EFDC_Layer)layer).ToString(), isSeparated);

      rs.WriteLine("<table>");
      rs.WriteLine("<tr><td colspan=\"2\"><b>" + model.RunTitle + "</b></td></tr>");
      WriteTableRow(rs, "Time", model.Timing.DateBase.AddDays(timeValue).ToString("yyyy-MM-dd  HH:mm"));
      rs.WriteLine("<tr><td colspan=\"2\"><b>Active/Selected Wet Cells</b></td></tr>");
      WriteTableRow(rs, "Number of Cells", statsWET[0, 0].ToString("F0"));
      WriteTableRow(rs, string.Format("Total Area ({0:F3})", unitArea.Abbr), unitArea.FromBase(statsWET[0, 1]).ToString(numFormat));
      WriteTableRow(rs, "Total Volume (10⁶m³)", statsWET[0, 2].ToString(numFormat));
      WriteTableRow(rs, string.Format("Avg. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[1, 0]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Min. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[1, 1]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Max. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[1, 2]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Avg. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[2, 0]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Min. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[2, 1]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Max. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(statsWET[2, 2]).ToString(numFormat));

      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      if (par.Group != Group.LPT) {
        rs.WriteLine("<tr><td colspan=\"2\"><b>{0} in Active Cells</b></td></tr>", par.NameWithUnits());
        WriteTableRow(rs, "Average", statsWET[3, 0].ToString(numFormat));
        WriteTableRow(rs, "Absolute Average", statsWET[3, 3].ToString(numFormat));
        WriteTableRow(rs, "Minimum", statsWET[3, 1].ToString(numFormat));
        WriteTableRow(rs, "Maximum", statsWET[3, 2].ToString(numFormat));
      } else {
        // For LPT, only one line is written: the row-3 result converted to display units.
        rs.WriteLine("<tr><td colspan=\"2\"><b>{0} in Active Cells: {1}</b></td></tr>", par.NameWithUnits(), par.DisplayUnits.FromBase(statsWET[3, 0]).ToString(numFormat));
      }

      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      rs.WriteLine("<tr><td colspan=\"2\"><b>Valid Grid Cells in Model Domain</b></td></tr>");
      WriteTableRow(rs, "Number of Cells", stats[0, 0].ToString("F0"));
      WriteTableRow(rs, string.Format("Avg. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[1, 0]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Min. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[1, 1]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Max. DX ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[1, 2]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Avg. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[2, 0]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Min. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[2, 1]).ToString(numFormat));
      WriteTableRow(rs, string.Format("Max. DY ({0:F3})", unitDepth.Abbr), unitDepth.FromBase(stats[2, 2]).ToString(numFormat));

      rs.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(rs); } else { rs.WriteLine("<hr>"); }

      return rs.ToString();
    }

    private static void Stats_VelocitiesByCell(Cell cell, double dzck, float depth, float Vx, float Vy, ref double[,] stats) {
      if (!float.IsNaN(Vx) && !float.IsNaN(Vy)) {
        double mag = Math.Sqrt(Vx * Vx + Vy * Vy);
        UpdateStats(ref stats, 0, mag);
        UpdateStats(ref stats, 1, Vx);
        UpdateStats(ref stats, 2, Vy);

        float I = 0f, J = 0f;
        if (Math.Abs(cell.CUE) > 1.0E-24) {
          J = -(-Vy * cell.CUE + Vx * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);
          I = (Vx - J * cell.CVE) / cell.CUE;
        } else {
          J = -(-Vy * cell.CUE + Vx * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);
          I = 0.0f;
        }
        UpdateStats(ref stats, 3, I);
        UpdateStats(ref stats, 4, J);
      }
    }

    private static string Stats_Velocities(Model model, EE_Selection selection, int timeIdx, double timeValue, object layer, bool isSeparated = true) {
      // Nothing is reported when velocity output is not ready or the field cannot be read.
      if (!model.Results.IsOutputVelReady) { return ""; }
      EE_Vector2D vVec = ((EE_Vector2D)layer);

      // VelMapOpt 2 sends the request to the location-based statistics instead.
      if (vVec.VelMapOpt == 2) { return Stats_VelocitiesLocation(model, timeValue, vVec, isSeparated); }

      int k = vVec.LayerOption;
      object? level = vVec.Level;

      float[] depth = model.Results.GetWaterDepth(timeValue, timeIdx);
      float[] bed = model.Results.GetBottomElevation(timeValue, timeIdx);
      OutputVel outputVel = model.Results.OutputVel;
      // The output file is opened only to map the time to its own index and read the field, then
      // closed before any processing.
      outputVel.Open(false);
      timeIdx = outputVel.GetTimeIdx(timeValue, timeIdx);
      float[][][] VelocityField = outputVel.GetVelocityField(model.Grid, timeIdx);
      outputVel.Close();
      if (VelocityField == null) { return ""; }

      // The 3-D field is reduced to one value per cell by layer option k and level; Vel[0] and
      // Vel[1] are the x and y components.
      float[][]? Vel = VerticalAggregation.WaterColumnAggregationField(model, k, VelocityField, depth, bed, level);

      double dzck = 1.0;
      float Vx = 0f, Vy = 0f;
      int cnt = 0;

      // Five rows (magnitude, Vx, Vy, I, J), each with sum, min and max. There is no absolute
      // column, so UpdateStats skips it.
      double[,] stats = new double[5, 3];

      for (int i = 0; i < 5; i++) { stats[i, 0] = 0.0; stats[i, 1] = double.MaxValue; stats[i, 2] = double.MinValue; }

      List<Cell> cells = model.Grid.Cells;
      if (selection != null && selection.Objects != null && selection.Objects.Count > 0) {
        cells = selection.Objects.Cast<Cell>().ToList();
      }

      int idx = 0;
      int valid = 0;

      foreach (Cell cell in cells) {
        idx = cell.ID - 1;
        dzck = cnt == 0 ? 1.0f : model.Grid.DZCK(idx, cnt);
        Vx = Vel[0][idx];
        Vy = Vel[1][idx];
        // valid counts cells with both components present, matching the cells the helper actually
        // accumulates.
        if (!float.IsNaN(Vx) && !float.IsNaN(Vy)) { valid++; }

        Stats_VelocitiesByCell(model.Grid.Cells[idx], dzck, cnt * depth[idx], Vx, Vy, ref stats);
      }

      // Sums become means over valid cells; with none valid they become NaN.
      for (int i = 0; i < 5; i++) { stats[i, 0] /= valid; }

      //Report

      string numFormat = "F3";
      StringWriter rs = new StringWriter();

      WriteReportHeader(rs, "Flow Velocity Statistics", isSeparated);

      rs.WriteLine("<table>");
      rs.WriteLine("<tr><td colspan=2><b>" + model.RunTitle + "</b></td></tr>");
      WriteTableRow(rs, "Time", model.Timing.DateBase.AddDays(timeValue).ToString("yyyy-MM-dd  HH:mm"));
      WriteTableRow(rs, "# Records", valid.ToString("F0"));

      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      WriteTableRow(rs, "Magnitude, Min. (m/s)", stats[0, 1].ToString(numFormat));
      WriteTableRow(rs, "Magnitude, Max. (m/s)", stats[0, 2].ToString(numFormat));
      WriteTableRow(rs, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(numFormat), false);
      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      WriteTableRow(rs, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(numFormat));
      WriteTableRow(rs, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(numFormat));
      WriteTableRow(rs, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(numFormat));
      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      WriteTableRow(rs, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(numFormat));
      WriteTableRow(rs, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(numFormat));
      WriteTableRow(rs, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(numFormat));
      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      WriteTableRow(rs, "I Velocity, Min. (m/s)", stats[3, 1].ToString(numFormat));
      WriteTableRow(rs, "I Velocity, Max. (m/s)", stats[3, 2].ToString(numFormat));
      WriteTableRow(rs, "I Velocity, Avg. (m/s)", stats[3, 0].ToString(numFormat));
      rs.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
      WriteTableRow(rs, "J Velocity, Min. (m/s)", stats[4, 1].ToString(numFormat));
      WriteTableRow(rs, "J Velocity, Max. (m/s)", stats[4, 2].ToString(numFormat));
      WriteTableRow(rs, "J Velocity, Avg. (m/s)", stats[4, 0].ToString(numFormat));

      rs.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(rs); } else { rs.WriteLine("<hr>"); }

      return rs.ToString();
    }

  }
}
