/*
 * Builds HTML fragments that summarize an EFDC model run: habitat settings, general run data,
 * calibration stations, model description, change log, domain and horizontal grid. Each method
 * writes into its own StringWriter, starts with WriteReportHeader, fills tables through
 * WriteTableRow and WriteTableCategoryRow, and returns the text. The isSeparated flag picks the
 * ending: a full footer from WriteReportFooter for a stand-alone page, or a bare "<hr>" so several
 * fragments can be joined on one page. GeneralReport also uses the flag to switch which rows it
 * shows. Values come from the Model and its modules and are converted to the model's English or
 * metric display units before printing.
 */
#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels.Grid;

#endregion

namespace EVRALIX.EFDC
{
  public static partial class Report
  {
    #region Public Methods

    /// <summary>
    /// Combines the run header rows, the critical limits table and the suitability criteria table
    /// into one habitat page.
    /// </summary>
    public static string HabitatReport(Model model, bool isSeparated = true)
    {
      var sr = new StringWriter();
      var habitat = model.HabitatModule;

      WriteReportHeader(sr, "Habitat Analysis", isSeparated);

      sr.WriteLine("<table>");
      // Run ID and period print NA when nHab is zero, so a habitat module with no entries still
      // yields a complete header table.
      WriteTableRow(sr, "Run ID", habitat.nHab != 0 ? habitat.HabitatRun : "NA",true);
      // HabStart and HabEnd are Julian day offsets; AddDays turns them into calendar times from
      // the run's base date, so 1.5 on a midnight base date prints noon of the next day. G7 keeps
      // at most seven significant digits.
      WriteTableRow(sr, "Simulation Period", habitat.nHab != 0 ? $"Julian dates from <b>{habitat.HabStart:G7}</b> to <b>{habitat.HabEnd:G7}</b><br/> (from <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabStart):yyyy-MM-dd HH:mm:ss}</b> to <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabEnd):yyyy-MM-dd HH:mm:ss}</b>)</td></tr>" : "NA",true);
      WriteTableRow(sr, "HSC Index File", string.IsNullOrEmpty(habitat.HSCIndexFile) ? "NA" : habitat.HSCIndexFile,true);
      WriteTableRow(sr, "Sub-Set", string.IsNullOrEmpty(habitat.HabitatSubDomainFile) ? "NA" : habitat.HabitatSubDomainFile,true);
      sr.WriteLine("</table>");

      WriteTableCategoryRow(sr,"Critical Limits Series");

      sr.WriteLine("<table>");
      sr.WriteLine("<tr><th>Parameter</th><th>Minimum</th><th>Maximum</th><th>Layer</th></tr>");
      // Rows follow nHab, but each index is checked against the criteria array, so an nHab larger
      // than the array prints fewer rows instead of throwing.
      for (int i = 0; i < habitat.nHab; i++)
      {
        if (habitat.HabitatCriteria != null && i < habitat.HabitatCriteria.Length)
        {
          HabitatType ht = habitat.HabitatCriteria[i];
          // vMin and vMax print with two decimals, and Layer with F0 as a whole number.
          sr.WriteLine($"<tr><td>{ht.Par.Name} ({ht.Par.DisplayUnits.Abbr})</td><td  class=\"lbl\">{ht.vMin:F2}</td><td class=\"lbl\">{ht.vMax:F2}</td><td class=\"lbl\">{ht.Layer:F0}</td></tr>");
        }
      }

      sr.WriteLine("</table>");

      WriteTableCategoryRow(sr, "Habitat Suitability Criteria");

      sr.WriteLine("<table>");
      sr.WriteLine("<tr><th>Parameter</th><th>Suitability Curve</th><th>Layer</th></tr>");
      for (int i = 0; i < habitat.nHab; i++)
      {
        // Same bound check as the loop above, applied to the HSC array.
        if (i < habitat.HabHSC.Length)
        {

          HSCType hsc = habitat.HabHSC[i];
          // The suitability column shows what habitat.Curve returns for this entry's HSC value,
          // formatted to two decimals.
          sr.WriteLine($"<tr><td>{hsc.Par.Name} ({hsc.Par.DisplayUnits.Abbr})</td><td  class=\"lbl\">{habitat.Curve(hsc.HSC):F2}</td><td class=\"lbl\">{hsc.Layer:F0}</td></tr>");
        }
      }

      sr.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();

    }

