/*
 * Reads and writes the water-quality concentration series files, where each file carries one class
 * of values for a shared list of ConcentrationDataSeries. ReadFromFile picks the file set from the
 * module layout: wqcsrNN.inp for the newer layout, or cwqsrNN.inp under IsWQ102. It calls
 * ReadFromCWQSRFile once per enabled class, and each call fills one class slot of the series at
 * the same list positions, so the list builds up across files. A single named file is instead read
 * through WqPslFile. WriteToFile works the other way, writing one wqcsrNN.inp per class with a
 * header from WriteCWQSRFileHeader and its name-to-label tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality
{
    public class CwqsrFile
    {
        /// <summary>
        /// Model whose WQModule supplies the enable flags, class layout, header store and project
        /// title used by the read and write methods.
        /// </summary>
        private readonly Model _model;

        public CwqsrFile(Model model)
        {
            this._model = model;
        }


        /// <summary>
        /// Fills data from the concentration files in workPath and returns a format version. It is
        /// 10.3 for the wqcsr set, and 10.2 for the cwqsr set or when a named file is not read.
        /// Otherwise it is the version read from the named file.
        /// </summary>
        public float ReadFromFile(List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount,
            int classCount, string workPath, string fileName = "allfiles", bool import = false)
        {
            float version = 10.2f;
            WaterQualityModule wqModule = this._model.WQModule;

            // A stored count of 1000 is cleared to 0 before reading; at the end the count is
            // overwritten with data.Count.
            if (wqModule.ControlData.NumberOfTimeSeries == 1000)
                wqModule.ControlData.NumberOfTimeSeries = 0;

            // Number of fixed constituent classes that come before the algae and zooplankton
            // classes in the newer layout.
            int cwqsr_offset = 19;

            if (fileName.Equals("allfiles"))
            {
                if (wqModule != null && !wqModule.IsWQ102)
                {
                    PhytoplanktonModule phyto = wqModule.SubModules.Phyto;
                    ZooplanktonModule zoop = wqModule.SubModules.Zoop;

                    int cntAlgae = phyto?.Classes.Count ?? 0;
                    int cntZoop = zoop?.Classes.Count ?? 0;
                    // Example: 3 algae classes and 1 zooplankton class give 19 + 3 + 1 = 23, so
                    // wqcsr01.inp to wqcsr23.inp are tried, capped by NWQCSR.Length, and each new
                    // series is sized for 23 classes.
                    int classes = cwqsr_offset + cntAlgae + cntZoop;

                    for (int i = 0; (i < classes) && (i < wqModule.NWQCSR.Length); i++)
                    {
                        if (import || (!import && wqModule.NWQCSR[i] > 0))
                        {
                            // File numbers are one-based and zero-padded, so index 0 reads
                            // wqcsr01.inp and index 9 reads wqcsr10.inp; a file is read when
                            // importing or when its NWQCSR count is positive.
                            string temp = $"wqcsr{(i + 1):D2}.inp";
                            this.ReadFromCWQSRFile(data, type, layerCount, classes, workPath, temp);
                        }
                    }

                    version = 10.3f;
                }
                else
                {
                    // The 10.2 set is sized by the caller's classCount rather than by the plankton
                    // submodules.
                    for (int i = 0; i < classCount && i < wqModule.NWQCSR.Length; i++)
                    {
                        if (import || (!import && wqModule.NWQCSR[i] > 0))
                        {
                            string temp = $"cwqsr{(i + 1):D2}.inp";
                            this.ReadFromCWQSRFile(data, type, layerCount, classCount, workPath, temp);
                        }
                    }

                    version = 10.2f;
                }
            }
            else
            {
                // The class index is the first run of digits in the name less one: "wqcsr05.inp"
                // yields 5, so NWQCSR[4] decides whether it is read.
                int i = Parse.ParseInt(Regex.Match(fileName, @"\d+").Value.ToString(), 0) - 1;

                if (import || (!import && MathHelpers.IsBetween(i, 0, wqModule.NWQCSR.Length) && wqModule.NWQCSR[i] > 0))
                {
                    WqPslFile wqPslFile = new WqPslFile(this._model);
                    wqPslFile.ReadWqPsl(data, wqModule, DataSeriesType.WQC, layerCount, wqModule.NWQV,
                        Path.Combine(workPath, fileName), 2,
                        out version);
                }
            }

            wqModule.ControlData.NumberOfTimeSeries = data.Count;
            return version;
        }

        /// <summary>
        /// Reads one class file and merges it into data. The Nth series in the file updates data[N]
        /// if it exists, otherwise a new series is appended. The file's values go into class
        /// class_number - 1 of each series, which is why files for different classes line up series
        /// by series. The header comment lines are stored in WQModule.header under the file name.
        /// </summary>
        public void ReadFromCWQSRFile(List<ConcentrationDataSeries> data, DataSeriesType type,
            int layerCount, int classCount, string strWorkPath, string filename)
        {
            List<string> headerData = new List<string>();
            // Example: "wqalgsr02.inp" gives 2, raised by 19 to 21, so its values land in
            // zero-based class 20; "wqcsr05.inp" gives 5 and lands in class 4.
            int class_number = Parse.ParseInt(Regex.Match(filename, @"\d+").Value.ToString(), 0);
            bool wqalgsr = filename.StartsWith("wqalgsr", StringComparison.OrdinalIgnoreCase);

            if (wqalgsr)
                class_number += 19;

            string fileNameWithPath = Path.Combine(strWorkPath, filename);

            if (!File.Exists(fileNameWithPath))
            {
                // A missing file is reported only in the 10.2 layout for class numbers below 22;
                // either way the method returns without touching data.
                if (_model.WQModule.IsWQ102 && class_number < 22)
                    LimitedLogger.Log("Error: File {0} does not exist!", Path.GetFileName(filename));

                return;
            }

            FileInfo fileInfo = new FileInfo(fileNameWithPath);

            // Files of 10 bytes or less are treated as empty and skipped without a message.
            if (fileInfo.Length <= 10)
                return;

            LimitedLogger.Log("Reading " + filename);

            String currLine = "";
            string[] formats = null;
            bool general_error = false;
            int itemCount = 0;
            int count = 0;

            try
            {
                using (StreamReader sr =
                    new StreamReader(new FileStream(fileNameWithPath, System.IO.FileMode.Open, FileAccess.Read,
                        FileShare.ReadWrite)))
                {
                    // Header pass: blank lines are dropped, every other line is kept in
                    // headerData, and a *FORMAT line supplies the column formats. The first line
                    // that doesn't start with a comment character ends the pass and stays in
                    // currLine as the first series header.
                    while (!sr.EndOfStream)
                    {
                        currLine = sr.ReadLine()?.Trim();
                        if (!string.IsNullOrEmpty(currLine))
                        {
                            headerData.Add(currLine);

                            if (currLine.StartsWith("*FORMAT", StringComparison.OrdinalIgnoreCase))
                            {
                                // Substring(8) skips "*FORMAT" and the one character after it
                                // before splitting the rest into format tokens.
                                formats = currLine.Substring(8).Split(StringConstants.Separators,
                                    StringSplitOptions.RemoveEmptyEntries);
                            }
                            else if (!Parse.Comments.Contains(currLine[0]))
                            {
                                break;
                            }
                        }
                    }

                    // count is the position in data that the next series header of this file maps
                    // to; it starts at 0 for each file.
                    count = itemCount;

                    // One pass per series; a blank line or the end of the stream ends the file's
                    // series list.
                    while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(currLine))
                    {
                        ConcentrationDataSeries cs;
                        if (data.Count <= count)
                        {
                            cs = new ConcentrationDataSeries(DataSeriesType.WQC, layerCount,
                                classCount, count + 1, false);
                        }
                        else
                        {
                            cs = data[count];
                        }

                        // The header is parsed into a fresh structure when the series is new, or
                        // for an algae file when the existing slot has no name yet; otherwise the
                        // structure set up by an earlier class file is kept.
                        bool resetStructure = ((data.Count <= count) || (wqalgsr && string.IsNullOrEmpty(cs.Name)));

                        // Formats from the *FORMAT line are applied only to the file's first
                        // series.
                        if (count == itemCount && formats != null)
                        {
                            cs.SetFormats(formats);
                            cs.UpdateFormat = formats == null;
                        }

                        // A bad header is logged once per file, and the next line is then tried as
                        // a header for the same slot, since count is not advanced.
                        if (!cs.ReadSeriesHeader(sr, currLine, resetStructure))
                        {
                            if (!general_error)
                            {
                                LimitedLogger.Log(
                                    "Error parsing series header or weights in one or more series in: " +
                                    filename);

                                general_error = true;
                            }

                            currLine = sr.ReadLine();
                            continue;
                        }

                        // Reads this series' rows into the single zero-based class index taken
                        // from the file name.
                        cs.ReadOneClass(sr, class_number - 1);
                        if (data.Count <= count)
                        {
                            data.Add(cs);
                        }

                        currLine = sr.ReadLine();
                        count++;
                    }
                }

                // The last collected line is dropped because, when the header pass breaks, it is
                // the first series header rather than a comment.
                if (headerData.Count > 0)
                {
                    headerData.RemoveAt(headerData.Count - 1);
                }
            }
            catch (Exception e)
            {
                // Read errors are reported and swallowed; whatever was parsed stays in data and
                // the header text is still stored below.
                CommonLib.ShowReadWriteFileError(filename, e, true);
            }

            // Only file names already present as keys in the header dictionary get their header
            // text replaced.
            if (_model.WQModule.header.ContainsKey(filename))
            {
                _model.WQModule.header[filename] = string.Join(Environment.NewLine, headerData.ToArray());
            }
        }

        /// <summary>
        /// Writes one wqcsrNN.inp for each class index k from 0 to classCount - 1, each holding
        /// every named series with only that class's values. Under IsWQ102 the value class read is
        /// k + 3. Nothing is written when data is empty, and an error on one file is reported while
        /// the next file is still attempted.
        /// </summary>
        public void WriteToFile(List<ConcentrationDataSeries> data, DataSeriesType type,
            int layerCount, int classCount, string strFolder, InputFormat format = InputFormat.EEMS10)
        {
            if (data.Count == 0)
                return;

            int i, j;
            int class_offset = _model.WQModule.IsWQ102
                ? 3
                : 0;
            // Default time column format. Once a series sets its own TimeFormat, that format
            // replaces this one for that series and for every later row, series and file.
            string tformat = "{0,14:" + Settings.TimeFormat + "}";

            for (int k = 0; k < classCount; k++)
            {
                string filename = $"wqcsr{(k + 1):D2}.inp";
                string strFile = Path.Combine(strFolder, filename);

                try
                {
                    // The file name is lowercased; the folder keeps its case.
                    using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(strFile), Path.GetFileName(strFile).ToLower())))
                    {
                        LimitedLogger.Log("Writing " + filename);
                        WriteCWQSRFileHeader(_model, fo, filename, format);
                        // Column formats are written once per file, taken from the first series.
                        data[0].WriteSeriesFormats(fo);
                        for (int id = 0; id < data.Count; id++)
                        {
                            ConcentrationDataSeries series = data[id];
                            int numWQVPlusGP = series.ClassCnt;

                            if (series != null && series.Name != "")
                            {
                                series.CheckWeighting(false, k);
                                // Every series is forced to the given layer count before writing,
                                // so unweighted rows have layerCount value columns.
                                series.ColCnt = layerCount;
                                int layers = series.ColCnt;
                                series.WriteSeriesHeader(fo, format);

                                for (i = 0; i < series.RowCnt; i++)
                                {
                                    if (!string.IsNullOrEmpty(series.TimeFormat))
                                    {
                                        tformat = "{0,14:" + series.TimeFormat + "}";
                                    }

                                    fo.Write(tformat, series.Times[i]);
                                    // Weighted series write one value per row, and unweighted
                                    // series write one value per layer. When the class index is
                                    // not below the series' class count, only the time is written
                                    // on that row.
                                    if (series.IsWeighting)
                                    {
                                        if (k + class_offset < numWQVPlusGP)
                                        {
                                            double temp = 0, tw = 0, nCnt = 0;

                                            // Averages value divided by weight over layers whose
                                            // weight exceeds 1e-9 in magnitude. Example: weights
                                            // 0.5 and 0.5 with values 2 and 4 give (2/0.5 + 4/0.5)
                                            // / 2 = 6. If no layer qualifies, 0 is written.
                                            for (j = 0; j < layers; j++)
                                            {
                                                if (Math.Abs(series.Weights[j]) > 1e-9)
                                                {
                                                    temp += series.Values[k + class_offset, i, j] / series.Weights[j];
                                                    tw += series.Weights[j];
                                                    nCnt++;
                                                }
                                            }

                                            if (nCnt > 0)
                                            {
                                                temp /= nCnt;
                                            }

                                            fo.Write(" {0,9:" + series.Formats[0] + "}", temp);
                                        }
                                    }
                                    else
                                    {
                                        for (j = 0; j < layers; j++)
                                        {
                                            if (k + class_offset < numWQVPlusGP)
                                            {
                                                fo.Write(" {0,9:" + series.Formats[j] + "}",
                                                    series.Values[k + class_offset, i, j]);
                                            }
                                        }
                                    }


                                    fo.WriteLine();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(strFile, e);
                }
            }
        }

        /// <summary>
        /// Writes the comment header of a concentration file: a title with the upper-cased file
        /// name, the parameter label and a version, then the project title and a fixed description
        /// of the record layout. The label comes from the 10.3 table when fileFormat is EEMS103 and
        /// from the 10.2 table otherwise. A name absent from the chosen table leaves the label
        /// empty.
        /// </summary>
        public static void WriteCWQSRFileHeader(Model model, StreamWriter fo, string fileName,
            InputFormat fileFormat = InputFormat.EEMS103)
        {
            string parameter = fileFormat == InputFormat.EEMS103
                ? WqcsrFileHeader103(fileName)
                : CwqsrFileHeader102(fileName);

            // The interpolated double 13.0 prints as "13" in the version field.
            fo.WriteLine($"*  {fileName.ToUpper()} - {parameter} - Version: {13.0}");
            fo.WriteLine("*  Project: " + model.ProjectTitle);
            fo.WriteLine("*");
            fo.WriteLine(
                "*  ISTYP  MCSER(NS,8)  TCCSER(NS,8)  TACSER(NS,8)  RMULADJ(NS,8)  ADDADJ(NS,8)");
            fo.WriteLine("*");
            fo.WriteLine(
                "*  If ISTYPE = 1 then read depth weights and single value of CSER");
            fo.WriteLine("*");
            fo.WriteLine("*     (WKQ(K),K=1,KC)");
            fo.WriteLine("*");
            fo.WriteLine(
                "*     TCSER(M,NS,8)   CSER(M,NS,8)  !(mcser(ns,8) pairs for ns=8,ncser(8) series)");
            fo.WriteLine("*");
            fo.WriteLine("*  else read a value of dser for each layer");
            fo.WriteLine("*");
            fo.WriteLine(
                "*     TCSER(M,NS,8)   (CSER(M,K,NS,8),K=1,KC) !(mcser(ns,8) pairs)");
            fo.WriteLine("*");
        }

        /// <summary>
        /// Same header layout as WriteCWQSRFileHeader, but the caller supplies the parameter label
        /// directly.
        /// </summary>
        public static void WriteALGAESRFileHeader(Model model, StreamWriter fo, string fileName, string parameter,
            InputFormat fileFormat = InputFormat.EEMS103)
        {
            fo.WriteLine($"*  {fileName.ToUpper()} - {parameter} - Version: {13.0}");
            fo.WriteLine("*  Project: " + model.ProjectTitle);
            fo.WriteLine("*");
            fo.WriteLine(
                "*  ISTYP  MCSER(NS,8)  TCCSER(NS,8)  TACSER(NS,8)  RMULADJ(NS,8)  ADDADJ(NS,8)");
            fo.WriteLine("*");
            fo.WriteLine(
                "*  If ISTYPE = 1 then read depth weights and single value of CSER");
            fo.WriteLine("*");
            fo.WriteLine("*     (WKQ(K),K=1,KC)");
            fo.WriteLine("*");
            fo.WriteLine(
                "*     TCSER(M,NS,8)   CSER(M,NS,8)  !(mcser(ns,8) pairs for ns=8,ncser(8) series)");
            fo.WriteLine("*");
            fo.WriteLine("*  else read a value of dser for each layer");
            fo.WriteLine("*");
            fo.WriteLine(
                "*     TCSER(M,NS,8)   (CSER(M,K,NS,8),K=1,KC) !(mcser(ns,8) pairs)");
            fo.WriteLine("*");
        }

        /// <summary>
        /// Maps a name from wqcsr01.inp to wqcsr19.inp to its constituent label for the 10.3
        /// layout. The match is exact and case-sensitive, and any other name yields an empty
        /// string.
        /// </summary>
        private static string WqcsrFileHeader103(string fileName)
        {
            string parameter;

            switch (fileName)
            {
                case "wqcsr01.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC CARBON (mg/L)";
                    break;
                case "wqcsr02.inp":
                    parameter = "LABILE PARTICULATE ORGANIC CARBON (mg/L)";
                    break;
                case "wqcsr03.inp":
                    parameter = "DISSOLVED ORGANIC CARBON (mg/L)";
                    break;
                case "wqcsr04.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "wqcsr05.inp":
                    parameter = "LABILE PARTICULATE ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "wqcsr06.inp":
                    parameter = "DISSOLVED ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "wqcsr07.inp":
                    parameter = "TOTAL PHOSPHATE (mg/L)";
                    break;
                case "wqcsr08.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC NITROGEN (mg/L)";
                    break;
                case "wqcsr09.inp":
                    parameter = "LABILE PARTICULATE ORGANIC NITROGEN (mg/L)";
                    break;
                case "wqcsr10.inp":
                    parameter = "DISSOLVED ORGANIC NITROGEN (mg/L)";
                    break;
                case "wqcsr11.inp":
                    parameter = "AMMONIA NITROGEN (mg/L)";
                    break;
                case "wqcsr12.inp":
                    parameter = "NITRATE/NITRITE NITROGEN (mg/L)";
                    break;
                case "wqcsr13.inp":
                    parameter = "PARTICULATE BIOGENIC SILICA (mg/L)";
                    break;
                case "wqcsr14.inp":
                    parameter = "DISSOLVED AVAILABLE SILICA (mg/L)";
                    break;
                case "wqcsr15.inp":
                    parameter = "CHEMICAL OXYGEN DEMAND (mg/L)";
                    break;
                case "wqcsr16.inp":
                    parameter = "DISSOLVED OXYGEN (mg/L)";
                    break;
                case "wqcsr17.inp":
                    parameter = "TOTAL ACTIVE METAL (mole/m^3)";
                    break;
                case "wqcsr18.inp":
                    parameter = "FECAL COLIFORM (MPN/100 mL)";
                    break;
                case "wqcsr19.inp":
                    parameter = "CARBON DIOXIDE (mg/L)";
                    break;
                default:
                    parameter = string.Empty;
                    break;
            }

            return parameter;
        }

        /// <summary>
        /// Maps a cwqsrNN.inp name to its label for the 10.2 layout. The list has three algae
        /// groups first, then the same 19 constituents as the 10.3 table shifted by three, the same
        /// shift that WriteToFile applies to class indices under IsWQ102. The match is exact and
        /// case-sensitive, and other names yield an empty string.
        /// </summary>
        private static string CwqsrFileHeader102(string fileName)
        {
            string parameter;

            switch (fileName)
            {
                case "cwqsr01.inp":
                    parameter = "CYANOBACTERIA (mg C/L)";
                    break;
                case "cwqsr02.inp":
                    parameter = "DIATOM ALGAE (mg C/L)";
                    break;
                case "cwqsr03.inp":
                    parameter = "GREEN ALGAE (mg C/L)";
                    break;
                case "cwqsr04.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC CARBON (mg/L)";
                    break;
                case "cwqsr05.inp":
                    parameter = "LABILE PARTICULATE ORGANIC CARBON (mg/L)";
                    break;
                case "cwqsr06.inp":
                    parameter = "DISSOLVED ORGANIC CARBON (mg/L)";
                    break;
                case "cwqsr07.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "cwqsr08.inp":
                    parameter = "LABILE PARTICULATE ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "cwqsr09.inp":
                    parameter = "DISSOLVED ORGANIC PHOSPHORUS (mg/L)";
                    break;
                case "cwqsr10.inp":
                    parameter = "TOTAL PHOSPHATE (mg/L)";
                    break;
                case "cwqsr11.inp":
                    parameter = "REFRACTORY PARTICULATE ORGANIC NITROGEN (mg/L)";
                    break;
                case "cwqsr12.inp":
                    parameter = "LABILE PARTICULATE ORGANIC NITROGEN (mg/L)";
                    break;
                case "cwqsr13.inp":
                    parameter = "DISSOLVED ORGANIC NITROGEN (mg/L)";
                    break;
                case "cwqsr14.inp":
                    parameter = "AMMONIA NITROGEN (mg/L)";
                    break;
                case "cwqsr15.inp":
                    parameter = "NITRATE/NITRITE NITROGEN (mg/L)";
                    break;
                case "cwqsr16.inp":
                    parameter = "PARTICULATE BIOGENIC SILICA (mg/L)";
                    break;
                case "cwqsr17.inp":
                    parameter = "DISSOLVED AVAILABLE SILICA (mg/L)";
                    break;
                case "cwqsr18.inp":
                    parameter = "CHEMICAL OXYGEN DEMAND (mg/L)";
                    break;
                case "cwqsr19.inp":
                    parameter = "DISSOLVED OXYGEN (mg/L)";
                    break;
                case "cwqsr20.inp":
                    parameter = "TOTAL ACTIVE METAL (mole/m^3)";
                    break;
                case "cwqsr21.inp":
                    parameter = "FECAL COLIFORM (MPN/100 mL)";
                    break;
                case "cwqsr22.inp":
                    parameter = "CARBON DIOXIDE (mg/L)";
                    break;
                default:
                    parameter = string.Empty;
                    break;
            }

            return parameter;
        }
    }
}
