/*
 * Builds an HTML error-statistics report that compares model output with observations for a list
 * of stations, shows it in a WebView2 control and writes it to a file. A model-taking constructor
 * sets the output path, deletes any old file and calls ReportErrorStatistics through SetControls.
 * That method groups stations by parameter, with each hydraulic structure class as its own group,
 * and writes one row per station through WriteStatistic, which also adds the station's statistics
 * into per-group accumulators. It then writes one overall row per group through OverallStatistics.
 * The finished text is kept in htmlString, which is shared by display (GethtmlString), Save As and
 * printing. The browser starts asynchronously, so the report is shown either at once or from the
 * CoreWebView2InitializationCompleted handler once the browser is ready. The Options button
 * changes the number and date formats and rebuilds the whole report.
 */
using Microsoft.Web.WebView2.Core;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;
using Microsoft.Web.WebView2.WinForms;
using Parameter = EVRALIX.EFDC.Parameter.Parameter;

namespace EVRALIX.EE;

/// <summary>Report form for generating calibration statistics reports.</summary>
/// <remarks>
/// This form displays error statistics comparing model outputs with observations,
/// including time series statistics, correlation analysis, and hydraulic structure reports.
/// Uses WebView2 for HTML report rendering with print and export capabilities.
/// </remarks>
public class frmReportsOpts : frmBase
{
    /// <summary>
    /// Flags selecting which error statistics are reported.
    /// </summary>
    public bool[] ErrorFlags;

    /// <summary>The EFDC model being analyzed.</summary>
    private Model m_model;

    /// <summary>Number of error statistic entries; fixed size of the ErrorFlags array.</summary>
    private const int nStatic = 28;

    /// <summary>The resulting file name of this report.</summary>
    private string m_FileName;

    /// <summary>The EFDC model working path.</summary>
    private string strPath;

    /// <summary>The EFDC model title pulled from the model.</summary>
    private string strTitle;

    /// <summary>The EFDC model station information.</summary>
    private List<Station> m_stations;

    /// <summary>The EFDC model calibration type.</summary>
    private ComparisonType m_caliType;

    /// <summary>Loading flag.</summary>
    private bool bloading;

    /// <summary>Number format for statistic values.</summary>
    private string valuefrm;

    /// <summary>Date format for first and last times.</summary>
    private string datefrm;

    /// <summary>The HTML content of the report.</summary>
    private string htmlString;

    /// <summary>Required designer variable.</summary>
    private IContainer components;

    /// <summary>The tooltip 1.</summary>
    private ToolTip toolTip1;

    /// <summary>The tool strip 1.</summary>
    private ToolStrip toolStrip1;

    /// <summary>The button save as.</summary>
    private ToolStripButton btnSaveAs;

    /// <summary>The button print.</summary>
    private ToolStripButton btnPrint;

    /// <summary>The tool strip separator 1.</summary>
    private ToolStripSeparator toolStripSeparator1;

    /// <summary>The button copy.</summary>
    private ToolStripButton btnCopy;

    /// <summary>The button edit.</summary>
    private ToolStripButton btnEdit;

    /// <summary>The panel 2.</summary>
    private Panel panel2;

    /// <summary>The button options.</summary>
    private ToolStripButton btnOptions;

    /// <summary>The tool strip separator 2.</summary>
    private ToolStripSeparator toolStripSeparator2;

    /// <summary>The wb report.</summary>
    private Microsoft.Web.WebView2.WinForms.WebView2 wbReport;

    /// <summary>
    /// Sets default formats and flags, then builds the controls. InitializeBrowswer and Icons.Bind
    /// must come after InitializeComponent because wbReport and the buttons exist only from that
    /// call on.
    /// </summary>
    public frmReportsOpts()
    {
        // The array is sized to nStatic (28), so every column loop that indexes ErrorFlags with
        // 0..27 stays in range.
        ErrorFlags = new bool[nStatic];
        // "F3" prints three decimals, for example 1.23456 becomes "1.235".
        valuefrm = "F3";
        datefrm = "yyyy-MM-dd HH:mm";
        htmlString = string.Empty;
        InitializeComponent();
        Icons.Bind(this, (btnOptions, "options"), (btnSaveAs, "save"), (btnPrint, "print"), (btnCopy, "copy"), (btnEdit, "edit-document"));
        Report.SettingUpWebBrowserPrintOption();
        // InitializeBrowswer is async void and returns at its first await, so the browser may
        // still be starting when a chaining constructor goes on to build the report. The
        // initialization-completed handler shows the report at that later point.
        InitializeBrowswer();
        Icons.ApplyDialogIcon(this);
        // Passed by ref, so SetDefaultFlags can fill the new array or replace it.
        ErrorStat.SetDefaultFlags(ref ErrorFlags);
    }