    /// <summary>
    /// Writes one block per suitability criterion, each with its description as a heading row, its
    /// layer and an image of the curve; all of these rows sit in the single table opened after the
    /// header.
    /// </summary>
    public static string HabitatSCReport(Model model, bool isSeparated = true)
    {
      var sr = new StringWriter();
      var habitat = model.HabitatModule;

      WriteReportHeader(sr, "Habitat Suitability Criteria", isSeparated);

      sr.WriteLine("<table>");
      WriteTableRow(sr, "Run ID", habitat.nHab != 0 ? habitat.HabitatRun : "NA", true);
      WriteTableRow(sr, "Simulation Period", habitat.nHab != 0 ? $"Julian dates from <b>{habitat.HabStart:G7}</b> to <b>{habitat.HabEnd:G7}</b><br/> (from <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabStart):yyyy-MM-dd HH:mm:ss}</b> to <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabEnd):yyyy-MM-dd HH:mm:ss}</b>)</td></tr>" : "NA", true);
      WriteTableRow(sr, "Chanel Index", string.IsNullOrEmpty(habitat.HSCIndexFile) ? "NA" : habitat.HSCIndexFile, true);
      WriteTableRow(sr, "Sub-Set", string.IsNullOrEmpty(habitat.HabitatSubDomainFile) ? "NA" : habitat.HabitatSubDomainFile, true);
      
      for (int i = 0; i < habitat.nHab; i++)
      {
        if (habitat.HabHSC != null && i < habitat.HabHSC.Length)
        {

          HSCType hsc = habitat.HabHSC[i];
          WriteTableCategoryRow(sr, hsc.Desc);
          WriteTableRow(sr,"Layer", hsc.Layer.ToString(),true);

          // The image name embeds the criterion's description, e.g. Desc "Depth" gives
          // HabitatSuitability_curve_Depth.png inside the #reports folder of the work path.
          string imgFileName = $"HabitatSuitability_curve_{hsc.Desc}.png";
          string imgFile = Path.Combine(model.WorkPath, "#reports\\", imgFileName);
          sr.WriteLine("<tr><td  class=\"lbl\">Suitability:</td><td class=\"val\"><img src=\"file://{0}\"></td></tr>", imgFile);
        }
      }

      sr.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();

    }

    /// <summary>
    /// Same header rows as the habitat report but only the critical limits table; Layer prints here
    /// with two decimals.
    /// </summary>
    public static string HabitatCLReport(Model model, bool isSeparated = true)
    {
      var sr = new StringWriter();
      var habitat = model.HabitatModule;

      WriteReportHeader(sr, "Habitat Critical Limits Series", isSeparated);

      sr.WriteLine("<table>");
      WriteTableRow(sr, "Run ID", habitat.nHab != 0 ? habitat.HabitatRun : "NA", true);
      WriteTableRow(sr, "Simulation Period", habitat.nHab != 0 ? $"Julian dates from <b>{habitat.HabStart:G7}</b> to <b>{habitat.HabEnd:G7}</b><br/> (from <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabStart):yyyy-MM-dd HH:mm:ss}</b> to <b>{model.JsonInputData.RunControl.Timing.BaseDate.AddDays(habitat.HabEnd):yyyy-MM-dd HH:mm:ss}</b>)</td></tr>" : "NA", true);
      WriteTableRow(sr, "Sub-Set", string.IsNullOrEmpty(habitat.HabitatSubDomainFile) ? "NA" : habitat.HabitatSubDomainFile, true);
      sr.WriteLine("</table>");


      sr.WriteLine("<table>");
      sr.WriteLine("<tr><th>Parameter</th><th>Minimum</th><th>Maximum</th><th>Layer</th></tr>");
      for (int i = 0; i < habitat.nHab; i++)
      {
        if (habitat.HabitatCriteria != null && i < habitat.HabitatCriteria.Length)
        {
          HabitatType ht = habitat.HabitatCriteria[i];
          sr.WriteLine($"<tr><td>{ht.Par.Name} ({ht.Par.DisplayUnits.Abbr})</td><td class=\"lbl\">{ht.vMin:F2}</td><td class=\"lbl\">{ht.vMax:F2}</td><td class=\"lbl\">{ht.Layer:F2}</td></tr>");
        }

      }

      sr.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();

    }

