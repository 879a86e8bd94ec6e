/*
 * Builds an HTML table of calibration error statistics from a list of stations, shows it in an
 * embedded WebView2 browser and writes it to a report file. A constructor stores the model,
 * stations, comparison type and error flags, picks or accepts the target file name and deletes any
 * old copy. It then calls SetControls, which runs ReportErrorStatistics: stations are grouped by
 * parameter, with discharge stations grouped by class instead. One row is written per matching
 * station while its statistics are added into per-group aggregates, and an overall table per group
 * follows. The resulting HTML is kept in htmlString, which GethtmlString loads into the browser
 * once its core exists and which Save As exports. ErrorFlags, which the options dialog also
 * receives, decides which statistic columns appear.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using EVRALIX.EFDC;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Text;
using Microsoft.Web.WebView2.WinForms;
using System.Threading.Tasks;
using System.Resources;
using Sentry;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using System.ComponentModel;

namespace EVRALIX.EE
{
    /// <summary>
    /// Report form with a toolbar and a WebView2 panel; the fields below are set by the
    /// constructors and read by ReportErrorStatistics and the write helpers.
    /// </summary>
    public class frmReportsOpts : frmBase
    {
        private Model m_model = null;  // active model
        /// <summary>
        /// Size of ErrorFlags and upper bound of every column loop below, so statistic indices run
        /// up to 27; a caller-supplied flags array must have at least this many entries or the
        /// column loops throw.
        /// </summary>
        private const int nStatic = 28;

        #region Variables

        /// <summary>
        /// Full path of the report file; comes either from the caller or from SetDefaultFileName,
        /// is deleted at construction and rewritten by each ReportErrorStatistics call.
        /// </summary>
        private string m_FileName;
        private string strPath;
        private string strTitle;
        private List<Station> m_stations;
        private ComparisonType m_caliType;

        #endregion

        /// <summary>
        /// .NET format strings for statistic values ("F3" is fixed-point with three decimals) and
        /// for the start and end date cells; btnOptions_Click can replace both.
        /// </summary>
        private string valuefrm = "F3", datefrm = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Sets m_FileName to WorkPath\#reports\ plus a file name chosen by comparison type, e.g.
        /// Cruise gives WorkPath\#reports\calibCP_stats.htm. A type not listed leaves m_FileName as
        /// the folder path, and a null model leaves it unchanged.
        /// </summary>
        private void SetDefaultFileName(ComparisonType caliType)
        {
            if (m_model != null)
            {
                this.m_FileName = Path.Combine(m_model.WorkPath, "#reports\\");
                // The folder is created before the file name is appended, so the later
                // File.WriteAllText has a directory to write into.
                CommonLib.CreateDirectory(this.m_FileName);

                switch (caliType)
                {
                    case ComparisonType.Timeseries:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibTS_stats.htm");
                        return;
                    case ComparisonType.Cruise:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibCP_stats.htm");
                        return;
                    case ComparisonType.Horizontal_Profile:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibHF_stats.htm");
                        return;
                    case ComparisonType.Vertical_Profile:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibVP_stats.htm");
                        return;
                    case ComparisonType.Sediment_Flux:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibFX_stats.htm");
                        return;
                    case ComparisonType.Sediment_Cores:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibCR_stats.htm");
                        return;
                    case ComparisonType.Hydraulic:
                        this.m_FileName = Path.Combine(this.m_FileName, "calibHS_stats.htm");
                        return;
                    default:
                        break;
                }
            
            }
        
        }
        /// <summary>
        /// Constructor for a caller-chosen report path; an empty filename selects the default name
        /// for the comparison type. Any exception is sent to Sentry and not rethrown, so the form
        /// can open partly set up or with no report.
        /// </summary>
        public frmReportsOpts(
            Model model,
            List<Station> stations,
            ComparisonType caliType,
            string filename,
            bool[] errors = null)
            : this()
        {
            try
            {
                // Set the default filename
                m_model = model;
                // Only the empty string selects the default; a null filename is stored as null.
                if (filename == "")
                    SetDefaultFileName(caliType);
                else
                    this.m_FileName = filename; // this will be a full filename

                // Find if there is a model
                if (model == null)
                    return;

                m_model = model;
                m_stations = stations;
                m_caliType = caliType;
                // The caller's array is assigned, not copied, so changes made later through the
                // options dialog are visible to the caller.
                if (errors != null)
                    ErrorFlags = errors;
                else
                {
                    // Without caller flags a fresh array of nStatic entries is filled with the
                    // defaults from ErrorStat.
                    ErrorFlags = new bool[nStatic];
                    EVRALIX.Common.TimeSeries.ErrorStat.SetDefaultFlags(ref ErrorFlags);
                }

                this.strPath = m_model.WorkPath;
                this.strTitle = m_model.RunID;

                // Removing the previous file means the file on disk only ever holds output from
                // this form's latest report.
                EVRALIX.Common.Utilities.DeleteFile(this.m_FileName);

                // The report is built here, before the browser core is ready; it becomes visible
                // when CoreWebView2InitializationCompleted fires and calls GethtmlString. The Load
                // handler then sizes the toolbar.
                SetControls(model);
                this.Load += frm_Load;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Constructor that always uses the default report file name. Unlike the one above it has
        /// no try/catch, so failures reach the caller; a null model returns before any field is
        /// set.
        /// </summary>
        public frmReportsOpts(
            Model model,
            List<Station> stations,
            ComparisonType caliType,
            bool[] errors = null)
            : this()
        {
            if (model == null)
                return;

            // Find if there is a model
            m_model = model;
            SetDefaultFileName(caliType);

            m_stations = stations;
            m_caliType = caliType;
            if (errors != null)
                ErrorFlags = errors;
            else
            {
                ErrorFlags = new bool[nStatic];
                TimeSeries.ErrorStat.SetDefaultFlags(ref ErrorFlags);
            }

            this.strPath = m_model.WorkPath;
            this.strTitle = m_model.RunID;

            EVRALIX.Common.Utilities.DeleteFile(this.m_FileName);

            SetControls(model);
            this.Load += frm_Load;

        }
        /// <summary>
        /// Runs first for both other constructors through : this(). It builds the designer controls
        /// and starts the asynchronous browser setup, and it fills the ErrorFlags field with
        /// defaults, which the other constructors may then replace.
        /// </summary>
        public frmReportsOpts()
            : base()
        {
            InitializeComponent();

            Report.SettingUpWebBrowserPrintOption();
            // InitializeBrowswer is async void, so this returns at its first await and the report
            // is shown later from the initialization-completed handler.
            InitializeBrowswer();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            TimeSeries.ErrorStat.SetDefaultFlags(ref ErrorFlags);
        }
        /// <summary>
        /// Runs when the form first loads: repeats the print option and browser setup done in the
        /// constructor, then sizes the toolbar through AddControls.
        /// </summary>
        private void frm_Load(object sender, EventArgs e)
        {
            Report.SettingUpWebBrowserPrintOption();
            InitializeBrowswer();
            AddControls();
        }
        /// <summary>
        /// One flag per statistic index, read by the column loops in ReportErrorStatistics,
        /// OverallStatistics and WriteStatistic. The field initializer runs before any constructor
        /// body, so the parameterless constructor fills this array.
        /// </summary>
        public bool[] ErrorFlags = new bool[nStatic];

        /// <summary>
        /// The report HTML last produced by ReportErrorStatistics; it stays empty until then, and
        /// ExportToFile writes it as it is.
        /// </summary>
        private string htmlString = string.Empty;
        /// <summary>
        /// Assembles a page with a viewport meta tag and the inline EFDC_Explorer.css into sb. If
        /// the browser core exists, it writes htmlString to a GUID-named .html file in the temp
        /// folder and navigates there. If the core is still null nothing is shown, and the call is
        /// repeated from the initialization-completed handler.
        /// </summary>
        private void GethtmlString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<html>");
            sb.AppendLine("<header>");
            sb.AppendLine("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
            sb.AppendLine("<meta charset=\"utf-8\">");
            
            string css = Report.ReadCss("EFDC_Explorer.css");

            sb.AppendLine($"<style>{css}</style>");
            sb.AppendLine("</header>");
            sb.AppendLine("<body>");
            sb.Append(htmlString);
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            if (wbReport.CoreWebView2 != null)
            {

                // Save content to a temporary file
                string tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".html");
                try
                {
                    // Write or navigation failures go to Sentry; the completion handler below is
                    // still attached.
                    File.WriteAllText(tempFilePath, htmlString, System.Text.Encoding.UTF8);
                    wbReport.CoreWebView2.Navigate(tempFilePath);
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                }

                // The temporary file is removed once navigation completes; each call attaches one
                // more handler, and every handler checks existence before deleting. Errors are
                // only reported to Sentry.
                wbReport.CoreWebView2.NavigationCompleted += (s, args) =>
                {
                    try
                    {
                        if (File.Exists(tempFilePath))
                            File.Delete(tempFilePath);
                    }
                    catch (Exception ex)
                    {
                        SentrySdk.CaptureException(ex);
                    }
                };
            }
        }
        /// <summary>
        /// Only a successful browser initialization displays the report; on failure the view stays
        /// blank.
        /// </summary>
        private void wbReport_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)  GethtmlString();
        }
        /// <summary>
        /// Sizes toolbar icons to 1.5 times the font height less the strip's vertical margin. For
        /// example, FontHeight 15 and margins of 1 above and below give ht = 22 - 2 = 20 and a
        /// strip height of 22. Exceptions are sent to Sentry.
        /// </summary>
        public void AddControls()
        {

            try
            {
                this.CreateGraphics();
                int ht = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(ht, ht);
                toolStrip1.Height = ht + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }
        /// <summary>
        /// Builds the report only when a flags array is present.
        /// </summary>
        public void SetControls(Model model)
        {
            if (ErrorFlags != null)
                ReportErrorStatistics();
        }

        /// <summary>
        /// Sets station_groups[i] to the index in list of station i's parameter. Stations with no
        /// parameter, or whose parameter is not in list (discharge is excluded from it), keep the
        /// array's default 0 until ReportErrorStatistics assigns discharge groups.
        /// </summary>
        private void GetStationGroup(List<Parameters> list, ref int[] station_groups)
        {
            // Get the unique list of stations representing each parameter
            for (var i = 0; i < m_stations.Count; i++)
            {
                Station station = m_stations[i];
                if (station.Parameter == null)
                    continue;

                // Get groups
                for (var p = 0; p < list.Count; p++)
                {
                    // list holds distinct IDs, so the first match is the only one.
                    if (station.Parameter.ID == list[p])
                    {
                        station_groups[i] = p;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each parameter in list, appends the ClsID of the first station carrying it, so
        /// ClsIdx[p] pairs with list[p]. For example, with list [A, B] and stations B class 2 then
        /// A class 0, ClsIdx becomes [0, 2].
        /// </summary>
        private void GetStationClassesGroup(List<Parameters> list, ref List<int> ClsIdx)
        {
            // Get the unique list of station classes representing each parameter
            for (var p = 0; p < list.Count; p++)
            {
                for (var i = 0; i < m_stations.Count; i++)
                {
                    Station station = m_stations[i];
                    if ((station.Parameter == null) || (station.Parameter.ID != list[p])) continue;
                    
                    ClsIdx.Add(station.ClsID);
                    break;
                }
            }
        }

        /// <summary>
        /// Initializes the WebView2 control asynchronously using the shared browser environment.
        /// </summary>
        private async void InitializeBrowswer()
        {
            // Initialize the WebView2 browser with this event
            try { await wbReport.EnsureCoreWebView2Async(CommonLib.WebView2Environment); }
            catch (Exception ex)
            {
                // Caught here because an async void method has no task to carry the exception back
                // to a caller.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Creates the HTML report that contains the error summary and writes this
        /// to the specified HTM filename.
        /// </summary>
        public void ReportErrorStatistics()
        {
            // i indexes the overall-statistics rows at the end; list, ClsIdx and station_groups
            // built below tie each station to a group index used for aggregation and naming.
            int i;
            // Get the unique list of parameters

            List<Parameters> list = m_stations.Where(s => (s.IsUsed && (s.Parameter != null) && s.Parameter.ID != Parameters.Discharge))
                                                .Select(s => s.Parameter.ID)
                                                .Distinct()
                                                .ToList();

            //we will treat discharge groups by station class id. Any class.
            List<int> dischargeClsIDGroups = m_stations.Where(s => (s.IsUsed && (s.Parameter != null) && s.Parameter.ID == Parameters.Discharge))
                .Select(s => s.ClsID)
                .Distinct()
                .ToList();
            // ClsIdx pairs a class id with each entry of list; the overall table filters stations
            // by both list[i] and ClsIdx[i].
            List<int> ClsIdx = new List<int>();
            // Get the light grouping too
            int[] station_groups = new int[m_stations.Count];
            // station_groups starts all zero, so a station not matched by either grouping pass is
            // counted in group 0.
            GetStationGroup(list, ref station_groups);
            GetStationClassesGroup(list, ref ClsIdx);
            // At this point ClsIdx holds one class per non-discharge parameter followed by every
            // distinct class of the used discharge stations.
            ClsIdx.AddRange(dischargeClsIDGroups);
            // Discharge groups follow the parameter groups.
            int nGroups = list.Count;

            // Assign group values
            for (int s = 0; s < m_stations.Count; s++)
            {  
                // Unused discharge stations are matched here too when their class appears among
                // the used ones.
                Station station = m_stations[s];

                // Discharge stations are grouped by station class, not by parameter. Each matching
                // station appends one more entry to list and ClsIdx. Its group index is g past the
                // parameter groups.
                for (var g = 0; g < dischargeClsIDGroups.Count; g++)
                {
                    if (station.Parameter != null && (station.Parameter.ID == Parameters.Discharge && station.ClsID == dischargeClsIDGroups[g]))
                    { 
                        list.Add(station.Parameter.ID);
                        ClsIdx.Add(station.ClsID);
                        station_groups[s] = nGroups + g;
                        break;                    
                    }
                }
            }

            // Fixes the number of aggregates. Example: two other parameters and two discharge
            // stations of one used class give nGroups 2, both stations in group 2, and list grows
            // from 2 to 4 entries, so maxGroups is 4.
            int maxGroups = list.Count;

            // Separate aggregates for minimum, average and maximum rows; each group gets a fresh
            // ErrorStat so WriteStatistic can add into it by index.
            TimeSeries.ErrorStat[] avgErrors = new TimeSeries.ErrorStat[maxGroups];
            TimeSeries.ErrorStat[] minErrors = new TimeSeries.ErrorStat[maxGroups];
            TimeSeries.ErrorStat[] maxErrors = new TimeSeries.ErrorStat[maxGroups];

            for (var s = 0; s < maxGroups; s++)
            {
                avgErrors[s] = new TimeSeries.ErrorStat();
                minErrors[s] = new TimeSeries.ErrorStat();
                maxErrors[s] = new TimeSeries.ErrorStat();
            }

            // Header text indexed the same way as ErrorFlags and the ErrorStat indexer.
            string[] errortags = TimeSeries.ErrorStat.ErrorHeaders();
            try
            {
                // Create  HTML for the station report
                var sw = new StringWriter();

                sw.WriteLine("<html>\r\n<head>\r\n<title>Time Series Statistics</title>");
                // The stylesheet link points at efdc_explorer.css under the application's base
                // directory.
                sw.WriteLine(string.Format("<link rel=\"stylesheet\" href=\"file://{0}efdc_explorer.css\" type=\"text/css\">\n",  
                    AppDomain.CurrentDomain.BaseDirectory) +
                    "</head>\r\n<body>\r\n<center>");

                // Write the header
                if (m_caliType == ComparisonType.Cruise)
                    sw.WriteLine("<h1>EFDC+ Model Simulation - Cruise Statistics</h1>");
                else
                    sw.WriteLine("<h1>EFDC+ Model Simulation - Time Series Statistics</h1>");
                sw.WriteLine("<h2>Run Title: <strong>" + strTitle + "</strong></h2>");
                sw.WriteLine("<h3>Working Folder: <strong>" + strPath + "</strong></h3>");
                sw.WriteLine("<table>");
                // Five fixed columns; the statistic headers below start at index 2, whose header
                // sits above the pair count WriteStatistic writes after the end date.
                sw.WriteLine("<tr><th>Station ID</th><th>Parameter</th><th>Layer/<br/>Type</th><th>Starting<br/>Date/Time</th><th>Ending<br/>Date/Time</th>");

                // Write the error code headers - from EVRALIX.Common.TimeSeries.ErrorStat
                for (var e = 2; e < nStatic; e++)
                {
                    // Indices 2 to 4 are always given a header, the rest only when flagged; the
                    // same rule must hold in WriteStatistic or columns shift.
                    if (e < 5 || ErrorFlags[e])
                    {
                        sw.Write("<th>" + errortags[e] + "</th>");
                    }
                }

                sw.WriteLine("</tr>");

                // name and unit are shared by all rows and by the overall table, and are
                // reassigned case by case below.
                string name = "", unit = "";
                for (var s = 0; s < m_stations.Count; s++)
                {
                    Station station = m_stations[s];

                    // Group index chosen earlier; WriteStatistic adds this station's statistics
                    // into that group.
                    var g = station_groups[s];

                    if (station.Parameter != null)
                    {
                        //we need to change unit if the the parameter is
                        // - sediment flux

                        if (m_caliType == ComparisonType.Sediment_Flux)
                        {

                            // For sediment flux the unit comes from a two-entry list picked by the
                            // parameter's UnitSystem as a number: 0 takes the first entry, 1 the
                            // second (for discharge, cubic meters or cubic feet per second). Other
                            // values fall outside the list.
                            Units[] unitlist = null;

                            switch (station.Parameter.ID)
                            {
                                case Parameters.Discharge:
                                    unitlist = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                                    break;
                                case Parameters.Heat:
                                    unitlist = new Units[] { new UnitPowerKiloJoulePerSec(), new UnitPowerKiloJoulePerSec() };
                                    break;
                                default:
                                    unitlist = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };
                                    break;
                            }

                            unit = unitlist[Convert.ToInt16(station.Parameter.UnitSystem)].AsPrefix();
                        }
                        else
                            unit = station.Parameter.DisplayUnits.AsPrefix();

                        // Only used stations of the report's comparison type produce rows or feed
                        // aggregates.
                        if ((station.IsUsed) && (station.Type == m_caliType))
                        {
                            // ParID selects the naming rule: 3 uses the class number if it lies in
                            // 1..NDYE, 5 asks ToxicWC for a layer name and units, 6 splits
                            // sediment classes, and anything else uses the parameter name plus
                            // unit.
                            switch (station.ParID)
                            {
                                case 3:     // dye
                                    if ((station.ClsID > 0) && (station.ClsID <= m_model.NDYE))
                                        name = string.Format("{0} Class {1}{2}", station.Parameter.Name, station.ClsID, unit);
                                    break;
                                case 5:     // toxic water column
                                    string UNITS = "";
                                    // GetLayerName fills UNITS by reference; for sediment flux the
                                    // flux unit is used instead.
                                    name = Parameter.ToxicWC.GetLayerName(m_model, station.SubOpt, station.K, station.ClsID, ref UNITS, true);
                                    if (m_caliType == ComparisonType.Sediment_Flux)
                                        name += " " + unit;
                                    else
                                        name += " " + UNITS;
                                    break;
                                case 6:     // sediment concentration
                                    // Class 0 uses the parameter's own name with units; classes
                                    // 1..NSED keep their number; classes above NSED up to NSND are
                                    // renumbered from 1, e.g. NSED 2 and ClsID 3 gives Class 1.
                                    if (station.ClsID == 0)
                                        name = station.Parameter.NameWithUnits();
                                    else
                                        if ((station.ClsID > 0) && (station.ClsID <= m_model.NSED))
                                        name = string.Format("{0} Class {1}{2}", station.Parameter.Name, station.ClsID, unit);
                                    else
                                            if ((station.ClsID > m_model.NSED) && (station.ClsID <= m_model.NSND))
                                        name = string.Format("{0} Class {1}{2}", station.Parameter.Name, station.ClsID - m_model.NSED, unit);
                                    else
                                        name = station.Parameter.Name + unit;
                                    break;
                                default:
                                    name = station.Parameter.Name + unit;
                                    break;
                            }

                            // The third cell is left open; the layer text follows and
                            // WriteStatistic closes the cell at the start of its date output.
                            sw.WriteLine("<tr><td>" + station.Name + "</td><td>" + name + "</td><td>");
                            // ParID -1 and 0 print Surface and Depth; other parameters use K: 0
                            // depth-averaged, -2 a depth and -3 an elevation both taken from Z, -4
                            // flow weighted, -6 nothing, and any other value a layer number.
                            switch (station.ParID)
                            {
                                case -1:
                                    sw.Write("Surface");
                                    break;
                                case 0:
                                    sw.Write("Depth");
                                    break;
                                default:
                                    switch (station.K)
                                    {
                                        case 0:
                                            sw.Write("Depth Avg.");
                                            break;
                                        case -2:    //ModelData.CL_DEPTH:
                                            sw.Write(string.Format("Depth {0:F3}", station.Z));
                                            break;
                                        case -3:    //ModelData.CL_ELEV:
                                            sw.Write(string.Format("Elev. {0:F3}", station.Z));
                                            break;
                                        case -4:    //ModelData.CL_FLOWWEIGHTED:
                                            sw.Write("Flow weighted");
                                            break;
                                        case -6:
                                            //nothing to write here
                                            break;
                                        default:
                                            sw.Write("Layer " + station.K.ToString());
                                            break;
                                    }

                                    break;
                            }

                            // K -6 writes up to three rows, labelled Minimum, Average and Maximum,
                            // each into its own aggregate array; the later rows reopen the first
                            // three cells.
                            if (station.K == -6 /*ModelData.CL_SKIP */)
                            {
                                if (station.MinStats != null)
                                {
                                    sw.Write("Minimum");
                                    WriteStatistic(sw,g, maxGroups, ref minErrors, station.MinStats);
                                }
                                if (station.Stats != null)
                                {
                                    sw.WriteLine("<tr><td>" + station.Name + "</td><td>" + name + "</td><td>");
                                    sw.Write("Average");
                                    WriteStatistic(sw, g, maxGroups, ref avgErrors, station.Stats);
                                }
                                if (station.MaxStats != null)
                                {
                                    sw.WriteLine("<tr><td>" + station.Name + "</td><td>" + name + "</td><td>");
                                    sw.Write("Maximum");
                                    WriteStatistic(sw, g, maxGroups, ref maxErrors, station.MaxStats);
                                }
                            }
                            else
                                if (station.Stats != null)
                                    WriteStatistic(sw, g, maxGroups, ref avgErrors, station.Stats);
                        }
                    }
                }

                // Handle parameter/group errors now

                sw.WriteLine("</table><hr/>");
                // The overall table has one row per entry in list; its columns start at index 3
                // because "# Pairs" takes the place of index 2.
                sw.WriteLine("<h2>Overall Statistics</h2>");
                sw.WriteLine("<table>");
                sw.WriteLine("<tr><th>Parameter</th><th># Pairs</th>");
                for (var e = 3; e < nStatic; e++)
                {
                    if (e < 5 || ErrorFlags[e])
                        sw.Write("<th>" + errortags[e] + "</th>");
                }

                sw.WriteLine("</tr>");

                //TIMING info...
                var tbegin = m_model.Timing.TBEGIN;  //in units = days
                var tend = m_model.Timing.TEND;      //in units = days

                // Handle computations
                for (var p = 0; p < maxGroups; p++)
                {
                    // Each aggregate is computed over the model window from TBEGIN to TEND, only
                    // after every station row has added into it.
                    avgErrors[p].ComputeErrors(tbegin, tend);
                    minErrors[p].ComputeErrors(tbegin, tend);
                    maxErrors[p].ComputeErrors(tbegin, tend);
                }

                // list is all of the parameters in the station table
                for (i = 0; i < list.Count; i++)
                {
                    // Both queries use the same filter, so par is the matched station's parameter.
                    // They run at once through FirstOrDefault, so capturing the loop variable i is
                    // harmless.
                    Parameter.Parameter par =  m_stations.Where(s => s.Parameter != null && s.Parameter.ID == list[i] && s.ClsID == ClsIdx[i]).Select(s => s.Parameter).FirstOrDefault();
                    Station station = m_stations.Where(s => s.Parameter != null && s.Parameter.ID == list[i] && s.ClsID == ClsIdx[i]).FirstOrDefault();
                    if (station != null && station.Parameter != null)
                    {
                        switch (station.ParID)
                        {
                            case 3:     // dye
                                if ((station.ClsID > 0) && (station.ClsID <= m_model.NDYE))
                                    name = string.Format("{0} Class {1}{2}", par.Name, station.ClsID, station.Parameter.DisplayUnits.AsPrefix());
                                break;
                            case 5:     // toxic water column
                                // This overwrites the shared unit variable through ref.
                                name = Parameter.ToxicWC.GetLayerName(m_model, station.SubOpt, station.K, station.ClsID, ref unit, true);
                                name += " " + unit;
                                break;
                            case 6:     // sediment concentration
                                if (station.ClsID == 0)
                                    name = par.NameWithUnits();
                                else
                                    if ((station.ClsID > 0) && (station.ClsID <= m_model.NSED))
                                    name = string.Format("{0} Class {1}{2}", par.Name, station.ClsID, station.Parameter.DisplayUnits.AsPrefix());
                                else
                                        if ((station.ClsID > m_model.NSED) && (station.ClsID <= m_model.NSND))
                                    name = string.Format("{0} Class {1}{2}", par.Name, station.ClsID - m_model.NSED, station.Parameter.DisplayUnits.AsPrefix());
                                else
                                    name = par.NameWithUnits();
                                break;
                            default:
                                name = par.NameWithUnits();
                                break;
                        }

                        sw.Write("<tr><td>" + name + "</td>");
                    }
                    else
                    {
                        // No station matches this parameter and class, so the row is labelled with
                        // an em dash.
                        name = "&mdash;";
                         sw.Write("<tr><td>" + name + "</td>");
                    }

                    // NOTE: count is computed by group not station
                    OverallStatistics(sw, avgErrors[i]);
                }

                sw.WriteLine("</table>");
                sw.WriteLine("</center>");

                // The shared footer is appended before the text is captured, so both the browser
                // and the file include it.
                Report.WriteReportFooter(sw);

                // Handle the output book UI
                htmlString = sw.ToString();
                // Displays now if the browser core is ready; otherwise the
                // initialization-completed handler displays it later.
                GethtmlString();
                File.WriteAllText(m_FileName, sw.ToString());                
            }
            catch (Exception ex)
            {
                // Failures only reach the console, so htmlString and the report file keep whatever
                // they held before.
                Console.WriteLine(Constants.ErrorPrefix + ex.Message);
            }
        }

        /// <summary>
        /// Writes the pair count and flagged statistics of one group aggregate, then closes the
        /// row. A NaN or non-positive N shows an em dash, otherwise N rounded with F0 (12.0 gives
        /// 12).
        /// </summary>
        void OverallStatistics(StringWriter sw, TimeSeries.ErrorStat stat)
        {
            string value = "";

            if (double.IsNaN(stat.N) || stat.N <= 0.0)
                value = "&mdash;";
            else
                value = string.Format("{0:F0}", stat.N);

            sw.Write(string.Format("<td align=\"right\">{0}</td>", value));

            for (int ii = 3; ii < nStatic; ii++)
            {
                // Indices 3 and 4 are always written whatever the flags say; the others only when
                // flagged.
                if (ii < 5 || ErrorFlags[ii])
                {
                    // NaN or infinite values show an em dash.
                    if ((double.IsNaN(stat[ii]))
                        || (double.IsInfinity(stat[ii])))
                        value = "&mdash;";
                    else
                        value = stat[ii].ToString(valuefrm);

                    // These checks run after formatting and override the number: indices 3, 5, 7
                    // and 9 are blanked when Obs is empty, 4, 6, 8 and 10 when Cmp is empty, and
                    // all other indices when N is 0.
                    if (GetstatObserved(ii) && (stat.Obs.Count == 0)) /*  observed */
                        value = "&mdash;";
                    else 
                        if (GetstatModel(ii) && (stat.Cmp.Count == 0)) /* model */
                            value = "&mdash;";
                    else if(!GetstatModel(ii) && !(GetstatObserved(ii)) && (stat.N == 0)) /* diff */
                            value = "&mdash;";
                    sw.Write(string.Format("<td align=\"right\">{0}</td>", value));
                }
            }

            sw.WriteLine("</tr>");
        }

        /// <summary>
        /// Writes the start and end date cells, the pair count and the flagged statistics for one
        /// station, closes the row, then adds the station into aggregate idx.
        /// </summary>
        void WriteStatistic(StringWriter sw, int idx, int count,
            ref TimeSeries.ErrorStat[] stats, TimeSeries.ErrorStat stat)
        {
            // The cast truncates, e.g. 12.9 pairs prints as 12.
            int N = (int)stat.N;

            string value = "";
            // double.MaxValue as MinT and double.MinValue as MaxT mark missing times; otherwise
            // the day offset is added to DateBase, so 1.5 prints one day and twelve hours after
            // DateBase in datefrm.
            if(stat.MinT == double.MaxValue)
            {
                value = string.Format("&mdash;");
                sw.Write(string.Format("<td align=\"right\">{0}</td>", value));
            }
            else 
                sw.Write(string.Format("</td><td>{0:" + datefrm + "}</td>", 
                    m_model.Timing.DateBase.AddDays(stat.MinT)));
            if (stat.MaxT == double.MinValue)
            {
                value = string.Format("&mdash;");
                sw.Write(string.Format("<td align=\"right\">{0}</td>", value));
            }
            else 
                sw.Write(string.Format("</td><td>{0:" + datefrm +"}</td>", 
                    m_model.Timing.DateBase.AddDays(stat.MaxT)));
            sw.Write(string.Format("<td align=\"right\">{0:F0}</td>", N));

            for (int ii = 3; ii < nStatic; ii++)
            {
                if (ii < 5 || ErrorFlags[ii])
                {
                    // Unlike the overall table, a NaN here prints a non-breaking space and
                    // infinity is formatted as it is.
                    if (double.IsNaN(stat[ii]))
                        value = "&nbsp;";
                    else
                        value = stat[ii].ToString(valuefrm);
                    if (GetstatObserved(ii) && (stat.Obs.Count == 0)) /* observed */
                        value = ("&mdash;");
                    else
                            if (GetstatModel(ii) && (stat.Cmp.Count == 0)) /* model*/
                        value = ("&mdash;");
                    else 
                            if (!GetstatModel(ii) && !(GetstatObserved(ii)) && N == 0) /* diff */
                        value = ("&mdash;");
                    sw.Write(string.Format("<td align=\"right\">{0}</td>", value));
                }
            }

            sw.WriteLine("</tr>");

            // Only stations with an in-range group and both observed and compared values enter the
            // group totals, so empty series never change the overall statistics.
            if ((idx >= 0) && (idx < count) && (stat.Obs.Count > 0) && (stat.Cmp.Count > 0))
                stats[idx].Add(stat);
        }
        /// <summary>
        /// True for indices 3, 5, 7 and 9, whose cells are blanked when the Obs list is empty.
        /// </summary>
        private bool GetstatObserved(int i)
        {
            switch (i)
            {
                case 3: //cmp_AME
                case 5: //cmp_SDAE
                case 7: //cmp_SDAPE
                case 9: //cmp_S
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// True for indices 4, 6, 8 and 10, whose cells are blanked when the Cmp list is empty.
        /// </summary>
        private bool GetstatModel(int i)
        {
            switch (i)
            {
                case 4: //obs_AME
                case 6: //obs_SDAE
                case 8: //obs_SDAPE
                case 10: //obs_S
                    return true;
                default:
                    return false;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Write to the model.

            if (m_model == null)
               return;

        }

        /// <summary>
        /// Runs a script that clones the page's first selection range into a div and returns its
        /// innerHTML. ExecuteScriptAsync returns that result JSON-encoded, so it is deserialized
        /// back to a string; a script result of null becomes null, and any exception also returns
        /// null.
        /// </summary>
        async Task<string> GetSelectedHtml(WebView2 webView)
        {
            try
            {

                // JavaScript to get selected text as HTML
                string script = @"(function() {
            var selection = window.getSelection();
            var range = selection.rangeCount > 0 ? selection.getRangeAt(0) : null;
            if (!range) return null;
            var container = document.createElement('div');
            container.appendChild(range.cloneContents());
            return container.innerHTML;
        })();";

                // Execute the script and deserialize the result to a string
                string jsonResult = await webView.CoreWebView2.ExecuteScriptAsync(script);
                string htmlContent = System.Text.Json.JsonSerializer.Deserialize<string>(jsonResult);
                return htmlContent;
            }
            catch(Exception) 
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps the fragment in an HTML clipboard header and places it on the clipboard as
        /// DataFormats.Html; null or empty input leaves the clipboard untouched.
        /// </summary>
        void SetHtmlClipboard(string htmlFragment)
        {
            if (string.IsNullOrEmpty(htmlFragment)) return;

            string header = @"Version:0.9
                                        StartHTML:{0}
                                        EndHTML:{1}
                                        StartFragment:{2}
                                        EndFragment:{3}
                                        <html>
                                        <body>
                                        <!--StartFragment-->{4}<!--EndFragment-->
                                        </body>
                                        </html>";

            string fragment = htmlFragment.Trim();
            int startFragment = fragment.IndexOf(fragment);
            int endFragment = startFragment + fragment.Length;
            // The header is formatted twice: once with zero placeholders to locate <html> and the
            // end of </html> in the result, then again with values derived from those positions.
            string result = string.Format(header, 0, 0, 0, 0, fragment);
            int startHtml = result.IndexOf("<html>");
            int endHtml = result.LastIndexOf("</html>") + "</html>".Length;
            result = string.Format(header, startHtml.ToString().Length, endHtml.ToString().Length, startFragment.ToString().Length, endFragment.ToString().Length, fragment);

            DataObject data = new DataObject();
            data.SetData(DataFormats.Html, result);
            Clipboard.SetDataObject(data);
        }
        /// <summary>
        /// Selects the whole page, reads the selection back as HTML and copies it; an empty result
        /// leaves the clipboard unchanged.
        /// </summary>
        private async void btnCopy_Click(object sender, EventArgs e)
        {
            await wbReport.CoreWebView2.ExecuteScriptAsync("document.execCommand('selectAll');");
            var content = await GetSelectedHtml(wbReport);
            if (!string.IsNullOrEmpty(content)) 
                SetHtmlClipboard(content);

        }
        public void LoadFile(string fileName)
        {
            if (wbReport != null && !string.IsNullOrEmpty(fileName))
            {
                Uri myUri = new Uri(fileName);
            }

        }

        #region Export Functions
        /// <summary>
        /// Makes sure WorkPath\#analysis\ exists, asks for a target file and remembers its folder
        /// as the next starting folder; exceptions rethrown by ExportToFile are shown in an error
        /// dialog.
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            if (m_model != null)
                FolderEE.CheckFolder(m_model.WorkPath, "#analysis\\", true);

            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Webpage (*.htm)|*.htm|Text|*.txt|All Files (*.*)|*.*";
                saveFileDialog1.Title = "Webpage File";
                saveFileDialog1.InitialDirectory = Common.SystemHelpers.FolderSettings.GetWorkingFolder("");  

                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                    // pass the filter index too!
                    this.ExportToFile(saveFileDialog1.FileName, saveFileDialog1.FilterIndex);
                }

            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes htmlString, the page ReportErrorStatistics built with its own head and footer, to
        /// the given path. A blank name is only logged. An empty report is still written with a
        /// warning, and write failures are logged and rethrown so the caller can show them.
        /// </summary>
        public void ExportToFile(string filename, int fileOpt)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filename))
                {
                    Console.WriteLine("Error: Filename cannot be empty.");
                    return;
                }
                if (string.IsNullOrEmpty(htmlString))
                {
                    Console.WriteLine("Warning: HTML content is empty. The file may be blank.");
                }
                File.WriteAllText(filename, htmlString);
                Console.WriteLine("File successfully saved: " + filename);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to export file '" + filename + "': " + ex.Message);
                throw;
            }
        }
        #endregion
      
        private void frmReportsOpts_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Marking the event handled stops it from passing on to parent controls after the help is
        /// shown.
        /// </summary>
        private void frmReportsOpts_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var activeControl = sender as Control;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Opens the statistics options dialog with the ErrorFlags array itself and the current
        /// formats; on OK the new formats are stored and the whole report is rebuilt, rewritten to
        /// disk and reloaded in the browser.
        /// </summary>
        private void btnOptions_Click(object sender, EventArgs e)
        {
            string[] formats = new string[] { valuefrm, datefrm };
            frmErrorStatFlags fm =
                new frmErrorStatFlags(ErrorFlags, formats);

            Common.Utilities.SetControlCenter(this, fm);

            if (fm.ShowDialog() == DialogResult.OK)
            {
                formats = fm.GetFormats();

                valuefrm = formats[0];
                datefrm = formats[1];

                // Because the dialog received the array itself, any flag changes it made to its
                // elements are used by this rebuild.
                ReportErrorStatistics();
            }
        }

        /// <summary>
        /// Needs an initialized browser core, since CoreWebView2 is null before initialization
        /// completes.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            wbReport.CoreWebView2.ShowPrintUI();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        private ToolStrip toolStrip1;
        private ToolStripButton btnSaveAs;
        private ToolStripButton btnPrint;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnCopy;
        /// <summary>
        /// The edit button is created hidden and has no click handler attached.
        /// </summary>
        private ToolStripButton btnEdit;
        private Panel panel2;
        private ToolStripButton btnOptions;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Hosts the report; InitializeComponent attaches its initialization-completed event, which
        /// is what first displays the report.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 wbReport;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(frmReportsOpts));
            toolTip1 = new ToolTip(components);
            toolStrip1 = new ToolStrip();
            btnOptions = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnSaveAs = new ToolStripButton();
            btnPrint = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnCopy = new ToolStripButton();
            btnEdit = new ToolStripButton();
            panel2 = new Panel();
            wbReport = new Microsoft.Web.WebView2.WinForms.WebView2();
            toolStrip1.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)wbReport).BeginInit();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnOptions, toolStripSeparator2, btnSaveAs, btnPrint, toolStripSeparator1, btnCopy, btnEdit });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(0, 0, 3, 0);
            toolStrip1.Size = new System.Drawing.Size(1200, 27);
            toolStrip1.TabIndex = 2;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnOptions
            // 
            btnOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOptions.Image = Properties.Resources._166;
            btnOptions.ImageTransparentColor = Color.Magenta;
            btnOptions.Name = "btnOptions";
            btnOptions.Size = new System.Drawing.Size(24, 24);
            btnOptions.Text = "Select Error Statistics to Report";
            btnOptions.Click += btnOptions_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnSaveAs
            // 
            btnSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveAs.Image = (Image)resources.GetObject("btnSaveAs.Image");
            btnSaveAs.ImageTransparentColor = Color.Magenta;
            btnSaveAs.Name = "btnSaveAs";
            btnSaveAs.Size = new System.Drawing.Size(24, 24);
            btnSaveAs.Text = "Save as a file";
            btnSaveAs.Click += btnSaveAs_Click;
            // 
            // btnPrint
            // 
            btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPrint.Image = (Image)resources.GetObject("btnPrint.Image");
            btnPrint.ImageTransparentColor = Color.Magenta;
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(24, 24);
            btnPrint.Text = "Print";
            btnPrint.Click += btnPrint_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCopy.Image = Properties.Resources._320;
            btnCopy.ImageTransparentColor = Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new System.Drawing.Size(24, 24);
            btnCopy.Text = "Copy content to clipboard";
            btnCopy.Click += btnCopy_Click;
            // 
            // btnEdit
            // 
            btnEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnEdit.Image = Properties.Resources._327;
            btnEdit.ImageTransparentColor = Color.Magenta;
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new System.Drawing.Size(24, 24);
            btnEdit.Text = "Edit Report";
            btnEdit.Visible = false;

            // panel2
            // 
            panel2.Controls.Add(wbReport);
            panel2.Controls.Add(toolStrip1);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Margin = new Padding(4);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1200, 599);
            panel2.TabIndex = 4;

            // webview2
            wbReport.AllowExternalDrop = true;
            wbReport.CreationProperties = null;
            wbReport.DefaultBackgroundColor = Color.White;
            wbReport.Dock = DockStyle.Fill;
            wbReport.Location = new System.Drawing.Point(0, 27);
            wbReport.Margin = new Padding(4, 3, 4, 3);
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
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1200, 599);
            Controls.Add(panel2);
            HelpButton = true;
            Name = "frmReportsOpts";
            ShowIcon = false;
            Tag = "246547427";
            Text = "Error Statistics Report";
            HelpButtonClicked += frmReportsOpts_HelpButtonClicked;
            HelpRequested += frmReportsOpts_HelpRequested;
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)wbReport).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
