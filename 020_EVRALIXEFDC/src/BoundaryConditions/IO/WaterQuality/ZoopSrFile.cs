/*
 * Reads and writes the zooplankton concentration time series, one file per zooplankton class named
 * wqzoosrNN.inp, into a single shared list of multi-class concentration series. Each class file
 * fills one class slot of the same series: when a file is read and no series exists yet at an
 * index, it creates one, and otherwise it adds its class values to the series already there. When
 * reading, the class slot is the number in the file name plus 19 plus the algae count, minus one.
 * When writing, the zooplankton classes are taken from the last positions of the class dimension.
 * After reading, the water quality series count is set to the list's length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality
{
    public class ZoopSrFile
    {
        private readonly Model _model;

        public ZoopSrFile(Model model)
        {
            _model = model;
        }

        /// <summary>
        /// Each class file is read when importing, or otherwise when NWQCSR at the class index plus
        /// 19 is positive. For example, the second class (m = 1) reads wqzoosr02.inp and checks
        /// NWQCSR[20].
        /// </summary>
        public void ReadFromFile(List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount, int classCount, string workPath, bool import = false)
        {
            var zoop = _model.WQModule.SubModules.Zoop;
            var wq = _model.WQModule;

            for (var m = 0; m < zoop.Classes.Count; m++)
            {
                if (import || !import && wq.NWQCSR[m + 19] > 0)
                {
                    var fileName = $"wqzoosr{m + 1:D2}.inp";
                    ReadFromZooSrFile(data, type, layerCount, classCount, workPath, fileName);
                }
            }

            // This is set after all class files have been read, so it counts the series in the
            // merged list rather than in any one file.
            _model.WQModule.ControlData.NumberOfTimeSeries = data.Count;
        }

        public void ReadFromZooSrFile(List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strWorkPath, string filename)
        {
            var bErrorParsing = false; //Error notification
            var lHeader = new List<string>();
            // The first run of digits in the file name gives the class number, so "wqzoosr03.inp"
            // gives 3. With 4 algae classes, largest is 23 and the class slot read below is 3 + 23
            // - 1 = 25.
            var m = Parse.ParseInt(Regex.Match(filename, "\\d+").Value, 0);
            var largest = 19 + _model.NALGAE;
            var fi = Path.Combine(strWorkPath, filename);

            // A missing file is logged and skipped, leaving data unchanged for that class.
            if (!File.Exists(fi))
            {
                LimitedLogger.Log("Error: File {0} does not exist!", Path.GetFileName(filename));
                return;
            }

            var strData = "";
            string[] formats = null;
            LimitedLogger.Log("Reading " + filename);

            var first = 0;
            var iSeries = 0;
            try
            {
                using (var fileStream = new FileStream(fi, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var fs = new StreamReader(fileStream))
                {
                    // Every skipped line, plus the first series header that ends the loop, is
                    // collected into lHeader; GetFormat is tried on each line until it returns
                    // non-null.
                    do
                    {
                        var strLine = fs.ReadLine();
                        strData = strLine.Trim();
                        lHeader.Add(strData);

                        if (formats == null)
                        {
                            formats = EFDC_Data.GetFormat(strData);
                        }
                    }
                    while (!fs.EndOfStream && (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])));

                    iSeries = first;

                    // Series are read until a blank line or the end of the file, with no series
                    // count limit.
                    while (!fs.EndOfStream && !string.IsNullOrWhiteSpace(strData))
                    {
                        var bError = false;
                        // readOnly is true when no series exists yet at this index, so a new one
                        // is created; otherwise the series made by an earlier class file is
                        // reused. readLine is true for a new series or for an existing one with an
                        // empty name, and is passed to ReadSeriesHeader.
                        var readOnly = data.Count <= iSeries;
                        var dataItem = readOnly ? new ConcentrationDataSeries(DataSeriesType.CONSZER, layerCount, classCount, iSeries + 1) : data[iSeries];
                        var readLine = readOnly || String.IsNullOrEmpty(dataItem.Name);

                        bError = !dataItem.ReadSeriesHeader(fs, strData, readLine);

                        // On a failed header the error is logged only once per file, and the next
                        // line becomes the candidate header. iSeries is not advanced, so that
                        // header is matched to the same series index.
                        if (bError)
                        {
                            if (!bErrorParsing)
                            {
                                LimitedLogger.Log($"Error parsing series header or weights in one or more series in: {filename}");
                                bErrorParsing = true;
                            }

                            strData = fs.ReadLine();
                            continue;
                        }

                        // Formats are set only on series created here; reused series keep the
                        // formats from the file that created them.
                        if (readOnly)
                        {
                            dataItem.SetFormats(formats);
                        }

                        dataItem?.ReadOneClass(fs, m + largest - 1);

                        if (readOnly)
                        {
                            data.Add(dataItem);
                        }

                        strData = fs.ReadLine();
                        iSeries++;
                    }

                    // The last collected line is the first series header, so it is dropped to keep
                    // only the comment block. If reading throws, this removal is skipped, but the
                    // header is still stored below.
                    if (lHeader.Count > 0)
                        lHeader.RemoveAt(lHeader.Count - 1);
                }
            }
            catch (Exception e)
            {
                CommonLib.ShowReadWriteFileError(filename, e, true);
            }

            // The header is stored only under a key the water quality module already has; no new
            // key is added.
            if (_model.WQModule.header.ContainsKey(filename))
                _model.WQModule.header[filename] = string.Join(Environment.NewLine, lHeader.ToArray());
        }

        /// <summary>
        /// Writes one file per zooplankton class. Each file holds the series at every index of
        /// CWQSR, skipping null or unnamed ones. An empty list writes nothing, and a failure on one
        /// file is reported while the next class is still written.
        /// </summary>
        public void WriteToFile(List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFolder, InputFormat format = InputFormat.EEMS10)
        {
            if (data.Count == 0)
            {
                return;
            }

            // The default time format comes from Settings. Once a series with its own TimeFormat
            // is written, that format is kept for later series that have none.
            var strFormat = "{0,14:" + Settings.TimeFormat + "}";
            // Zooplankton classes occupy the last slots of the class dimension. For example,
            // classCount 24 with 2 zooplankton classes gives an offset of 22, so files 01 and 02
            // write slots 22 and 23.
            var classOffsert = classCount - _model.WQModule.SubModules.Zoop.Classes.Count;

            for (var n = 0; n < _model.WQModule.SubModules.Zoop.Classes.Count; n++)
            {
                var strFileName = $"wqzoosr{n + 1:D2}.inp";
                var fo = Path.Combine(strFolder, strFileName);

                try
                {
                    // The file name is lowercased; the folder keeps its case.
                    using (var fname = new StreamWriter(Path.Combine(Path.GetDirectoryName(fo), Path.GetFileName(fo).ToLower())))
                    {
                        WriteZooSrFileHeader(_model, fname, strFileName, format);
                        // The first series supplies the format line for each class file.
                        data[0].WriteSeriesFormats(fname);

                        for (var m = 0; m < _model.WQModule.CWQSR.Count; m++)
                        {
                            var series = data[m];

                            if (series == null || series.Name == "")
                            {
                                continue;
                            }

                            series.CheckWeighting(false, n);
                            series.WriteSeriesHeader(fname, format);

                            for (var k = 0; k < series.RowCnt; k++)
                            {
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    strFormat = "{0,14:" + series.TimeFormat + "}";
                                }

                                fname.Write(strFormat, series.Times[k]);

                                // Weighted series write one value, using the first column format.
                                // Each layer with a weight farther than 1e-9 from zero adds its
                                // value divided by its weight, and the sum is divided by the
                                // number of such layers. For example, weights 0.5 and 0.5 with
                                // values 2 and 2 give (4 + 4) / 2 = 4.
                                if (series.IsWeighting)
                                {
                                    double value = 0;
                                    double weight = 0;
                                    double weightCount = 0;

                                    for (var j = 0; j < series.ColCnt; j++)
                                    {
                                        if (Math.Abs(series.Weights[j]) > 1e-9)
                                        {
                                            value += series.Values[n + classOffsert, k, j] / series.Weights[j];
                                            weight += series.Weights[j];
                                            weightCount++;
                                        }
                                    }

                                    fname.Write(" {0,9:" + series.Formats[0] + "}", value / weightCount);
                                }
                                else
                                {
                                    // Unweighted series write one value per layer, each with its
                                    // own column format.
                                    for (var j = 0; j < series.ColCnt; j++)
                                    {
                                        fname.Write(" {0,9:" + series.Formats[j] + "}", series.Values[n + classOffsert, k, j]);
                                    }
                                }

                                fname.WriteLine();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fo, e, true);
                }
            }
        }

        /// <summary>
        /// The two characters after "zoosr" in the file name give the 1-based class index, so
        /// "wqzoosr02.inp" gives 2 and selects Classes[1], whose name goes in the title line.
        /// </summary>
        public static void WriteZooSrFileHeader(Model model, StreamWriter fo, string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var split = fileName.Split(new[] { "zoosr" }, StringSplitOptions.None);
            var classIndex = Parse.ParseInt(split[1].Substring(0, 2), 0);
            var className = model.WQModule.SubModules.Zoop.Classes[classIndex - 1].Name;

            fo.WriteLine("*  {0} - {1} - Version: {2}", fileName.ToUpper(), className, 13f);
            fo.WriteLine("*  Project: " + model.ProjectTitle);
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
    }
}