    /// <summary>
    /// Summarizes run identity and timing; with isSeparated it adds coordinate system and grid size
    /// rows, otherwise it appends the change log in their place.
    /// </summary>
    public static string GeneralReport(Model model, bool isSeparated = true)
    {
      UnitArea units;
      UnitLength unitsLength;

      // English units show area in acres and lengths in miles; any other unit system uses square
      // kilometers and meters. FromBase converts grid values from the base unit into the chosen
      // one.
      if (model.Units == UnitSystem.English)
      {
        units = new UnitAreaAcre();
        unitsLength = new UnitLengthMile();
      }
      else
      {
        units = new UnitAreaSqKilometer();
        unitsLength = new UnitLengthMeter();
      }

      var sr = new StringWriter();

      WriteReportHeader(sr, "General Information", isSeparated);

      sr.WriteLine("<table>");
      WriteTableRow(sr, "Run ID", model.RunID,true);
      WriteTableRow(sr, "Run Title", model.RunTitle,true);
      WriteTableRow(sr, "Project", model.ProjectTitle,true);
      WriteTableRow(sr, "Directory", model.WorkPath,true);
      // This is the process working directory, which can differ from the model's WorkPath in the
      // row above.
      WriteTableRow(sr, "Current Directory", Directory.GetCurrentDirectory(),false);
      // Both the Julian start and end times and the calendar DateBegin and DateEnd are shown side
      // by side.
      WriteTableRow(sr, "Simulation Period", $"<b>{model.JsonInputData.RunControl.Timing.NumberRefPeriods}</b> {model.JsonInputData.RunControl.Timing.TimeUnits}, Julian dates from <b>{model.JsonInputData.RunControl.Timing.StartTime:G7}</b> to <b>{model.JsonInputData.RunControl.Timing.EndTime:G7}</b><br/> (from <b>{model.JsonInputData.RunControl.Timing.DateBegin:yyyy-MM-dd HH:mm:ss}</b> to <b>{model.JsonInputData.RunControl.Timing.DateEnd:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>",false);

      if (isSeparated)
      {
        // The coordinate system name is derived from the horizontal option, the UTM zone and the
        // grid's own coordinate system.
        var projName = EVRALIX.Common.Mapping.Cartography.GetCoordSysType(model.JsonInputData.CoordinateSystems.Horizontal.Option, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, model.Grid.CoordSys);
        WriteTableRow(sr, "Coordinate System", projName,true);
        WriteTableRow(sr, "Model Area", $"<b>{units.FromBase(model.Grid.Area):F6}</b> {units.Abbr}",false);
        WriteTableRow(sr, "Easting Size", $"<b>{unitsLength.FromBase(model.Grid.Width):F2}</b> {unitsLength.Abbr}",false);
        WriteTableRow(sr, "Northing Size", $"<b>{unitsLength.FromBase(model.Grid.Height):F2}</b> {unitsLength.Abbr}",false);
        WriteTableRow(sr, "Grid Cells", model.Grid.LC.ToString(),true);
        WriteTableRow(sr, "Grid Rows", model.Grid.JC.ToString(),true);
        WriteTableRow(sr, "Grid Columns", model.Grid.IC.ToString(),true);
        WriteTableRow(sr, "Water Layers", model.Grid.KC.ToString(),true);
        // The sediment layer count KB is only shown when a sediment module exists.
        if (model.SedimentModule != null) { WriteTableRow(sr, "Sediment Layers", model.KB.ToString(),true); }
      }
      else
      {
        // The raw Run_Log text is used here; RunLogReport is the variant that collapses paragraph
        // separators.
        WriteTableRow(sr, "Change Log", model.Run_Log,false);
      }

      sr.WriteLine("</table>");
      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();

    }

