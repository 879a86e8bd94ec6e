/*
 * Reads plotted series from text data files into the chart, and names and starts exports of the
 * visible series. The import menu handler calls ImportFromFile, which walks the file line by line
 * and gathers header keys, titles and points into temporary series. A "$Format=2.0" header hands
 * the rest of the stream to BindColumn2Series, which handles files with column headers. The
 * gathered series are then placed by the user through CheckImportSeries, or mapped to given chart
 * indices when reloading, and each placement appends one index string to EEChart1.SeriesIdx.
 * Export naming comes from overridable properties, so a derived chart can build the name from the
 * layer or parameter its series share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EE;

namespace EVRALIX
{
    public partial class frmPlotEEChart : System.Windows.Forms.Form
    {
        #region *** File I/O ***

        /// <summary>
        /// Imports one user-chosen file, then rescales the axes and repaints chart and legend. The
        /// folder is stored only after those calls return, so the next dialog opens where the last
        /// file came from. Exceptions that reach this handler are shown in an error box.
        /// </summary>
        public virtual void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog Dialog = new OpenFileDialog();
                Dialog.InitialDirectory = DataImportPath;
                Dialog.Filter = "Data Files |*.dat;*.txt;*.wq" + "|All Files (*.*)|*.*";
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ImportFromFile(Dialog.FileName);
                    UpdateAxis(false, false, false);
                    EEChart1.Invalidate();
                    picLegend.Invalidate();
                    this.Cursor = Cursors.Default;
                    DataImportPath = Path.GetDirectoryName(Dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Proposes a "#analysis" folder under the model work path and a ".dat" name built from
        /// DataExportFileName, writes the file, then hands the chosen path to
        /// RememberUserDataExportFile so later exports can reuse it.
        /// </summary>
        public virtual void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataExportPath = EFDC.FolderEE.CheckFolder(m_model.WorkPath, "#analysis\\", true);
            try
            {
                SaveFileDialog saveDataDialog = new SaveFileDialog();
                saveDataDialog.Filter = "TS Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                saveDataDialog.Title = "Save Time Series File";
                saveDataDialog.InitialDirectory = DataExportPath;
                // GetFileNameWithoutExtension strips any folder and extension from
                // DataExportFileName, so a remembered full path yields just its file name here,
                // with ".dat" forced.
                saveDataDialog.FileName = Path.GetFileNameWithoutExtension(DataExportFileName) + ".dat";
                if (saveDataDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The folder is stored before writing, so the next dialog opens in it even if
                    // ExportToFile throws.
                    DataExportPath = Path.GetDirectoryName(saveDataDialog.FileName);
                    this.Cursor = Cursors.WaitCursor;
                    ExportToFile(saveDataDialog.FileName);
                    RememberUserDataExportFile(saveDataDialog.FileName);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Imports series data from a single data file.
        /// </summary>
        public void ImportFromFile(string fileName, double TBegin = -1, double TEnd = -1, bool isCheck = true, string SeriesIdx = "")
        {

            // A missing file returns without a message and leaves the chart, FilePaths and
            // SeriesIdx untouched.
            if (!File.Exists(fileName)) { return; }

            DateTime d;
            string strBuff = "";
            string[] strSplit = null;
            int nData, i, nSer;
            double d0;
            EFDCSeries Lser;
            ChartAxis xaxis, yaxis;
            List<EFDCSeries> Lseries, testDataLseries;
            // Stays "1.0" unless a "$Format=" line changes it; only "2.0" switches to the column
            // parser.
            string version = "1.0";
            string xtitle = "", ytitle = "";
            Units xunit = new UnitDimensionless(), yunit = new UnitDimensionless();
            // d0 is the base date as an OLE date in days; dated rows become days since it, so a
            // row one and a half days after the base gets x = 1.5.
            d0 = EEChart1.DateBase.ToOADate();
            nSer = 0;

            // Lser is the series being filled; it is replaced whenever a new block starts, and it
            // reaches Lseries only if it holds points.
            Lser = new EFDCSeries(EEChart1);
            Lser.FilePath = fileName;

            xaxis = EEChart1.PrimaryXAxis();
            yaxis = EEChart1.PrimaryYAxis();
            Lseries = new List<EFDCSeries>();
            testDataLseries = new List<EFDCSeries>();

            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Each pass handles one block: the inner loop consumes comment and key lines
                    // up to a non-comment line, which is then either a count header or a plain
                    // data row.
                    while (!fi.EndOfStream)
                    {
                        //Consume all comment lines, and then read header
                        bool lineRead = string.IsNullOrEmpty(strBuff) || EVRALIX.Common.Utilities.Comments.Contains(strBuff[0]);
                        // The loop stops on the first non-empty, non-comment line and leaves it in
                        // strBuff for the count check below; every line it reads, that last one
                        // included, first goes through the key and title handling.
                        while ((string.IsNullOrEmpty(strBuff) || EVRALIX.Common.Utilities.Comments.Contains(strBuff[0])) && !fi.EndOfStream)
                        {
                            strBuff = fi.ReadLine().Trim();
                            //search for base date
                            if (strBuff.StartsWith("$Base_Date="))
                            {
                                // "$Base_Date=" is 11 characters long, so the next 10 characters
                                // are parsed as the date; an unparsable value keeps the earlier
                                // base.
                                if (DateTime.TryParse(strBuff.Substring(11, 10), out d))
                                {
                                    d0 = d.ToOADate();
                                }
                            }
                            else if (strBuff.StartsWith("$BaseDate="))
                            {
                                // The same base-date rule for the 10-character "$BaseDate=" key.
                                if (DateTime.TryParse(strBuff.Substring(10, 10), out d))
                                {
                                    d0 = d.ToOADate();
                                }
                            }
                            else if (strBuff.StartsWith("$Format="))
                            {
                                // Takes the three characters after "$Format=", so "$Format=2.0"
                                // gives "2.0".
                                version = strBuff.Substring(8, 3);
                            }

                            // BindColumn2Series reads until the end of the stream unless it hits
                            // an error, so both loops then stop; clearing strBuff keeps the
                            // current line from also being handled as a title or data row.
                            if (version == "2.0")
                            {
                                BindColumn2Series(fi, fileName, Lseries, strBuff, d0, TBegin, TEnd);
                                strBuff = "";
                                continue;
                            }

                            strSplit = Regex.Split(strBuff.Trim(), @"[\s,]+");
                            bool isDataLine = !(string.IsNullOrEmpty(strBuff) || EVRALIX.Common.Utilities.Comments.Contains(strBuff[0]));
                            // keepTitle is true for the first data row while the current series is
                            // still empty. For example, a comment "# Station A" titles the empty
                            // series "Station A", and the row "1.0 2.0" that follows moves that
                            // title to its replacement.
                            bool keepTitle = isDataLine && Lser.Points.Count == 0;
                            string prevTitle = Lser.Title;
                            // A series that already holds points is finished and saved here,
                            // because every line read in this loop replaces Lser with a fresh
                            // series.
                            if (Lser.Points.Count > 0)
                            {
                                Lser.FilePath = fileName;
                                Lseries.Add(Lser); 
                            }
                            Lser = new EFDCSeries(EEChart1);
                            Lser.FilePath = fileName;
                            // Defaults to the primary x-axis title unless this line is a
                            // "$Column1=" key.
                            xtitle = xaxis.Title.Text;
                            //Get series axes info from comment lines.
                            if (strBuff.StartsWith("$Column1="))
                            {
                                // The text after the 9-character key is split at its last "(", so
                                // "Time (day)" gives unit "day" and title "Time ". The key is
                                // expected to carry a "(" before its unit; without one the title
                                // cut throws and the read ends in the catch below.
                                xtitle = strBuff.Substring(9, strBuff.Length - 9);
                                xunit = Units.GetUnits(GetUnitAbbr(xtitle));
                                xtitle = xtitle.Substring(0, xtitle.LastIndexOf("("));
                                // The axis title changes only while it still holds its default
                                // "X1", so the first imported file names the axis and later files
                                // leave it alone.
                                if (xaxis.Title.Text == "X1")
                                {
                                    xaxis.Title.Text = xtitle.Trim();
                                }
                            }
                            else if (strBuff.StartsWith("$Column2="))
                            {
                                // ytitle also becomes the y-axis title of each following series
                                // until a count block clears it.
                                ytitle = strBuff.Substring(9, strBuff.Length - 9);
                                yunit = Units.GetUnits(GetUnitAbbr(ytitle));
                                ytitle = ytitle.Substring(0, ytitle.LastIndexOf("("));
                                if (yaxis.Title.Text == "Y1")
                                {
                                    // As for the x axis, only the default "Y1" title is replaced.
                                    yaxis.Title.Text = ytitle.Trim();
                                }
                            }
                            else if (isDataLine)
                            {
                                // A data row keeps the title of the empty series it continues.
                                if (keepTitle)
                                {
                                    Lser.Title = prevTitle;
                                }
                            }
                            else if (strSplit.Length > 1)
                            {
                                // A comment line with more than one token names the next series
                                // with everything after its first token, e.g. "# Station A" gives
                                // "Station A".
                                Lser.Title = strBuff.Substring(strSplit[0].Length + 1).Trim();
                            }
                            // Each new series gets its own axes built from the current titles and
                            // units.
                            SetAxes(Lser, xaxis, yaxis, xunit, yunit, xtitle, ytitle);
                        }

                        // strBuff now holds the first non-comment line, or the last line read if
                        // the stream ended.
                        strSplit = Regex.Split(strBuff.Trim(), @"[\s,]+");
                        nData = 0;
                        if (strSplit.Length > 0)
                        {
                            // A failed parse leaves nData at 0, so the line is treated below as an
                            // ordinary data row.
                            int.TryParse(strSplit[0], out nData);
                        }
                        //Set up data
                        if (nData > 0)
                        {
                            //If series title exist, use titles as legend
                            nSer++;
                            // A positive integer as first token marks a count block: that many
                            // following lines become points of a new series titled by the rest of
                            // the header, e.g. "3 Flow" reads three rows into a series "Flow".
                            Lser = new EFDCSeries(EEChart1);
                            Lser.FilePath = fileName;
                            if (strSplit.Length > 1)
                            {
                                Lser.Title = strBuff.Substring(strSplit[0].Length + 1).Trim();
                            }
                            SetAxes(Lser, xaxis, yaxis, xunit, yunit, xtitle, ytitle);

                            for (i = 0; i < nData; i++)
                            {
                                // ReadLine returns null past the end of the stream, and
                                // AddSeriesDataPoint returns on null, so a block cut short by the
                                // end of file just ends early.
                                strBuff = fi.ReadLine();
                                AddSeriesDataPoint(Lser, strBuff, d0, TBegin, TEnd);
                            }
                            Lseries.Add(Lser);

                            // A fresh series follows the block; ytitle is cleared so later y axes
                            // fall back to their series title, and clearing strBuff makes the next
                            // pass read a new line.
                            Lser = new EFDCSeries(EEChart1);
                            Lser.FilePath = fileName;
                            ytitle = "";
                            strBuff = "";
                        }

                        // When the inner loop was skipped, strBuff still holds the row added in
                        // the last pass, so the next line is read here.
                        if (!lineRead && !fi.EndOfStream)
                        {
                            strBuff = fi.ReadLine().Trim();
                        }
                        // A plain data row is added to the current series; comment or empty lines
                        // wait for the next pass's inner loop.
                        bool isComment = string.IsNullOrEmpty(strBuff) || EVRALIX.Common.Utilities.Comments.Contains(strBuff[0]);
                        if (!isComment)
                        {
                            AddSeriesDataPoint(Lser, strBuff, d0, TBegin, TEnd);
                        }
                    }

                    // Saves the trailing series, which no later header line flushed.
                    if (Lser.Points.Count > 0)
                    {
                        Lseries.Add(Lser);
                    }
                }

                // The primary axes receive units only while they lack them, so the first import
                // sets them. Both entries of the axis Units array take the unit parsed from the
                // "$Column" key, and dimensionless entries are created first where missing.
                if (xaxis.ModelUnits == null || xaxis.DisplayUnits == null)
                {
                    if (xunit != null)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            if (xaxis.Units[i] == null)
                            {
                                xaxis.Units[i] = new UnitDimensionless();
                            }
                            xaxis.Units[i].GetUnits(xunit);
                        }
                    }
                }
                if (yaxis.ModelUnits == null || yaxis.DisplayUnits == null)
                {
                    if (yunit != null)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            if (yaxis.Units[i] == null)
                            {
                                yaxis.Units[i] = new UnitDimensionless();
                            }
                            yaxis.Units[i].GetUnits(yunit);
                        }
                    }
                }

                // The list is created on first use; the file is recorded only for a fresh import,
                // not when data is reloaded into series given by index.
                if (EEChart1.FilePaths == null)
                {
                    EEChart1.FilePaths = new List<string>();
                }

                if (string.IsNullOrEmpty(SeriesIdx))
                {
                    EEChart1.FilePaths.Add(fileName);
                }
            }
            catch (Exception ex)
            {
                // A read error is reported here, and the series gathered before it still go
                // through placement below.
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            if (isCheck)
            {
                CheckImportSeries(Lseries, fileName);
            }
            else
            {
                // Without the prompt, SeriesIdx drives placement: empty appends every series,
                // while a list of 1-based indices maps the n-th series read to the n-th index.
                string strSerIDx = "";
                bool isAddNewSeries = string.IsNullOrEmpty(SeriesIdx);
                string[] sIdx = Regex.Split(SeriesIdx.Trim(), @"[\s,]+");
                if (isAddNewSeries)
                {
                    foreach (EFDCSeries ser in Lseries)
                    {
                        EEChart1.Add(ser);
                        strSerIDx += string.IsNullOrEmpty(strSerIDx) ? "" : ",";
                        // Records each new series' 1-based position, e.g. with two series already
                        // on the chart, two imported ones give "3,4".
                        strSerIDx += EEChart1.Series.Count.ToString();
                    }
                    EEChart1.SeriesIdx.Add(strSerIDx);
                }
                else
                {
                    // Entries are matched to Lseries by position, so the list must not hold more
                    // entries than series read; an entry of 0, or one that does not parse, skips
                    // that series.
                    for (int n = 0; n < sIdx.Length; n++)
                    {
                        int idx = Common.Utilities.ParseInt(sIdx[n], 0, "");
                        if (idx > 0)
                        {
                            // Before settings are loaded, an index past the end appends the
                            // series, whatever its number: index 7 on a three-series chart becomes
                            // series 4.
                            if (!EEChart1.IsSettingLoaded && (idx > EEChart1.Series.Count))
                            {
                                EEChart1.Add(Lseries[n]);
                            }
                            else
                            {
                                // With settings loaded, an index past the end is clamped to the
                                // last series, whose data is then replaced.
                                if (EEChart1.IsSettingLoaded && idx > EEChart1.Series.Count)
                                {
                                    idx = EEChart1.Series.Count;
                                }
                                // Without loaded settings only title and file path change; with
                                // them, axes and title are copied from the file unless
                                // LoadLayoutOpts[4] is set, which keeps the saved layout.
                                if (!EEChart1.IsSettingLoaded)
                                {
                                    EEChart1.Series[idx - 1].Title = Lseries[n].Title;
                                    EEChart1.Series[idx - 1].FilePath = fileName;
                                }
                                else
                                {
                                    if (!EEChart1.LoadLayoutOpts[4])
                                    {
                                        EEChart1.Series[idx - 1].XAxis.SetProperties(Lseries[n].XAxis, true, false, true);
                                        EEChart1.Series[idx - 1].YAxis.SetProperties(Lseries[n].YAxis, true, false, true);
                                        EEChart1.Series[idx - 1].Title = Lseries[n].Title;
                                    }
                                }
                                // The target's points are replaced one by one, so the series
                                // object and its other properties stay in place.
                                EEChart1.Series[idx - 1].Points.Clear();
                                for (int a = 0; a < Lseries[n].Points.Count; a++)
                                {
                                    EEChart1.Series[idx - 1].Points.Add(Lseries[n].Points[a]);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gives a series its own bottom x axis and left y axis. A null unit falls back to the
        /// primary axis's Units array; otherwise both entries get the parsed unit. A blank y title
        /// falls back to the series title.
        /// </summary>
        private void SetAxes(EFDCSeries series, ChartAxis xaxis, ChartAxis yaxis, Units xunit, Units yunit, string xtitle, string ytitle)
        {
            //To be consistent with old charts, set horizontal axis always to bottom and vertical axis always to left.
            Units[] xUnits = xunit == null ? xaxis.Units : new Units[2] { xunit, xunit };
            series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, xtitle, xUnits);
            string ytitleStr = string.IsNullOrWhiteSpace(ytitle) ? series.Title : ytitle;
            Units[] yUnits = yunit == null ? yaxis.Units : new Units[2] { yunit, yunit };
            series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, ytitleStr, yUnits);
        }
        /// <summary>
        /// Returns the text inside the last pair of parentheses, e.g. "Flow (m3/s)" gives "m3/s";
        /// without "(" or without ")" it returns an empty string.
        /// </summary>
        private string GetUnitAbbr(string title)
        {
            int n1 = title.LastIndexOf("(") + 1;
            int n2 = title.LastIndexOf(")");
            if ((n1 > 0) && (n2 > 0))
            {
                return title.Substring(n1, n2 - n1); ;
            }
            return "";
        }

        /// <summary>
        /// Reads column-header rows into multi-value points: after the first "$ColumnHeaders="
        /// line, each row's x comes from a leading date and time or from a number, and its values
        /// go into a float array per point.
        /// </summary>
        private void BindColumn2SeriesBW(StreamReader fi, List<EFDCSeries> Lseries, string strData, double d0, double TBegin = -1, double TEnd = -1)
        {

            DateTime d;
            double xvalue, YY = 0;
            EFDCSeries Lser = new EFDCSeries(EEChart1);
            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();
            string dataColumnHeader = "$ColumnHeaders=";
            string strSubStr = "";
            bool isHeader = false;
            string[] strSplit = null;
            float[] Y = null;

            while (!fi.EndOfStream)
            {
                //Consume all comment lines, and then read header
                while ((string.IsNullOrEmpty(strData) || EVRALIX.Common.Utilities.Comments.Contains(strData[0])) && !fi.EndOfStream)
                {
                    strData = fi.ReadLine().Trim();
                    // Only the first "$ColumnHeaders=" line starts a series; isHeader blocks later
                    // ones.
                    if (!isHeader && strData.StartsWith(dataColumnHeader))
                    {
                        if (Lser.Points.Count > 0)
                        {
                            Lseries.Add(Lser);
                        }
                        strSubStr = strData.Substring(dataColumnHeader.Length, strData.Length - dataColumnHeader.Length);
                        strSplit = Regex.Split(strData.Trim(), @"[\s,]+");

                        Lser = new EFDCSeries(EEChart1);
                        Lser.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, xaxis.Title.Text);
                        Lser.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, Lser.Title);
                        isHeader = true;
                    }
                }

                strData = fi.ReadLine().Trim();

                strSplit = Regex.Split(strData.Trim(), @"[\s,]+");
                // Every line with more than one token sets the series title from the text after
                // its first token.
                if (strSplit.Length > 1)
                {
                    Lser.Title = strData.Substring(strSplit[0].Length + 1).Trim();
                }

                if ((strData != null) && isHeader)
                {
                    strSplit = Regex.Split(strData.Trim(), @"[\s,]+");

                    // For a row like "<date> 12:30:00 1.5 2.5" the last colon precedes the
                    // seconds, so the date text ends two characters after it and the values start
                    // after the following separator.
                    int nextIdx = strData.LastIndexOf(':');
                    if (nextIdx > 0)
                    {
                        DateTime.TryParse(strData.Substring(0, nextIdx + 3), out d);
                        strSplit = Regex.Split(strData.Substring(nextIdx + 4), @"[\s,]+");
                        xvalue = d.ToOADate() - d0;
                        Y = new float[strSplit.Length];
                    }
                    else
                    {
                        double.TryParse(strSplit[0], out xvalue);
                        Y = new float[strSplit.Length - 1];
                    }

                    for (int i = 0; i < Y.Length; i++)
                    {
                        if (nextIdx > 0 && strSplit.Length > i)
                        {
                            double.TryParse(strSplit[i], out YY);
                        }
                        else if (strSplit.Length > i + 1)
                        {
                            double.TryParse(strSplit[i + 1], out YY);
                        }

                        Y[i] = (float)YY;

                        // No bounds keep every row, two bounds keep x in the inclusive range, and
                        // a single bound keeps none.
                        if (TBegin == -1 && TEnd == -1)
                        {
                            Lser.AddPoint(xvalue, Y);
                        }
                        else if (TBegin != -1 && TEnd != -1 && (xvalue >= TBegin && xvalue <= TEnd))
                        {
                            Lser.AddPoint(xvalue, Y);
                        }

                        if (TEnd != -1 && xvalue > TEnd)
                        {
                            break;

                        }
                    }
                }
            }

            if (Lser.Points.Count > 0)
            {
                Lseries.Add(Lser);
            }
        }

        /// <summary>
        /// Parses the "2.0" format from the current stream position: "$DataColumns=" gives the
        /// column count, "$ColumnHeaders=" names the columns, and each later row gives an x value
        /// and one value per column. With more than one column the user picks one bundled series of
        /// multi-value points or one series per column. Results are appended to Lseries only after
        /// the whole stream is read.
        /// </summary>
        private void BindColumn2Series(StreamReader fi, string filename, List<EFDCSeries> Lseries, string strData, double d0, double TBegin = -1, double TEnd = -1)
        {
            DateTime d;
            double xvalue, YY = 0;
            List<EFDCSeries> LSubSeries = new List<EFDCSeries>();
            EFDCSeries Lser = new EFDCSeries(EEChart1);
            Lser.FilePath = filename;
            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();
            string dataColumnHeader = "$ColumnHeaders=";
            string strSubStr = "";
            bool hasDataColumns = false;
            bool readData = false;
            // True keeps all columns in one series with a value array per point; false, including
            // when one or no column is declared, builds one series per header column in
            // LSubSeries.
            bool inBoundle = false;
            string[] strSplit = null;
            bool isValidXPoint = false;
            float[] Y = null;
            int serIdx = 0;

            try
            {
                while (!fi.EndOfStream)
                {
                    //Consume all comment lines, and then read header
                    bool lineRead = string.IsNullOrEmpty(strData) || EVRALIX.Common.Utilities.Comments.Contains(strData[0]);
                    while ((string.IsNullOrEmpty(strData) || EVRALIX.Common.Utilities.Comments.Contains(strData[0])) && !fi.EndOfStream)
                    {
                        strData = fi.ReadLine().Trim();
                        // Only the first "$DataColumns=" key counts; the text after its 13
                        // characters is the count, and the question is asked only for more than
                        // one column.
                        if (!hasDataColumns && strData.StartsWith("$DataColumns="))
                        {
                            strSubStr = strData.Substring(13, strData.Length - 13);
                            int nCols = 0;
                            int.TryParse(strSubStr, out nCols);
                            if (nCols > 1)
                            {
                                string warning = "There are multiple columns data series from data importing file.\n";
                                warning += "Binding data columns into one data series (Yes).\nPlot data columns to separate data series (No).";
                                DialogResult confirm = DialogService.Show(warning, "Import Series Data", MessageBoxButtons.YesNo);
                                inBoundle = confirm == DialogResult.Yes;
                            }
                            hasDataColumns = true;
                        }

                        // Only the first "$ColumnHeaders=" line defines the series, since readData
                        // then blocks later ones.
                        if (!readData && strData.StartsWith(dataColumnHeader))
                        {
                            strSubStr = strData.Substring(dataColumnHeader.Length, strData.Length - dataColumnHeader.Length);
                            // The split runs on the whole line, so the key is joined to the first
                            // column name: "$ColumnHeaders=Time,Flow,Stage" gives
                            // "$ColumnHeaders=Time", "Flow" and "Stage", and the loop from index 1
                            // builds series "Flow" and "Stage".
                            strSplit = Regex.Split(strData.Trim(), @"[\s,]+");

                            if (!inBoundle)
                            {
                                for (int i = 1; i < strSplit.Length; i++)
                                {
                                    Lser = new EFDCSeries(EEChart1);
                                    Lser.FilePath = filename;
                                    Lser.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, xaxis.Title.Text);
                                    if (strSplit.Length > 1)
                                    {
                                        Lser.Title = strSplit[i].Trim();
                                    }
                                    Lser.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, Lser.Title);
                                    LSubSeries.Add(Lser);
                                }
                            }
                            else
                            {
                                // A bundled series that already has points is saved before a new
                                // one starts; the new title is the line after its first token,
                                // "Flow,Stage" in the example above.
                                if (inBoundle && Lser.Points.Count > 0)
                                {
                                    Lseries.Add(Lser);
                                }
                                Lser = new EFDCSeries(EEChart1);
                                Lser.FilePath = filename;
                                if (strSplit.Length > 1)
                                {
                                    Lser.Title = strData.Substring(strSplit[0].Length + 1).Trim();
                                }
                                Lser.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, xaxis.Title.Text);
                                Lser.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, Lser.Title);
                            }
                            readData = true;
                        }

                        // Once a column count is known, a comment line with more than one token
                        // renames the bundled series by everything after its first token; separate
                        // series keep their header names.
                        if (!string.IsNullOrEmpty(strData) && EVRALIX.Common.Utilities.Comments.Contains(strData[0]) && hasDataColumns)
                        {
                            strSplit = Regex.Split(strData.Trim(), @"[\s,]+");
                            if (strSplit != null && strSplit.Length > 1)
                            {
                                if (inBoundle)
                                {
                                    Lser.Title = strData.Substring(strSplit[0].Length + 1).Trim();
                                }
                            }
                        }
                    }
                    
                    serIdx += 1;
                    // As in ImportFromFile, a new line is read here only when the comment loop was
                    // skipped because strData already held a row.
                    if (!lineRead && !fi.EndOfStream)
                    {
                        strData = fi.ReadLine().Trim();
                    }
                    // Rows are parsed only after the column headers are read; rows before them are
                    // skipped.
                    if (!string.IsNullOrEmpty(strData) && readData)
                    {
                        strSplit = Regex.Split(strData.Trim(), @"[\s,]+");

                        // A colon marks a dated row: the date and time end two characters past the
                        // last colon and the values start after the following separator; otherwise
                        // the first token is x.
                        int nextIdx = strData.LastIndexOf(':');
                        if (nextIdx > 0)
                        {
                            DateTime.TryParse(strData.Substring(0, nextIdx + 3), out d);
                            strSplit = Regex.Split(strData.Substring(nextIdx + 4), @"[\s,]+");
                            if (inBoundle)
                            {
                                Y = new float[strSplit.Length];
                            }
                            xvalue = d.ToOADate() - d0;
                        }
                        else
                        {
                            double.TryParse(strSplit[0], out xvalue);
                            if (inBoundle)
                            {
                                Y = new float[strSplit.Length-1];
                            }
                        }

                        

                        // Bundled mode sizes the value count from the row; separate mode takes one
                        // value per header column, so extra values in a row are ignored.
                        int nYCounts = 0;
                        if (inBoundle)
                        {
                            nYCounts = Y.Length;
                        }
                        else
                        {
                            nYCounts = LSubSeries.Count;
                        }

                        // Both bounds -1 keep every row, both set keep x within [TBegin, TEnd],
                        // and a single set bound drops every row; with TBegin 10 and TEnd 20, x =
                        // 15 is kept and x = 25 dropped.
                        isValidXPoint = (TBegin == -1 && TEnd == -1) || (TBegin != -1 && TEnd != -1 && (xvalue >= TBegin && xvalue <= TEnd));
                        if (isValidXPoint)
                        {
                            for (int i = 0; i < nYCounts; i++)
                            {
                                // Dated rows have their values from token 0 once the date is cut
                                // off; numeric rows hold x in token 0 and values from token 1.
                                if (nextIdx > 0 && strSplit.Length > i)
                                {
                                    double.TryParse(strSplit[i], out YY);
                                }
                                else if (strSplit.Length > i + 1)
                                {
                                    double.TryParse(strSplit[i + 1], out YY);
                                }
                                if (!inBoundle)
                                {
                                    LSubSeries[i].Add(new DataPoint(xvalue, YY));
                                }
                                else
                                {
                                    Y[i] = (float)YY;
                                }

                                if (TEnd != -1 && xvalue > TEnd)
                                {
                                    break;

                                }
                            }
                            
                            if(inBoundle)
                            {
                                Lser.AddPoint(xvalue, Y);
                            }
                        }
                    }
                }

                // Series are added only here, inside the try, so an exception drops everything
                // this call gathered except bundled series already saved at a new header; the
                // error goes to Sentry and is not shown.
                if (inBoundle && Lser.Points.Count > 0)
                {
                    Lseries.Add(Lser);
                }

                if (!inBoundle && LSubSeries.Count > 0)
                {
                    Lseries.AddRange(LSubSeries);
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }
        /// <summary>
        /// Parses one row into a point and adds it when inside the time window; returns false for a
        /// null row or an x past TEnd, true otherwise.
        /// </summary>
        private bool AddSeriesDataPoint(EFDCSeries series, string strData, double d0, double TBegin = -1, double TEnd = -1)
        {
            if (strData == null) { return false; }
            string[] strSplit = Regex.Split(strData.Trim(), @"[\s,]+");
            int nextIdx;
            double dataX, dataY;
            DateTime d;
            DateTime.TryParse(strSplit[0].ToString(), out d);
            // A numeric first token is used as x as it stands; a missing second token gives the
            // series' InvalidFlag as y.
            if (double.TryParse(strSplit[0], out dataX))
            {
                if (strSplit.Length > 1)
                {
                    double.TryParse(strSplit[1], out dataY);
                }
                else
                {
                    dataY = (series as EFDCSeries).InvalidFlag;
                }
                if (TBegin == -1 && TEnd == -1)
                {
                    series.Add(new DataPoint(dataX, dataY));
                }
                else if (TBegin != -1 && TEnd != -1 && (dataX >= TBegin && dataX <= TEnd))
                {
                    series.Add(new DataPoint(dataX, dataY));
                }
                if (TEnd != -1 && dataX > TEnd)
                {
                    return false;

                }
            }
            else
            {
                // Otherwise token 0 is a date: a colon anywhere in the row means tokens 0 and 1
                // are date and time with y in token 2; without one, y is token 1. Either way x is
                // days since the base date.
                nextIdx = strData.LastIndexOf(':');
                if (nextIdx > 0)
                {
                    DateTime.TryParse(strSplit[0].ToString() + " " + strSplit[1].ToString(), out d);
                    dataX = d.ToOADate() - d0;

                    if (strSplit.Length == 2)
                    {
                        dataY = (series as EFDCSeries).InvalidFlag;
                    }
                    else
                    {
                        double.TryParse(strSplit[2], out dataY);
                    }
                }
                else
                {
                    if (strSplit.Length == 1)
                    {
                        dataY = (series as EFDCSeries).InvalidFlag;
                    }
                    else
                    {
                        double.TryParse(strSplit[1], out dataY);
                    }
                    dataX = d.ToOADate() - d0;
                }

                // The same window rule as in BindColumn2Series: no bounds keep all rows, two
                // bounds keep x within them, a single bound keeps none.
                if (TBegin == -1 && TEnd == -1)
                {
                    series.Add(new DataPoint(dataX, dataY));
                }
                else if (TBegin != -1 && TEnd != -1 && (dataX >= TBegin && dataX <= TEnd))
                {
                    series.Add(new DataPoint(dataX, dataY));
                }

                if (TEnd != -1 && dataX > TEnd)
                {
                    return false;

                }

            }
            return true;
        }

        /// <summary>
        /// Lets the user place each imported series through the shared EE_General.GenOpts object,
        /// whose caption, prompts and defaults are overwritten on every call.
        /// </summary>
        private void CheckImportSeries(List<EFDCSeries> Lseries, string filename)
        {
            if (Lseries.Count == 0) { return; }
            Generic_Options Opts = EE_General.GenOpts;
            Opts.Caption = "Import data into series index (0 or blank to ignore)";
            Opts.nOpts = Lseries.Count;
            Opts.Prompt = new string[Opts.nOpts];
            Opts.Def = new string[Opts.nOpts];
            Opts.DefToolTips = new string[Opts.nOpts];

            for (int i = 0; i < Opts.nOpts; i++)
            {
                Opts.Prompt[i] = Lseries[i].Title;
                // Defaults are the next free 1-based positions, e.g. with three series on the
                // chart two imported series default to "4" and "5".
                Opts.Def[i] = (EEChart1.Series.Count + i + 1).ToString();
            }
            frmOptionView frmOpts = new frmOptionView(Opts, null);
            frmOpts.Width = 500;
            frmOpts.AutoScroll = true;
            frmOpts.ShowDialog();
            if (frmOpts.DialogResult == DialogResult.OK)
            {
                string strSerIDx = "";
                for (int i = 0; i < Opts.nOpts; i++)
                {
                    int idx = Common.Utilities.ParseInt(Opts.Def[i], 0, "");
                    if (idx > 0)
                    {
                        // An index past the end appends, and the stored index becomes the real new
                        // position, so "9" on a three-series chart is recorded as 4.
                        if (idx > EEChart1.Series.Count)
                        {
                            EEChart1.Add(Lseries[i]);
                            idx = EEChart1.Series.Count;
                        }
                        else
                        {
                            // An existing series keeps its axes and style; only title, file path
                            // and points are replaced.
                            EEChart1.Series[idx - 1].Title = Lseries[i].Title;
                            EEChart1.Series[idx - 1].FilePath = filename;
                            EEChart1.Series[idx - 1].Points.Clear();
                            for (int j = 0; j < Lseries[i].Points.Count; j++)
                            {
                                EEChart1.Series[idx - 1].Points.Add(Lseries[i].Points[j]);
                            }
                        }
                    }
                    // Every prompt is recorded, ignored ones as 0, e.g. "4,0"; SeriesIdx grows
                    // only when the dialog is confirmed.
                    strSerIDx += i == 0 ? "" : ",";
                    strSerIDx += idx.ToString();
                }
                EEChart1.SeriesIdx.Add(strSerIDx);
            }
            // Checked even after Cancel, so the message appears whenever the chart holds no series
            // at all.
            if (EEChart1.Series.Count < 1)
            {
                DialogService.Show("No lines selected for importing.", "EEMS", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only visible series are exported; derived charts can narrow the set or mark a primary
        /// subset.
        /// </summary>
        protected virtual IEnumerable<EFDCSeries> ExportedSeries => EEChart1.Series.Where(s => s.Visible);

        protected virtual IEnumerable<EFDCSeries> PrimaryExportedSeries => ExportedSeries;

        protected virtual string ExportNamePrefix => "TS_";

        protected virtual string GenericExportCoreName => "Data";

        /// <summary>
        /// Returns null for a null series instead of throwing.
        /// </summary>
        protected virtual EFDC.Parameter.Parameter? PlottedQuantity(EFDCSeries series) => series?.YQuantity;

        /// <summary>
        /// One primary series names the file by its title; several use their shared layer or
        /// parameter, else GenericExportCoreName. With no primary series all visible ones are used,
        /// and with none at all the name is "TS_Data.dat".
        /// </summary>
        public virtual string BuildAutoDataExportFileName()
        {
            List<EFDCSeries> primary = PrimaryExportedSeries.ToList();
            if (primary.Count == 0)
            {
                primary = ExportedSeries.ToList();
            }
            string core;
            if (primary.Count == 1)
            {
                core = primary[0].Title;
            }
            else
            {
                core = SharedExportSubject(primary) ?? GenericExportCoreName;
            }
            return EVRALIX.Common.Utilities.SanitizeFileName(ExportNamePrefix + core + ".dat", '_');
        }

        /// <summary>
        /// A layer name wins only if every series sits on an EFDC_Layer of that name; otherwise a
        /// parameter name is used if all series plot a quantity with the same ID; else null.
        /// </summary>
        private string? SharedExportSubject(List<EFDCSeries> exported)
        {
            if (exported.Count == 0) return null;
            if (exported[0].layer is EFDC_Layer layer && !string.IsNullOrEmpty(layer.Name)
                && exported.All(s => s.layer is EFDC_Layer other && other.Name == layer.Name))
            {
                return layer.Name;
            }
            // Parameters are compared by ID, while the first series' parameter supplies the
            // returned name.
            EFDC.Parameter.Parameter? par = PlottedQuantity(exported[0]);
            if (par != null && !string.IsNullOrEmpty(par.Name)
                && exported.All(s => PlottedQuantity(s) != null && PlottedQuantity(s)!.ID == par.ID))
            {
                return par.Name;
            }
            return null;
        }

        /// <summary>
        /// Off by default, so DataExportFileName falls back to EFDC_Chart.FileExport and user
        /// choices are not remembered.
        /// </summary>
        protected virtual bool UseSeriesDerivedExportName => false;

        /// <summary>
        /// A remembered user path takes precedence over any built name, and it stays in effect for
        /// as long as m_userDataExportFile is set.
        /// </summary>
        public string DataExportFileName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_userDataExportFile))
                    return EVRALIX.Common.Utilities.SanitizeFileName(m_userDataExportFile, '_');
                return UseSeriesDerivedExportName ? BuildAutoDataExportFileName() : EFDC_Chart.FileExport;
            }
        }

        /// <summary>
        /// Stores the path only when derived naming is on, which is the only case where the
        /// getter's fallback would otherwise rebuild a name.
        /// </summary>
        protected void RememberUserDataExportFile(string path)
        {
            if (UseSeriesDerivedExportName)
                m_userDataExportFile = path;
        }

        /// <summary>
        /// Pushes the series-derived name into EFDC_Chart.FileName; does nothing while derived
        /// naming is off.
        /// </summary>
        protected void RefreshAutoExportFileName()
        {
            if (!UseSeriesDerivedExportName)
                return;
            EFDC_Chart.FileName = BuildAutoDataExportFileName();
        }
        #endregion
    }
}
