/*
 * Reads and writes zooplankton source loading time series, one wqzoosrNN.inp file per zooplankton
 * class. ReadFromFile chooses which class files to load, and ReadFromZooSRFile walks one file's
 * series, appending new WaterQualityDataSeries or overlaying those already in the list.
 * ReadOneClass fills only that class's slice of each series' three-dimensional Values array.
 * WriteToFile does the reverse, writing for each class a header, a format line and every series.
 * All class files share the same series objects, so their times and header fields are overwritten
 * by each file read.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class ZooPlanktonData : BCSeriesData
    {
        /// <summary>
        /// Read a time series of data
        /// </summary>
        /// <param name="fi">Input file to read</param>
        /// <param name="strData"></param>
        /// <param name="series"></param>
        /// <param name="clsid"></param>

        public static void ReadSeriesHeader(StreamReader fi, string strData, TransportDataSeries series, int clsid)
        {
            // Series header
            int ColCnt = series.ColCnt;
            int nValsRead = InputUtilities.ParseDataLine(strData, out string[] vals, out string trailer); // Name
            if (!string.IsNullOrWhiteSpace(trailer) || !string.IsNullOrEmpty(trailer))
            {
                series.Name = trailer;
            }
            // At least six values are needed, since six fields are read by index; otherwise only a
            // console message is written and the series keeps its old settings.
            if (nValsRead > 5)
            {
                series.InType = Common.Utilities.ParseInt(vals[0], series.InType);
                // Any positive InType means the series carries one weight per column and one value
                // per row instead of a value for each column.
                series.IsWeighting = series.InType > 0;
                series.RowCnt = Common.Utilities.ParseInt(vals[1], series.RowCnt);                    //Number of rows
                series.TimeScale = Common.Utilities.ParseDblSafe(vals[2], series.TimeScale);                   //Time conversion to seconds - multiplier
                series.TimeOffset = Common.Utilities.ParseDblSafe(vals[3], series.TimeOffset); ;                 //Time conversion to seconds - offset
                series.ValueScale = Common.Utilities.ParseFltSafe(vals[4], series.ValueScale);                  //WSEL conversion to meters - multiplier
                series.ValueOffset = Common.Utilities.ParseFltSafe(vals[5], series.ValueOffset); ;
            }
            else
            {
                Console.WriteLine("Error parsing series header: {0}", strData);
            }

            if (series.IsWeighting)
            {
                // The weight line is read straight from the reader, so it must come right after
                // the series header.
                nValsRead = InputUtilities.ReadDataLine(fi, out vals, out trailer);
                if (vals.Length >= ColCnt)
                {
                    for (int jj = 0; jj < ColCnt; jj++)
                    {
                        series.Weights[jj] = Common.Utilities.ParseDblSafe(vals[jj], series.Weights[jj]); ;
                    }
                }
                else
                {
                    // If the line has fewer weights than columns, all weights become 1.
                    Console.WriteLine("Error parsing weighting factors for series {0}", series.Name);
                    for (int jj = 0; jj < ColCnt; jj++)
                    {
                        series.Weights[jj] = 1f;
                    }
                }
            }
        }

        public static void ReadFromFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string workPath, IODiagnostic diag, bool import = false)
        {
            var zpmodule = model.WQModule.SubModules.Zoop;
            WaterQualityModule wqmodule = model.WQModule;

            // Files are read only for source load option 2; otherwise data is left as given, but
            // NCSER[8] is still set below.
            if (zpmodule.source_load_option == 2)
            {
                for (int clsid = 0; clsid < zpmodule.NZOOP; clsid++)
                {
                    // The check skips classes whose flag at NWQCSR[clsid + 19 + NALGAE] is not positive,
                    // unless import is set. The offset of 19 plus NALGAE places the zooplankton entries after
                    // the other constituents.
                    if (import || (!import && wqmodule.NWQCSR[clsid + 19 + model.NALGAE] > 0))
                    {
                        // Class indices are zero-based and file numbers one-based with two digits,
                        // so class 0 reads wqzoosr01.inp.
                        m_filename = string.Format("wqzoosr{0:D2}.inp", clsid + 1);
                        ReadFromZooSRFile(model, data, type, layerCount, classCount, workPath, diag, m_filename);
                    }
                }
            }

            // The series count is recorded whether or not any file was read.
            model.NCSER[8] = data.Count;
        }

        public static void ReadFromZooSRFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strWorkPath, IODiagnostic diag, string filename)
        {
            List<string> headers = new();
            // The class number is the first run of digits in the file name, e.g. wqzoosr03.inp
            // gives 3.
            int clsId = Common.Utilities.ParseInt(Regex.Match(filename, @"\d+").Value.ToString());
            string fileName = Path.Combine(strWorkPath, filename);
            // With NALGAE 3 and class 3, the Values slice used below is 3 + 22 - 1 = 24.
            int namesOffset = 19 + model.NALGAE;
            if (File.Exists(fileName))
            {
                string strData = "";
                string[] fmts = null;

                Console.WriteLine("Reading " + filename);

                int currentLine = 0;
                int idx = 0;
                try
                {
                    using var fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    //Profile header
                    do  // Get past the header information
                    {
                        string tempLine = fi.ReadLine();
                        strData = tempLine.Trim();
                        // Every line read is kept, including the first series header that ends the
                        // loop; that last entry is removed after the series are read.
                        headers.Add(strData);
                        // Only the first non-null result of GetFormat is kept.
                        fmts ??= GetFormat(strData);
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Common.Utilities.Comments.Contains(strData[0])));

                    idx = currentLine;

                    //Profile starting
                    while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(strData))  // Capture all headers
                    {
                        // The first class file fills the list up to the CWQSR count; later files
                        // find the series already present and overlay them by position.
                        if (data.Count < model.WQModule.CWQSR.Count)  // Add new header
                        {
                            // The new series' ID is one more than its position in the file.
                            WaterQualityDataSeries series = new WaterQualityDataSeries(layerCount, classCount, idx + 1, 2);
                            series.SetFormats(fmts);

                            ReadSeriesConfig(fi, strData, series); // Read the header
                            ReadOneClass(model, fi, series, clsId + namesOffset - 1);
                            data.Add(series);		// Store the reading time series
                        }
                        else						// Overlay existing header
                        {
                            WaterQualityDataSeries series = data[idx];
                            // Overlaying rereads the header into the existing series, replacing
                            // its row count, scaling and times with this file's values.
                            ReadSeriesConfig(fi, strData, series, string.IsNullOrEmpty(series.Name)); // Read the header

                            // If already read don't read again
                            if (series != null)
                            {
                                ReadOneClass(model, fi, series, clsId + namesOffset - 1);
                            }
                        }

                        strData = fi.ReadLine();					// Read one line

                        idx++;
                    }
                        // Drops the series header line that ended the header loop; this sits
                        // inside the try, so after a failure the header may keep it.
                        headers.RemoveAt(headers.Count - 1);
                }
                catch (Exception ex)
                {
                    Common.CommonLib.ShowReadWriteFileError(m_filename, ex);
                }

                // The collected header is stored only under a file name key that already exists.
                if (model.WQModule.header.ContainsKey(filename))
                {
                    model.WQModule.header[filename] = string.Join(Environment.NewLine, headers.ToArray());
                }
            }
            else
            {
                Console.WriteLine("Error: File {0} does not exist!", Path.GetFileName(filename));
                return;
            }
        }

        public static void ReadOneClass(Model model, StreamReader fi, WaterQualityDataSeries series, int clsId)
        {
            string strData = "";
            string[] vals;

            int ncols = series.ColCnt;
            float sum = 0;

            // Exactly RowCnt lines are consumed; a null line at end of file is skipped and leaves
            // that row unchanged.
            for (int ii = 0; ii < series.RowCnt; ii++)
            {
                strData = fi.ReadLine();
                if (strData != null)
                {
                    vals = strData.Split(Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    if (series.IsWeighting)
                    {
                        // A weighted row needs a time and one value, and each column gets weight
                        // times value: weights 0.3 and 0.7 with value 10 give 3 and 7.
                        if (vals.Length > 1)
                        {
                            series.Times[ii] = Common.Utilities.ParseDblSafe(vals[0], series.Times[ii]);
                            sum = Common.Utilities.ParseFltSafe(vals[1], sum);
                            for (int jj = 0; jj < ncols; jj++)
                            {
                                // Only the slice at clsId is written, so other classes stored in
                                // the same series are not touched.
                                series.Values[clsId, ii, jj] = (float)(series.Weights[jj] * sum);
                            }
                        }
                    }
                    else
                    {
                        // An unweighted row needs a time plus one value per column; a shorter row
                        // is left entirely unchanged.
                        if (vals.Length > ncols)
                        {
                            // Times are shared by all classes of a series, so the last file read
                            // sets them.
                            series.Times[ii] = Common.Utilities.ParseDblSafe(vals[0], series.Times[ii]);
                            for (int jj = 0; jj < ncols; jj++)
                            {
                                series.Values[clsId, ii, jj] = Common.Utilities.ParseFltSafe(vals[jj + 1], series.Values[clsId, ii, jj]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Construct file header for WQ related sediment and temperature boundary conditions
        /// </summary>
        /// <param name="m_model"></param>
        /// <param name="fo"></param>
        /// <param name="fileName"></param>

        public static void WriteZOOSRFileHeader(Model m_model, StreamWriter fo, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            string nameStr = string.Empty;

            // The file name must contain lowercase "zoosr" followed by two digits: "wqzoosr02.inp"
            // gives class 2 and the name of Classes[1].
            var nameDetail = fileName.Split(new string[] { "zoosr" }, StringSplitOptions.None);
            int loadingClass = Common.Utilities.ParseInt(nameDetail[1].Substring(0, 2));
            string clsName = m_model.WQModule.SubModules.Zoop.Classes[loadingClass - 1].Name;

            fo.WriteLine("*  {0} - {1} - Version: {2}", fileName.ToUpper(), clsName, EFDC_Data.Version);
            fo.WriteLine("*  Project: " + m_model.ProjectTitle);
            fo.WriteLine("*");
            fo.WriteLine("*  ISTYP  MCSER(NS,8)  TCCSER(NS,8)  TACSER(NS,8)  RMULADJ(NS,8)  ADDADJ(NS,8)");
            fo.WriteLine("*");
            fo.WriteLine("*  If ISTYPE = 1 then read depth weights and single value of CSER");
            fo.WriteLine("*");
            fo.WriteLine("*     (WKQ(K),K=1,KC)");
            fo.WriteLine("*");
            fo.WriteLine("*     TCSER(M,NS,8)   CSER(M,NS,8)  !(mcser(ns,8) pairs for ns=8,ncser(8) series)");
            fo.WriteLine("*");
            fo.WriteLine("*  else read a value of dser for each layer");
            fo.WriteLine("*");
            fo.WriteLine("*     TCSER(M,NS,8)   (CSER(M,K,NS,8),K=1,KC) !(mcser(ns,8) pairs)");
            fo.WriteLine("*");
        }

        /// <summary>
        /// Construct file header for WQ related sediment and temperature boundary conditions
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fo"></param>
        /// <param name="fileName"></param>

        public static void WriteZOOPPSLFileHeader(Model model, StreamWriter fo, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Writes a fixed header with the ZOOPSL file name, version and project title; the file
            // name argument does not change the text.
            fo.WriteLine("*  {0} - POINT SOURCE LOADING CONCENTRATION DATA - Version: {1}", FileInp.ZOOPSL, EFDC_Data.Version);
            fo.WriteLine("*  Project: " + model.ProjectTitle);
            fo.WriteLine("*");
            fo.WriteLine("*  READ IN TIME VARYING POINT SOURCE INPUT (UNIT INWQPSL).");
            fo.WriteLine("*    INPUT UNITS (KG/D) EXCEPT:  TAM(KMOL/D), FCB(MPN/D).");
            fo.WriteLine("*    ");
            fo.WriteLine("*  MWQPSR(NS) TCPSER(NS)  TAPSER(NS)  RMULADJ(NS)  ADDADJ(NS)");
            fo.WriteLine("*  TWQPSER(M,NS)  WQPSSER(M,NWV= 1: 7,NS)");
            fo.WriteLine("*                  WQPSSER(M,NWV= 8:14,NS)");
            fo.WriteLine("*                  WQPSSER(M,NWV=15:22,NS)");
            fo.WriteLine("*");
        }

        public static void WriteToFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFolder, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            // An empty list writes no files.
            if (data.Count == 0) { return; }

            int seriesIdx = 0;
            int ii, jj;
            float sum = 0;

            // Settings.TimeFormat is the default; once a series supplies its own format, it stays
            // in use for the series after it as well.
            string timeFormat = "{0,14:" + Settings.TimeFormat + "}";
            // Zooplankton are taken to occupy the last classes of the Values array: with 30
            // classes and 2 zooplankton classes, class 0 is written from index 28.
            int baseclassidx = classCount - model.WQModule.SubModules.Zoop.Classes.Count;

            for (int clsId = 0; clsId < model.WQModule.SubModules.Zoop.Classes.Count; clsId++)
            {
                // One file per zooplankton class, named the same way as on reading.
                m_filename = string.Format("wqzoosr{0:D2}.inp", clsId + 1);
                string fileName = Path.Combine(strFolder, m_filename);
                try
                {
                    //Print Time Series Output created by from EEMS
                    using var fo = new StreamWriter(fileName.ToLower());
                    WriteZOOSRFileHeader(model, fo, m_filename, format);
                    // The format line comes from the first series only.
                    data[0].WriteSeriesFormats(fo);

                    for (int kk = 0; kk < model.WQModule.CWQSR.Count; kk++)  //File only lists time series in order of control file - sorting helps keep that order
                    {
                        // The number of series written follows the CWQSR count; any position past
                        // the end of data writes the first series again.
                        seriesIdx = kk < data.Count ? kk : 0;
                        WaterQualityDataSeries series = data[seriesIdx];
                        // Series with an empty name are left out of the file.
                        if (series != null && series.Name != "")
                        {
                            series.CheckWeighting(false, clsId);
                            WriteSeriesHeader(fo, series);

                            //Print the rows of the file
                            for (ii = 0; ii < series.RowCnt; ii++)
                            {
                                //Decimal dates or julian time
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    timeFormat = "{0,14:" + series.TimeFormat + "}";
                                }

                                fo.Write(timeFormat, series.Times[ii]);
                                //Print the values
                                if (series.IsWeighting)
                                {
                                    double avg = 0;
                                    double wts = 0;
                                    int cnt = 0;
                                    for (jj = 0; jj < series.ColCnt; jj++)
                                    {
                                        if (Math.Abs(series.Weights[jj]) > 1e-9)
                                        {
                                            // Dividing each column by its weight and averaging
                                            // over columns with a non-zero weight recovers the
                                            // single value: 3/0.3 and 7/0.7 give 10 and 10,
                                            // averaging to 10.
                                            avg += series.Values[clsId + baseclassidx, ii, jj] / series.Weights[jj];
                                            wts += series.Weights[jj];
                                            cnt++;
                                        }
                                    }

                                    // The averaged value uses the first column's format.
                                    fo.Write(" {0,9:" + series.Formats[0] + "}", avg / cnt);
                                }
                                else
                                {
                                    for (jj = 0; jj < series.ColCnt; jj++)
                                    {
                                        fo.Write(" {0,9:" + series.Formats[jj] + "}", series.Values[clsId + baseclassidx, ii, jj]);
                                    }
                                }

                                fo.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error on one class file is reported and the loop goes on to the next
                    // class.
                    Common.CommonLib.ShowReadWriteFileError(fileName, ex);
                }
            }
        }
    }
}