    /// <summary>
    /// Builds a page for one calibration station: an identity table, the parameter label with its
    /// units, the layer option, data file and grouping, followed by any plot images found under
    /// #calib_plots.
    /// </summary>
    public static string CalibrationStationReport(Model model, int grp, Station stn, bool isSeparated = true)
    {
      // initialize variables
      var sr = new StringWriter();
      string name = "";
      string paramName = "";
      string nv = "";
      string dialogClsName = "";
      string imgFile;
      string layer = "";

      Units[] unitsText = null;
      
      // set properties
      WriteReportHeader(sr, stn.Name, isSeparated);

      sr.WriteLine("<table>");
      WriteTableRow(sr, "#", stn.ID.ToString(), true);
      WriteTableRow(sr, "X(m)", stn.X.ToString(), true);
      WriteTableRow(sr, "Y(m)", stn.Y.ToString(), true);

      // unitsText holds the unit choices for this station's parameter; the default case below uses
      // it to append a unit suffix.
      dialogClsName = Calibration.GetClassName(model, stn.Parameter , Station.GetLayerOption(stn), true);
      unitsText = Station.GetUnitOptions(stn, stn.SubOpt, out paramName, dialogClsName);

      // paramName is then set from the station itself, and the switch below refines it for known
      // parameter IDs.
      paramName = stn.GetParamName(true);
      // Integer division keeps only the leading digits of grp, so any value from 8080000 to
      // 8089999 gives 808. In that group a ParID 0 station is labelled Flow/Discharge, and cases
      // -1 and 0 below leave paramName untouched so this label survives.
      if (grp / 10000 == 808)
      {
        if (stn.ParID == -1 || stn.ParID == 0)
        {
          if (stn.ParID == 0 && stn.Parameter != null) { paramName = $"Flow/Discharge{stn.Parameter.DisplayUnits.AsPrefix()}"; }
        }
      }

      // can't do any more checking if the parameter is null
      if (stn.Parameter == null) { return sr.ToString(); }

      // Known parameter IDs get a fixed label plus the display unit prefix of the parameter; IDs
      // not listed fall through to the default case.
      switch (stn.ParID)
      {
        case -1: // Water surface elevation
          if (grp / 10000 != 808) { paramName = $"Water Surface Elevation{stn.Parameter.DisplayUnits.AsPrefix()}"; }
          break;

        case 0: // Water depth
          if (grp / 10000 != 808) { paramName = $"Water Depth{stn.Parameter.DisplayUnits.AsPrefix()}"; }
          break;

        case 1:
          paramName = $"Salinity{stn.Parameter.DisplayUnits.AsPrefix()}";
          break;

        case 2:
          paramName = $"Temperature{stn.Parameter.DisplayUnits.AsPrefix()}";
          break;

        case 3: // Tracer
          // Tracer classes outside 1..ClassCount keep the name taken from GetParamName.
          if (stn.ClsID > 0 && stn.ClsID <= model.TracerModule.ClassCount)
          {
            paramName = $"Tracer class {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
          }
          break;

        case 5: // Contaminant
          // Contaminant labels use the class number as it stands, with no range check.
          paramName = $"Contaminant {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
          break;

        case 6: // Sediment
          // Sediment class IDs are split into ranges: 0 is total suspended solids, 1..NSED are
          // cohesive, and NSED+1..NSED+NSND are non-cohesive, renumbered from 1. For example, with NSED
          // = 2 and ClsID = 3 this gives "Non-cohesive class 1".
          if (stn.ClsID == 0)
          {
            paramName = $"TSS{stn.Parameter.DisplayUnits.AsPrefix()}";
          }
          else if (stn.ClsID > 0 && stn.ClsID <= model.NSED)
          {
            paramName = $"Cohesive class {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
          }
          else if (stn.ClsID > model.NSED && stn.ClsID <= model.NSED + model.NSND)
          {
            paramName = $"Non-cohesive class {stn.ClsID - model.NSED}{stn.Parameter.DisplayUnits.AsPrefix()}";
          }
          else { paramName = $"Sediment{stn.Parameter.DisplayUnits.AsPrefix()}"; }
          break;

        case 10: // Velocity
          // Velocity labels depend only on ClsID and carry no unit suffix; a class outside 1..6
          // shows plain Velocity.
          if (stn.ClsID == 1) { paramName = "Velocity Magnitude (XY)"; }
          else if (stn.ClsID == 2) { paramName = "X-Velocity"; }
          else if (stn.ClsID == 3) { paramName = "Y-Velocity"; }
          else if (stn.ClsID == 4) { paramName = "Z-Velocity"; }
          else if (stn.ClsID == 5) { paramName = "Velocity Magitude (XYZ)"; }
          else if (stn.ClsID == 6) { paramName = "Velocity Direction"; }
          else { paramName = "Velocity"; }
          break;

        default:
          // The numeric value of the parameter's UnitSystem indexes unitsText; the bounds check
          // skips the suffix when the array is missing or too short.
          if (stn.Parameter != null && unitsText != null && (int)stn.Parameter.UnitSystem < unitsText.Length)
          {
            paramName = $"{paramName}{unitsText[(int)stn.Parameter.UnitSystem].AsPrefix()}";
          }
          break;
      }

      WriteTableRow(sr, "Parameter", paramName, true);
      // K encodes the vertical choice: positive values are a layer number, zero and the listed
      // negative codes are fixed options, and any other code prints as it is, e.g. K = -5 gives
      // "Code -5".
      if (stn.K > 0) // Single Layer
      {
        layer = $"Layer {stn.K}";
      }
      else if (stn.K == 0) // Depth Averaged
      {
        layer = "Depth Averaged";
      }
      else if (stn.K == -6) // Distributed Min - Avg - Max
      {
        layer = "Min - Avg - Max";
      }
      else if (stn.K == -2) // Fixed Depth
      {
        // Z is printed with an m label and no unit conversion, as depth for -2 and as elevation
        // for -3.
        layer = $"Fixed Depth {stn.Z} m";
      }
      else if (stn.K == -3) // Fixed Elevation
      {
        layer = $"Fixed Elevation {stn.Z} m";
      }
      else if (stn.K == -4) // Flow Weighted
      {
        layer = "Flow weighted";
      }
      else
      {
        layer = $"Code {stn.K}";
      }
    
      WriteTableRow(sr, "Layer", layer, true);
      WriteTableRow(sr, "Data File", stn.FileData, true);
      WriteTableRow(sr, "Filter", stn.Ravg.ToString(),true);
      WriteTableRow(sr, "Group", stn.GrpID.ToString(),true);
      WriteTableRow(sr, "Used", stn.IsUsed.ToString(),true);
      sr.WriteLine("</table>");


      // A null FileImage becomes an empty name, so the combined path is the folder itself;
      // File.Exists is false for a folder and the image is skipped.
      imgFile = Path.Combine(model.WorkPath, "#calib_plots\\", stn.FileImage ?? "");
      if (File.Exists(imgFile))
      {
        sr.WriteLine("<table>");
        sr.WriteLine("<tr><td>");
        sr.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", imgFile);
        sr.WriteLine("</table>");
      }

      // Check to see if Regression Plot is enabled
      name = "";
      // The first two characters of the main plot name decide whether a partner plot is looked up:
      // TS and CP are treated as a pair.
      if (!string.IsNullOrEmpty(stn.FileImage)) { name = stn.FileImage.Substring(0, 2); }
      if (name == "TS" || name == "CP")
      {
        string altplot;

        // The partner name swaps the prefix, then adds the station ID padded to three digits, the
        // station name and nv before FileEE.AddPlotSuffix adjusts it; e.g. ID 7 named Pier from a
        // TS plot starts CP007_Pier_.
        altplot =
          FileEE.AddPlotSuffix($"{(name == "TS" ? "CP" : "TS")}{stn.ID:D3}_{stn.Name}_{nv}.png"
          );

        // Comparing with FileImage keeps the same image from printing twice, and the partner is
        // only shown when its file exists.
        if (altplot != stn.FileImage)
        {
          imgFile = Path.Combine(model.WorkPath, "#calib_plots\\", altplot);
          if (File.Exists(imgFile))
          {
            sr.WriteLine("<table>");
            sr.WriteLine("<tr><td>");
            sr.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", imgFile);
            sr.WriteLine("</table>");
          }
        }
      }

      // Check to see if  Plot is enabled
      if (!string.IsNullOrEmpty(stn.FileImage)) { name = stn.FileImage.Substring(0, 3); }
      // name holds the first three characters of FileImage here, or keeps its earlier value when
      // FileImage is empty.
      if (name.Length > 3 && name == "CRP" || name.Length > 2 && name.Substring(0, 2) == "CR")
      {
        string altplot;

        // The partner here swaps CRP and CR, built the same way as the TS and CP partner above.
        altplot =
          FileEE.AddPlotSuffix($"{(name == "CRP" ? "CR" : "CRP")}{stn.ID:D3}_{stn.Name}_{nv}.png"
          );

        if (altplot != stn.FileImage)
        {
          imgFile = Path.Combine(model.WorkPath, "#calib_plots\\", altplot);
          if (File.Exists(imgFile))
          {
            sr.WriteLine("<table>");
            sr.WriteLine("<tr><td>");
            sr.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", imgFile);
            sr.WriteLine("</table>");
          }
        }
      }

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();

    }

