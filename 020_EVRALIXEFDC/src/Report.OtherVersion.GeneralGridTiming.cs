/*
 * Builds HTML fragments that describe an EFDC model for display, one public static method per
 * report section, each reading a Model and returning the markup as a string. Each method writes
 * into its own StringWriter through WriteReportHeader, then WriteTableRow and
 * WriteTableCategoryRow inside table tags. Most methods end with WriteReportFooter when
 * isSeparated is true, or with an hr divider so that several sections can be joined into one page.
 * No state is shared between calls, except that HorizontalGridReport first has the grid recompute
 * its Stats array. The sections that show areas and lengths pick display units from model.Units.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC;

#region classes
public static partial class Report
{
    /// <summary>
    /// Writes run identity, paths and the simulation period, then either grid extent and size
    /// details (isSeparated true) or the change log embedded in the table (isSeparated false).
    /// </summary>
    public static string GeneralReport(Model model, bool isSeparated = true)
    {
        EVRALIX.Common.UnitConversion.UnitArea unitArea;
        EVRALIX.Common.UnitConversion.UnitLength unitLength;
        // English models show area in acres and lengths in miles; any other unit system shows
        // square kilometres and metres. FromBase below converts the stored grid values into the
        // chosen unit.
        if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.English)
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaAcre();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMile();
        }
        else
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaSqKilometer();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        }

        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "General Information", isSeparated);

        sw.WriteLine("<table>");

        WriteTableRow(sw, "Run ID", model.RunID);
        WriteTableRow(sw, "Run Title", model.RunTitle);
        WriteTableRow(sw, "Project", model.ProjectTitle);
        WriteTableRow(sw, "Directory", model.WorkPath);
        WriteTableRow(sw, "Current Directory", Directory.GetCurrentDirectory(), false);

        // Julian start and end use the G7 format, so at most seven significant digits are shown;
        // the calendar dates come from DateBegin and DateEnd, not from TBEGIN and TEND.
        WriteTableRow(sw, "Simulation Period", $"<b>{model.Timing.NTC}</b> {model.Timing.TimeUnits}, Julian dates from <b>{model.Timing.TBEGIN:G7}</b> to <b>{model.Timing.TEND:G7}</b><br/> (from <b>{model.Timing.DateBegin:yyyy-MM-dd HH:mm:ss}</b> to <b>{model.Timing.DateEnd:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>", false);

        // The grid block and the change log are mutually exclusive: a standalone report gets the
        // grid figures, while a combined page gets the log here instead of a separate RunLogReport
        // section.
        if (isSeparated)
        {
            string coordInfo = Cartography.GetCoordSysType(model.Grid.ISWGS84, model.UTMZ, model.Grid.CoordSys);
            WriteTableRow(sw, "Coordinate System", coordInfo);

            WriteTableRow(sw, "Model Area", $"<b>{unitArea.FromBase(model.Grid.Area):F6}</b> {unitArea.Abbr}", false);
            WriteTableRow(sw, "Easting Size", $"<b>{unitLength.FromBase(model.Grid.Width):F2}</b> {unitLength.Abbr}", false);
            WriteTableRow(sw, "Northing Size", $"<b>{unitLength.FromBase(model.Grid.Height):F2}</b> {unitLength.Abbr}", false);

            WriteTableRow(sw, "Grid Cells", model.Grid.LC.ToString());
            WriteTableRow(sw, "Grid Rows", model.Grid.JC.ToString());
            WriteTableRow(sw, "Grid Columns", model.Grid.IC.ToString());

            WriteTableRow(sw, "Water Layers", model.Grid.KC.ToString());
            // The sediment layer count is listed only when a sediment module exists; KB is read
            // from the model rather than from the grid.
            if (model.SedimentModule != null)
            {
                WriteTableRow(sw, "Sediment Layers", model.KB.ToString());
            }
        }
        else
        {
            WriteTableRow(sw, "Change Log", model.Run_Log, false);
        }

        sw.WriteLine("</table>");

        // A standalone report is closed by the footer; inside a combined page an hr divider
        // separates this section from the next.
        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Describes one calibration station: its ID and coordinates, a parameter label built from
    /// ParID and ClsID, a layer label from K, file and group data, then up to two plot images found
    /// under the #calib_plots folder.
    /// </summary>
    public static string CalibrationStationReport(Model model, int grp, Station stn, bool isSeparated = true)
    {
        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, stn.Name, isSeparated);

        sw.WriteLine("<table>");

        WriteTableRow(sw, "#", stn.ID.ToString());
        WriteTableRow(sw, "X(m)", stn.X.ToString());
        WriteTableRow(sw, "Y(m)", stn.Y.ToString());

        // Feature is never assigned after this line, so the companion image names built below
        // always end in an underscore followed by .png.
        string FileImg = "", Param = "", FrameTitle = "", Feature = "", Layer = "";
        EVRALIX.Common.UnitConversion.Units[] Units = null!;
        Parameters ParType = Parameters.None;

        // The layer option feeds GetClassName, whose title is passed on to GetUnitOptions; the
        // Units array it returns is read only by the default case of the switch below.
        LayerOptions opt = Station.GetLayerOption(stn);

        FrameTitle = Calibration.GetClassName(model, stn.Parameter, opt, true);

        Units = Station.GetUnitOptions(stn, stn.SubOpt, out Param, FrameTitle);

        // GetParamName supplies the starting label; the 808 block and the switch below overwrite
        // it only for the cases they recognise.
        Param = stn.GetParamName();
        // Integer division selects group IDs from 8080000 to 8089999; for example grp 8081234 /
        // 10000 gives 808. Within that range only ParID 0 with a parameter gets the Flow/Discharge
        // label, and ParID -1 keeps the name from GetParamName.
        if (grp / 10000 == 808)
        {
            if (stn.ParID == -1 || stn.ParID == 0)
            {
                if (stn.ParID == 0 && stn.Parameter != null) //depth
                    Param = $"Flow/Discharge{stn.Parameter.DisplayUnits.AsPrefix()}";
            }
        }
        // Returns the report with the table still open when the station has no parameter. This
        // check comes after the 808 block above, which reads stn.Parameter.DisplayUnits only when set.
        if (stn.Parameter == null) return sw.ToString();
        // Each case builds a readable label and appends the display unit suffix from
        // stn.Parameter.DisplayUnits; the cases for -1 and 0 leave the 808 group's label
        // untouched.
        switch (stn.ParID)
        {
            case -1: //for water level
                // For group IDs outside the 808 range, water level is labelled as surface
                // elevation.
                if (grp / 10000 != 808)
                    Param = $"Water Surface Elevation{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 0: //for water depth
                if (grp / 10000 != 808)
                    Param = $"Water Depth{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 1: //for salinity
                Param = $"Salinity{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 2: //for temperature
                Param = $"Temperature{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 3: //for dye
                // Only dye classes 1 to NDYE get a numbered label; other ClsID values keep the
                // name from GetParamName.
                if (stn.ClsID > 0 && stn.ClsID <= model.NDYE)
                    Param = $"Dye class {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 5: //for tox
                Param = $"Contaminant {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 6: //for sediment
                // ClsID 0 means total suspended solids, 1 to NSED cohesive classes, and values
                // above NSED up to NSND non-cohesive classes, renumbered from 1. With NSED 2 and
                // NSND 5, ClsID 4 becomes Non-cohesive class 2; any other value falls back to
                // Sediment.
                if (stn.ClsID == 0)
                    Param = $"TSS{stn.Parameter.DisplayUnits.AsPrefix()}";
                else if (stn.ClsID > 0 && stn.ClsID <= model.NSED)
                    Param = $"Cohesive class {stn.ClsID}{stn.Parameter.DisplayUnits.AsPrefix()}";
                else if (stn.ClsID > model.NSED && stn.ClsID <= model.NSND)
                    Param = $"Non-cohesive class {stn.ClsID - model.NSED}{stn.Parameter.DisplayUnits.AsPrefix()}";
                else
                    Param = $"Sediment{stn.Parameter.DisplayUnits.AsPrefix()}";
                break;
            case 10: //for EFDC only since EE doesn't provide station for velocities
                // Velocity labels carry no unit suffix; ClsID values outside 1 to 6 give the plain
                // Velocity label.
                if (stn.ClsID == 1) //magnitude along x, y
                    Param = $"Velocity Magnitude (XY)";
                else if (stn.ClsID == 2) //u along x
                    Param = $"X-Velocity";
                else if (stn.ClsID == 3) //v along y
                    Param = $"Y-Velocity";
                else if (stn.ClsID == 4) //w along z
                    Param = $"Z-Velocity";
                else if (stn.ClsID == 5) //magnitude along x, y, z
                    Param = $"Velocity Magitude (XYZ)";
                else if (stn.ClsID == 6) //velocity direction
                    Param = $"Velocity Direction";
                else
                    Param = $"Velocity";
                break;
            default:
                // The unit system's integer value indexes the Units array, and the bounds check
                // keeps out-of-range values from indexing past its end; when the check fails,
                // Param keeps the plain name.
                if (stn.Parameter != null && Units != null && (int)stn.Parameter.UnitSystem < Units.Length)
                    Param = $"{Param}{Units[(int)stn.Parameter.UnitSystem].AsPrefix()}";
                break;
        }
        WriteTableRow(sw, "Parameter", Param);

        // Positive K is a layer number and 0 is depth averaged; -6, -2, -3 and -4 have fixed
        // meanings, with Z giving the depth or elevation for -2 and -3. Any other code, such as
        // -5, is shown as Code -5.
        if (stn.K > 0) Layer = $"Layer {stn.K}";
        else if (stn.K == 0) Layer = $"Depth Averaged";
        else if (stn.K == -6) Layer = $"Min - Avg - Max";
        else if (stn.K == -2) Layer = $"Fixed Depth {stn.Z} m";
        else if (stn.K == -3) Layer = $"Fixed Elevation {stn.Z} m";
        else if (stn.K == -4) Layer = $"Flow weighted";
        else Layer = $"Code {stn.K}";

        WriteTableRow(sw, "Layer", Layer);

        WriteTableRow(sw, "Data File", stn.FileData);
        WriteTableRow(sw, "Filter", stn.Ravg.ToString());
        WriteTableRow(sw, "Group", stn.GrpID.ToString());
        // IsUsed is written through bool.ToString, so the cell reads True or False.
        WriteTableRow(sw, "Used", stn.IsUsed.ToString());

        sw.WriteLine("</table>");

        // A null FileImage becomes an empty name, so the combined path points at the folder itself
        // and File.Exists, which is false for directories, adds no image.
        FileImg = Path.Combine(model.WorkPath, "#calib_plots\\", stn.FileImage ?? "");
        if (File.Exists(FileImg))
        {
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><td>");
            // The image is referenced through a file URI built from the local absolute path, so it
            // renders only where that path is readable.
            sw.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", FileImg);
            sw.WriteLine("</table>");
        }

        // get the address of other file
        string type = "";
        // The first two characters of the image name choose its companion: a TS plot is paired
        // with a CP plot and the reverse. For ID 5 and name A, a TS image leads to CP005_A_.png.
        if (!string.IsNullOrEmpty(stn.FileImage))
            type = stn.FileImage.Substring(0, 2);
        if (type == "TS" || type == "CP")
        {
            string FileImg2 = $"{(type == "TS" ? "CP" : "TS")}{stn.ID:D3}_{stn.Name}_{Feature}.png";
            // If the companion name equals the image already written above, nothing is added, so
            // the same plot is not shown twice.
            if (FileImg2 != stn.FileImage)
            {
                FileImg = Path.Combine(model.WorkPath, "#calib_plots\\", FileImg2);
                if (File.Exists(FileImg))
                {
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><td>");
                    sw.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", FileImg);
                    sw.WriteLine("</table>");
                }
            }
        }

        // get the address of other file
        if (!string.IsNullOrEmpty(stn.FileImage))
            type = stn.FileImage.Substring(0, 3);
        // type now holds the first three characters of the image name, and the branch runs when
        // that prefix starts with CR. CRP is then paired with CR and any other CR prefix with CRP,
        // following the same naming pattern as the TS and CP pair.
        if ((type.Length > 3 && type == "CRP") || (type.Length > 2 && type.Substring(0, 2) == "CR"))
        {
            string FileImg2 = $"{(type == "CRP" ? "CR" : "CRP")}{stn.ID:D3}_{stn.Name}_{Feature}.png";
            if (FileImg2 != stn.FileImage)
            {
                FileImg = Path.Combine(model.WorkPath, "#calib_plots\\", FileImg2);
                if (File.Exists(FileImg))
                {
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><td>");
                    sw.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", FileImg);
                    sw.WriteLine("</table>");
                }
            }
        }

        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Writes only the run ID, run title and project title, using the same header, footer and
    /// divider rules as the other sections.
    /// </summary>
    public static string DescriptionReport(Model model, bool isSeparated = true)
    {
        StringWriter sw = new StringWriter();
        WriteReportHeader(sw, "Model Description", isSeparated);
        sw.WriteLine("<table>");
        WriteTableRow(sw, "Run ID", model.RunID);
        WriteTableRow(sw, "Run Title", model.RunTitle);
        WriteTableRow(sw, "Project", model.ProjectTitle);
        sw.WriteLine("</table>");
        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Without a WorkPath the raw log is returned as is, with no header, footer or divider.
    /// </summary>
    public static string RunLogReport(Model model, bool isSeparated = true)
    {
        if (model.WorkPath == null)
        {
            return model.Run_Log;
        }

        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "Change Log", isSeparated);

        string lines = string.Empty;
        // Paragraph separators made of a line break tag or a newline between closing and opening p
        // tags are collapsed, so that <p>a</p><br><p>b</p> becomes <p>a</p><p>b</p>.
        lines = model.Run_Log.Replace("</p><br><p>", "</p><p>");
        lines = lines.Replace("</p>\n<p>", "</p><p>");
        sw.WriteLine(lines);

        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Summarises the domain: cell and row counts, vertical grid type, layer counts, coordinate
    /// system, extent in display units and the centroid in projected and geographic coordinates.
    /// </summary>
    public static string DomainReport(Model model, bool isSeparated = true)
    {
        EVRALIX.Common.UnitConversion.UnitArea unitArea;
        EVRALIX.Common.UnitConversion.UnitLength unitLength;
        if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.English)
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaAcre();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMile();
        }
        else
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaSqKilometer();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        }

        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "Model Domain", isSeparated);

        sw.WriteLine("<table>");

        WriteTableRow(sw, "Horizontal Grid Type", "Curvilinear");
        WriteTableRow(sw, "Number of Horizontal Cells", model.Grid.LC.ToString());
        WriteTableRow(sw, "Number of Grid Rows", model.Grid.JC.ToString());
        WriteTableRow(sw, "Number of Grid Columns", model.Grid.IC.ToString());

        // IGRIDV 0 is reported as sigma stretch; every other value is reported as Sigma-Zed,
        // without telling the SGZ variants apart as VerticalGridReport does.
        string verType = model.Grid.IGRIDV == 0 ? "Sigma Stretch" : "Sigma-Zed (SGZ)";
        WriteTableRow(sw, "Vertical Grid Type", verType);
        WriteTableRow(sw, "Number of Water Layer(s)", model.Grid.KC.ToString());
        // The total of computational cells comes from the grid's own method rather than from LC
        // times KC, so it can differ from that product.
        WriteTableRow(sw, "Total Number of Water Column Computational Cells", model.Grid.NumComputationalCells().ToString());

        // Masks and sediment layers are listed only when present, so the table has no zero-valued
        // rows for them.
        if (model.Grid.MaskCount > 0)
        {
            WriteTableRow(sw, "Number of Mask(s)", model.Grid.MaskCount.ToString());
        }
        if (model.SedimentModule != null)
        {
            WriteTableRow(sw, "Number of Sediment Layer(s)", model.KB.ToString());
        }

        string coordInfo = Cartography.GetCoordSysType(model.Grid.ISWGS84, model.UTMZ, model.Grid.CoordSys);
        WriteTableRow(sw, "Coordinate System", coordInfo);

        WriteTableRow(sw, "Model Area", $"<b>{unitArea.FromBase(model.Grid.Area):F6}</b> {unitArea.Abbr}", false);
        WriteTableRow(sw, "Northing Dimension", $"<b>{unitLength.FromBase(model.Grid.Height):F2}</b> {unitLength.Abbr}", false);
        WriteTableRow(sw, "Easting Dimension", $"<b>{unitLength.FromBase(model.Grid.Width):F2}</b> {unitLength.Abbr}", false);
        WriteTableRow(sw, "Centroid Northing", $"<b>{unitLength.FromBase(model.Grid.Centroid.Y):F2}</b> {unitLength.Abbr}", false);
        WriteTableRow(sw, "Centroid Easting", $"<b>{unitLength.FromBase(model.Grid.Centroid.X):F2}</b> {unitLength.Abbr}", false);

        // Latitude and longitude are printed in degrees with six decimals and are not passed
        // through the unit conversion.
        WriteTableRow(sw, "Centroid Latitude", $"<b>{model.Latitude:F6}</b>°", false);
        WriteTableRow(sw, "Centroid Longitude", $"<b>{model.Longitude:F6}</b>°", false);

        sw.WriteLine("</table>");
        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }


    /// <summary>
    /// Reports horizontal grid counts, connection counts and mean, minimum and maximum statistics
    /// for cell size, bed elevation, surface elevation and depth.
    /// </summary>
    public static string HorizontalGridReport(Model model, bool isSeparated = true)
    {
        // A missing model or grid gives an empty string instead of a report, so callers joining
        // sections get no header for it.
        if (model == null || model.Grid == null) { return string.Empty; }

        // GridStatistics must run first because the rows below read model.Grid.Stats, and this
        // call updates the grid before any value is read.
        model.Grid.GridStatistics();

        EVRALIX.Common.UnitConversion.UnitArea unitArea;
        EVRALIX.Common.UnitConversion.UnitLength unitLength;
        EVRALIX.Common.UnitConversion.UnitLength unitLengthSmall;
        // Statistic values use feet for English models and metres otherwise, through
        // unitLengthSmall.
        if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.English)
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaAcre();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMile();
            unitLengthSmall = new EVRALIX.Common.UnitConversion.UnitLengthFoot();
        }
        else
        {
            unitArea = new EVRALIX.Common.UnitConversion.UnitAreaSqKilometer();
            unitLength = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
            unitLengthSmall = new EVRALIX.Common.UnitConversion.UnitLengthMeter();
        }

        // All statistic values share three decimals.
        string numFormat = "F3";

        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "Horizontal Grid", isSeparated);

        sw.WriteLine("<table>");

        WriteTableRow(sw, "Grid Type", "Curvilinear");
        string coordInfo = Cartography.GetCoordSysType(model.Grid.ISWGS84, model.UTMZ, model.Grid.CoordSys);
        WriteTableRow(sw, "Coordinate System", coordInfo);

        WriteTableRow(sw, "Number of Horizontal Cells", model.Grid.LC.ToString());
        WriteTableRow(sw, "Number of Grid Rows", model.Grid.JC.ToString());
        WriteTableRow(sw, "Number of Grid Columns", model.Grid.IC.ToString());

        WriteTableRow(sw, "Number of Water Layer(s)", model.Grid.KC.ToString());

        if (model.Grid.MaskCount > 0)
        {
            WriteTableRow(sw, "Number of Mask(s)", model.Grid.MaskCount.ToString());
        }
        if (model.Grid.MapNSCount > 0)
        {
            WriteTableRow(sw, "Number of North-South Connections", model.Grid.MapNSCount.ToString());
        }
        if (model.Grid.MapEWCount > 0)
        {
            WriteTableRow(sw, "Number of East-West Connections", model.Grid.MapEWCount.ToString());
        }

        // Stats rows are 0 for DX, 1 for DY, 2 for bottom elevation, 3 for depth and 4 for surface
        // elevation; columns 0, 1 and 2 hold mean, minimum and maximum.
        WriteTableRow(sw, $"Mean DX ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[0, 0]).ToString(numFormat));
        WriteTableRow(sw, $"Min. DX ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[0, 1]).ToString(numFormat));
        WriteTableRow(sw, $"Max. DX ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[0, 2]).ToString(numFormat));

        WriteTableRow(sw, $"Mean DY ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[1, 0]).ToString(numFormat));
        WriteTableRow(sw, $"Min. DY ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[1, 1]).ToString(numFormat));
        WriteTableRow(sw, $"Max. DY ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[1, 2]).ToString(numFormat));

        WriteTableRow(sw, $"Mean Bottom Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[2, 0]).ToString(numFormat));
        WriteTableRow(sw, $"Min. Bottom Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[2, 1]).ToString(numFormat));
        WriteTableRow(sw, $"Max. Bottom Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[2, 2]).ToString(numFormat));

        // Surface elevation, row 4, is written before depth, row 3, so the table order does not
        // follow the row index.
        WriteTableRow(sw, $"Mean Surface Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[4, 0]).ToString(numFormat));
        WriteTableRow(sw, $"Min. Surface Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[4, 1]).ToString(numFormat));
        WriteTableRow(sw, $"Max. Surface Elevation ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[4, 2]).ToString(numFormat));

        WriteTableRow(sw, $"Mean Depth ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[3, 0]).ToString(numFormat));
        WriteTableRow(sw, $"Min. Depth ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[3, 1]).ToString(numFormat));
        WriteTableRow(sw, $"Max. Depth ({unitLengthSmall.Abbr})", unitLengthSmall.FromBase(model.Grid.Stats[3, 2]).ToString(numFormat));

        sw.WriteLine("</table>");
        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Describes the vertical layering: the grid type from IGRIDV, SGZ settings where they apply,
    /// and for multi-layer grids a per-layer table of thickness and active cell counts.
    /// </summary>
    public static string VerticalGridReport(Model model, bool isSeparated = true)
    {
        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "Vertical Layering", isSeparated);

        sw.WriteLine("<table>");

        // Only IGRIDV values 0 to 3 write a grid type row; any other value leaves it out.
        switch (model.Grid.IGRIDV)
        {
            case 0:
                WriteTableRow(sw, "Grid Type", "Standard Sigma vertical grid or single layer depth average");
                break;
            case 1:
                WriteTableRow(sw, "Grid Type", "SIGMA-ZED (SGZ) variable number of layers per cell using user specified bottom layer");
                break;
            case 2:
                WriteTableRow(sw, "Grid Type", "SIGMA-ZED (SGZ) variable number of layers per cell by matching uniform thickness through the water column");
                break;
            case 3:
                WriteTableRow(sw, "Grid Type", "SIGMA-ZED (SGZ) user defined layer thicknesses, starting at the water surface");
                break;
        }

        // Sigma-Zed grids report KC as a maximum together with the minimum layer count and the
        // surface rise used when assigning layers; MINKV is shown only for the uniform-thickness
        // variant, IGRIDV 2.
        if (model.Grid.IGRIDV > 0)
        {
            WriteTableRow(sw, "Maximum Number of Vertical Layers (KC)", model.Grid.KC.ToString());
            WriteTableRow(sw, "Minimum Number of Layers", model.Grid.SGZMin.ToString());
            WriteTableRow(sw, "Water Surface Rise when Assigning Layers (m)", model.Grid.SGZHPDelta.ToString());
            if (model.Grid.IGRIDV == 2)
            {
                WriteTableRow(sw, "Minimum Number of Layers for Rescaling", model.Grid.MINKV.ToString());
            }
        }
        else
        {
            WriteTableRow(sw, "Number of Vertical Layers (KC)", model.Grid.KC.ToString());
        }

        sw.WriteLine("</table><br><br>");

        // A single-layer grid has no per-layer table.
        if (model.Grid.KC > 1)
        {
            sw.WriteLine("<table>");
            // IGRIDV 3 stores absolute layer heights in metres, while the other types store
            // fractions of the water column, so the column header changes with it.
            if (model.Grid.IGRIDV != 3)
            {
                sw.WriteLine("<tr><th>Layer #</th><th>Layer Fraction</th><th>Number of Active Cells<br>in the Layer</th></tr>");
            }
            else
            {
                sw.WriteLine("<tr><th>Layer #</th><th>Layer Height (m)</th><th>Number of Active Cells<br>in the Layer</th></tr>");
            }

            double dz = 0;
            double nactive = 0;
            // Layers are listed from the top, k = KC-1, down to the bottom, k = 0, and shown
            // one-based, so KC 3 prints layers 3, 2 and 1 in that order.
            for (int k = model.Grid.KC - 1; k > -1; k--)
            {
                // dz sums the layer values across the loop: fractions whose total should be 1, or
                // heights whose total is the defined depth.
                dz = dz + model.Grid.GetDZC(k);
                nactive = 0;
                for (int l = 0; l < model.Grid.LC; ++l)
                {
                    // A cell counts as active in layer k when its thickness in that layer is
                    // positive; the count is a double, so it prints without a thousands separator.
                    if (model.Grid.DZCK(l, k) > 0) { nactive = nactive + 1; }
                }
                sw.WriteLine($"<tr><td align='center'>{k + 1:N0}</td><td align='center'>{model.Grid.GetDZC(k):F4}</td><td align='right'>{nactive}</td></tr>");
            }

            if (model.Grid.IGRIDV != 3)
            {
                sw.WriteLine($"<tr><td align='right'>{"Sum:"}</td><td align='center'><b>{dz:F4}</b></td></tr>");

                // A 0.0001 tolerance absorbs rounding; fractions 0.33, 0.33 and 0.33 sum to 0.99
                // and trigger the error row.
                if (Math.Abs(dz - 1) > 0.0001)
                {
                    WriteTableRow(sw, "Error", "Sum of all layer fraction should be 1.0!");
                }
            }
            else
            {
                sw.WriteLine($"<tr><td align='right'>{"Defined Depth (m):"}</td><td align='center'><b>{dz:F4}</b></td></tr>");
            }

            sw.WriteLine("</table>");
        }

        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }

    /// <summary>
    /// Reports the simulation period and the time step mode, choosing one of three time step
    /// layouts from the hydrodynamic and timing settings.
    /// </summary>
    public static string TimingReport(Model model, bool isSeparated = true)
    {
        DateTime BASEDATE = new DateTime(DateTime.Now.Year, 1, 1);
        string bd = model.Timing.BASEDATE;
        // The base date and the optional base time are joined with a space before parsing, so a
        // time string is applied to the same date.
        if (!string.IsNullOrWhiteSpace(model.Timing.BASETIME)) { bd = bd + " " + model.Timing.BASETIME; }
        DateTime.TryParse(bd, out BASEDATE);

        // TBEGIN is a fractional day offset from the parsed base date, so 1.5 adds a day and
        // twelve hours.
        DateTime dtStart = BASEDATE.AddDays((double)model.Timing.TBEGIN);
        // The run length is NTC reference periods of TREF seconds, converted to days by dividing
        // by 86400; NTC 48 with TREF 3600 gives 2 days after the start.
        DateTime dtEnd = dtStart.AddDays((model.Timing.NTC * (double)model.Timing.TREF) / 86400.0);

        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "Model Timing", isSeparated);

        sw.WriteLine("<table>");

        WriteTableCategoryRow(sw, "Simulation Period");
        WriteTableRow(sw, "Time of Start (days)", model.Timing.TBEGIN.ToString());
        WriteTableRow(sw, "Number of Reference Periods", model.Timing.NTC.ToString());
        // TREF is stored in seconds and shown in hours, so 86400 is printed as 24.
        WriteTableRow(sw, "Duration of Reference Period (hours)", (model.Timing.TREF / 3600.0).ToString());
        // The Base Date row reads model.Timing.DateBase, not the BASEDATE value parsed above.
        WriteTableRow(sw, "Base Date", model.Timing.DateBase.ToString(StringConstants.FormatDateTime));
        WriteTableRow(sw, "Date Start", dtStart.ToString(StringConstants.FormatDateTime));
        WriteTableRow(sw, "Date End", dtEnd.ToString(StringConstants.FormatDateTime));

        // IS2TIM above 0 with a positive safety factor selects the dynamic step layout, where
        // TimeStep is the minimum. IS2TIM 0 with a positive VARYTHRESH selects the adjustment
        // layout, where TimeStep is the maximum. Any other combination is reported as a fixed
        // TimeStep.
        if (model.HydroModule.IS2TIM > 0 && model.Timing.DTSSFAC > 0)
        {
            WriteTableCategoryRow(sw, "Dynamic Time Step Options");
            WriteTableRow(sw, "Minimum Time Step (seconds)", model.Timing.TimeStep.ToString());
            WriteTableRow(sw, "Safety Factor", model.Timing.DTSSFAC.ToString());
            WriteTableRow(sw, "Number of Ramp-up Loops", model.Timing.NRAMPUP.ToString());
            WriteTableRow(sw, "Maximum dH/dT", model.Timing.DTSSDHDT.ToString());
            WriteTableRow(sw, "Minimum Number of Iterations Before Increasing Delta T", model.Timing.NUPSTEP.ToString());
            WriteTableRow(sw, "Maximum Time Step (seconds)", model.Timing.DTMAX.ToString());
        }
        else if (model.HydroModule.IS2TIM == 0 && model.Timing.VARYTHRESH > 0)
        {
            WriteTableCategoryRow(sw, "Dynamic Time Adjustment Options");
            WriteTableRow(sw, "Maximum Time Step (seconds)", model.Timing.TimeStep.ToString());
            WriteTableRow(sw, "Time Step Adjustment Threshold (1/second)", model.Timing.VARYTHRESH.ToString());
            WriteTableRow(sw, "Time Increment (seconds)", model.Timing.VARYINC.ToString());
        }
        else
        {
            WriteTableCategoryRow(sw, "Fixed Time Steps");
            WriteTableRow(sw, "Time Step (seconds)", model.Timing.TimeStep.ToString());
        }

        sw.WriteLine("</table>");

        return sw.ToString();
    }

    /// <summary>
    /// Reports which external outputs are on: the EE linkage with its sediment bed, RPEM and
    /// diagenesis sub-options, then NetCDF and WASP output.
    /// </summary>
    public static string LinkageReport(Model model, bool isSeparated = true)
    {
        StringWriter sw = new StringWriter();

        WriteReportHeader(sw, "EFDC+ Model Linkage Settings", isSeparated);

        sw.WriteLine("<table>");

        WriteTableCategoryRow(sw, "EFDC+ Explorer Linkage");
        // Sediment and water quality sub-options are listed only when the EE linkage is on, and
        // each only when its module is switched on.
        if (model.Linkage.ISPPH > 0)
        {
            WriteTableRow(sw, "Use EE Linkage", "Yes");
            WriteTableRow(sw, "Linkage Output Frequency (minutes)", model.Linkage.Linkage_Minutes.ToString());
            if (model.IsSedimentOn)
            {
                if (model.Linkage.ISBEXP > 0)
                {
                    WriteTableRow(sw, "Use EE Sediment Bed Linkage", "Yes");
                    // The sediment bed frequency is a multiple of the base linkage interval;
                    // ISBEXP 4 with 15 minutes gives 60.
                    float freq = model.Linkage.ISBEXP * model.Linkage.Linkage_Minutes;
                    WriteTableRow(sw, "Sediment Bed Linkage Frequency (minutes)", freq.ToString());
                }
                else
                {
                    WriteTableRow(sw, "Use EE Sediment Bed Linkage", "No");
                }
            }
            if (model.IsWaterQualityOn)
            {
                // The null checks let a model without a water quality module or RPEM block fall
                // through to the No row instead of failing.
                if (model.WQModule != null && model.WQModule.RPEM != null && model.WQModule.RPEM.NRPEMEE > 0)
                {
                    WriteTableRow(sw, "Use EE RPEM Linkage", "Yes");
                    float freq = model.WQModule.RPEM.NRPEMEE * model.Linkage.Linkage_Minutes;
                    WriteTableRow(sw, "RPEM Linkage Frequency (minutes)", freq.ToString("F4"));
                }
                else
                {
                    WriteTableRow(sw, "Use EE RPEM Linkage", "No");
                }
                // A negative ISSDBIN switches the diagenesis linkage on, and its magnitude sets
                // the multiple; -2 with 30 minutes gives 60.
                if (model.WQModule != null && model.WQModule.SD != null && model.WQModule.SD.ISSDBIN < 0)
                {
                    WriteTableRow(sw, "Use EE Sediment Diagenesis Linkage", "Yes");
                    double freq = Math.Abs(model.WQModule.SD.ISSDBIN) * model.Linkage.Linkage_Minutes;
                    WriteTableRow(sw, "RPEM Linkage Frequency (minutes)", freq.ToString("F4"));
                }
                else
                {
                    WriteTableRow(sw, "Use EE Sediment Diagenesis Linkage", "No");
                }
            }
        }
        else
        {
            WriteTableRow(sw, "Use EE Linkage", "Not Used");
        }

        WriteTableCategoryRow(sw, "NetCDF Linkage");
        // NetCDF and WASP are reported on in the same way, each by its own flag being above 0.
        if (model.NetCDFBase.INCOUT > 0)
        {
            WriteTableRow(sw, "NetCDF Linkage", "Output NetCDF Files");
        }
        else
        {
            WriteTableRow(sw, "NetCDF Linkage", "Not Used");
        }

        WriteTableCategoryRow(sw, "WASP Linkage");
        if (model.HydroModule.ISWASP > 0)
        {
            WriteTableRow(sw, "WASP Linkage", "WASP Files will be generated");
        }
        else
        {
            WriteTableRow(sw, "WASP Linkage", "Not Used");
        }

        sw.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(sw); }
        else { sw.WriteLine("<hr>"); }
        return sw.ToString();
    }
}
#endregion
