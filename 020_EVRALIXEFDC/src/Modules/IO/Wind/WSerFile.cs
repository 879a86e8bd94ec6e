/*
 * Reads and writes the wind time-series file, which holds one or more series, each a parameter
 * line followed by its data rows. ReadFromFile scans the leading comment block into Header,
 * picking up a default anemometer height and an ice period from keyword lines. It then parses one
 * series after another from the same reader, letting each WindDataSeries consume its own rows.
 * Series given as east/north components are converted in place to speed and direction. WriteToFile
 * regenerates the header, writes the shared format lines from the first series, then writes each
 * series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using InputFormat = EVRALIX.EFDC.Constants.Enums.InputFormat;

namespace EVRALIX.EFDC.Modules.IO.Wind
{
    /// <summary>
    /// Handles reading and writing of the wind series file (wser.inp).
    /// </summary>
    public class WSerFile : DataFileBase
    {
        private readonly WindModule _module;
        private readonly Model _model;

        public override string FileName => "wser.inp";
        /// <summary>
        /// Written only when the model's WriteOption is 0.
        /// </summary>
        public override bool ShouldWrite => _model.WriteOption == 0;

        /// <summary>
        /// Trimmed lines of the leading comment block from the last read, kept in original case.
        /// </summary>
        public List<string> Header { get; } = new List<string>();

        public WSerFile(WindModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        /// <summary>
        /// The data column labels follow the first series: east/north when its ISWDINT is 2,
        /// otherwise speed and direction.
        /// </summary>
        public override string BuildHeader(InputFormat format = InputFormat.EEMS10)
        {
            using (var sw = new StringWriter())
            {
                sw.WriteLine("*  {0} - TIME SERIES FOR WIND FORCINGS - Version: {1}", FileName, EFDC_Data.Version);
                sw.WriteLine("*  Project: " + _model.ProjectTitle);
                sw.WriteLine("*");
                sw.WriteLine("*  MWSER(NW)     = NUMBER OF TIME DATA POINTS");
                sw.WriteLine("*  TCWSER(NW)    = DATA TIME UNIT CONVERSION TO SECONDS");
                sw.WriteLine("*  TAWSER(NW)    = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                sw.WriteLine("*  WINDSCT(NW)   = WIND SPEED CONVERSION TO M/SEC");
                sw.WriteLine("*  ISWDINT(NW)   = DIRECTION CONVENTION");
                sw.WriteLine("*                  0 SPEED (M/S) AND DIRECTION (DEG) TOWARDS");
                sw.WriteLine("*                  1 SPEED (M/S) AND DIRECTION (DEG) FROM");
                sw.WriteLine("*                  2 EAST VELOCITY, NORTH VELOCITY (M/S)");
                sw.WriteLine("*  WINDH(NW)     = MEASUREMENT HEIGHT OF ANEMOMETER (M)");
                sw.WriteLine("*");
                sw.WriteLine("*");
                sw.WriteLine("* REPEAT FOR EACH SERIES");
                sw.WriteLine("*        MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT     WINDH");
                
                if (_module.WSER != null && _module.WSER.Count > 0 && _module.WSER[0].ISWDINT == 2)
                {
                    sw.WriteLine("*        TWSER      EAST    NORTH");
                }
                else
                {
                    sw.WriteLine("*        TWSER     SPEED DIRECTION");
                }
                sw.WriteLine("*");
                return sw.ToString();
            }
        }

        protected override void ReadCore(string filePath)
        {
            // ReadFromFile is handed the directory and resolves the file through CheckFilePath
            // with FileName.
            var directory = System.IO.Path.GetDirectoryName(filePath);
            ReadFromFile(_model, _module.WSER, directory);
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            WriteToFile(_model, _module.WSER, filePath, format);
        }

        public void ReadFromFile(Model model, List<WindDataSeries> data, string filePath)
        {
            filePath = CheckFilePath(filePath, FileName);

            // A missing file is logged and leaves both data and Header untouched.
            if (!System.IO.File.Exists(filePath))
            {
                LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            int i;
            int counter = 0;

            // Defaults copied into every series unless header keywords override them; a header
            // height of -1 makes each series' parameter line supply the height.
            double wind = 10.0;
            double ice_start = 0;
            double ice_end = 0;
            string[] fields;
            string[] firstFieldsListFormat = null;
            string name;
            string line2 = "";

            try
            {
                using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    ++counter;
                    Header.Clear();

                    // Read header, skipping blank and comment lines
                    do
                    {
                        string line = sr.ReadLine().Trim();
                        Header.Add(line);
                        line2 = line.ToUpper();

                        // Keyword values are taken after the first colon; with no colon, IndexOf
                        // gives -1, so the whole line is parsed, and an unparsable value keeps the
                        // current default.
                        if (line2.Contains("EFDC_DS_WIND_HEIGHT"))
                        {
                            wind = Parse.ParseDblSafe(line2[(line2.IndexOf(":") + 1)..], wind);
                        }

                        if (line2.Contains("EFDC_DS_ICE_PERIOD_START"))
                        {
                            ice_start = Parse.ParseDblSafe(line2[(line2.IndexOf(":") + 1)..], ice_start);
                        }

                        if (line2.Contains("EFDC_DS_ICE_PERIOD_END"))
                        {
                            ice_end = Parse.ParseDblSafe(line2[(line2.IndexOf(":") + 1)..], ice_end);
                        }

                        // The format comes from the first header line for which GetFormat returns
                        // non-null, and is then passed to every series.
                        if (firstFieldsListFormat == null)
                        {
                            firstFieldsListFormat = EFDC_Data.GetFormat(line2);
                        }
                        // The original-case line is what the loop test and the series parser use.
                        // When the loop ends, it holds the first non-comment line, which is the
                        // first series' parameter line.
                        line2 = line;
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(line2) || Parse.Comments.Contains(line2[0])));

                    // Read wind series
                    int i_data = 0;
                    // Series already in the list are discarded, so a re-read replaces rather than
                    // appends.
                    data.Clear(); // clear out data in case reset

                    // Series continue until a blank or null line or the end of the stream.
                    while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(line2))
                    {
                        var wind_series = new WindDataSeries(i_data++);

                        // i_data has already been incremented, so only the first series gets true.
                        wind_series.ApplyFileFormats(firstFieldsListFormat, i_data == 1);
                        wind_series.WIND_HEIGHT = wind;
                        wind_series.ICE_START = ice_start;
                        wind_series.ICE_END = ice_end;
                        wind_series.MiscData[0] = (float)wind;

                        // ParseDataLine returns the field count and any series name found on the
                        // line.
                        i = InputUtilities.ParseDataLine(line2, out fields, out name, true);

                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            wind_series.Name = name;
                        }

                        // When the header height is -1, an optional sixth field sets both height
                        // and MiscData[0]; if it does not parse, height stays -1.
                        if (wind_series.WIND_HEIGHT == -1)
                        {
                            // With four or fewer fields, no parameters are set and RowCnt keeps
                            // its default.
                            if (i > 4)
                            {
                                wind_series.RowCnt = Parse.ParseInt(fields[0], wind_series.RowCnt);
                                wind_series.TimeScale = Parse.ParseDblSafe(fields[1], wind_series.TimeScale);
                                wind_series.TimeOffset = Parse.ParseDblSafe(fields[2], wind_series.TimeOffset);
                                wind_series.WINDSCT = Parse.ParseDblSafe(fields[3], wind_series.WINDSCT);

                                double val_dir = 0.0;
                                // ISWDINT is parsed as a double and truncated, so '1.0' gives 1
                                // and an unparsable field gives 0.
                                _ = double.TryParse(fields[4], out val_dir);

                                wind_series.ISWDINT = (int)val_dir;
                                if (i > 5)
                                {
                                    wind_series.MiscData[0] = Parse.ParseFltSafe(fields[5], wind_series.MiscData[0]);
                                }

                                if (i > 5)
                                {
                                    wind_series.WIND_HEIGHT = Parse.ParseDblSafe(fields[5], wind_series.WIND_HEIGHT);
                                }
                            }
                        }
                        else if (i > 4)
                        {
                            wind_series.RowCnt = Parse.ParseInt(fields[0], wind_series.RowCnt);
                            wind_series.TimeScale = Parse.ParseDblSafe(fields[1], wind_series.TimeScale);
                            wind_series.TimeOffset = Parse.ParseDblSafe(fields[2], wind_series.TimeOffset);
                            wind_series.WINDSCT = Parse.ParseDblSafe(fields[3], wind_series.WINDSCT);

                            double val_dir = 0.0;
                            _ = double.TryParse(fields[4], out val_dir);
                            wind_series.ISWDINT = (int)val_dir;

                            // Here a sixth field replaces the header height for this series alone;
                            // if it fails to parse, the height becomes 0.
                            if (i > 5)
                            {
                                double val_h = 0;
                                double.TryParse(fields[5], out val_h);
                                wind_series.WIND_HEIGHT = val_h;
                                wind_series.MiscData[0] = (float)val_h;
                            }
                        }

                        // Series with no rows are not added, and no data lines are consumed for
                        // them, so the next line is read as another parameter line.
                        if (wind_series.RowCnt > 0)
                        {
                            // The series reads its rows from the same reader, which leaves the
                            // reader on the line after its data.
                            wind_series.ReadFromFile(sr);

                            // Converts component rows into speed and direction. E.g. east 3, north
                            // 4 gives speed 5 and an atan2 of 53.13°, so the direction is 90 −
                            // 53.13 = 36.87°. East −1, north 0 gives 180°, so −90, which wraps to
                            // 270°. ISWDINT itself stays 2.
                            if (wind_series.ISWDINT == 2)
                            {
                                for (i = 0; i < wind_series.RowCnt; i++)
                                {
                                    double val_ws = Math.Sqrt(wind_series.Values[i, 0] * wind_series.Values[i, 0] + wind_series.Values[i, 1] * wind_series.Values[i, 1]);
                                    double val_wd = Math.Atan2(wind_series.Values[i, 1], wind_series.Values[i, 0]);
                                    
                                    // Convert direction from Cartesian (E/N) to Meteorological
                                    val_wd = 90.0 - (val_wd * 180.0 / Math.PI);
                                    if (val_wd < 0) val_wd += 360.0;

                                    wind_series.Values[i, 0] = (float)val_ws;
                                    wind_series.Values[i, 1] = (float)val_wd;
                                }
                            }

                            data.Add(wind_series);
                        }

                        // Reads the next series' parameter line; a null or blank line ends the
                        // loop.
                        line2 = sr.ReadLine();
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse failure stops reading and is reported; series added before the
                // failure stay in data.
                CommonLib.ShowReadWriteFileError(FileName, e);
            }

            // clean up header
            if (Header.Count > 0)
            {
                // The header loop also stored the non-comment line that ended it, normally the
                // first series' parameter line, so that line is dropped here.
                Header.RemoveAt(Header.Count - 1);
            }
        }

        public void WriteToFile(Model model, List<WindDataSeries> data, string filePath, InputFormat format = InputFormat.EEMS10)
        {
            // With no series nothing is written, and any existing file is left as it is.
            if (data.Count == 0)
            {
                return;
            }

            filePath = CheckFilePath(filePath, FileName);
            try
            {
                // The file name is lower-cased while its directory is kept.
                using (var fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // write headers
                    string s = FileHeader(format).TrimCRLF();
                    fo.WriteLine(s);

                    // Format lines come from the first series only, mirroring the read side, which
                    // takes one format from the header for all series.
                    data[0].WriteSeriesFormats(fo);

                    foreach (var series in data)
                    {
                        series.WriteToFile(fo);
                    }
                }
            }
            catch (Exception e)
            {
                // Write failures are reported with the full path rather than the file name.
                CommonLib.ShowReadWriteFileError(filePath, e);
            }
        }
    }
}