    /// <summary>
    /// Lists only the run identity: ID, title and project.
    /// </summary>
    public static string DescriptionReport(Model model, bool isSeparated = true)
    {

      var sr = new StringWriter();

      WriteReportHeader(sr, "Model Description", isSeparated);

      
      sr.WriteLine("<table>");
      WriteTableRow(sr, "Run ID", model.RunID, true);
      WriteTableRow(sr, "Run Title", model.RunTitle, true);
      WriteTableRow(sr, "Project", model.ProjectTitle, true);
      sr.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();
    }

    public static string RunLogReport(Model model, bool isSeparated = true)
    {
      // Without a work path the raw log text is returned with no header, footer or separator
      // cleanup.
      if (model.WorkPath == null)
      {
        return model.Run_Log;
      }

      var sr = new StringWriter();

      WriteReportHeader(sr, "Change Log", isSeparated);

      string s = string.Empty;

      // this has to be done - the extra lines added the next time the model is displayed would cause an error
      s = model.Run_Log.Replace("</p><br><p>", "</p><p>");
      // Newline-separated paragraphs are joined the same way, so "</p>\n<p>" also becomes
      // "</p><p>".
      s = s.Replace("</p>\n<p>", "</p><p>");

      sr.WriteLine(s);

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();
    }


    /// <summary>
    /// Describes the domain in three parts: grid geometry, vertical layers, and the mask and
    /// connector sections written by WriteMaskSection and WriteConnectorSection.
    /// </summary>
    public static string DomainReport(Model model, bool isSeparated = true)
    {
      #region Setting Up Converions
      UnitArea units;
      UnitLength unitsLength;

      if (model.Units == UnitSystem.English)
      {
        units = new UnitAreaAcre();
        unitsLength = new UnitLengthMile();
      }

      else
      {
        units = new UnitAreaSqKilometer();
        unitsLength = new UnitLengthMeter();
      }
      #endregion

      #region Grid Section
      var sr = new StringWriter();
      var projName = EVRALIX.Common.Mapping.Cartography.GetCoordSysType(model.JsonInputData.CoordinateSystems.Horizontal.Option, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, model.Grid.CoordSys);
      WriteReportHeader(sr, "Model Domain", isSeparated);
      
      sr.WriteLine("<h2>Grid</h2>");
      sr.WriteLine("<table>");
      WriteTableRow(sr, "Horizontal Grid Type", "Curvilinear", true);
      WriteTableRow(sr, "Coordinate System", projName, true);
      WriteTableRow(sr, "Number of Horizontal Cells", model.Grid.LC.ToString(), true);
      WriteTableRow(sr, "Number of Grid Rows", model.Grid.JC.ToString(), true);
      WriteTableRow(sr, "Number of Grid Columns", model.Grid.IC.ToString(), true);
      WriteTableRow(sr, "Model Area", $"<b>{units.FromBase(model.Grid.Area):F6}</b> {units.Abbr}", false);
      WriteTableRow(sr, "Northing Dimension", $"<b>{unitsLength.FromBase(model.Grid.Height):F2}</b> {unitsLength.Abbr}", false);
      WriteTableRow(sr, "Easting Dimension", $"<b>{unitsLength.FromBase(model.Grid.Width):F2}</b> {unitsLength.Abbr}",false);
      WriteTableRow(sr, "Centroid Northing", $"<b>{unitsLength.FromBase(model.Grid.Centroid.Y):F2}</b> {unitsLength.Abbr}", false);
      WriteTableRow(sr, "Centroid Easting", $"<b>{unitsLength.FromBase(model.Grid.Centroid.X):F2}</b> {unitsLength.Abbr}", false);
      // Latitude and longitude come from the atmospheric module's control data, not from the grid,
      // and print in degrees with six decimals.
      WriteTableRow(sr, "Centroid Latitude", $"<b>{model.AtmModule.ControlData.Latitude:F6}</b>°", false);
      WriteTableRow(sr, "Centroid Longitude", $"<b>{model.AtmModule.ControlData.Longitude:F6}</b>°", false);
      sr.WriteLine("</table>");
      #endregion

      #region Level Section

      // Only Stretched_Sigma shows "Sigma Stretch"; every other vertical option is labelled
      // Sigma-Zed.
      var vertical = (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.Stretched_Sigma) 
        ? "Sigma Stretch" 
        : "Sigma-Zed (SGZ)";

      // Counts computational cells in the water column: each horizontal cell adds the layers from
      // its KL up to KC inclusive, so with KC = 10 a cell with KL = 1 adds 10 and one with KL = 4
      // adds 7.
      int WaterColumnCells = 0;
      for (int iL = 0; iL < model.Grid.LC; iL++)
      {
        WaterColumnCells += model.Grid.KC - model.Grid.Cells[iL].KL + 1;
      }

      sr.WriteLine("<h2>Layers</h2>");
      sr.WriteLine("<table>");
      WriteTableRow(sr, "Vertical Grid Type", vertical, true);
      WriteTableRow(sr, "Number of Water Layer(s)", model.Grid.KC.ToString(), true);
      WriteTableRow(sr, "Total Number of Water Column Computational Cells", WaterColumnCells.ToString(),true);
      if (model.SedimentModule != null)
      {
        WriteTableRow(sr, "Number of Sediment Layer(s)", model.KB.ToString(), true);
      }

      sr.WriteLine("</table>");
      #endregion

      #region Mask Section

      WriteMaskSection(sr, model);
      #endregion


      #region Connector Segments Section
      WriteConnectorSection(sr, model);

      #endregion


      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();
    }

