/*
 * Gives module data files a header hook and static helpers for reading and writing files of
 * concentration data series. ReadDataSeriesFile resolves the path with CheckFilePath and takes the
 * file format from the first line that is neither blank nor a comment. It then reads one series
 * after another from the same reader into the caller's list. WriteDataSeriesFile writes the header
 * from BuildDataSeriesHeader, then the first series' formats, then each series in list order. Both
 * set the shared EFDC_Data.m_filename to the file name before other work, so it holds the name of
 * the latest file handled.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.Modules.IO
{
    public abstract class DataFileBase : ModuleFileBase
    {
        public const float Version = 13;
        public const int HeaderLengthCheck = 15;

        /// <summary>
        /// Returns an empty header by default. FileHeader forwards here, so a subclass supplies its
        /// header by overriding BuildHeader.
        /// </summary>
        public virtual string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return string.Empty;
        }

        public override string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return BuildHeader(format);
        }

        /// <summary>
        /// Checks to see if the given filename and path exists. If it doesn't and a warning
        /// is given, logs the warning and returns the given path.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string CheckFilePath(string filePath, string fileName, string warning = null)
        {
            // A null or empty path yields the bare file name, which file calls then resolve
            // against the current working directory.
            if (string.IsNullOrEmpty(filePath))
            {
                return fileName;
            }

            string name = filePath;

            // A path ending in ".INP" in any case is taken as the full file path, and any other
            // path as a folder. For example, "C:\run" with "zplser.inp" gives "C:\run\zplser.inp",
            // while "C:\run\a.inp" is kept as it is.
            if (!name.ToUpper().EndsWith(".INP"))
            {
                name = Path.Combine(name, fileName);
            }

            // Only when a warning is passed and the file is missing is the warning logged. The
            // caller's filePath then comes back unchanged, not the combined name. With no warning,
            // the combined path is returned even if no file exists there.
            if (warning != null && !File.Exists(name))
            {
                LimitedLogger.Log(warning, fileName);
                return filePath;
            }

            return name;
        }

        public static float GetVersion(string lineFormat)
        {
            //Find the version
            try
            {
                // Matches "Version:" in any case, then optional spaces, and captures either digits
                // and dots or any run of non-space characters. For example, "* Version: 13" gives
                // "13", which parses to 13. A line with no match returns 0, and so does any
                // exception from the match or the parse, after a log entry.
                Match match = Regex.Match(lineFormat, @"\bVersion:\s*([\d.]+|\S+)\b", RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    return Parse.ParseFlt(match.Groups[1].Value);
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Warning: Failed to get the file version. {0}" + ex.Message);
            }
            return 0f;
        }

        /// <summary>
        /// Builds the header of a WASP style data file for data series
        /// </summary>
        public static string BuildDataSeriesHeader(Model model, string fileName, List<ConcentrationDataSeries> data, DataSeriesType type, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // The shared file name is set before FileHeader is called.
            EFDC_Data.m_filename = fileName;

            using (StringWriter writer = new StringWriter())
            {
                writer.WriteLine(EFDC_Data.FileHeader(model, type, fileFormat));

                // Column headers come only from the first series. A null or empty list gives the
                // file header line alone.
                if (data != null && data.Count > 0)
                {
                    writer.Write(BuildDataSeriesColumnHeaders(data[0]));
                }

                return writer.ToString();
            }
        }

        public static string BuildDataSeriesColumnHeaders(ConcentrationDataSeries data)
        {
            using (StringWriter writer = new StringWriter())
            {
                // Right-aligns "TIME" in 13 characters after a leading "*", then adds " LAYER_n"
                // padded to 9 characters for each column. With ColCnt 2 this gives "*         TIME
                // LAYER_1   LAYER_2". No newline is written at the end.
                writer.Write("*{0,13}", "TIME");
                for (int ii = 1; ii <= data.ColCnt; ii++)
                {
                    writer.Write(" {0,9}", "LAYER_" + ii);
                }

                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads in a file containing data series
        /// </summary>
        /// <param name="fileName"></param>
        public static void ReadDataSeriesFile(string fileName, List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount, int classCount, string filePath, int nser = -1)
        {
            // With no layers or no classes, the method returns before touching the file or the
            // list.
            if (layerCount < 1 || classCount < 1)
            {
                return;
            }

            EFDC_Data.m_filename = fileName;

            IODiagnostic.Instance.SetText("Reading " + fileName, true);

            // No warning is passed, so a missing file still gets the combined path, and the
            // existence check below catches it.
            filePath = CheckFilePath(filePath, fileName);

            if (!File.Exists(filePath))
            {
                IODiagnostic.Instance.SetText("File Not Found: " + fileName, true);
                return;
            }

            InputFileVocabulary.NoteRead(fileName);

            int lineCount = 0;
            string[] format = null;
            bool loggedParseFailure = false;

            try
            {
                using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    lineCount++;
                    string line;
                    // Skips blank and comment lines, hands the first other line to GetFormat and
                    // leaves the loop. That same line stays in line and is passed to the first
                    // series as its header line.
                    while ((line = reader.ReadLine()) != null)
                    {
                        line = line.Trim();

                        if (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0]))
                        {
                            continue;
                        }

                        if (format != null)
                        {
                            break;
                        }

                        format = EFDC_Data.GetFormat(line);
                        break;
                    }

                    int ctr = 0;
                    // The list is cleared only once the file has opened, so an earlier error
                    // leaves the caller's data as it was.
                    data.Clear();

                    // Reading stops at end of stream, at a blank or missing line, or when nser is
                    // positive and that many series have been kept. An nser of -1 means no limit.
                    // With nser 2, reading stops after the second series that was added.
                    while (!reader.EndOfStream && !string.IsNullOrWhiteSpace(line) && (nser == -1 || (nser > 0 && data.Count < nser)))
                    {
                        // The post-increment gives each series a zero-based index. ctr is 1 only
                        // while the first series is built, so only that series is told it is the
                        // first when formats are applied.
                        ConcentrationDataSeries temp = new ConcentrationDataSeries(type, layerCount, classCount, ctr++, false);
                        // The column count is taken before the header is read, from the counts
                        // passed to the constructor.
                        int cols = temp.ColCnt;

                        //apply the file format
                        temp.ApplyFileFormats(format, ctr == 1);

                        bool good = temp.ReadSeriesHeader(reader, line, isUpdateName: true);

                        // A failed header is logged once per file. The next raw line is then tried
                        // as a header, and a null line at end of file ends the loop.
                        if (!good)
                        {
                            if (!loggedParseFailure)
                            {
                                LimitedLogger.Log("Error parsing series header or weights in one or more series in: " + fileName);
                                loggedParseFailure = true;
                            }

                            line = reader.ReadLine();
                        }
                        else
                        {
                            if (temp.RowCnt > 0 && cols > 0)
                            {
                                temp.ReadFromFile(reader);
                            }
                            //if cell count is 0 or data size is invalid cell count will have been set to 0.  Don't bother saving data only preseve line
                            if (temp.RowCnt > 0 && temp.ColCnt > 0)
                            {
                                // Every kept series gets a time scale of 86400 (seconds per day),
                                // an offset of 0 and a first value scale of 1.
                                temp.TimeScale = 86400;
                                temp.TimeOffset = 0;
                                temp.ValueScale[0] = 1.0f;

                                data.Add(temp);
                            }

                            // The next trimmed line is the following series' header line. A null
                            // line at end of file stops the loop.
                            line = reader.ReadLine()?.Trim();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read error is reported through CommonLib. Series already added stay in the
                // list.
                CommonLib.ShowReadWriteFileError(fileName, e);
            }
        }

        /// <summary>
        /// Creats WASP style data file for data series
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        /// <param name="type"></param>
        public static void WriteDataSeriesFile(Model model, string fileName, List<ConcentrationDataSeries> data, DataSeriesType type, string filePath, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            // A null or empty list writes nothing and creates no file.
            if (data == null || data.Count == 0)
            {
                return;
            }

            EFDC_Data.m_filename = fileName;

            filePath = CheckFilePath(filePath, fileName);
            try
            {
                // The file name is lower-cased, so on case-sensitive file systems the file is created
                // under the lower-case name (the folder keeps its case).
                using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // The header is built with the first series' Type, and format lines are
                    // written once, from that series, before the series data.
                    writer.WriteLine(BuildDataSeriesHeader(model, fileName, data, data[0].Type, format));
                    data[0].WriteSeriesFormats(writer);

                    foreach (ConcentrationDataSeries waste in data)
                    {
                        waste.WriteToFile(writer);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }
    }
}