    /// <summary>
    /// Gets the name of the current report based on the calibration type.
    /// </summary>
    private string ReportName
    {
        // Maps the comparison type to the title used in the page title and heading. Any type
        // without a case falls back to "Calibration Statistics".
        get
        {
            string name;
            switch (m_caliType)
            {
                case ComparisonType.TS:
                    name = "Time Series Statistics";
                    break;
                case ComparisonType.CP:
                    name = "Correlation Statistics";
                    break;
                case ComparisonType.HF:
                    name = "High Frequency Statistics";
                    break;
                case ComparisonType.VP:
                    name = "Vertical Profile Statistics";
                    break;
                case ComparisonType.FX:
                    name = "Flux Statistics";
                    break;
                case ComparisonType.CR:
                    name = "Cruise Statistics";
                    break;
                case ComparisonType.HydraulicStructures:
                    name = "Hydraulic Structure Statistics";
                    break;
                default:
                    name = "Calibration Statistics";
                    break;
            }

            return name;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this report is for vertical profile statistics.
    /// </summary>
    /// <remarks>
    /// Profile reports use different column headers and layer labels.
    /// </remarks>
    private bool IsProfileReport => m_caliType == ComparisonType.VP;

    /// <summary>
    /// Puts the report under a "#calib_stats" folder in the model's working path and creates that
    /// folder. One file name is chosen per comparison type, for example VP gives calibVP_stats.htm.
    /// It does nothing while m_model is null, so callers must set m_model before calling it.
    /// </summary>
    private void SetDefaultFileName(ComparisonType caliType)
    {
        if (m_model != null)
        {
            // The trailing backslash keeps this a folder path, so the next Combine appends the
            // file name to it.
            m_FileName = Path.Combine(m_model.WorkPath, @"#calib_stats\");
            CommonLib.CreateDirectory(m_FileName);
            switch (caliType)
            {
                case ComparisonType.TS:
                    m_FileName = Path.Combine(m_FileName, @"calibTS_stats.htm");
                    break;
                case ComparisonType.CP:
                    m_FileName = Path.Combine(m_FileName, @"calibCP_stats.htm");
                    break;
                case ComparisonType.HF:
                    m_FileName = Path.Combine(m_FileName, @"calibHF_stats.htm");
                    break;
                case ComparisonType.VP:
                    m_FileName = Path.Combine(m_FileName, @"calibVP_stats.htm");
                    break;
                case ComparisonType.FX:
                    m_FileName = Path.Combine(m_FileName, @"calibFX_stats.htm");
                    break;
                case ComparisonType.CR:
                    m_FileName = Path.Combine(m_FileName, @"calibCR_stats.htm");
                    break;
                case ComparisonType.HydraulicStructures:
                    m_FileName = Path.Combine(m_FileName, @"calibHS_stats.htm");
                    break;
            }
        }
    }

    /// <summary>
    /// An empty filename selects the default report path, and any other value is used as given. A
    /// null model returns right after the filename is handled, so no report is built and the Load
    /// handler is not attached. When formats is given, it must hold at least two entries: the value
    /// format at 0 and the date format at 1.
    /// </summary>
    public frmReportsOpts(Model model, List<Station> stations, ComparisonType caliType, string filename, bool[] errors = null, string[] formats = null)
        : this()
    {
        // Handle filename
        if (filename == "")
        {
            // m_model is set here, ahead of the later assignment, because SetDefaultFileName reads
            // it.
            m_model = model;
            SetDefaultFileName(caliType);
        }
        else
        {
            m_FileName = filename;
        }

        if (model == null) { return; }
        m_model = model;
        m_stations = stations;
        m_caliType = caliType;
        if (errors != null)
            ErrorFlags = errors;
        // The value and date formats chosen in Auto Generate's statistics options.
        if (formats != null) { valuefrm = formats[0]; datefrm = formats[1]; }
        strPath = m_model.WorkPath;
        strTitle = m_model.RunID;
        // Removes the previous report before building a new one. If generation throws before the
        // final write, no file is left at this path.
        EVRALIX.Common.SystemHelpers.FileHelpers.DeleteFile(m_FileName);
        // Report generation runs synchronously inside the constructor, before the form is shown.
        SetControls(model); // apply the settings and open the file

        // The Load handler is attached only on this path, where a model was supplied.
        Load += frm_Load;
    }

    /// <summary>
    /// Same as the other constructor, except that the default file name is always used and the
    /// value and date formats stay at their defaults.
    /// </summary>
    public frmReportsOpts(Model model, List<Station> stations, ComparisonType caliType, bool[] errors = null)
        : this()
    {
        if (model == null) { return; }
        m_model = model;
        SetDefaultFileName(caliType);
        m_stations = stations;
        m_caliType = caliType;
        if (errors != null)
            ErrorFlags = errors;
        strPath = m_model.WorkPath;
        strTitle = m_model.RunID;
        EVRALIX.Common.SystemHelpers.FileHelpers.DeleteFile(m_FileName);
        SetControls(model); // apply the settings and open the file

        Load += frm_Load;
    }

    /// <summary>
    /// Repeats the print setup and browser start at load time, then sizes the toolbar to the form's
    /// font.
    /// </summary>
    private void frm_Load(object sender, EventArgs e)
    {
        Report.SettingUpWebBrowserPrintOption();
        InitializeBrowswer();
        AddControls();
    }

    /// <summary>Builds a standalone HTML document from the report content.</summary>
    /// <returns>Fully composed HTML document string.</returns>
    private string BuildHtmlDocument()
    {
        // Wraps htmlString in a complete UTF-8 document and inlines the contents of
        // EFDC_Explorer.css from the application folder into a style block. Inlining means the
        // saved or displayed page carries its styling with it. If the CSS file is missing, the
        // style block is empty.
        var sb = new StringBuilder();
        sb.AppendLine("<!DOCTYPE html>");
        sb.AppendLine("<html>");
        sb.AppendLine("<head>");

        sb.AppendLine("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
        sb.AppendLine("<meta charset=\"utf-8\">");

        string cssPath = System.IO.Path.Combine(
            System.AppDomain.CurrentDomain.BaseDirectory,
        "EFDC_Explorer.css");

        string cssContent = System.IO.File.Exists(cssPath)
                   ? System.IO.File.ReadAllText(cssPath)
                   : string.Empty;

        sb.AppendLine($"<style>{cssContent}</style>");

        sb.AppendLine("</head>");
        sb.AppendLine("<body>");
        // The report text is inserted as-is, with no escaping.
        sb.Append(htmlString);
        sb.AppendLine("</body>");
        sb.AppendLine("</html>");

        return sb.ToString();
    }

    /// <summary>
    /// Shows the report only when the browser core exists; otherwise nothing happens here and the
    /// initialization handler calls this method later. WebView2 navigates by URI, so the composed
    /// document is written to a temporary file and opened through its file URI.
    /// </summary>
    private void GethtmlString()
    {
        if (wbReport.CoreWebView2 != null)
        {
            string tempFilePath = System.IO.Path.Combine(
                System.IO.Path.GetTempPath(),
                Guid.NewGuid().ToString() + ".html");
            try
            {
                System.IO.File.WriteAllText(tempFilePath, BuildHtmlDocument(), System.Text.Encoding.UTF8);
                wbReport.CoreWebView2.Navigate(new Uri(tempFilePath).AbsoluteUri);
            }
            catch (System.Exception ex)
            {
                // Write and navigation failures are sent to Sentry and not rethrown, so the form
                // stays open with whatever was shown before.
                SentrySdk.CaptureException(ex);
            }

            // The closure captures this call's temporary path and deletes that file once
            // navigation completes.
            wbReport.CoreWebView2.NavigationCompleted += (s, args) =>
            {
                try
                {
                    // The existence check covers the case where the earlier write failed and no
                    // file was created.
                    if (System.IO.File.Exists(tempFilePath))
                    {
                        System.IO.File.Delete(tempFilePath);
                    }
                }
                catch (System.Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                }
            };
        }
    }

    /// <summary>
    /// Shows the already-built report once the browser is ready. A failed initialization leaves the
    /// view empty.
    /// </summary>
    private void wbReport_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
    {
        if (e.IsSuccess)
        {
            GethtmlString();
        }
    }

    /// <summary>
    /// Scales the toolbar icons to one and a half times the font height, minus the toolbar's
    /// vertical margin, and then refreshes the icons at that size. Errors are reported to Sentry.
    /// </summary>
    public void AddControls()
    {
        try
        {
            CreateGraphics();
            // For example, FontHeight 15 with a vertical margin of 0 gives (int)22.5 = 22 pixel
            // icons.
            int scalingSize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
            toolStrip1.ImageScalingSize = new System.Drawing.Size(scalingSize, scalingSize);
            Icons.Refresh(this);
            toolStrip1.Height = scalingSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
            toolStrip1.AutoSize = true;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// The report is built only when a flag array is present.
    /// </summary>
    public void SetControls(Model model)
    {
        if (ErrorFlags != null)
            ReportErrorStatistics();
    }

    /// <summary>Set the station group in all stations based on the input list.</summary>
    /// <param name="list">Input list of parameter types to group stations by.</param>
    /// <param name="station_groups">Output array of group indices for each station.</param>
    private void GetStationGroup(List<Parameters> list, ref int[] station_groups)
    {
        // Gives each station the index, in list, of its parameter. Stations with no parameter, or
        // with a parameter not in list, keep the array's default group 0. For example, with list
        // [Flow, TEM], a TEM station gets group 1. EXTT stations are given their groups later by
        // ReportErrorStatistics.
        for (int idx = 0; idx < m_stations.Count; idx++)
        {
            Station stn = m_stations[idx];
            if (stn.Parameter != null)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    if (stn.Parameter.ID == list[k])
                    {
                        station_groups[idx] = k;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>Collect the class of the first station found for each parameter in the input list.</summary>
    /// <param name="list">Input list of parameters to group stations by.</param>
    /// <param name="ClsIdx">Output list of class IDs, one per parameter found.</param>
    private void GetStationClassesGroup(List<Parameters> list, ref List<int> ClsIdx)
    {
        // For each parameter in list order, records the ClsID of the first station in m_stations
        // that has that parameter, whether the station is used or not. This keeps ClsIdx[k]
        // aligned with list[k] for as long as every parameter has a match.
        for (int idx = 0; idx < list.Count; idx++)
        {
            for (int istn = 0; istn < m_stations.Count; istn++)
            {
                Station stn = m_stations[istn];
                if (stn.Parameter != null && stn.Parameter.ID == list[idx])
                {
                    ClsIdx.Add(stn.ClsID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Awaits browser start-up in the shared WebView2 environment. When start-up succeeds, the
    /// CoreWebView2InitializationCompleted event fires and displays the report. Start-up failures
    /// go to Sentry.
    /// </summary>
    private async void InitializeBrowswer()
    {
        try
        {
            await wbReport.EnsureCoreWebView2Async(CommonLib.WebView2Environment);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// Generates and displays the error statistics report.
    /// </summary>
    /// <remarks>
    /// Compiles observed vs. model comparison statistics per station, writes an
    /// HTML report with the selected error statistics, and displays it in the
    /// WebView2 control.
    /// </remarks>
    public void ReportErrorStatistics()
    {
        double startT;
        double endT;
        int count;
        // Collects the distinct parameters of used stations, excluding structures (EXTT). LINQ
        // Distinct keeps first-appearance order, so the group order follows the station order.
        List<Parameters> list = m_stations
            .Where(s => s.IsUsed && s.Parameter != null && s.Parameter.ID != EVRALIX.Common.Enums.Parameters.EXTT)
            .Select(s => s.Parameter.ID)
            .Distinct().ToList();
        // Each distinct structure class among used EXTT stations becomes its own group.
        List<int> listStructureIds = m_stations
            .Where(s => s.IsUsed && s.Parameter != null && s.Parameter.ID == EVRALIX.Common.Enums.Parameters.EXTT)
            .Select(s => s.ClsID)
            .Distinct().ToList();

        List<int> ClsIdx = new List<int>();
        int[] station_groups = new int[m_stations.Count];
        GetStationGroup(list, ref station_groups);
        GetStationClassesGroup(list, ref ClsIdx);
        // ClsIdx now holds one class per ordinary parameter, followed by the structure classes.
        ClsIdx.AddRange(listStructureIds);
        // Structure groups follow the ordinary parameter groups.
        int nGroups = list.Count;

        // Gives each EXTT station the group nGroups + j for its structure class and appends an
        // EXTT entry and its class to list and ClsIdx. For example, list [Flow] with one station
        // each for structures 4 and 7 gives groups 1 and 2, and list becomes [Flow, EXTT, EXTT].
        for (int i = 0; i < m_stations.Count; i++)
        {
            Station stn = m_stations[i];
            for (int j = 0; j < listStructureIds.Count; j++)
            {
                if (stn.Parameter != null && stn.Parameter.ID == Parameters.EXTT && stn.ClsID == listStructureIds[j])
                {
                    list.Add(stn.Parameter.ID);
                    ClsIdx.Add(stn.ClsID);
                    station_groups[i] = nGroups + j;
                    break;
                }
            }
        }

        // count fixes the size of the accumulator arrays, so every valid group index lies in
        // 0..count-1.
        count = list.Count;
        // One set of statistics groups per parameter
        var minStats = new ErrorStat[count];
        // Three accumulators per group hold the summed minimum, average and maximum statistics of
        // that group's stations.
        var Stats = new ErrorStat[count];
        var maxStats = new ErrorStat[count];
        for (int idx = 0; idx < count; idx++)
        {
            minStats[idx] = new ErrorStat();
            Stats[idx] = new ErrorStat();
            maxStats[idx] = new ErrorStat();
        }

        // Overwrite the initial/final/count headers
        // with meanings that actually apply to a profile (not a time series).
        string[] heads = ErrorStat.ErrorHeaders();
        // Profile reports replace the first three headers with profile-based wording.
        if (IsProfileReport)
        {
            heads[0] = "First<br/>Profile";
            heads[1] = "Last<br/>Profile";
            heads[2] = "# Layer<br/>Pairs";
        }

        try
        {
            #region Writing Html contents
            // The report is assembled in memory. Nothing reaches the browser or the disk until the
            // whole table has been written.
            var sw = new StringWriter();
            sw.WriteLine("<html>\r\n<head>\r\n<title>" + ReportName + "</title>");
            // The stylesheet link points at the application folder. BuildHtmlDocument separately
            // inlines the same CSS for display and export.
            sw.WriteLine(string.Format(@"<link rel=""stylesheet"" href=""file://{0}efdc_explorer.css"" type=""text/css"">" + '\n', AppDomain.CurrentDomain.BaseDirectory) + "</head>\r\n<body>\r\n<center>");
            sw.WriteLine("<h1>EFDC+ Model Simulation - " + ReportName + "</h1>");
            sw.WriteLine("<h2>Run Title: <strong>" + strTitle + "</strong></h2>");
            sw.WriteLine("<h3>Working Folder: <strong>" + strPath + "</strong></h3>");
            sw.WriteLine("<table>");
            string layertype = IsProfileReport ? "Layers" : "Layer/<br/>Type";
            // The first two time headers are written here, so the column loop below starts at 2
            // for the pair-count header.
            sw.WriteLine("<tr><th>Station ID</th><th>Parameter</th><th>" + layertype + "</th>"
                + "<th>" + heads[0] + "</th><th>" + heads[1] + "</th>");
            for (int col = 2; col < nStatic; col++) // Separate out the selected columns - Station to End Date are always included.
            {
                // Columns 2 to 4 are always shown and later columns only when their flag is set.
                // The same rule is used in WriteStatistic, OverallStatistics and the overall
                // header, so header and data cells stay aligned.
                if (col < 5 || ErrorFlags[col])
                {
                    sw.Write("<th>" + heads[col] + "</th>");
                }
            }

            sw.WriteLine("</tr>");
            // Both labels are reused for every station row and again in the overall section.
            string stat_par = "";
            string stat_unit = "";
            for (int i = 0; i < m_stations.Count; i++)
            {
                Station stn = m_stations[i];
                // idx is the accumulator group this station's statistics are added to.
                int idx = station_groups[i];
                if (stn.Parameter != null)
                {
                    // Flux reports choose units by parameter. The cast of UnitSystem picks entry 0
                    // or 1, for example cubic meters per second or cubic feet per second for flow,
                    // so UnitSystem must be 0 or 1.
                    if (m_caliType == ComparisonType.FX)
                    {
                        // For flux report, show mass flux units for toxics, power units for heat
                        Units[] units = null;
                        switch (stn.Parameter.ID)
                        {
                            case Parameters.Flow:
                                units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                                break;
                            case Parameters.HEAT:
                                units = new Units[] { new UnitPowerKiloJoulePerSec(), new UnitPowerKiloJoulePerSec() };
                                break;
                            default: // Toxic
                                units = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };
                                break;
                        }
                        stat_unit = units[(int)stn.Parameter.UnitSystem].AsPrefix();
                    }
                    else
                    {
                        stat_unit = stn.Parameter.DisplayUnits.AsPrefix();
                    }

                    // Only used stations whose comparison type matches this report produce rows.
                    if (stn.IsUsed && stn.Type == m_caliType)
                    {
                        switch (stn.ParID)
                        {
                            case 3: // WQ
                                // A water-quality label gets a class number only when ClsID is
                                // between 1 and the tracer module's class count.
                                if (stn.ClsID > 0 && stn.ClsID <= m_model.TracerModule.ClassCount)
                                {
                                    stat_par = string.Format("{0} Class {1}{2}", stn.Parameter.Name, stn.ClsID, stat_unit);
                                }

                                break;

                            case 5: // Toxics
                                string name = "";
                                // GetLayerName returns the label and fills name by ref. Flux
                                // reports append the unit in place of that name.
                                stat_par = ToxicWC.GetLayerName(m_model, stn.SubOpt, stn.K, stn.ClsID, ref name, true);
                                if (m_caliType == ComparisonType.FX)
                                {
                                    // For flux report, append the flux units
                                    stat_par += " " + stat_unit;
                                }
                                else
                                {
                                    stat_par += " " + name;
                                }

                                break;
                            case 6: // Sediments
                                // ClsID 0 uses the parameter name with units. Classes 1..NSED keep
                                // their number, and classes above NSED up to NSND are renumbered
                                // from 1. For example, NSED 3, NSND 6 and ClsID 5 give "Class 2".
                                if (stn.ClsID == 0)
                                {
                                    stat_par = stn.Parameter.NameWithUnits();
                                }
                                else if (stn.ClsID > 0 && stn.ClsID <= m_model.NSED)
                                {
                                    stat_par = string.Format("{0} Class {1}{2}", stn.Parameter.Name, stn.ClsID, stat_unit);
                                }
                                else if (stn.ClsID > m_model.NSED && stn.ClsID <= m_model.NSND)
                                {
                                    stat_par = string.Format("{0} Class {1}{2}", stn.Parameter.Name, stn.ClsID - m_model.NSED, stat_unit);
                                }
                                else
                                {
                                    stat_par = stn.Parameter.Name + stat_unit;
                                }

                                break;
                            default:
                                stat_par = stn.Parameter.Name + stat_unit;
                                break;
                        }

                        // Opens the row and leaves the layer cell open. The layer text or the
                        // Minimum/Average/Maximum label goes into that cell, and WriteStatistic
                        // closes it.
                        sw.WriteLine("<tr><td>" + stn.Name + "</td><td>" + stat_par + "</td><td>");

                        sw.Write(LayerTypeText(stn));

                        // Print results
                        if (!IsProfileReport && stn.K == (-6))
                        {
                            // Min
                            if (stn.MinStats != null)
                            {
                                sw.Write("Minimum");
                                WriteStatistic(sw, idx, count, ref minStats, stn.MinStats);
                            }

                            // Average
                            if (stn.Stats != null)
                            {
                                sw.WriteLine("<tr><td>" + stn.Name + "</td><td>" + stat_par + "</td><td>");
                                sw.Write("Average");
                                WriteStatistic(sw, idx, count, ref Stats, stn.Stats);
                            }

                            // Max
                            if (stn.MaxStats != null)
                            {
                                sw.WriteLine("<tr><td>" + stn.Name + "</td><td>" + stat_par + "</td><td>");
                                sw.Write("Maximum");
                                WriteStatistic(sw, idx, count, ref maxStats, stn.MaxStats);
                            }
                        }
                        else
                        {
                            // Average
                            if (stn.Stats != null)
                            {
                                // All other stations give one row with their average statistics.
                                WriteStatistic(sw, idx, count, ref Stats, stn.Stats);
                            }
                        }
                    }
                }
            }

            sw.WriteLine("</table><hr/>");

            #endregion Written data headers

            #region Overall Statistics - one row per parameter

            sw.WriteLine("<h2>Overall Statistics</h2>");
            sw.WriteLine("<table>");
            // The overall table starts at the pair-count header (heads[2]) because it has no first
            // and last time columns.
            sw.WriteLine("<tr><th>Parameter</th><th>" + heads[2] + "</th>");
            for (int col = 3; col < nStatic; col++)
            {
                if (col < 5 || ErrorFlags[col])
                {
                    sw.Write("<th>" + heads[col] + "</th>");
                }
            }

            sw.WriteLine("</tr>");
            // The run's start and end times bound every group's error computation.
            startT = m_model.JsonInputData.RunControl.Timing.StartTime;
            endT = m_model.JsonInputData.RunControl.Timing.EndTime;

            // All three accumulators are finalized, although only the average set is printed
            // below.
            for (int ip = 0; ip < count; ip++)
            {
                Stats[ip].ComputeErrors(startT, endT);
                minStats[ip].ComputeErrors(startT, endT);
                maxStats[ip].ComputeErrors(startT, endT);
            }

            for (int ip = 0; ip < list.Count; ip++)
            {
                // The group's label source is the first station matching both the group's
                // parameter and its class from ClsIdx.
                Parameter parameter =
                    m_stations.Where(s => s.Parameter != null && s.Parameter.ID == list[ip] && s.ClsID == ClsIdx[ip])
                        .Select(s => s.Parameter)
                        .FirstOrDefault(); // may be: x3 TOXIC, x4 SEDIMENT, x5 SAND, x6 EXTE, x10 EXTF, x11 EXTT

                Station atStation = m_stations
                    .Where(s => s.Parameter != null && s.Parameter.ID == list[ip] && s.ClsID == ClsIdx[ip])
                    .FirstOrDefault();

                // When no station matches, the label is an em dash, but the statistics cells are
                // still written.
                if (atStation != null && atStation.Parameter != null)
                {
                    switch (atStation.ParID)
                    {
                        case 3: // WQ
                            if (atStation.ClsID > 0 && atStation.ClsID <= m_model.TracerModule.ClassCount)
                            {
                                stat_par = string.Format("{0} Class {1}{2}", parameter.Name, atStation.ClsID, atStation.Parameter.DisplayUnits.AsPrefix());
                            }

                            break;

                        case 5: // Toxics
                            // Here the unit text is returned by ref into stat_unit and appended
                            // after the label.
                            stat_par = ToxicWC.GetLayerName(m_model, atStation.SubOpt, atStation.K, atStation.ClsID, ref stat_unit, true);
                            stat_par += " " + stat_unit;
                            break;

                        case 6: // Sediments
                            if (atStation.ClsID == 0)
                            {
                                stat_par = parameter.NameWithUnits();
                            }
                            else if (atStation.ClsID > 0 && atStation.ClsID <= m_model.NSED)
                            {
                                stat_par = string.Format("{0} Class {1}{2}", parameter.Name, atStation.ClsID, atStation.Parameter.DisplayUnits.AsPrefix());
                            }
                            else if (atStation.ClsID > m_model.NSED && atStation.ClsID <= m_model.NSND)
                            {
                                stat_par = string.Format("{0} Class {1}{2}", parameter.Name, atStation.ClsID - m_model.NSED, atStation.Parameter.DisplayUnits.AsPrefix());
                            }
                            else
                            {
                                stat_par = parameter.NameWithUnits();
                            }

                            break;
                        default:
                            stat_par = parameter.NameWithUnits();
                            break;
                    }

                    sw.Write("<tr><td>" + stat_par + "</td>");
                }
                else
                {
                    stat_par = "&mdash;";
                    sw.Write("<tr><td>" + stat_par + "</td>");
                }

                // Every overall row reports the average accumulator of its group.
                OverallStatistics(sw, Stats[ip]);
            }

            sw.WriteLine("</table>");
            sw.WriteLine("</center>");
            Report.WriteReportFooter(sw);

            // htmlString must be set before GethtmlString, because BuildHtmlDocument reads it.
            htmlString = sw.ToString();
            GethtmlString();
            // The file on disk receives the report text itself, not the wrapped document with
            // inline CSS.
            System.IO.File.WriteAllText(m_FileName, sw.ToString());
            #endregion
        }
        catch (Exception ex)
        {
            // On any exception the error is only logged, and htmlString and the file keep their
            // earlier state.
            LimitedLogger.Log(Constants.ErrorPrefix + ex.Message);
        }
    }

    /// <summary>
    /// Represents the layer and type text of the station.
    /// </summary>
    /// <param name="stn">The current station.</param>
    private string LayerTypeText(Station stn)
    {
        // Profile reports compare point-for-point at every observation's
        // real (Z, K) pair; there's no single "surface" / "depth avg." so
        // collapsing these into one of those labels would be misleading.
        if (IsProfileReport)
        {
            return "All Layers";
        }

        // Print the layer
        switch (stn.ParID)
        {
            // ParID -1 and 0 take priority over the K-based layer labels.
            case -1:
                return "Surface";
            case 0:
                return "Depth";
        }

        // Print the type
        switch (stn.K)
        {
            case 0: // DepthAveraged
                return "Depth Avg.";
            case -6:
                // Returns an empty string because the caller writes Minimum, Average or Maximum
                // into this cell.
                return "";
            case -2: // Depth
                // Z is printed with three decimals, for example 2.5 becomes "Depth 2.500".
                return string.Format("Depth {0:F3}", stn.Z);
            case -3: // Elevation
                return string.Format("Elev. {0:F3}", stn.Z);
            case -4: // Flow weighted
                return "Flow weighted";
            default:
                // Any other K, such as 3, is printed as "Layer 3".
                return "Layer " + stn.K;
        }
    }

    /// <summary>
    /// Overalls the statistics.
    /// </summary>
    /// <param name="sw">The sw (string writer).</param>
    /// <param name="stat">The statistics.</param>
    private void OverallStatistics(StringWriter sw, ErrorStat stat)
    {
        // Writes one overall row: the pair count, then each selected statistic from column 3
        // onward. A count that is NaN or not positive shows an em dash. The F0 format rounds, so
        // 12.0 prints as "12".
        string rdk = "";
        if (double.IsNaN(stat.N) || stat.N <= 0.0)
        {
            rdk = "&mdash;";
        }
        else
        {
            rdk = string.Format("{0:F0}", stat.N);
        }

        sw.Write(string.Format("<td align=\"right\">{0}</td>", rdk));
        for (int i = 3; i < nStatic; i++)
        {
            if (i < 5 || ErrorFlags[i])
            {
                // NaN and infinite values become an em dash instead of a number.
                if (double.IsNaN(stat[i]) || double.IsInfinity(stat[i]))
                {
                    rdk = "&mdash;";
                }
                else
                {
                    rdk = stat[i].ToString(valuefrm);
                }

                // Columns that describe only observations (3, 5, 7, 9) are dashed when there are
                // no observations, and columns that describe only model values (4, 6, 8, 10) are
                // dashed when there are no model values. Every other column is dashed when the
                // pair count is 0.
                if (GetstatObserved(i))
                {
                    if (stat.Obs.Count == 0)
                    {
                        rdk = "&mdash;";
                    }
                }
                else if (GetstatModel(i))
                {
                    if (stat.Cmp.Count == 0)
                    {
                        rdk = "&mdash;";
                    }
                }
                else if (!GetstatModel(i) && !GetstatObserved(i))
                {
                    if (stat.N == 0)
                    {
                        rdk = "&mdash;";
                    }
                }

                sw.Write(string.Format("<td align=\"right\">{0}</td>", rdk));
            }
        }

        sw.WriteLine("</tr>");
    }

    /// <summary>
    /// Writes the statistic.
    /// </summary>
    /// <param name="sw">The sw (string writer).</param>
    /// <param name="idx">The current index.</param>
    /// <param name="count">The count.</param>
    /// <param name="stats">The statistics.</param>
    /// <param name="stat">The station statistics.</param>
    private void WriteStatistic(StringWriter sw, int idx, int count, ref ErrorStat[] stats, ErrorStat stat)
    {
        // The pair count is truncated to an int for display and for the zero test below.
        int var_count = (int)stat.N;
        string rdk = "";
        DateTime basedate = m_model.JsonInputData.RunControl.Timing.BaseDate;

        sw.Write("</td>");
        // MinT and MaxT are day offsets from the model base date. MaxValue and MinValue mean no
        // time was recorded, and the cell shows an em dash. For example, MinT 1.5 prints a time 36
        // hours after the base date.
        sw.Write(stat.MinT == double.MaxValue ? "<td align=\"right\">&mdash;</td>" : string.Format("<td>{0:" + datefrm + "}</td>", basedate.AddDays(stat.MinT)));
        sw.Write(stat.MaxT == double.MinValue ? "<td align=\"right\">&mdash;</td>" : string.Format("<td>{0:" + datefrm + "}</td>", basedate.AddDays(stat.MaxT)));
        sw.Write(string.Format("<td align=\"right\">{0:F0}</td>", var_count));

        for (int i = 3; i < nStatic; i++)
        {
            if (i < 5 || ErrorFlags[i])
            {
                // In station rows a NaN statistic is left blank, whereas OverallStatistics dashes
                // it. Infinity is not checked here.
                if (double.IsNaN(stat[i]))
                {
                    rdk = "&nbsp;";
                }
                else
                {
                    rdk = stat[i].ToString(valuefrm);
                }

                if (GetstatObserved(i))
                {
                    if (stat.Obs.Count == 0)
                    {
                        rdk = "&mdash;";
                    }
                }
                else if (GetstatModel(i))
                {
                    if (stat.Cmp.Count == 0)
                    {
                        rdk = "&mdash;";
                    }
                }
                else if (!GetstatModel(i) && !GetstatObserved(i))
                {
                    if (var_count == 0)
                    {
                        rdk = "&mdash;";
                    }
                }

                sw.Write(string.Format("<td align=\"right\">{0}</td>", rdk));
            }
        }

        sw.WriteLine("</tr>");
        // The station's statistics are added to its group accumulator only when the group index is
        // in range and both the observed and the model series are non-empty. The overall rows
        // therefore count only stations that have both series.
        if (idx >= 0 && idx < count)
        {
            if (stat.Obs.Count > 0 && stat.Cmp.Count > 0)
            {
                stats[idx].Add(stat);
            }
        }
    }

    /// <summary>
    /// Returns whether the error statistic is an observed value.
    /// </summary>
    /// <param name="i">The index to observed value.</param>
    /// <returns></returns>
    private bool GetstatObserved(int i)
    {
        // Columns 3, 5, 7 and 9 are the observation-only statistics. Each is paired with the next
        // column, which holds the matching model statistic.
        switch (i)
        {
            case 3:
            case 5:
            case 7:
            case 9:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns whether the error statistic is a model value.
    /// </summary>
    /// <param name="i">The index to modeled value.</param>
    /// <returns></returns>
    private bool GetstatModel(int i)
    {
        // Columns 4, 6, 8 and 10 are the model-only statistics. This is what tells the dash rules
        // which series a column depends on.
        switch (i)
        {
            case 4:
            case 6:
            case 8:
            case 10:
                return true;
            default:
                return false;
        }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        if (m_model == null)
        {
            return;
        }
    }

    private async void btnCopy_Click(object sender, EventArgs e)
    {
        // The copy fails while the report is still loading or when the clipboard cannot be opened,
        // and the user is then told so.
        bool copied = await HtmlClipboard.CopyDocumentAsync(wbReport);
        if (!copied)
        {
            MessageBox.Show(this, "Nothing was copied - the report is still loading or the clipboard is unavailable.",
                            "Copy", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public void LoadFile(string fileName)
    {
        if (wbReport != null && !string.IsNullOrEmpty(fileName))
        {
            Uri uri = new Uri(fileName);
        }
    }

    private async void btnSaveAs_Click(object sender, EventArgs e)
    {
        if (m_model != null)
        {
            // Ensures an "#analysis" folder exists in the model's working path before the dialog
            // opens.
            EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, "#analysis\\", true);
        }
        try
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The filter order fixes FilterIndex: 1 is webpage, 2 is text, 3 is all files.
            // ExportToFile relies on this order.
            saveFileDialog.Filter = "Webpage (*.htm)|*.htm|Text|*.txt|All Files (*.*)|*.*";
            saveFileDialog.Title = "Webpage File";
            saveFileDialog.DefaultExt = "htm";
            saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder();
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen folder becomes the remembered working folder for the next dialog.
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                await ExportToFile(saveFileDialog.FileName, saveFileDialog.FilterIndex);
            }
        }
        catch (Exception ex)
        {
            // Errors that ExportToFile rethrows after logging are shown to the user here.
            DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public async Task ExportToFile(string filename, int fileOpt)
    {
        try
        {
            // An empty or whitespace name is logged and the export is skipped without throwing.
            if (string.IsNullOrWhiteSpace(filename))
            {
                LimitedLogger.Log("Error: Filename cannot be empty.");
                return;
            }

            if (string.IsNullOrEmpty(htmlString))
            {
                LimitedLogger.Log("Warning: HTML content is empty. The file may be blank.");
            }

            // Text is written for the Text filter, or for the All Files filter when the extension
            // is .txt (any case). For example, index 3 with "out.TXT" gives text, while index 1
            // with a .txt name still gives HTML.
            if (fileOpt == 2 || (fileOpt > 2 && string.Equals(Path.GetExtension(filename), ".txt", StringComparison.OrdinalIgnoreCase)))
            {
                // Text export - pull the plain text off the WebView2 control
                var content = await HtmlClipboard.GetDocumentAsync(wbReport);
                // The plain text is read back from the rendered page. A null result writes an
                // empty file.
                File.WriteAllText(filename, content?.Text ?? string.Empty, Encoding.UTF8);
            }
            else
            {
                // HTML export
                File.WriteAllText(filename, BuildHtmlDocument(), Encoding.UTF8);
            }
            LimitedLogger.Log("File successfully saved: " + filename);
        }
        catch (Exception ex)
        {
            LimitedLogger.Log($"Failed to export file '{filename}': {ex.Message}");
            // The exception is rethrown after logging, so the Save As handler can show the
            // message.
            throw;
        }
    }

    /// <summary>
    /// Handles the HelpButtonClicked event of the frmReportsOpts control.
    /// Shows context-sensitive help for the Reports Options and Error Statistics report.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">Event arguments containing cancellation info.</param>
    private void frmReportsOpts_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
        CommonLib.ShowHelp(this);
    }

    /// <summary>
    /// Handles the HelpRequested event of the frmReportsOpts control.
    /// Displays the error statistics report help page.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="hlpevent">Event arguments containing help string and context id.</param>
    private void frmReportsOpts_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
        Control ctl = (System.Windows.Forms.Control)sender;
        CommonLib.ShowHelp(this);
        // Marking the event handled stops the help request from being passed on to parent
        // controls.
        hlpevent.Handled = true;
    }

    /// <summary>Handles selections of error flags.</summary>
    /// <param name="sender">The sender (Button).</param>
    /// <param name="e">The e (EventArgs).</param>
    private void btnOptions_Click(object sender, EventArgs e)
    {
        // The dialog gets the current flag array and formats. ErrorFlags is not reassigned here,
        // so the rebuilt report uses whatever array the form already holds.
        string[] formats = new[] { valuefrm, datefrm };
        frmErrorStatFlags dlg = new frmErrorStatFlags(ErrorFlags, formats);
        EVRALIX.Common.Utilities.SetControlCenter(this, dlg);
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            formats = dlg.GetFormats();
            valuefrm = formats[0];
            datefrm = formats[1];
            // Rebuilding rewrites the report file and refreshes the browser with the new formats.
            ReportErrorStatistics();
        }
    }

    private void btnPrint_Click(object sender, EventArgs e)
    {
        // CoreWebView2 is null until browser start-up has finished, so this call needs the browser
        // to be ready.
        wbReport.CoreWebView2.ShowPrintUI();
    }

    /// <summary>
    /// Releases the resources used by this form.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        // Child controls such as wbReport are disposed through base.Dispose, and components holds
        // the tooltip.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Suppports designer for proper initialization of component.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportsOpts));
        toolTip1 = new ToolTip(components);
        toolStrip1 = new System.Windows.Forms.ToolStrip();
        btnOptions = new System.Windows.Forms.ToolStripButton();
        toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        btnSaveAs = new System.Windows.Forms.ToolStripButton();
        btnPrint = new System.Windows.Forms.ToolStripButton();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        btnCopy = new System.Windows.Forms.ToolStripButton();
        btnEdit = new System.Windows.Forms.ToolStripButton();
        panel2 = new System.Windows.Forms.Panel();
        wbReport = new Microsoft.Web.WebView2.WinForms.WebView2();
        toolStrip1.SuspendLayout();
        panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)wbReport).BeginInit();
        SuspendLayout();
        //
        // toolStrip1
        //
        toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnOptions, toolStripSeparator2, btnSaveAs, btnPrint, toolStripSeparator1, btnCopy, btnEdit });
        toolStrip1.Location = new System.Drawing.Point(0, 0);
        toolStrip1.Name = "toolStrip1";
        toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
        toolStrip1.Size = new System.Drawing.Size(1200, 27);
        toolStrip1.TabIndex = 2;
        toolStrip1.Text = "toolStrip1";
        //
        // btnOptions
        //
        btnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
        btnOptions.Name = "btnOptions";
        btnOptions.Size = new System.Drawing.Size(24, 24);
        btnOptions.Text = "Select Error Statistics to Report";
        btnOptions.Click += new System.EventHandler(btnOptions_Click);
        //
        // toolStripSeparator2
        //
        toolStripSeparator2.Name = "toolStripSeparator2";
        toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
        //
        // btnSaveAs
        //
        btnSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btnSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
        btnSaveAs.Name = "btnSaveAs";
        btnSaveAs.Size = new System.Drawing.Size(24, 24);
        btnSaveAs.Text = "Save as a file";
        btnSaveAs.Click += new System.EventHandler(btnSaveAs_Click);
        //
        // btnPrint
        //
        btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
        btnPrint.Name = "btnPrint";
        btnPrint.Size = new System.Drawing.Size(24, 24);
        btnPrint.Text = "Print";
        btnPrint.Click += new System.EventHandler(btnPrint_Click);
        //
        // toolStripSeparator1
        //
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
        //
        // btnCopy
        //
        btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
        btnCopy.Name = "btnCopy";
        btnCopy.Size = new System.Drawing.Size(24, 24);
        btnCopy.Text = "Copy content to clipboard";
        btnCopy.Click += new System.EventHandler(btnCopy_Click);
        //
        // btnEdit
        //
        btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
        btnEdit.Name = "btnEdit";
        btnEdit.Size = new System.Drawing.Size(24, 24);
        btnEdit.Text = "Edit Report";
        btnEdit.Visible = false;
        //
        // panel2
        //
        panel2.Controls.Add(wbReport);
        panel2.Controls.Add(toolStrip1);
        panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        panel2.Location = new System.Drawing.Point(0, 0);
        panel2.Margin = new System.Windows.Forms.Padding(4);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(1200, 599);
        panel2.TabIndex = 4;
        //
        // wbReport
        //
        wbReport.AllowExternalDrop = true;
        wbReport.CreationProperties = null;
        wbReport.DefaultBackgroundColor = System.Drawing.Color.White;
        wbReport.Dock = System.Windows.Forms.DockStyle.Fill;
        wbReport.Location = new System.Drawing.Point(0, 27);
        wbReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        wbReport.MinimumSize = new System.Drawing.Size(23, 23);
        wbReport.Name = "wbReport";
        wbReport.Size = new System.Drawing.Size(1200, 572);
        wbReport.TabIndex = 3;
        wbReport.ZoomFactor = 1D;
        wbReport.CoreWebView2InitializationCompleted += wbReport_CoreWebView2InitializationCompleted;
        //
        // frmReportsOpts
        //
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1200, 599);
        Controls.Add(panel2);
        HelpButton = true;
        Name = "frmReportsOpts";
        ShowIcon = false;
        Tag = "246547427";
        Text = "Error Statistics Report";
        HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmReportsOpts_HelpButtonClicked);
        HelpRequested += new System.Windows.Forms.HelpEventHandler(frmReportsOpts_HelpRequested);
        toolStrip1.ResumeLayout(false);
        toolStrip1.PerformLayout();
        panel2.ResumeLayout(false);
        panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)wbReport).EndInit();
        ResumeLayout(false);
    }
}