    /// <summary>
    /// Prints grid counts, the mask and connector sections, then DX, DY, elevation and depth
    /// statistics.
    /// </summary>
    public static string HorizontalGridReport(Model model, bool isSeparated = true)
    {
      // A missing model or grid yields an empty string rather than a partial report.
      if (model == null || model.Grid == null) { return string.Empty; }
      // Runs before the Stats lookups below so the printed statistics match the current grid.
      model.Grid.GridStatistics();

      //Set Up Converters and Number Formats
      UnitLength unitsLengthFt;

      // Lengths here use feet for English units and meters otherwise, unlike the miles used in the
      // domain report.
      if (model.Units == UnitSystem.English)
      {
        unitsLengthFt = new UnitLengthFoot();
      }

      else
      {
        unitsLengthFt = new UnitLengthMeter();

      }

      var dataFmt = "F3";
      
      var sr = new StringWriter();
      var projName = EVRALIX.Common.Mapping.Cartography.GetCoordSysType(model.JsonInputData.CoordinateSystems.Horizontal.Option, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, model.Grid.CoordSys);
      WriteReportHeader(sr, "Horizontal Grid", isSeparated);
      
      sr.WriteLine("<h2>Grid</h2>");
      sr.WriteLine("<table>");
      WriteTableRow(sr, "Grid Type", "Curvilinear", true);
      WriteTableRow(sr, "Coordinate System", projName, true);
      WriteTableRow(sr, "Number of Horizontal Cells", model.Grid.LC.ToString(), true);
      WriteTableRow(sr, "Number of Grid Rows", model.Grid.JC.ToString(), true);
      WriteTableRow(sr, "Number of Grid Columns", model.Grid.IC.ToString(), true);
      WriteTableRow(sr, "Number of Water Layer(s)", model.Grid.KC.ToString(), true);
      sr.WriteLine("</table>");

      //needs statistics
      WriteMaskSection(sr, model);
      WriteConnectorSection(sr, model);

      sr.WriteLine("<h2>Cell Statistics</h2>");
      sr.WriteLine("<table>");
      // Stats rows are DX (0), DY (1), bottom elevation (2), depth (3) and surface elevation (4);
      // columns are mean (0), min (1) and max (2). Surface rows print before depth, and every
      // value uses three decimals.
      WriteTableRow(sr, "Mean DX (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[0, 0]).ToString(dataFmt), true);
      WriteTableRow(sr, "Min. DX (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[0, 1]).ToString(dataFmt), true);
      WriteTableRow(sr, "Max. DX (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[0, 2]).ToString(dataFmt), true);
      WriteTableRow(sr, "Mean DY (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[1, 0]).ToString(dataFmt), true);
      WriteTableRow(sr, "Min. DY (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[1, 1]).ToString(dataFmt), true);
      WriteTableRow(sr, "Max. DY (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[1, 2]).ToString(dataFmt), true);
      WriteTableRow(sr, "Mean Bottom Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[2, 0]).ToString(dataFmt), true);
      WriteTableRow(sr, "Min. Bottom Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[2, 1]).ToString(dataFmt), true);
      WriteTableRow(sr, "Max. Bottom Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[2, 2]).ToString(dataFmt), true);
      WriteTableRow(sr, "Mean Surface Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[4, 0]).ToString(dataFmt), true);
      WriteTableRow(sr, "Min. Surface Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[4, 1]).ToString(dataFmt), true);
      WriteTableRow(sr, "Max. Surface Elevation (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[4, 2]).ToString(dataFmt), true);
      WriteTableRow(sr, "Mean Depth (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[3, 0]).ToString(dataFmt), true);
      WriteTableRow(sr, "Min. Depth (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[3, 1]).ToString(dataFmt), true);
      WriteTableRow(sr, "Max. Depth (" + unitsLengthFt.Abbr + ")", unitsLengthFt.FromBase(model.Grid.Stats[3, 2]).ToString(dataFmt), true);
      sr.WriteLine("</table>");

      if (isSeparated) { WriteReportFooter(sr); }
      else { sr.WriteLine("<hr>"); }

      return sr.ToString();
    }

    #endregion

  }
}
