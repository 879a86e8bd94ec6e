/*
 * Reads and writes three model input files for high-frequency and runtime output: a list of output
 * snapshots, the runtime status settings file (show.inp), and subsets of output locations. It also
 * holds the linkage settings as public fields. Snapshots are kept in this object's Snapshots list.
 * Subsets are read into and written from m_model.Linkage.Subsets, and the show settings live in
 * fields on m_model. The readers skip blank and comment lines and turn each Julian day into a date
 * by adding it to m_model.Timing.DateBase. They append to the existing lists without clearing
 * them. WriteShow and WriteSubset need a ready grid, and WriteShow may change model fields before
 * writing them.
 */
using EVRALIX.Common;
using EVRALIX.Common.Converters.EEMS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static EVRALIX.Common.CommonLib;
using static EVRALIX.Common.SystemHelpers;
using static EVRALIX.Common.Utilities;
using static EVRALIX.EFDC.BoundaryConditions.EFDC_Data;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds the linkage and high frequency output settings of a Model and reads/writes their input files
    /// </summary>
    public class EFDC_Linkage
    {

        #region "Class Variables"

        /// <summary>
        /// Constructor passes in reference that is used to point to the top-level model class for access to data
        /// </summary>
        /// <param name="model"></param>
        public EFDC_Linkage(Model model)
        {
            // Every grid, timing and show-setting access in the methods below goes through this
            // reference, so it must not be null.
            this.m_model = model;
            // Seeds the "show.inp" header key so that ReadSHOW's ContainsKey check finds it and
            // stores the header text it reads.
            this.InitializeHeaderArray();
        }
        /// <summary>
        /// Provides access to the base model that contains all the sub-ordinate classes and functions
        /// </summary>
        protected Model m_model;



        /// <summary>
        /// 0 is Standard Time, 1 is local time
        /// </summary>
        public int ISPPH = 1; // Time Zone Option. [0=ET;1=local]
        public int NPPPH = 24; //Number of Time recalculation Period
        public int ISBEXP;
        public int ISRPPH;
        public int IPPHXY = 3;
        public int ISTMSR;
        public int MLTMSR;
        public int NBTMSR;
        public int NWTMSR = 1;
        public double TCTMSR = (double)86400; //Conversion Factor from T.C to days. 
        public float NSTMSR;
        public int NTSSTSP; // Total number of Time series data.
        public int ITSSS;
        public int[] MTSSTSP;
        public int ISSS;
        public int MTSSS;

        public double[][] TSSTRT;
        public double[][] TSSTOP;
        public string[][] COMMENT;

        public int[] ILTS;
        public int[] JLTS;
        public int[] NTSSSS;
        public int[] MTSP; //File unit number of Time Series Data
        public int[] MTSC; //File unit number of Time Series Data
        public int[] MTSA; //File unit number of Time Series Data
        public int[] MTSUE; //File unit number of Time Series Data
        public int[] MTSUT; //File unit number of Time Series Data
        public int[] MTSU; //File unit number of Time Series Data
        public int[] MTSQE; //File unit number of Time Series Data
        public int[] MTSQ; //File unit number of Time Series Data
        public string[] CLTS; //Descriptions for each RPT series
        public int HFREOUT;
        public double LinkFirst;
        public double LinkLast;
        public bool UseSnapShots;
        /// <summary>
        /// Set first from the count line of the snapshot file, then replaced by Snapshots.Count
        /// after reading. WriteSnapshot uses it as the bound of its order check.
        /// </summary>
        public int nSnapshots;
        /// <summary>
        /// Holds the subset count parsed from the subset file. WriteSubset writes the list's Count
        /// instead.
        /// </summary>
        public int nSubsets;
        public float Linkage_Minutes = 60f;

        #endregion

        /// <summary>
        /// Filled by ReadSnapshot, which appends to it without clearing, and written by
        /// WriteSnapshot in list order.
        /// </summary>
        public List<Snapshot> Snapshots = new List<Snapshot>();

        /// <summary>
        /// ReadSubset, WriteSubset and TimeLen all go through m_model.Linkage.Subsets rather than
        /// this field directly.
        /// </summary>
        public List<Subset> Subsets = new List<Subset>();

        /// <summary>
        /// Maps an input file name to the comment header text kept from that file. Only "show.inp"
        /// is seeded, and only ReadSHOW fills it.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public void InitializeHeaderArray()
        {
            // Clearing and re-adding the key resets any header text from an earlier read.
            header.Clear();
            header.Add("show.inp", "");
        }

        /// <summary>
        /// Returns the largest number of output records any subset produces, taking Duration as
        /// hours and Interval as minutes. For example, Duration 24 and Interval 15 give 24 * (60 /
        /// 15) = 96. The fraction is truncated to int.
        /// </summary>
        public int TimeLen()
        {
            var maxRecord = 0;
            // Subsets with an Interval of zero or less are skipped, which avoids dividing by zero.
            // An empty list returns 0.
            for (int i = 0; i < m_model.Linkage.Subsets.Count; i++)
            {
                //CALCULATE THE MAX HF LENGTH
                if (m_model.Linkage.Subsets[i].Interval > 0 && m_model.Linkage.Subsets[i].Duration * (60 / m_model.Linkage.Subsets[i].Interval) > maxRecord)
                    maxRecord = (int)(m_model.Linkage.Subsets[i].Duration * (60 / m_model.Linkage.Subsets[i].Interval));
            }

            return maxRecord;
        }

        /// <summary>
        /// Parses a snapshot file: a count line, then one record per snapshot holding the Julian
        /// mid-point, the duration and the interval. Parsed snapshots are appended to Snapshots.
        /// </summary>
        public void ReadSnapshot(string fileName, IODiagnostic diag)
        {
            {
                string ls;
                string[] strings;
                int n;

                // A missing file only logs a warning to the console, and Snapshots stays as it
                // was.
                if (!File.Exists(fileName))
                {
                    Console.WriteLine(@"Warning: The file <" + fileName + "> does not exist!");
                    return;
                }

                try
                {
                    // FileShare.ReadWrite lets the file be read while another handle has it open
                    // for writing.
                    using (FileStream filestream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var reader = new StreamReader(filestream);
                        // Find the first line.
                        do
                        {
                            // Lines that are empty or start with one of the characters in
                            // Utilities.Comments are skipped. The first remaining line is taken as
                            // the count line.
                            ls = reader.ReadLine().Trim();
                        }
                        while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                        strings = Regex.Split(ls, @"[\s,]+");
                        n = strings.Length;
                        nSnapshots = strings[0].ParseInt(0, ""); // a single value (read in above)

                        // On the first pass ls still holds the count line. After a block, ls holds
                        // the last record line, so the loop keeps reading blocks of the same size
                        // until the stream ends.
                        while (!reader.EndOfStream)
                        {
                            try
                            {
                                strings = Regex.Split(ls, @"[\s,]+");
                                n = strings.Length;
                                // A count below 1, or an empty token list, ends reading without
                                // adding any records.
                                if (nSnapshots >= 1 && n >= 1)
                                {
                                    #region Read a block (snapshot)
                                    {
                                        for (int i = 0; i < nSnapshots; i++)
                                        {
                                            Snapshot shot = new Snapshot();
                                            {
                                                do
                                                {
                                                    ls = reader.ReadLine().Trim();
                                                }
                                                while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                                                // Tokens are split on any run of whitespace or
                                                // commas, so "12.5, 24 60" yields three tokens.
                                                strings = Regex.Split(ls, @"[\s,]+");
                                                n = strings.Length;
                                                // A record line with fewer than three tokens still
                                                // uses up one of the nSnapshots slots but adds
                                                // nothing.
                                                if (n > 2)
                                                {
                                                    shot.Julian = strings[0].ParseDblSafe(shot.Julian, "");
                                                    shot.Duration = strings[1].ParseFltSafe(shot.Duration, "");
                                                    shot.Interval = strings[2].ParseFltSafe(shot.Interval, "");
                                                    // Julian is a day offset from the model's base date;
                                                    // for example, 1.5 gives DateBase plus 36 hours.
                                                    shot.Time = m_model.Timing.DateBase.AddDays(shot.Julian);
                                                    Snapshots.Add(shot);
                                                }
                                            }
                                        }
                                    }
                                    #endregion Read a block (snapshot)
                                }
                                else
                                    break;
                            }
                            catch (Exception ex)
                            {
                                // A parse error is logged and the outer loop goes on with the next
                                // pass, so one bad block does not abort the read.
                                Console.WriteLine(@"Error when reading the file <" + fileName + @">. " + ex.Message);
                            }
                        }  // End while
                        // Syncs the count with the list, so it includes both the records dropped
                        // above and any snapshots that were already present.
                        nSnapshots = Snapshots.Count;
                    }
                }
                catch (Exception exception)
                {
                    CommonLib.ShowReadWriteFileError(fileName, exception, true);
                }
            }
        }

        /// <summary>
        /// Writes Snapshots as a count line followed by one record per snapshot. The comment header
        /// depends on fileFormat: EEMS85 gets a short header and every other format gets the longer
        /// one.
        /// </summary>
        public void WriteSnapshot(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // This order check runs outside the try block and is bounded by nSnapshots, so
            // nSnapshots must not exceed Snapshots.Count. Equal Julian days pass the check.
            for (var n = 1; n < nSnapshots; n++)
            {
                if (Snapshots[n].Julian < Snapshots[n - 1].Julian)
                {
                    // If any Julian day is lower than the one before it, a dialog is shown and the
                    // method returns before the file is opened, so any existing file is left as it
                    // was.
                    SystemHelpers.DialogService.Show("Badly formatted Output Snapshots!");
                    return;
                }
            }

            try
            {
                // Only the path string is lower-cased, which on a case-sensitive file system can
                // point to a different file than the one given.
                using (StreamWriter writer = new StreamWriter(fileName.ToLower()))
                {

                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        writer.WriteLine(@"C ** High Frequency Snapshots, " + m_model.ProjectTitle);
                        writer.WriteLine(@"C ** ");
                        writer.WriteLine(@"C ** Mid_Pt   Duration  Frequency");
                        writer.WriteLine(@"C **  Date     (hours)   (minutes) ");
                    }
                    else
                    {
                        writer.WriteLine("C  {0} - HIGH FREQUENCY SNAPSHOTS GENERATED BY EEMS - Version: {1}", "snapshots.inp", BoundaryConditions.EFDC_Data.Version);
                        writer.WriteLine(@"C  Project: " + m_model.ProjectTitle);
                        writer.WriteLine(@"C  Comment lines start with  C ");
                        writer.WriteLine(@"C  ");
                        writer.WriteLine(@"C  Mid_Pt   Duration  Frequency ");
                        writer.WriteLine(@"C  Date     (hours)   (minutes) ");
                    }

                    // The count written is the list's actual Count, not nSnapshots.
                    writer.WriteLine(" {0,1:D} ", Snapshots.Count);
                    foreach (Snapshot shot in Snapshots)
                    {
                        // Fixed widths keep columns aligned; for example, Julian 123.5, Duration 2
                        // and Interval 15 become "   123.50000     2.000  15.00000".
                        writer.WriteLine(" {0,11:F5} {1,9:F3} {2,9:F5}", shot.Julian, shot.Duration, shot.Interval);
                    }
                }
            }
            catch (Exception exception)
            {
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }

        /// <summary>
        /// Parses show.inp into model fields. It reads every data token in sequence across lines
        /// and keeps the comment lines as header text.
        /// </summary>
        public void ReadSHOW(string fileName, IODiagnostic diag)
        {
            {
                // Read SHOW.INP
                m_model.NSTYPE = 3;
                // The defaults are assigned before the existence check, so they remain in effect
                // when the file is missing.
                m_model.NSHOWR = 1000L;
                m_model.ISHPRT = 50L;
                m_model.ZSSMIN = -500f;
                m_model.ZSSMAX = 1000f;
                m_model.SSALMAX = 1000f;
                string ls;
                string[] strings;
                int token;
                List<string> headerlines = new List<string>();

                // ICShow and JCShow get no defaults here and keep their earlier values when the
                // file is absent.
                if (!File.Exists(fileName))
                {
                    Console.WriteLine(@"Warning: The file <" + Path.GetFileName(fileName) + "> does not exist!");
                    return;
                }

                try
                {
                    using (FileStream filestream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var reader = new StreamReader(filestream);
                        // token counts data values across all lines, so the values may be spread
                        // over any number of lines as long as their order holds.
                        token = 0;

                        // Read Header
                        {
                            // The header is cleared before reading, so a failed read leaves it
                            // empty rather than holding text from an earlier file.
                            header["show.inp"] = string.Empty;
                            while (!reader.EndOfStream)
                            {
                                // Skip over comment lines, adding every line to the header
                                do
                                {
                                    string line = reader.ReadLine();
                                    ls = line.Trim();
                                    // Every line is stored, data lines included. The two data
                                    // lines are removed after the loop.
                                    headerlines.Add(line);
                                }
                                while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                                try
                                {
                                    // Any extra text on a data line is split into tokens too and
                                    // moves the token position forward.
                                    strings = Regex.Split(ls.Trim(), @"[\s,]+");
                                    int n;
                                    if ((strings.Length > 0))
                                    {
                                        for (n = 0; n <= strings.Length - 1; n++)
                                        {
                                            // Positions 0 to 7 map to NSTYPE, NSHOWR, ICShow,
                                            // JCShow, ISHPRT, ZSSMIN, ZSSMAX and SSALMAX. Tokens
                                            // beyond position 7 are counted but ignored.
                                            switch (token)
                                            {
                                                case 0:
                                                    {
                                                        // TryParse sets its out target to 0 when it fails,
                                                        // so a malformed token overwrites the default with
                                                        // zero rather than leaving it in place.
                                                        int.TryParse(strings[n], out m_model.NSTYPE);
                                                        break;
                                                    }

                                                case 1:
                                                    {
                                                        long.TryParse(strings[n], out m_model.NSHOWR);
                                                        break;
                                                    }

                                                case 2:
                                                    {
                                                        int.TryParse(strings[n], out m_model.ICShow);
                                                        break;
                                                    }

                                                case 3:
                                                    {
                                                        int.TryParse(strings[n], out m_model.JCShow);
                                                        break;
                                                    }

                                                case 4:
                                                    {
                                                        long.TryParse(strings[n], out m_model.ISHPRT);
                                                        break;
                                                    }

                                                case 5:
                                                    {
                                                        float.TryParse(strings[n], out m_model.ZSSMIN);
                                                        break;
                                                    }

                                                case 6:
                                                    {
                                                        float.TryParse(strings[n], out m_model.ZSSMAX);
                                                        break;
                                                    }

                                                case 7:
                                                    {
                                                        float.TryParse(strings[n], out m_model.SSALMAX);
                                                        break;
                                                    }
                                            }
                                            // The position advances for every token, whether or
                                            // not it parsed.
                                            token++;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one line is logged and reading goes on with the
                                    // next line.
                                    Console.WriteLine(@"Error when reading the file <" + Path.GetFileName(fileName) + @">. " + ex.Message);
                                }
                            }
                        }

                        // Trim Header string array
                        headerlines.RemoveAt(headerlines.Count - 1);
                        // Together with the line above, this drops the last two lines read, which
                        // in the layout WriteShow produces are the two data lines. If fewer than
                        // two lines were read, RemoveAt throws and the outer catch reports the
                        // error.
                        headerlines.RemoveAt(headerlines.Count - 1);

                        // The remaining comment lines are joined with the platform newline into
                        // one header string.
                        if (header.ContainsKey("show.inp"))
                            header["show.inp"] = string.Join(Environment.NewLine, headerlines.ToArray());
                    }
                }
                catch (Exception exception)
                {
                    CommonLib.ShowReadWriteFileError(fileName, exception, true);
                }
            }
        }

        /// <summary>
        /// Writes show.inp into destinationFolder. It first checks the status cell and recomputes
        /// NSHOWR, and stores the corrected values back on m_model.
        /// </summary>
        public void WriteShow(string destinationFolder,string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // With no ready grid the cell pointer cannot be checked, so nothing is written.
            if (!m_model.Grid.IsReady)
                return;

            // Only the file name is lower-cased; the folder part is kept as given.
            string path = Path.Combine(destinationFolder, fileName.ToLower());
            try
            {
                using (StreamWriter writer = new StreamWriter(path, append: false))
                {
                    writer.WriteLine("C  show.inp - OUTPUT INFO - Version: " + BoundaryConditions.EFDC_Data.Version.ToString());
                    writer.WriteLine(@"C  Project: " + m_model.ProjectTitle);
                    writer.WriteLine(@"C ");
                    writer.WriteLine(@"C   NSTYPE    NSHOWR    ISHOWC    JSHOWC");
                    writer.WriteLine(@"C  ");
                    writer.WriteLine(@"C   ZSSMIN    ZSSMAX   SSALMAX");

                    bool isIJValid = false;
                    // The status cell is valid only when ICShow is in 1..IC, JCShow is in 1..JC,
                    // and the grid returns an active cell at that position.
                    if (m_model.ICShow >= 1 && m_model.ICShow <= m_model.Grid.IC)
                    {

                        if (m_model.JCShow >= 1 && m_model.JCShow <= m_model.Grid.JC)
                        {
                            Cell cell = m_model.Grid.Cell(m_model.ICShow, m_model.JCShow);
                            if (cell != null && cell.IsActive)
                            {
                                isIJValid = true;
                            }
                        }
                    }
                    // An invalid pointer is replaced by the deepest cell, and on equal depths the
                    // first cell found wins. If no cell has a depth above 0, ICShow and JCShow
                    // keep their invalid values.
                    if (!isIJValid)
                    {
                        Console.WriteLine(@"Bad cell pointer for the runtime status reporting (SHOW.INP).  Resetting");
                        var maxDepth = 0f;
                        foreach (var cell in m_model.Grid.Cells)
                        {
                            if (cell.Depth > maxDepth)
                            {
                                maxDepth = cell.Depth;
                                m_model.ICShow = cell.Col;
                                m_model.JCShow = cell.Row;
                            }
                        }
                    }
                    // ISHPRT is clamped to at least 1 so that the derived NSHOWR is positive.
                    if (m_model.ISHPRT < 1)
                        m_model.ISHPRT = 1;
                    // Any NSHOWR read from the file is discarded here; for example, ISHPRT 50
                    // gives NSHOWR 1000, which is also the value the read defaults pair together.
                    m_model.NSHOWR = m_model.ISHPRT * 20;
                    // This line carries five values in the same order ReadSHOW expects for
                    // positions 0 to 4, although the comment header above names only four of them.
                    writer.WriteLine(" {0,9:D} {1,9} {2,9:D} {3,9:D} {4,9}", m_model.NSTYPE, m_model.NSHOWR, m_model.ICShow, m_model.JCShow, m_model.ISHPRT);
                    // The second data line fills positions 5 to 7 when the file is read back.
                    writer.WriteLine(" {0,9:F3} {1,9:F3} {2,9:F3}", m_model.ZSSMIN, m_model.ZSSMAX, m_model.SSALMAX);
                }
            }
            catch (Exception exception)
            {
                // The error report names fileName rather than the combined path.
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }

        /// <summary>
        /// Parses the subset file into m_model.Linkage.Subsets. Each subset record is followed by
        /// its own location lines, given either as I,J cell indices or as X,Y coordinates.
        /// </summary>
        public void ReadSubset(string fileName, IODiagnostic diag)
        {
            {
                string ls;
                string[] strings;
                string comment = "";
                int n;
                int nN = 0;
                if (!File.Exists(fileName))
                {
                    Console.WriteLine(@"Warning: The file <" + fileName + "> does not exist!");
                    return;
                }

                try
                {

                    // Unlike ReadSnapshot, this opens the file without a shared-access setting.
                    using (var reader = new StreamReader(fileName))
                    {
                        // Find the first line.
                        do
                        {
                            // The first non-comment line holds the subset count and is parsed
                            // inside the loop below.
                            ls = reader.ReadLine().Trim();
                        }
                        while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                        strings = Regex.Split(ls, @"[\s,]+");
                        n = strings.Length;
                        int nLocations = 0;

                        while (!reader.EndOfStream)
                        {
                            try
                            {
                                if ((n >= 1))
                                {
                                    // nSubsets is parsed from the first token of the current count
                                    // line. If parsing fails, the previous value is kept.
                                    nSubsets = strings[0].ParseInt(nSubsets, "");

                                    Location location;
                                    Subset subSet;
                                    {
                                        int i = 0;
                                        // Each pass reads one subset record line and then that
                                        // subset's location lines.
                                        while (i < nSubsets)
                                        {
                                            // PARSE A RECORD IN SUBSETS.INP
                                            do
                                            {
                                                ls = reader.ReadLine().Trim();
                                            }
                                            while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                                            strings = Regex.Split(ls, @"[\s,]+");
                                            n = strings.Length;
                                            subSet = new Subset();
                                            // A record needs at least six tokens: ordinal
                                            // (ignored), IJHFRE, Julian day, duration in hours,
                                            // interval in minutes and the location count. With
                                            // fewer, nN and nLocations keep the values from the
                                            // previous record.
                                            if (n > 5)
                                            {
                                                nN = strings[1].ParseInt(nN, "");
                                                subSet.Julian = strings[2].ParseDblSafe(subSet.Julian, "");
                                                subSet.Duration = strings[3].ParseFltSafe(subSet.Duration, "");
                                                subSet.Interval = strings[4].ParseFltSafe(subSet.Interval, "");
                                                nLocations = strings[5].ParseInt(nLocations, "");
                                                subSet.Time = m_model.Timing.DateBase.AddDays(subSet.Julian);
                                                // The subset is appended to the model's list, which
                                                // this method does not clear first.
                                                m_model.Linkage.Subsets.Add(subSet);
                                            }

                                            location = new Location();
                                            // READ  Locations. - now in this file
                                            int j = 0;
                                            // Exactly nLocations data lines are consumed for this
                                            // record, even for lines that end up being dropped.
                                            while (j < nLocations)
                                            {
                                                do
                                                {
                                                    ls = reader.ReadLine().Trim();
                                                }
                                                while (!reader.EndOfStream && (string.IsNullOrEmpty(ls) || Utilities.Comments.Contains(ls[0])));

                                                n = InputUtilities.ParseDataLine(ls, out strings, out comment, true);
                                                // nN equal to 1 means the first two tokens are I,J
                                                // cell indices; any other value means they are X,Y
                                                // coordinates.
                                                if (nN == 1)
                                                {
                                                    if (n > 1)
                                                    {
                                                        // Pairs that do not resolve to a grid cell are
                                                        // dropped, so the subset can end up with fewer
                                                        // locations than NPNT.
                                                        Cell cell = m_model.Grid.Cell(strings[0].ParseInt(0, ""), strings[1].ParseInt(0, ""));
                                                        if (cell != null)
                                                        {
                                                            location = new Location();
                                                            location.I = strings[0].ParseInt(0, "");
                                                            location.J = strings[1].ParseInt(0, "");
                                                            // The coordinates come from the cell centre, so the
                                                            // I,J form is stored in X,Y as well, which is what
                                                            // WriteSubset writes back.
                                                            location.X = cell.Xc;
                                                            location.Y = cell.Yc;
                                                            // Any tokens after the first two are joined with
                                                            // single spaces to form the location name.
                                                            comment = string.Join(" ", strings.Skip(2));
                                                            location.Name = comment;
                                                            // Locations are attached by list position i, so this
                                                            // relies on the model's list being empty before the
                                                            // read and on every record line having at least six
                                                            // tokens.
                                                            m_model.Linkage.Subsets[i].Locations.Add(location);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // In the X,Y form the coordinates are stored as
                                                    // given and I,J are left unset.
                                                    if (n > 1)
                                                    {
                                                        location = new Location();
                                                        location.X = strings[0].ParseDblSafe(0, "");
                                                        location.Y = strings[1].ParseDblSafe(0, "");
                                                        comment = string.Join(" ", strings.Skip(2));
                                                        location.Name = comment;
                                                        m_model.Linkage.Subsets[i].Locations.Add(location);
                                                    }
                                                }

                                                j++;
                                            }

                                            i++;

                                        }
                                    }

                                    // Reads the next data line after the block. Its result feeds
                                    // the n >= 1 check on the next pass.
                                    n = InputUtilities.ReadDataLine(reader, out strings, out comment);
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(@"Error when reading the file <" + fileName + @">. " + ex.Message);
                            }

                            // This read runs on every pass, even after an exception, so the outer
                            // loop keeps moving through the file until end of stream.
                            n = InputUtilities.ReadDataLine(reader, out strings, out comment);
                        }
                    }
                }
                catch (Exception exception)
                {
                    CommonLib.ShowReadWriteFileError(fileName, exception, true);
                }
            }
        }

        /// <summary>
        /// Writes m_model.Linkage.Subsets as a count line followed by, for each subset, a record
        /// line and its location lines. The comment header depends on fileFormat.
        /// </summary>
        public void WriteSubset(string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Without a ready grid nothing is written and any existing file is left as it was.
            if (!m_model.Grid.IsReady)
                return;
            try
            {
                // As in WriteSnapshot, the whole path string is lower-cased.
                using (StreamWriter writer = new StreamWriter(fileName.ToLower()))
                {
                    // Both header variants use '*' as the comment marker; only the wording and the
                    // border line differ.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        writer.WriteLine(@"* Comment lines start with  *");
                        writer.WriteLine(@"* SUBSET.INP contains indice (i,j) or coordinates (X,Y) of cells");
                        writer.WriteLine(@"* to export time series data for high frequency");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* NSUBSET    : Total number of Subsets");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* ISUBSET    : Ordinal number of a Subset");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* IJHFRE     : Option for cell indices");
                        writer.WriteLine(@"*            : 1 for (I,J); 0 for (X,Y)");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREDAYBG  : Julian Begin day for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREDUR    : Duration in hour for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREMIN    : Frequency of output in minute");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* NPNT       : Number of cells for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"****************************************************************");
                        writer.WriteLine(@"* NSUBSET");
                    }
                    else
                    {
                        writer.WriteLine("*  {0} - SUBSETS FOR HIGH FREQUENCY OUTPUT - Version: {1}", "subset.inp", BoundaryConditions.EFDC_Data.Version);
                        writer.WriteLine(@"*  Project: " + m_model.ProjectTitle);
                        writer.WriteLine(@"* ");
                        writer.WriteLine(@"*  Records contain indices (i,j) or coordinates (X,Y) of cells");
                        writer.WriteLine(@"*  for high frequency exporting time series data");
                        writer.WriteLine(@"* ");
                        writer.WriteLine(@"* NSUBSET    : Total number of Subsets ");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* ISUBSET    : Ordinal number of a Subset ");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* IJHFRE     : Option for cell indices ");
                        writer.WriteLine(@"*            : 1 for (I,J); 0 for (X,Y)");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREDAYBG  : Julian Begin day for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREDUR    : Duration in hour for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* HFREMIN    : Frequency of output in minute");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"* NPNT       : Number of cells for high frequency output");
                        writer.WriteLine(@"*");
                        writer.WriteLine(@"*****************************************************************");
                        writer.WriteLine(@"* NSUBSET");
                    }
                    // The count written is the list's current Count, not the nSubsets field.
                    writer.WriteLine(" {0,5:D}", m_model.Linkage.Subsets.Count);
                    var n = 0;
                    foreach (Subset subset in m_model.Linkage.Subsets)
                    {
                        // Ordinals are renumbered from 1 in list order.
                        n = n + 1;
                        writer.WriteLine(@"* ISUBSET  IJHFRE HFREDAYBG   HFREDUR   HFREMIN    NPNT");
                        // IJHFRE is always written as 0, so every location is written as X,Y.
                        // ReadSubset therefore takes the coordinate branch when it reads the file
                        // back.
                        writer.WriteLine(" {0,8:D} {1,7:D} {2,9:F5} {3,9:F3} {4,9:F3} {5,7:D}", n, 0, subset.Julian, subset.Duration, subset.Interval, subset.Locations.Count);
                        if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                        {
                            writer.WriteLine(@"*     I/X   J/Y");
                            writer.WriteLine(@"*");
                        }
                        else
                        {
                            writer.WriteLine(@"* Locations:");
                            writer.WriteLine(@"*     x           y");
                        }

                        // Each location line holds X and Y with five decimals, followed by its
                        // name, which ReadSubset collects from the tokens after the first two.
                        foreach (Location l in subset.Locations)
                        {
                            writer.Write(" {0,12:F5} {1,12:F5}", l.X, l.Y);
                            writer.WriteLine(" {0}", l.Name);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }
    }

}
