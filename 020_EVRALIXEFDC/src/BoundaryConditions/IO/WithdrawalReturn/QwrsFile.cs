/*
 * Reads and writes the withdrawal/return time-series input file, keeping the series in the model's
 * QWRSR list. ReadCore skips leading comment lines and takes the column format from the first
 * line. It then reads series until a blank line, the end of the file or the configured count, and
 * afterwards realigns the water-quality columns through UpdateDataSeries when the model's IsWR102
 * flag is set. WriteToFile writes the header, then the column formats taken from the first series,
 * then every series in order. BuildColumnHeaders names the data columns from the model's active
 * constituents.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC.BoundaryConditions.IO.WithdrawalReturn
{
    public class QwrsFile : DataFileBase
    {
        private readonly Model _model;

        public override string FileName => "qwrs.inp";

        /// <summary>
        /// Only a positive configured series count triggers a read.
        /// </summary>
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries > 0;

        /// <summary>
        /// Uses the same non-empty test as the column-header line in BuildHeader and the early
        /// return in WriteToFile.
        /// </summary>
        public override bool ShouldWrite => _model.QWRSR != null && _model.QWRSR.Count > 0;

        public QwrsFile(Model model)
        {
            _model = model;
        }

        public override string BuildHeader(Enums.InputFormat format = Enums.InputFormat.EEMS10)
        {
            using (var sw = new StringWriter())
            {
                sw.WriteLine("*  {0} - TIME SERIES DATA WITHRAWAL/RETURN - Version: {1}", "qwrs.inp", 13f);
                sw.WriteLine("*  Project: " + _model.ProjectTitle);
                sw.WriteLine("*");
                sw.WriteLine("*   ISTYPE  - 0  Concentration addition is zero");
                sw.WriteLine("*             1  Concentration rise/fall specified in series ");
                sw.WriteLine("*   MQWSER  - Number of data point ins series");
                sw.WriteLine("*   TCQWSER - Time conversion multiplier");
                sw.WriteLine("*   TAQWRSR - Time conversion additive factor");
                sw.WriteLine("*   RMULADJ - Flow conversion multiplier");
                sw.WriteLine("*   ADDADJ  - Flow conversion additive factor");
                sw.WriteLine("*");
                sw.WriteLine("*  ISTYPE   MQWSR    TCQWRSR    TAQWRSR    RMULADJ    ADDADJ");
                sw.WriteLine("*");

                // The column header line depends on the loaded series, so it is left out when
                // there are none.
                if (_model.QWRSR != null && _model.QWRSR.Count > 0)
                {
                    sw.WriteLine(BuildColumnHeaders(_model));
                }

                return sw.ToString();
            }
        }

        public static string BuildColumnHeaders(Model model)
        {
            // At least one DYE column is always named: when the tracer module has no classes, the
            // header still shows DYE1.
            int ndye = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;

            using (var sw = new StringWriter())
            {
                // The leading asterisk marks the line as a comment, so the TIME column spans 14
                // characters while every other column is 10 wide.
                sw.Write("*{0,13}{1,10}{2,10}{3,10}", "TIME", "FLOW", "SAL", "TEM");
                for (int i = 1; i <= ndye; i++)
                    sw.Write("{0,10}", "DYE" + i.ToString());
                sw.Write("{0,10}", "SFL");
                for (int i = 1; i <= model.ChemFate.ClassCount; i++)
                    sw.Write("{0,10}", "TOX" + i.ToString());
                for (int i = 1; i <= model.NSED; i++)
                    sw.Write("{0,10}", "SED" + i.ToString());
                for (int i = 1; i <= model.NSND; i++)
                    sw.Write("{0,10}", "SND" + i.ToString());

                if (model.IsWaterQualityOn)
                {
                    var wqParams = Parameter.WaterQuality.WqParamHelpers.GetParametersWQ(!model.WQModule.IsWQ102, false);
                    // Names up to 20 water-quality parameters, starting at index 9 of the
                    // parameter list; a list of 25 entries yields only indices 9 to 24, which is
                    // 16 names.
                    for (int i = 0; i <= 19; i++)
                    {
                        if (i + 9 < wqParams.Length)
                            sw.Write("{0,10}", wqParams[9 + i].Name);
                    }

                    var phyto = model.WQModule.SubModules.Phyto;
                    var zoop = model.WQModule.SubModules.Zoop;
                    int algCount = 0;

                    // Algae columns count active classes only and are skipped entirely for WQ102;
                    // with classes active, inactive, active the names are ALG1 and ALG2.
                    if (phyto != null && !model.WQModule.IsWQ102)
                    {
                        for (int i = 0; i < phyto.Classes.Count; i++)
                        {
                            if (phyto.Classes[i].IsActive)
                            {
                                sw.Write("{0,10}", "ALG" + (algCount + 1).ToString());
                                algCount++;
                            }
                        }
                    }
                    if (zoop != null)
                    {
                        // The counter is reused and restarted, so zooplankton columns begin again
                        // at ZOO1.
                        algCount = 0;
                        for (int i = 0; i < zoop.Classes.Count; i++)
                        {
                            if (zoop.Classes[i].IsActive)
                            {
                                sw.Write("{0,10}", "ZOO" + (algCount + 1).ToString());
                                algCount++;
                            }
                        }
                    }
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Adjusts data series for WQ102 +3 chlorophyll insertion.
        /// </summary>
        public static void UpdateDataSeries(Model model)
        {
            var wq = model.WQModule;
            int nchla = 3;  // Added 3 chlorophylls
            
            if (model.QWRSR != null)
            {
                foreach (var item in model.QWRSR)
                {
                    // t1 is a clone that serves as scratch storage for the three chlorophyll
                    // columns before item is overwritten in place.
                    var t1 = item.Clone() as WithdrawlReturnDataSeries;

                    t1.ColCnt = nchla;
                    int oldcnt = item.ColCnt;

                    // The source columns start right after the four fixed columns and the tracer
                    // columns; with ClassCount 1 they are columns 5, 6 and 7, which are copied
                    // into t1 columns 0 to 2.
                    int indx = 4 + model.TracerModule.ClassCount;

                    // Build temp with 3-chl columns
                    for (int i = 0; i < 3; i++)
                    {
                        for (int ir = 0; ir < item.RowCnt; ir++)
                            t1.Values[ir, i] = item.Values[ir, indx];
                        indx++;
                    }

                    // Shove columns right, leaving 3 blanks after standard parameters
                    int c5 = 4 + model.TracerModule.ClassCount; // Index after standard parameters

                    // Trace with ClassCount 1, so c5 is 5: columns 5 to 22 take the value three
                    // columns to their right while that column is below the old count, and column
                    // 23 is zeroed. The remaining columns fall to the last branch, which reads t1
                    // at column i - 19 while i is below the old count; for columns 24 to 26 that
                    // is t1 columns 5 to 7.
                    for (int i = c5; i < c5 + 19 + nchla; i++)
                    {
                        if (i < c5 + 19 - 1 && i + 3 < oldcnt)
                        {
                            // Shift namelist (first 19 columns) and SOD
                            for (int ir = 0; ir < item.RowCnt; ir++)
                                item.Values[ir, i] = item.Values[ir, i + 3];
                        }
                        else if (i == c5 + 19 - 1)
                        {
                            // Leave SOD column empty
                            for (int ir = 0; ir < item.RowCnt; ir++)
                                item.Values[ir, i] = 0.0f;
                        }
                        else if (i < oldcnt)
                        {
                            // Move the 3-chl data from temporary storage
                            for (int ir = 0; ir < item.RowCnt; ir++)
                                item.Values[ir, i] = t1.Values[ir, i - 19];
                        }
                    }

                    // The new width counts the fixed and tracer columns, 19 water-quality slots
                    // and one column per algae and zooplankton group, e.g. 4 + 1 + 19 + 3 + 1 =
                    // 28.
                    item.ColCnt = 4 + model.TracerModule.ClassCount + 19 + model.NALGAE + model.NZOOP;
                }
            }
            
            // ReadCore calls this method only while IsWR102 is set, so clearing the flag keeps a
            // later read from shifting the columns again.
            wq.IsWR102 = false;
        }

        protected override void ReadCore(string filePath)
        {
            var nseries = _model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries;
            var list = _model.QWRSR;
            string s = "";
            string[] format = null;

            using (var fileStreamReader = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var fi = new StreamReader(fileStreamReader))
            {
                // Skip to the first useful data line
                do
                {
                    // The format is taken from the very first line read, even if that line is a
                    // comment. The loop stops on the first non-blank line whose first character is
                    // not a comment marker, and that line stays in s as the first series header.
                    string atline = fi.ReadLine();
                    s = atline.Trim();
                    if (format == null)
                    {
                        format = EFDC_Data.GetFormat(s);
                    }
                } while (!fi.EndOfStream && (string.IsNullOrEmpty(s) || Common.Parse.Comments.Contains(s[0])));

                // Read all other series in
                int n = 0;
                // Existing series are dropped, so a reread replaces the list rather than appending
                // to it.
                list.Clear();

                // A count of -1 reads until a blank line or the end of the file. A positive count
                // stops once that many series have been kept, and zero reads nothing.
                while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(s) && (nseries == -1 || (nseries > 0 && list.Count < nseries)))
                {
                    // n counts every header read, so a series with no rows still uses up an index;
                    // after the increment, n == 1 holds for the first series only.
                    var t = new WithdrawlReturnDataSeries(_model, n++);
                    t.ApplyFileFormats(format, n == 1);
                    t.ReadSeriesHeader(fi, s);

                    // Series with zero rows are neither read further nor kept.
                    if (t.RowCnt > 0)
                    {
                        t.ReadFromFile(fi);
                        list.Add(t);
                    }
                    // This is the next series header; a blank line here ends the loop.
                    s = fi.ReadLine();
                }
            }

            // Apply WQ102 series shifting
            if (_model.WQModule.IsWR102 && nseries > 0)
            {
                // Runs only after every series is loaded, because it rewrites each series' columns
                // in place.
                UpdateDataSeries(_model);
            }
        }

        protected override void WriteCore(string filePath, Enums.InputFormat format)
        {
            WriteToFile(_model.QWRSR, filePath, format);
        }

        public void WriteToFile(List<WithdrawlReturnDataSeries> data, string filePath, Enums.InputFormat format = Enums.InputFormat.EEMS10)
        {
            // No file is opened when there is no data.
            if (data == null || data.Count == 0)
            {
                return;
            }
            
            filePath = CheckFilePath(filePath, FileName);
            // The file name is lower-cased; the directories keep their case.
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine(FileHeader(format));
                // The column formats are written once, from the first series, ahead of all series.
                data[0].WriteSeriesFormats(sw);
                foreach (var item in data) 
                {
                    item.WriteToFile(sw);
                }
            }
        }
    }
}
