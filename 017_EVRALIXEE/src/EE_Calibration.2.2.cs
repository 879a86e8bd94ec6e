using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    #region EE_Calibration Class

    /// <summary>
    /// Used by EE_Validation and EE_Calibration Classes
    /// </summary>
    public partial class EE_Calibration
    {
        #region Class Variables

        #endregion

        #region Methods


        /// <summary>
        /// Returns the ID for the parameter, class and sub options if applicable.
        /// (Called by DataSeriesPack)
        /// </summary>
        /// <param name="m_model"></param>
        /// <param name="Code">The estimated ID of the parameter we are looking for</param>
        /// <param name="iParam"></param>
        /// <param name="iClass"></param>
        /// <param name="subOpt"></param>
        public static void GetParams(EVRALIX.EFDC.Model m_model, string Code, ref int iParam, ref int iClass, ref int subOpt)
        {
            // Outputs are reset first, so every early return leaves Invalid, 0, 0 rather than the
            // caller's previous values.
            iParam = (int)Parameters.Invalid;
            iClass = 0;
            subOpt = 0;

            if (string.IsNullOrEmpty(Code) == true)
                return;

            // we get the Code from the stn_ file
            // ie 12 or 600 1 7

            // The old D2D Stn format would allow for 600 and then class 0 where multiple classes or sub-option values were being estimated.
            // Since the file is column specified now we will leave a zero in both cases that this notation is made.
            // Leaving the 0 option in will allow us to read in older stn file configurations, then on save the 0 will be removed.

            string[] ss = Regex.Split(Code.Trim(), "[\\s,]+");
            // Regex.Split on a trimmed, non-empty string always yields at least one element, so
            // this guard returns only in theory. A code such as "600 1 7" gives three tokens.
            if (ss.Length < 1)
                return;

            int iCode;
            // If the first token does not parse, iCode stays 0 and the code is read as parameter 0
            // rather than rejected.
            int.TryParse(ss[0], out iCode);

            // Two tokens mean parameter plus sub-option, with no class. Three tokens mean
            // parameter, class and sub-option. Any other count leaves class and sub-option at 0.
            if (ss.Length == 2)
            {
                int.TryParse(ss[1], out subOpt);

                // A sub-option that IsBetween reports as outside 0..7 falls back to 0. The
                // three-token form below has no such range check.
                if (Utilities.IsBetween(subOpt, 0, 7) == false)
                    subOpt = 0;
            }
            else if (ss.Length == 3)
            {
                int.TryParse(ss[1], out iClass);
                int.TryParse(ss[2], out subOpt);
            }

            #region Interpret Code

            // Codes -1..2 pass straight through as the parameter ID. Salinity and temperature are
            // refused when their module is off.
            if (iCode > -2 && iCode < 3)
            {
                // 0 = Velocity, 1 = Salinity, 2 = Temperature
                if (!m_model.IsSalinityOn && iCode == 1)
                {
                    // Only iCode is changed on rejection. iParam keeps the Invalid value set at
                    // the top, which is what callers see.
                    iCode = (int)Parameters.Invalid;
                }
                else if (!m_model.IsTemperatureOn && iCode == 2)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = iCode;
                    iClass = 0;
                }
            }
            else if (iCode >= 3000 && iCode < 4000)
            {
                // Basic Dye Module
                if (!m_model.TracerModule.Enabled)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.DYE;
                    // Dye codes carry the class in the low digits. For example, 3002 gives class
                    // 2, capped at NDYE. A class below 1 becomes 0.
                    iClass = iCode - 3000;

                    if (iClass > m_model.NDYE)
                        iClass = m_model.NDYE;

                    if (iClass < 1)
                        iClass = 0;
                }
            }
            else if (iCode >= 50 && iCode < 60)
            {
                // Basic Toxics Module
                if (!m_model.ChemFate.Enabled)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.TOX;
                    // Toxic codes 50..59 map to classes 0..9. For example, 53 gives class 3,
                    // capped at NTOX.
                    iClass = iCode - 50;

                    if (iClass > m_model.NTOX)
                        iClass = m_model.NTOX;

                    if (iClass < 1)
                        iClass = 0;
                }
            }
            else if (iCode >= 60 && iCode < 81)
            {
                // Basic Sediment Code
                if (!m_model.IsSedimentOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    //v8.1 changed sediment code from 60 - 80 not 60 - 79
                    //v9.5 changed sediment code from 60 - 80; Param=60 for both cohesive and non-cohesive sediments; Cls+50 to differnetiate cohesive and cohesive sediment of same number
                    if (iCode == (int)Parameters.SED)
                    {
                        iParam = (int)Parameters.SED; iClass = 0;
                    }
                    else if (iCode == (int)Parameters.SED + 1)
                    {
                        iParam = (int)Parameters.SED1;
                    }
                    else if (iCode == (int)Parameters.SED + 2)
                    {
                        iParam = (int)Parameters.SED2;
                    }
                    else
                    {
                        iParam = (int)Parameters.SED; iClass = iCode - 60;
                    }

                    // The class is capped at the total sediment count. The class then decides
                    // between SED1 (cohesive, up to NSED) and SED2 (above NSED). For example, with
                    // NSED=2 and NSND=3, code 64 gives class 4, which maps to SED2.
                    if (iClass > (m_model.NSED + m_model.NSND))
                        iClass = m_model.NSED + m_model.NSND;

                    // Class 0 leaves iParam as chosen above, so SED+1 and SED+2 keep SED1 and SED2
                    // with class 0.
                    if (iClass < 1)
                        iClass = 0;

                    else if (iClass >= 0 && iClass <= m_model.NSED)
                        iParam = (int)Parameters.SED1; //v9.5, Cls<=NSED: SED0, COH;  0<Cls<=NSED: SED+50 + Cls     
                    else
                        if (iClass > m_model.NSED && iClass <= (m_model.NSED + m_model.NSND))
                        iParam = (int)Parameters.SED2; //v9.5, Cls>NSED: SND0, NCOH; NSED<Cls<=(NSED+NSND): SED+50 + Cls - NSED
                }
            }
            else if (iCode > 10 && iCode < 18)
            {
                // Water Column Staions
                iParam = (int)Parameters.WATER_COLUMN;
                // Codes 11..17 map to water-column classes 1..7. There is no module check here.
                iClass = iCode - 10;
            }
            else if (iCode >= 1200 && iCode < 1300)
            {
                //v9.5
                iParam = (int)Parameters.OPENBOUNDARY;
                // The class is the offset from the OPENBOUNDARY enum value, so it depends on that
                // value lying in the 1200..1299 band.
                iClass = iCode - iParam;
            }
            else if (iCode == 800)
            {
                // General Water Quality
                if (!m_model.IsWaterQualityOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    // Codes 800..803 each pick a fixed parameter with class 0, and only when water
                    // quality is on.
                    iParam = (int)Parameters.WQ;
                }
            }
            else if (iCode == 801)
            {
                // General Water Quality
                if (!m_model.IsWaterQualityOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.DO;
                }
            }
            else if (iCode == 802)
            {
                // General Water Quality
                if (!m_model.IsWaterQualityOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.HDO;
                }
            }
            else if (iCode == 803)
            {
                // General Water Quality
                if (!m_model.IsWaterQualityOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.ADO;
                }
            }
            else if (iCode >= (int)Parameters.WQ + 4 && iCode <= 865) //v9.0.2
            {
                //Changed to 865 from 864
                // Water Quality Constituents
                if (!m_model.IsWaterQualityOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.WQC;
                    // The class is the offset from the WQ enum value. The range starts at WQ + 4
                    // so that it does not overlap the fixed 800..803 codes above.
                    iClass = iCode - (int)Parameters.WQ;
                }
            }
            else if (iCode > 895 && iCode < 900)
            {
                // Reservoir Module
                if (!m_model.IsWaterQualityOn || (m_model.IsWaterQualityOn && m_model.WQModule.RPEM == null))
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.RESERVOR;
                    iClass = iCode - 896;
                }
            }
            else if (iCode > 900 && iCode < 904)
            {
                //v9.5 changed from 901 to 910 so 901-909 can be used for sediment change against WQ1-3
                // Ice Cover Module
                if (!m_model.IsIceOn)
                {
                    iCode = (int)Parameters.Invalid;
                }
                else
                {
                    iParam = (int)Parameters.ICE;
                    // Ice codes 901..903 give classes 1..3. The range stops below 904, so 904..909
                    // fall through to the default branch.
                    iClass = iCode - 900;
                }
            }
            else if (iCode > 909 && iCode < 973) //v9.5
            {
                // Diagenesis Module or Flux Module
                // changed to >909 so 901-909 can be used for sediment change against WQ1-3
                if (m_model.IsDiagenesisOn || m_model.IsFluxOn)
                {
                    iParam = (int)Parameters.DIAG_FLUX; 
                    // Codes 910..972 give classes 1..63 when either diagenesis or flux is on.
                    iClass = iCode - 909;
                }
                else
                {
                    iCode = (int)Parameters.Invalid;
                }
            }
            else
            {
                // Any other code, including unknown ones, is passed through unchanged as the
                // parameter ID with class 0.
                iParam = iCode;
                iClass = 0;
            }

            // -999 is forced to Invalid after all mapping. It reaches this point through the
            // pass-through branch.
            if (iCode == -999)
            {
                iParam = (int)Parameters.Invalid;
                iClass = 0;
            }
            #endregion
        }

        /// <summary>
        /// Populates the first column of the Paste region (yet to be defined) by looking 
        /// at the text in the stn_ file and then trying to map the column to an known ID for the parameter, 
        /// class and sub options.
        /// Called by Station.ParseParameters
        /// </summary>
        /// <param name="m_model">EFDC.Model (Current session Model) </param>
        /// <param name="station">Station</param>
        /// <param name="CaliType">enum ComparisonType value that 'Type' was assigned to in parsing station file</param>
        /// <param name="code">code </param>
        public static void GetParams(EVRALIX.EFDC.Model m_model, Station station, ComparisonType CaliType, string code,
            bool isLoadExisting = false)
        {
            // The station's current IDs are copied in, but GetParams overwrites all three before
            // reading them.
            int ParID = station.ParID;
            int ClsID = station.ClsID;
            int subOpt = station.SubOpt;

            GetParams(m_model, code, ref ParID, ref ClsID, ref subOpt);

            station.ParID = ParID;
            station.ClsID = ClsID;
            station.SubOpt = subOpt;

            // Mapping and file-name updates run after the new IDs are stored, so they see the
            // parsed values.
            station.MapParameters(m_model, isLoadExisting);
            station.UpdateFileName(CaliType, "");
        }


        /// <summary>
        /// Pastes data into the provided DataGridView from the provided SavedPlotType
        /// (Called by dgSeriesPack)
        /// </summary>
        /// <param name="dgv">DataGridView to receive data</param>
        /// <param name="Type">The type of model to receive previously Ctrl+C data</param>
        /// <param name="plots">Saved data stored by DataSeriesPack class</param>
        public static void PasteFromClipboard(DataGridView dgv, SavedPlotType Type, List<EFDC.SavedPlot> plots = null)
        {

            try
            {
                // Rows are split on '\n' only, so a '\r' from Windows line endings stays on the
                // last cell of each row.
                string[] strs = (Clipboard.ContainsText() ? Clipboard.GetText() : "").Split('\n');
                int err = 0;
                int rowIndex = dgv.CurrentCell.RowIndex;
                int colIndex = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell cell;
                SavedPlot plot = new SavedPlot();
                plot.Type = Type;
                if (plots != null)
                {
                    // The list is padded to the number of clipboard lines. The same SavedPlot
                    // instance is added for every missing entry.
                    while (plots.Count < strs.Length)
                    {
                        plots.Add(plot);
                    }
                }
                foreach (string str in strs)
                {
                    // Pasting stops at the grid's last row or at the first empty line. A trailing
                    // newline on the clipboard therefore ends the loop cleanly.
                    if (rowIndex >= dgv.RowCount || str.Length <= 0)
                        break;
                    string[] values = str.Split('\t');
                    for (int i = 0; i < values.GetLength(0); ++i)
                    {
                        // Columns beyond the grid's right edge are dropped for that row. Read-only
                        // cells are skipped, but their values still use up a column position.
                        if (colIndex + i >= dgv.ColumnCount)
                            break;
                        cell = dgv[colIndex + i, rowIndex];
                        if (cell.ReadOnly)
                            continue;
                        if (cell.Value != null)
                        {
                            // A cell is only rewritten when its text differs, so unchanged cells
                            // keep their typed value.
                            if (cell.Value.ToString() != values[i])
                            {
                                Type type = cell.ValueType;
                                // Cells typed as the Parameters enum get the raw string, because
                                // Convert.ChangeType cannot convert text to an enum.
                                if (type.Name == "Parameters") { type = System.Type.GetType("System.String"); }
                                // A value that cannot convert to the cell type throws
                                // FormatException. That ends the whole paste, leaving earlier
                                // cells already changed.
                                cell.Value = Convert.ChangeType(values[i], type);
                            }
                        }
                        else
                        {
                            // Empty cells receive the raw string, whatever their ValueType.
                            cell.Value = values[i];
                        }
                    }
                    rowIndex++;
                    if (err > 0)
                    {
                        DialogService.Show(string.Format("{0} updates failed due to read only column setting", err));
                    }
                }
            }
            catch (FormatException)
            {
                DialogService.Show("The data you pasted is in the wrong format for the cell");
                return;
            }
        }

        /// <summary>
        /// Pastes data into the provided DataGridView from the provided ComparisonType
        /// (Called by dgStationMap)
        /// </summary>
        /// <param name="dgv">DataGridView to receive data</param>
        /// <param name="CalType">The type of model to recieve previously Ctrl+C data</param>
        /// <param name="station">Model stations information sotrage</param>
        public static void PasteFromClipboard(DataGridView dgv, ComparisonType CalType, List<EFDC.Station> station = null)
        {
            try
            {
                string str = Clipboard.ContainsText() ? Clipboard.GetText() : "";
                if (str == null)
                    return;
                string[] strs = str.Split('\n');
                int err = 0;
                int rowIndex = dgv.CurrentCell.RowIndex;
                int colIndex = dgv.CurrentCell.ColumnIndex;
                DataGridViewCell cell;
                EFDC.Station se = new EFDC.Station(0);
                se.Type = CalType;
                if (station != null)
                {
                    // This pads the station list to the line count, using one shared Station(0)
                    // instance for all added entries.
                    while (station.Count < strs.Length)
                    {
                        station.Add(se);
                    }
                }
                // String.Split never returns null or an empty array, so this block always runs
                // when the clipboard was read.
                if (strs != null && strs.Length > 0)
                {
                    foreach (string s in strs)
                    {
                        if (rowIndex >= dgv.RowCount || s.Length <= 0)
                            break;
                        string[] values = s.Split('\t');
                        for (int i = 0; i < values.GetLength(0); ++i)
                        {
                            if (colIndex + i >= dgv.ColumnCount)
                                break;
                            cell = dgv[colIndex + i, rowIndex];
                            if (cell.ReadOnly)
                                continue;
                            if (cell.Value != null)
                            {
                                if (cell.Value.ToString() != values[i])
                                {
                                    Type type = cell.ValueType;
                                    if (type.Name == "Parameters") { type = System.Type.GetType("System.String"); }
                                    cell.Value = Convert.ChangeType(values[i], type);
                                }
                            }
                            else
                            {
                                cell.Value = values[i];
                            }
                        }
                        rowIndex++;
                        if (err > 0)
                        {
                            DialogService.Show(string.Format("{0} updates failed due to read only column setting", err));
                        }
                    }
                }
            }
            catch (FormatException)
            {
                DialogService.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// Populates the chart with the series data for the model and observered data points
        /// (Called by cgQVPlot, cgTSPlot)
        /// </summary>
        /// <param name="stn">The station active for the plot (chart) </param>
        /// <param name="chart">EFDCChart Provided by another class to display on</param>
        /// <param name="data">Collection of X, Y values for model or observed </param>
        /// <param name="title">Title of series on the chart</param>
        /// <param name="clsName">Optional Label param for unit retrival</param>
        /// <param name="par">Optional paramater object from the model</param>
        /// <param name="isMult">Optional number to multiply the Y value by</param>
        /// <param name="step">Time step</param>
        /// <param name="dur">Series duration</param>
        /// <param name="isSplit">Can use step, dur to split the series where X = step*dur+dat[0].X</param>
        public static void AddSeries(Station stn, EFDCChart chart, TimeSeriesData data, string title, 
            string clsName = "", Parameter par = null, bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            if (data == null) { return; }
            if (data.Data.Count == 0) { return; }

            EFDCSeries series = new EFDCSeries(chart);
            string yTitle = chart.PrimaryYAxis().Title.Text;
            string yTitle2 = "";
            Units[] units = null;
            Units[] Pnts2Display = new Units[2] { new UnitDimensionless(), 
                                                  new UnitDimensionless() };
            if (par != null)
            {
                // Unit options are only looked up when a parameter is given, and units stays null
                // otherwise.
                units = Station.GetUnitOptions(stn, stn.SubOpt, out yTitle2, clsName);
            }

            if (units != null && units.Length > 1)
            {
                // The unit matching the parameter's unit system is compared with the chart's
                // current display units. A mismatch puts the series on the right axis.
                Pnts2Display[0].GetUnits(units[(int)par.UnitSystem]);
                Pnts2Display[1].GetUnits(chart.PrimaryYAxis().DisplayUnits);
            }

            //Has to be in Else statement because units might not exist yet, thus display units are unknown
            bool bDiff = (Pnts2Display[0] != null && Pnts2Display[1] != null 
                        && Pnts2Display[0].Abbr != Pnts2Display[1].Abbr);

            // X-Axis (Bottom Axis)
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, chart.BottomAxis.Title.Text,
                new Units[] { new UnitTimeDay(), new UnitTimeDay()});

            // Y-Axis (Left Axis)
            if (data.Type == 1)
            {
                // Type 1 data always goes on a right-hand "Concentration" axis, with no unit
                // mapping.
                series.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Concentration", null);
            }
            else
            {
                if (bDiff == true)
                {
                    series.YDockType = DockStyle.Right;
                    series.YAxis = new ChartAxis(chart, DockStyle.Right, true, yTitle, null);
                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new ChartAxis(chart, DockStyle.Left, true, yTitle, null);
                }

                // Both unit slots are filled in, because the axis needs a unit for each unit
                // system even when a flux option supplies none.
                if (series.YAxis.Units != null && units != null)
                {
                    // Check in the case units == null
                    for (int i = 0; i < 2; i++)
                    {
                        if (series.YAxis.Units[i] == null) // v5.3.1
                            series.YAxis.Units[i] = new UnitDimensionless();
                        // We do the "if" check before the "GetUnits"
                        // because we may have units[i] == null in 
                        // the case of mass flux units
                        if (units[i] != null)
                        {
                            series.YAxis.Units[i].GetUnits(units[i]);
                        }
                    }
                }
            }
            if (par != null)
            {
                // This is set after the axis is chosen, because each branch above replaces
                // series.YAxis.
                series.YAxis.UnitSystem = par.UnitSystem;
            }
            // Series
            series.Title = title;

            BindingDataSeries(series, stn, data, isMult, step, dur, isSplit);

            chart.Add(series);
        }

        /// <summary>
        /// Creates a TSeries to display on the chart.
        /// </summary>
        /// <param name="stn"></param>
        /// <param name="chart"></param>
        /// <param name="data"></param>
        /// <param name="title"></param>
        /// <param name="par"></param>
        /// <param name="isMult"></param>
        /// <param name="step"></param>
        /// <param name="dur"></param>
        /// <param name="isSplit"></param>
        public static void AddSeriesBW(Station stn, EFDCChart chart, TimeSeriesData data, 
            string title, Parameter par = null, bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            if (data == null) { return; }
            if (data.Data.Count == 0) { return; }

            EFDCSeries series = new EFDCSeries(chart);
            ChartAxis axis1 = chart.PrimaryYAxis();
            string yTitle = axis1.Title.Text;
            string yTitle2 = "";
            Units[] Units = null;
            if (par != null)
            {
                Units = Station.GetUnitOptions(stn, stn.SubOpt, out yTitle2);
            }

            // par is only read here when Units is non-null, which happens only when par was given.
            Units Pnts2Display = Units != null && Units.Length > 1 ? Units[(int)par.UnitSystem] : null;
            Units Chart2Display = axis1.DisplayUnits;

            //Has to be in Else statement because units might not exist yet, thus display units are unknown
            bool bDiff = (Chart2Display != null && Pnts2Display != null && Pnts2Display.Abbr != Chart2Display.Abbr);

            // X-Axis (Bottom Axis)
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, chart.BottomAxis.Title.Text,
                new Units[] { new UnitTimeDay(), new UnitTimeDay() });

            // Y-Axis (Left Axis)
            if (data.Type == 1)
            {
                series.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Concentration", null);
            }
            else
            {
                if (bDiff == true)
                {
                    series.YDockType = DockStyle.Right;
                    series.YAxis = new ChartAxis(chart, DockStyle.Right, true, yTitle, null);
                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new ChartAxis(chart, DockStyle.Left, true, yTitle, null);
                }

                if (series.YAxis.Units != null && Units != null)
                {
                    // Check in the case units == null
                    for (int i = 0; i < 2; i++)
                    {
                        if (series.YAxis.Units[i] == null) // v5.3.1
                            series.YAxis.Units[i] = new UnitDimensionless();
                        // We do the "if" check before the "GetUnits"
                        // because we may have units[i] == null in 
                        // the case of mass flux units
                        if (Units[i] != null)
                        {
                            series.YAxis.Units[i].GetUnits(Units[i]);
                        }
                    }
                }
            }
            if (par != null)
            {
                series.YAxis.UnitSystem = par.UnitSystem;
            }
            // Series
            series.Title = title;

            // Box-whisker data binds each point's Values array rather than a single Y.
            BindingDataSeriesBW(series, stn, data, isMult, step, dur, isSplit);

            chart.Add(series);
        }

        /// <summary>
        /// Adds a series to the chart used by Compare, a popout time series chart for station plots.
        /// </summary>
        /// <param name="sta"></param>
        /// <param name="chart"></param>
        /// <param name="data"></param>
        /// <param name="model"></param>
        /// <param name="title"></param>
        public static void AddSeriesCP(Station sta, EFDCChart chart, 
            TimeSeriesData data, TimeSeriesData model, string title)
        {
            if (data == null || data.Data.Count == 0)
                return;
            if (model == null || model.Data.Count == 0)
                return;

            // This series is built without the chart argument and gets no axes, unlike the other
            // Add methods.
            EFDCSeries series = new EFDCSeries();
            series.Title = title;
            series.Points.Clear();
            double localModel = 0;
            int index = 0;
            for (int k = 0; k < data.Data.Count; ++k)
            {
                // Only observations strictly inside the model's time span are compared, so no
                // extrapolated model values are plotted.
                if (data.Data[k].X > model.Data[0].X && data.Data[k].X < model.Data[model.Data.Count - 1].X)
                {
                    localModel = model.Interpolate_Array(data.Data[k].X, ref index);
                    // The index returned by the interpolation is negated before it is passed to
                    // the next call.
                    index = -index;
                    // NaN results and the series' invalid flag are dropped. The result is a
                    // scatter of observed values on X against model values on Y.
                    if (double.IsNaN(localModel) == false && localModel != series.InvalidFlag)
                        series.Add(data.Data[k].Y, (float)localModel); //Add observed to X, models to Y
                }
            }
            chart.Add(series);
        }

        #endregion
    }

    #endregion
}
