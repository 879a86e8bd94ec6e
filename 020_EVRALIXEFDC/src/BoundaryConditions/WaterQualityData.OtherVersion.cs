using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Constants;
using Constants.Enums;
using EVRALIX.Common.Models;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Contains the logic to read and write WQCSRXX, CWQSRXX, SUNDAY and WQPSL files
    /// </summary>
    public class WaterQualityData : BCSeriesData
    {
        #region Header

        /// <summary>
        /// Parses one series header line into a TransportDataSeries. The first six numeric fields
        /// are the input type, row count, time scale, time offset, value scale and value offset. A
        /// positive input type switches the series to weighting mode, and the weights are then read
        /// from the next line of the stream.
        /// </summary>
        public static void ReadSeriesHeaderdelme(StreamReader fi, string strData, TransportDataSeries series, int clsid)
        {
            string strParse;
            // ParseDataLine returns the number of fields and splits the line into parts; any
            // trailing text comes back in strParse and becomes the series name.
            int cnt = InputUtilities.ParseDataLine(strData, out string[] parts, out strParse,signGroup:true);
            if (!strParse.IsNullOrWhiteSpace() || !strParse.IsNullOrEmpty())
            {
                series.Name = strParse;
            }

            // All six header fields are needed. A shorter line leaves every field unchanged and
            // only prints an error, so the series keeps whatever values it already had. Each parse
            // call is passed the field's current value.
            if (cnt > 5)
            {
                series.InType = Utilities.ParseInt(parts[0], series.InType, "");
                // The input type selects the layout. For example, InType 1 means one value per row
                // spread over the layers by weights, and InType 0 means one value per layer on
                // each row.
                series.IsWeighting = series.InType > 0;
                series.RowCnt = Utilities.ParseInt(parts[1], series.RowCnt, "");
                series.TimeScale = Utilities.ParseDblSafe(parts[2], series.TimeScale, "");
                series.TimeOffset = Utilities.ParseDblSafe(parts[3], series.TimeOffset, "");
                series.ValueScale = Utilities.ParseFltSafe(parts[4], series.ValueScale, "");
                series.ValueOffset = Utilities.ParseFltSafe(parts[5], series.ValueOffset, "");
            }
            else
            {
                Console.WriteLine("Error parsing series header: {0}", strData);
            }

            // In weighting mode the next data line must hold at least ColCnt weights. With fewer
            // fields, every weight is reset to 1.0 so values pass through unscaled. For example,
            // ColCnt 3 and the line "0.2 0.3" give the weights 1, 1, 1.
            if (series.IsWeighting)
            {
                int count = series.ColCnt;
                cnt = InputUtilities.ReadDataLine(fi, out parts, out strParse);
                if (parts.Length >= count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        series.Weights[i] = Utilities.ParseDblSafe(parts[i], series.Weights[i], "");
                    }
                }
                else
                {
                    Console.WriteLine("Error parsing weighting factors for series {0}", series.Name);
                    for (int i = 0; i < count; i++)
                    {
                        series.Weights[i] = 1.0;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Read any of the WQCSRXX.INP files
        /// </summary>
        /// <returns>The version of the water quality model the files belong to</returns>
        public static float ReadFromFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string workPath, IODiagnostic diag, string fileName = "allfiles", bool import = false)
        {
            // Default result for a 10.2 layout. The single-file branch replaces it with the
            // version text found by Read_WQ_PSL, which sets its out value to 0 when no version
            // line appears.
            float modelNumber = 10.2f;
            WaterQualityModule wqm = model.WQModule;
            // 1000 is the value Read_Section_WQControls stores when no settings file exists. It is
            // cleared here so the count starts from zero, and it is set again from data.Count once
            // reading ends.
            if (model.NCSER[8] == 1000)
            {
                model.NCSER[8] = 0;
            }

            // Number of base constituent series that come before the algae and zooplankton classes
            // in the wqcsr layout.
            int noAvgSeries = 19;
            //  Read all wws series files
            if (fileName.Equals("allfiles"))
            {
                // The non-10.2 layout uses one wqcsr file per base constituent plus one per algae
                // and zooplankton class. For example, 3 algae and 1 zooplankton class give 19 + 3
                // + 1 = 23 files, wqcsr01 to wqcsr23, limited by the length of NWQCSR.
                if (wqm != null && !wqm.IsWQ102)
                {
                    PhytoplanktonModule phytoModule = model.PhytoModule;
                    ZooplanktonModule zoopModule = model.ZoopModule;
                    int nPhyto = phytoModule != null ? phytoModule.NALGAE : 0;
                    int nZoop = zoopModule != null ? zoopModule.NZOOP : 0;
                    int nCWQSeries = noAvgSeries + nPhyto + nZoop;

                    for (int j = 0; j < nCWQSeries && j < wqm.NWQCSR.Length; j++)
                    {
                        // On import every file is tried; otherwise a file is read only when its
                        // class has a positive NWQCSR series count.
                        if (import || (!import && wqm.NWQCSR[j] > 0))
                        {
                            // The name goes into the shared EFDC_Data.m_filename so that error
                            // reports from ReadFromCWQSRFile name this file. D2 pads the number,
                            // so j = 0 gives wqcsr01.inp.
                            EFDC_Data.m_filename = $"wqcsr{j + 1:D2}.inp";
                            // nCWQSeries is passed as the class count so that each series created
                            // by the first file has a slot for every constituent, algae and
                            // zooplankton class.
                            ReadFromCWQSRFile(model, data, type, layerCount, nCWQSeries, workPath, diag, EFDC_Data.m_filename);
                        }
                    }
                    modelNumber = 10.3f;
                }
                else
                {
                    // The 10.2 layout reads cwqsrNN files, one per class, up to classCount and the
                    // length of NWQCSR.
                    for (int j = 0; j < classCount && j < wqm.NWQCSR.Length; j++)
                    {
                        if (import || (!import && wqm.NWQCSR[j] > 0))
                        {
                            EFDC_Data.m_filename = $"cwqsr{j + 1:D2}.inp";
                            ReadFromCWQSRFile(model, data, type, layerCount, classCount, workPath, diag, EFDC_Data.m_filename);
                        }
                    }
                    modelNumber = 10.2f;
                }
            }
            else  // Read an individual file
            {
                // The first run of digits in the file name, minus one, gives the zero-based class
                // index. For example, "wqcsr07.inp" gives 6.
                int serNumber = Regex.Match(fileName, @"\d+").Value.ToString().ParseInt(0, "") - 1;
                // Without import, the file is read only when its index lies within NWQCSR and that
                // class has series.
                if (import || (!import && serNumber.IsBetween(0, model.WQModule.NWQCSR.Length) && model.WQModule.NWQCSR[serNumber] > 0))
                {
                    // A single file goes through the point source reader, which clears data first
                    // and sets modelNumber from the file's version text.
                    Read_WQ_PSL(data, wqm, DataSeriesType.WaterQuality, layerCount, wqm.NWQV, Path.Combine(workPath, fileName), 2, null, out modelNumber);
                }
            }

            // The model's concentration series count follows the number of series now held in
            // data.
            model.NCSER[8] = data.Count;
            return modelNumber;
        }

        /// <summary>
        /// Read a specific WQ input file that contains cell weightings
        /// </summary>
        /// <param name="data">List of data series</param>
        /// <param name="type">type of data</param>
        /// <param name="filename">file name to read</param>
        public static void ReadFromCWQSRFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strWorkPath, IODiagnostic diag, string filename)
        {
            // Collects the leading comment block of the file, which is stored as the file's header
            // when the header dictionary already has an entry for this file name.
            List<string> comments = new List<string>();
            // The class number comes from the first digits of the file name. For example,
            // "cwqsr05.inp" gives 5, and ReadOneClass then fills class slot 4.
            int modelClassID = Regex.Match(filename, @"\d+").Value.ToString().ParseInt(0, "");       //  Get the class number from the file name
            bool header = false;
            // Algae series files are numbered after the 19 base constituents, so wqalgsr02 maps to
            // class 21 and slot 20. The file name must have at least seven characters, because
            // Substring throws otherwise and this call is outside the try block.
            if (filename.Substring(0, 7).ToLower() == "wqalgsr")     // it's an Algae Series
            {
                modelClassID += 19;
                header = true;
            }

            string fileName = Path.Combine(strWorkPath, filename);
            float size = 0;
            // A file of 10 bytes or fewer is handled like a missing file.
            if (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                size = fi.Length;
            }
            if (File.Exists(fileName) && size > 10)
            {
                string strData = "";
                string[] Formats = null;
                Console.WriteLine("Reading " + filename);

                // Open the spreadsheet file for reading.
                int clsIndx = 0;
                // Index of the series in data that the current header belongs to. It advances by
                // one for each series read from the file.
                int strtCell = 0;
                try
                {
                    using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open,
                                                                            FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // Skip all the blank spaces and the comment lines if present and read up to the beginning of the first weighting factor data
                        do
                        {
                            // Every line of the leading block, including the first non-comment
                            // line that ends the loop, is added to comments. That last entry is
                            // removed again after reading.
                            string str = sr.ReadLine();
                            strData = str.Trim();

                            comments.Add(strData);
                            // A "*FORMAT" line gives the output formats. Substring(8) skips the
                            // seven-character tag and the separator after it, and the rest is
                            // split into one format string per column.
                            if (strData.ToUpper().StartsWith("*FORMAT"))
                            {
                                Formats = (strData.Substring(8)).Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(strData) || Utilities.Comments.Contains(strData[0])));
                        // Start series at end of class series
                        strtCell = clsIndx;
                        // Each pass reads one series: strData holds its header line, and
                        // ReadOneClass reads RowCnt value rows. A blank line or the end of the
                        // stream ends the file.
                        while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(strData))
                        {
                            // The first file that reaches a series position creates the series
                            // there. Later files reuse it and fill their own class slot. For
                            // example, wqcsr01 creates series 0 to N-1, and wqcsr02 adds class
                            // slot 1 to each of them.
                            if (data.Count <= strtCell)
                            {
                                // The last constructor argument, 2, matches the IWQPSL value set
                                // on reused series.
                                WaterQualityDataSeries series = new WaterQualityDataSeries(layerCount, classCount, strtCell + 1, 2);
                                // Formats are applied only to the series at position clsIndx + 1.
                                // UpdateFormat is set when the file had no *FORMAT line.
                                if (strtCell == clsIndx + 1)
                                {
                                    EFDC_Data.SetFormats(series, Formats);
                                    series.UpdateFormat = Formats == null;
                                }
                                // For a new series the header is read with the final flag set. For
                                // a reused series the flag is set only for algae files whose
                                // series has no name yet.
                                BCSeriesData.ReadSeriesConfig(sr, strData, series, true);
                                ReadOneClass(sr, series, modelClassID - 1);
                                data.Add(series);
                            }
                            else
                            {
                                // Series created by an earlier file; only its class slot for this
                                // file is overwritten.
                                WaterQualityDataSeries series = data[strtCell];
                                series.IWQPSL = 2;
                                BCSeriesData.ReadSeriesConfig(sr, strData, series, header && string.IsNullOrEmpty(series.Name));
                                if (series != null)
                                {
                                    ReadOneClass(sr, series, modelClassID - 1);
                                }
                            }
                            // The line after the value rows is either the next series header or
                            // the blank line that ends the loop.
                            strData = sr.ReadLine();
                            strtCell++;
                        }
                        // Drops the first series header that the skip loop added, so only the
                        // leading comment lines remain.
                        comments.RemoveAt(comments.Count() - 1);
                    }
                }
                catch (Exception ex)
                {
                    // EFDC_Data.m_filename names the file that ReadFromFile set before this call.
                    CommonLib.ShowReadWriteFileError(EFDC_Data.m_filename, ex);
                }
                // The header is updated only for file names already present in the dictionary; no
                // new entries are added.
                if (model.WQModule.header.ContainsKey(filename))
                {
                    model.WQModule.header[filename] = string.Join(Environment.NewLine, comments.ToArray());
                }
            }
            else
            {
                // A missing or tiny file is reported only for 10.2 models and classes below 22;
                // any other class is skipped silently.
                if (model.WQModule.IsWQ102 == true && modelClassID < 22)
                {
                    Console.WriteLine("Error: File {0} does not exist!", Path.GetFileName(filename));
                    return;
                }
            }
        }

        /// <summary>
        /// This will update the WD from 3.3.8 to 3.7.0
        /// Update algae and zoo.
        /// every file that wasn't cwqsr01,02,03, and 004 has algae/zoo
        /// </summary>
        /// <param name="model"></param>
        public static void UpdateAlgaeDataSeries(Model model)
        {
            // Converts the series in CWQSR, PSLSRC and PSLSR from a layout with algae in class
            // slots 0 to 2 to a layout with the 19 base constituents first and the algae classes
            // after them. The three loops repeat the same steps on different lists.
            WaterQualityModule wqModule = model.WQModule;

            // First of the three source algae slots that are read.
            int SArray = 0;
            // Number of algae classes; it sets how many slots past 18 the shift loop visits.
            int Nphyto = model.NALGAE;
            WaterQualityDataSeries CWQ = null;

            // Series index passed to each scratch series; it is reset before each list.
            int II = 0;
            List<WaterQualityDataSeries> CWQSR = new List<WaterQualityDataSeries>();

            foreach (WaterQualityDataSeries sr in wqModule.CWQSR)
            {
                int colCount = sr.ColCnt;
                int classCount = sr.ClassCnt;

                // Scratch copy that holds the algae slots while the shift below overwrites them in
                // sr.
                CWQ = new WaterQualityDataSeries(colCount, classCount, II, 2);
                CWQ.CloneSeries(sr);

                {
                    // The scratch series keeps one slot per algae class.
                    CWQ.ClassCnt = Nphyto;
                    int II_0 = 0;
                    // Copies each of the old slots 0 to 2 whose class has a positive ISTRWQ into
                    // the next free scratch slot. For example, if only classes 0 and 2 qualify,
                    // scratch slot 0 gets old slot 0 and scratch slot 1 gets old slot 2.
                    for (int K = SArray; K < SArray + 3; K++)
                    {
                        if (wqModule.IsWQ102)
                        {
                            if (wqModule.Classes[K].ISTRWQ > 0)
                            {
                                for (int J = 0; J < sr.RowCnt; J++)
                                {
                                    for (int I = 0; I < colCount; I++)
                                    {
                                        CWQ.Values[II_0, J, I] = sr.Values[K, J, I];
                                    }
                                }
                                II_0++;
                            }
                        }
                    }
                    // When IDNOTRVA is positive and the old series has more than 21 classes, old
                    // slot 21 is kept as the next scratch slot after the copied algae.
                    if (wqModule.IDNOTRVA > 0 && classCount > 21)
                    {
                        for (int J = 0; J < sr.RowCnt; J++)
                        {
                            for (int I = 0; I < colCount; I++)
                            {
                                CWQ.Values[II_0, J, I] = sr.Values[21, J, I];
                            }
                        }
                        II_0++;
                    }
                    // Reassign cells in WQV
                    for (int K = 0; K < 19 + Nphyto; K++)
                    {
                        // Moves each base constituent down three slots, so old slot 3 becomes slot
                        // 0 and old slot 20 becomes slot 17. Ascending K reads slot K + 3 before
                        // that slot is itself overwritten.
                        if (K < 18 && K + 3 < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = sr.Values[K + 3, J, I];
                                }
                            }
                        }
                        else if (K == 18)
                        {
                            // Slot 18, which would otherwise take old slot 21, is cleared. When
                            // IDNOTRVA is positive, old slot 21 was already saved in the scratch
                            // series.
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = 0;
                                }
                            }
                        }
                        else if (K < classCount)
                        {
                            // Slots from 19 onward get the scratch algae in order, so slot 19
                            // takes scratch slot 0. Only slots below the old class count are
                            // written.
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = CWQ.Values[K - 19, J, I];
                                }
                            }
                        }
                    }
                    // The class count now covers the 19 base constituents plus every algae and
                    // zooplankton class.
                    sr.ClassCnt = 19 + model.NALGAE + model.NZOOP;

                    II++;
                }
            }
            // The point source concentration series get the same slot remapping; the scratch
            // copies use the module's IWQPSL.
            II = 0;
            foreach (WaterQualityDataSeries sr in wqModule.PSLSRC)
            {

                int colCount = sr.ColCnt;
                int classCount = sr.ClassCnt;

                CWQ = new WaterQualityDataSeries(colCount, classCount, II, wqModule.IWQPSL);
                CWQ.CloneSeries(sr);
                {
                    // Same scratch setup as for CWQSR: one slot per algae class.
                    CWQ.ClassCnt = Nphyto;
                    int II_0 = 0;

                    for (int K = SArray; K < SArray + 3; K++)
                    {
                        if (wqModule.IsWQ102)
                        {
                            if (wqModule.Classes[K].ISTRWQ > 0)
                            {
                                for (int J = 0; J < sr.RowCnt; J++)
                                {
                                    for (int I = 0; I < colCount; I++)
                                    {
                                        CWQ.Values[II_0, J, I] = sr.Values[K, J, I];
                                    }
                                }
                                II_0++;
                            }
                        }
                    }
                    // Old slot 21 is kept as in the CWQSR pass.
                    if (wqModule.IDNOTRVA > 0 && classCount > 21)
                    {
                        for (int J = 0; J < sr.RowCnt; J++)
                        {
                            for (int I = 0; I < colCount; I++)
                            {
                                CWQ.Values[II_0, J, I] = sr.Values[21, J, I];
                            }
                        }
                        II_0++;
                    }
                    // Reassign cells in WQV
                    for (int K = 0; K < 19 + Nphyto; K++)
                    {
                        // Same downward shift by three slots.
                        if (K < 18 && K + 3 < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = sr.Values[K + 3, J, I];
                                }
                            }
                        }
                        else if (K == 18)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = 0;
                                }
                            }
                        }
                        else if (K < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = CWQ.Values[K - 19, J, I];
                                }
                            }
                        }
                    }
                    II++;
                    // New class count, matching the CWQSR pass.
                    sr.ClassCnt = 19 + model.NALGAE + model.NZOOP;
                }
            }

            II = 0;
            // The point source loading series get the same remapping.
            foreach (WaterQualityDataSeries sr in wqModule.PSLSR)
            {

                int colCount = sr.ColCnt;
                int classCount = sr.ClassCnt;

                CWQ = new WaterQualityDataSeries(colCount, classCount, II, wqModule.IWQPSL);
                CWQ.CloneSeries(sr);
                {
                    CWQ.ClassCnt = Nphyto;
                    int II_0 = 0;

                    for (int K = SArray; K < SArray + 3; K++)
                    {
                        if (wqModule.IsWQ102)
                        {
                            if (wqModule.Classes[K].ISTRWQ > 0)
                            {
                                for (int J = 0; J < sr.RowCnt; J++)
                                {
                                    for (int I = 0; I < colCount; I++)
                                    {
                                        CWQ.Values[II_0, J, I] = sr.Values[K, J, I];
                                    }
                                }
                                II_0++;
                            }
                        }
                    }
                    // Old slot 21 is kept as in the other passes.
                    if (wqModule.IDNOTRVA > 0 && classCount > 21)
                    {
                        for (int J = 0; J < sr.RowCnt; J++)
                        {
                            for (int I = 0; I < colCount; I++)
                            {
                                CWQ.Values[II_0, J, I] = sr.Values[21, J, I];
                            }
                        }
                        II_0++;
                    }

                    // Reassign cells in WQV
                    for (int K = 0; K < 19 + Nphyto; K++)
                    {
                        // Same downward shift by three slots.
                        if (K < 18 && K + 3 < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = sr.Values[K + 3, J, I];
                                }
                            }
                        }
                        else if (K == 18)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = 0;
                                }
                            }
                        }
                        else if (K < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = CWQ.Values[K - 19, J, I];
                                }
                            }
                        }
                    }
                    II++;
                    // New class count, matching the other passes.
                    sr.ClassCnt = 19 + model.NALGAE + model.NZOOP;

                }

            }
        }

        //Update read for 3.3.8 to Algae + Zoos.
        public static void UpdateAlgaeDataSeries(Model model, List<WaterQualityDataSeries> tCWQSR)
        {
            // Remaps the given list in place, choosing the algae slots by each phytoplankton
            // class's group_index instead of by ISTRWQ.
            WaterQualityModule wqModule = model.WQModule;

            int Nphyto = model.NALGAE;
            WaterQualityDataSeries CWQ = null;
            int II = 0;
            int SArray = 0;
            // Each series is handled on its own: scratch copy, algae selection, then the shift by
            // three slots.
            foreach (WaterQualityDataSeries sr in tCWQSR)
            {
                int colCount = sr.ColCnt;
                int classCount = sr.ClassCnt;
                CWQ = new WaterQualityDataSeries(colCount, classCount, II, 2);
                CWQ.CloneSeries(sr);
                {
                    // Scratch capacity equals the algae class count, and the copy loops stop once
                    // that many slots are filled.
                    CWQ.ClassCnt = Nphyto;
                    int II_0 = 0;
                    //0-2 are Carbon.
                    foreach (PhytoplanktonClass pc in model.PhytoModule.Classes)
                    {
                        // Classes with group_index 1 to 3 take old slot group_index - 1. For
                        // example, classes with groups 2, 0 and 1 fill scratch slot 0 from old
                        // slot 1 and slot 1 from old slot 0; the group 0 class is skipped.
                        if (wqModule.IsWQ102 && pc.group_index > 0 && pc.group_index < 4)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount && II_0 < CWQ.ClassCnt; I++)
                                {
                                    CWQ.Values[II_0, J, I] = sr.Values[pc.group_index - 1, J, I];
                                }

                            }
                            II_0++;
                        }
                    }
                    // Old slot 21 follows the algae in the scratch series when IDNOTRVA is
                    // positive, as long as a scratch slot is left.
                    if (wqModule.IDNOTRVA > 0 && classCount > 21)
                    {
                        for (int J = 0; J < sr.RowCnt; J++)
                        {
                            for (int I = 0; I < colCount && II_0 < CWQ.ClassCnt; I++)
                            {
                                CWQ.Values[II_0, J, I] = sr.Values[21, J, I];
                            }
                        }
                        II_0++;
                    }
                    // Reassign cells in WQV
                    for (int K = 0; K < 19 + Nphyto; K++)
                    {
                        // Base constituents move down three slots in ascending order, so each
                        // source slot is read before it is overwritten.
                        if (K < 18 && K + 3 < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = sr.Values[K + 3, J, I];
                                }
                            }
                        }
                        else if (K == 18)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = 0;
                                }
                            }
                        }
                        else if (K < classCount)
                        {
                            for (int J = 0; J < sr.RowCnt; J++)
                            {
                                for (int I = 0; I < colCount; I++)
                                {
                                    sr.Values[K, J, I] = CWQ.Values[K - 19, J, I];
                                }
                            }
                        }
                    }
                    // New class count: 19 base constituents plus every algae and zooplankton
                    // class.
                    sr.ClassCnt = 19 + model.NALGAE + model.NZOOP;

                    II++;
                }
            }
        }

        /// <summary>
        /// Read one class the file
        /// </summary>
        /// <param name="fi">Reference to the file stream</param>
        /// <param name="series">Reference to the data series object</param>
        /// <param name="clsId">The wq class column number</param>
        public static void ReadOneClass(StreamReader fi, WaterQualityDataSeries series, int clsId)
        {
            // Reads RowCnt value rows of one series into class slot clsId. Rows that are null or
            // too short leave that row's time and values as they were. Formats are detected from
            // the first 100 rows and then applied with GetFormat.
            string strData = "";
            int colCnt = series.ColCnt;
            int lastValueFormat = 0;
            int[] valueFormat = new int[colCnt];
            // The starting format codes come from the series and replace the array allocated just
            // above.
            valueFormat = series.InitValueFormat();
            for (int i = 0; i < series.RowCnt; i++)
            {
                strData = fi.ReadLine();
                if (strData != null)
                {
                    // Fields are split on the shared separators, and empty entries from repeated
                    // separators are dropped.
                    string[] parts = strData.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    // A weighted row holds a time and one value, which is spread over the layers
                    // by the series weights.
                    if (series.IsWeighting)
                    {
                        // A weighted row needs a time and a value; a row with a single field is
                        // skipped.
                        if (parts.Length > 1)
                        {
                            series.Times[i] = parts[0].ParseDblSafe(series.Times[i], "");
                            for (int j = 0; j < colCnt; j++)
                            {
                                // Each layer gets weight × value. For example, the weights 0.5 and
                                // 0.5 and the value 4 store 2 and 2; WriteToFile divides by the
                                // weights again to recover 4.
                                series.Values[clsId, i, j] = (float)(series.Weights[j] * parts[1].ParseFltSafe(0.0f, ""));
                                // Only the first 100 rows feed format detection, which bounds the
                                // cost on long series.
                                if (i < 100)
                                {
                                    series.GetFormat(parts[1].ToString(), lastValueFormat, valueFormat[j], ref series.Formats[j]);
                                }
                            }
                        }
                    }
                    else if (parts.Length > colCnt)
                    {
                        // A per-layer row needs the time plus one value for each layer, so more
                        // fields than ColCnt.
                        series.Times[i] = parts[0].ParseDblSafe(series.Times[i], "");
                        for (int j = 0; j < colCnt; j++)
                        {
                            // Field j + 1 goes to layer j, because field 0 is the time.
                            series.Values[clsId, i, j] = parts[j + 1].ParseFltSafe(0.0f, "");
                            if (i < 100)
                            {
                                series.GetFormat(parts[j + 1].ToString(), lastValueFormat, valueFormat[j], ref series.Formats[j]);
                            }
                        }
                    }
                }
            }

            // Applies the collected format codes to class slot clsId.
            series.GetFormat(valueFormat, false, clsId);
        }

        #region Write 

        /// <summary>
        /// Write the sunday file
        /// </summary>
        public static void Write_WQ_Sunday(Model model, TransportDataSeries data, DataSeriesType type, int layerCount, string filePath, IODiagnostic diag)
        {
            int j;
            // Default time format; it is replaced when the series has its own TimeFormat.
            string strFrmt = EFDC_Data.TimeFormat();

            // Builds the output path with "sunday.inp" as the file name.
            filePath = EFDC_Data.CheckFilePath(filePath, "sunday.inp", null);

            try
            {
                // The path is lowercased before the file is created.
                using (StreamWriter fo = new StreamWriter(filePath.ToLower()))
                {
                    fo.WriteLine("*  {0} - {1} - Version: {2}", "sunday.inp", "SUNDAY DATA", EFDC_Data.Version);
                    fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*");
                    fo.WriteLine("*  NSUNDAY,TCSUNDAY, TASUNDAY,RMULADJ,ADDADJ");
                    // Header line: row count, time scale, time offset, value scale and value
                    // offset, in fixed-width columns.
                    fo.WriteLine("{0,14:D} {1,9:F3} {2,9:F4} {3,9:F4} {4,9:F4}", data.RowCnt, data.TimeScale, data.TimeOffset, data.ValueScale, data.ValueOffset);
                    for (int i = 0; i < data.RowCnt; i++)
                    {
                        // The only series written is the one passed in.
                        TransportDataSeries series = data;
                        if (series != null && series.Name != "")
                        {

                            for (i = 0; i < series.RowCnt; i++)
                            {
                                // The series' own time format, if set, overrides the default for
                                // every row.
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    strFrmt = "{0,14:" + series.TimeFormat + "}";
                                }

                                fo.Write(strFrmt, series.Times[i]);

                                // Writes each column value with its column format, so Formats must
                                // hold at least ColCnt entries.
                                for (j = 0; j < series.ColCnt; j++)
                                {
                                    fo.Write(" {0,9:" + series.Formats[j] + "}", series.Values[i, j]);
                                }

                                fo.WriteLine();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }

        /// <summary>
        /// Reads sunday.inp, or the file named in WQC51[4] when sunday.inp is missing, into the
        /// given series. Times are converted to days and the first column is adjusted by the value
        /// scale and offset.
        /// </summary>
        public static void Read_WQ_SUNDAY(WaterQualityModule wq, TransportDataSeries series, DataSeriesType type, string strPath, IODiagnostic diag)
        {
            string strFile = EFDC_Data.CheckFilePath(strPath, "sunday.inp", null);
            if (!File.Exists(strFile))
            {
                // Fallback file name from the module's WQC51 list.
                strFile = System.IO.Path.Combine(strPath, wq.WQC51[4]);
            }
            if (File.Exists(strFile))
            {
                string strData = "";
                string[] parts;
                string[] Formats = null;
                // The message uses the shared EFDC_Data.m_filename, not strFile.
                Console.WriteLine("Reading " + EFDC_Data.m_filename);
                try
                {
                    using (StreamReader fi = new StreamReader(new FileStream(strFile, FileMode.Open,
                                                                          FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // Skip all the blank spaces and the comment lines if present and read up to the beginning of the first weighting factor data
                        do
                        {
                            // Reads up to the first non-comment line and keeps any *FORMAT list
                            // found on the way.
                            strData = fi.ReadLine().Trim();
                            if (strData.ToUpper().StartsWith("*FORMAT"))
                            {
                                Formats = (strData.Substring(8)).Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Utilities.Comments.Contains(strData[0])));

                        // Only the first header is read with newSeries set.
                        bool newSeries = true;
                        // Every pass reads a header and its rows into the same series object.
                        while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(strData))   //Read Each individual series
                        {
                            EFDC_Data.ReadSeriesHeader(fi, newSeries, strData, series);

                            EFDC_Data.SetFormats(series, Formats);
                            for (int i = 0; i < series.RowCnt; i++)
                            {
                                strData = fi.ReadLine();
                                if (strData != null)
                                {
                                    parts = strData.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    // Time in days = TimeScale × (raw time + TimeOffset) / 86400.
                                    // For example, TimeScale 3600 and raw time 12 give 0.5 days.
                                    series.Times[i] = ((series.TimeScale * (parts[0].ParseDblSafe(0, "") + series.TimeOffset)) / 86400.0);
                                    series.Values[i, 0] = parts[1].ParseFltSafe(0, "");
                                    // The second column is stored without scale or offset.
                                    series.Values[i, 1] = parts[2].ParseFltSafe(0, "");
                                    // The first column becomes (value + ValueOffset) × ValueScale.
                                    // For example, value 10, offset 2 and scale 0.5 give 6. The
                                    // value passes through a string round trip before it is
                                    // stored.
                                    series.Values[i, 0] = (((series.Values[i, 0] + series.ValueOffset) * series.ValueScale).ToString()).ParseFltSafe(0, "");
                                }
                            }
                            newSeries = false;
                        }

                        // The scales and offsets are reset to identity because times and values
                        // are already converted; otherwise a later write and reread would apply
                        // them twice.
                        series.TimeScale = 86400;
                        series.TimeOffset = 0;
                        series.ValueOffset = 0.0f;
                        series.ValueScale = 1.0f;
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(EFDC_Data.m_filename, ex);
                }
            }
            else
            {
                // A missing file is reported under EFDC_Data.m_filename.
                Console.WriteLine("Error: File {0} does not exist!", Path.GetFileName(EFDC_Data.m_filename));
                return;
            }
        }

        /// <summary>
        /// This will read the wqpslc.inp (WQPSL)
        /// </summary>
        /// <returns>The number of series read</returns>
        public static int Read_WQ_PSL(List<WaterQualityDataSeries> Data, WaterQualityModule wqModule, DataSeriesType type, int LayerCount, int ClassCount, string fileName, int IWQPSL, IODiagnostic diag, out float versionfile)
        {
            // Counts every series header read, including series with no rows, which are not added
            // to Data.
            int SeriesCount = 0;
            string[] Formats = null;

            // Data is cleared up front, so a missing file leaves the list empty.
            Data.Clear();
            // Stays 0 unless a comment line contains "version:".
            versionfile = 0.0f;
            if (!File.Exists(fileName))
            {
                Console.WriteLine("Error: The file <" + Path.GetFileName(EFDC_Data.m_filename) + "> does not exist!");
                return 0;
            }

            string strData = "";

            Console.WriteLine("Reading " + Path.GetFileName(fileName));

            try
            {
                // Open the spreadsheet file for reading.
                using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open,
                                                                FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skip all the blank lines read up to the beginning of the first time step
                    do
                    {
                        // Leading comments are scanned both for a format list and for version
                        // text.
                        strData = fi.ReadLine().Trim();
                        // GetFormat is tried on each leading line until it returns a list.
                        if (Formats == null)
                        {
                            Formats = EFDC_Data.GetFormat(strData);
                        }

                        if (strData.ToLower().IndexOf("version:") >= 0)
                        {
                            versionfile = EFDC_Data.GetVersion(strData.ToLower());
                        }
                    }
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Utilities.Comments.Contains(strData[0])));

                    int cnt = 0;

                    int nSeries = 0;
                    bool newSeries = true;
                    // Each pass reads one series: a header followed by RowCnt time steps of three
                    // lines each.
                    while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(strData))
                    {
                        // The series holds NWQV + 1 classes and uses only column 0 of each class.
                        WaterQualityDataSeries werr = new WaterQualityDataSeries(LayerCount, (wqModule.NWQV + 1), nSeries, IWQPSL);
                        SeriesCount += 1;

                        EFDC_Data.SetFormats(werr, Formats);
                        // The header is parsed into a temporary EFDC_DataSeries, and its fields
                        // are copied to the water quality series.
                        EFDC_DataSeries series = new EFDC_DataSeries(nSeries);
                        EFDC_Data.ReadSeriesHeader(fi, newSeries, strData, series);
                        werr.Name = series.Name;
                        werr.RowCnt = series.RowCnt;
                        werr.TimeScale = series.TimeScale;
                        werr.TimeOffset = series.TimeOffset;
                        // Marks series read while the shared file name is wqpslc.inp.
                        werr.isUpdated = Path.GetFileName(EFDC_Data.m_filename) == "wqpslc.inp";

                        // A zero scale turns every value into zero in the adjustment below.
                        if (series.ValueScale == 0)
                        {
                            Console.WriteLine("Warning value scale is zero for {0} series '{1}'", Utilities.GetDescription(werr.Type), werr.Name);
                        }
                        // Every class slot receives the same header scale and offset.
                        for (int JJ = 0; JJ < werr.ClassCnt; JJ++)
                        {
                            werr.ValueScale[JJ] = series.ValueScale;
                            werr.ValueOffset[JJ] = series.ValueOffset;
                        }
                        string[] part;
                        for (int i = 0; i < werr.RowCnt; i++)
                        {
                            // ReadDataLine returns the field count, and strData receives the raw
                            // line.
                            cnt = InputUtilities.ReadDataLine(fi, out part, out strData);
                            if (cnt > 0)
                            {
                                // Time in days = TimeScale × (raw time + TimeOffset) / 86400. For
                                // example, TimeScale 86400, raw time 2 and offset 0.5 give 2.5
                                // days.
                                werr.Times[i] = series.TimeScale * (part[0].ParseDblSafe(0, "") + series.TimeOffset);
                                werr.Times[i] = werr.Times[i] / 86400;
                                // The first line of a step holds the time and values 1 to 7; the
                                // second and third lines are read only when the first line has
                                // more than seven fields.
                                if (cnt > 7)
                                {
                                    //first 7 values
                                    for (int JJ = 0; JJ < 7; JJ++)
                                    {
                                        werr.Values[JJ, i, 0] = part[JJ + 1].ParseFltSafe(0, "");
                                    }
                                    //next 7 values
                                    cnt = InputUtilities.ReadDataLine(fi, out part, out strData);
                                    // The second line fills slots 7 to 13 when it has at least
                                    // seven values.
                                    if (cnt >= 7)
                                    {
                                        for (int JJ = 0; JJ < 7; JJ++)
                                        {
                                            werr.Values[JJ + 7, i, 0] = part[JJ].ParseFltSafe(0, "");
                                        }
                                    }
                                    cnt = InputUtilities.ReadDataLine(fi, out part, out strData);

                                    // The third line fills slots from 14 up to ClassCount. For
                                    // example, ClassCount 21 allows up to 8 values, for slots 14
                                    // to 21; a line with more fields than that is ignored.
                                    if ((cnt).IsBetween(0, ClassCount + 1 - 14))
                                    {
                                        for (int JJ = 14; JJ < ClassCount + 1; JJ++)
                                        {
                                            if (JJ - 14 < cnt)
                                            {
                                                werr.Values[JJ, i, 0] = part[JJ - 14].ParseFltSafe(0, "");
                                            }
                                        }
                                    }
                                    // Applies (value + offset) × scale to every slot of this step.
                                    for (int JJ = 0; JJ < ClassCount + 1; JJ++)
                                    {
                                        werr.Values[JJ, i, 0] = ((werr.Values[JJ, i, 0] + series.ValueOffset) * series.ValueScale);
                                    }
                                }
                            }
                        }
                        // Values are already converted, so the time scale is reset to days and
                        // slot 0's value scale and offset to identity.
                        werr.TimeScale = 86400;
                        werr.TimeOffset = 0;
                        werr.ValueOffset[0] = 0.0f;
                        werr.ValueScale[0] = 1.0f;

                        // Series without rows are counted in SeriesCount but are not kept.
                        if (werr.RowCnt > 0)
                        {
                            Data.Add(werr);
                        }
                        // Reads the line after the last step, which is the next header or the
                        // blank line that ends the loop.
                        strData = fi.ReadLine();
                        newSeries = false;
                        nSeries++;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(EFDC_Data.m_filename, ex);
            }
            return SeriesCount;
        }

        /// <summary>
        /// Reads the Point sources
        /// </summary>
        /// <param name="LayerCount"></param>
        /// <param name="ClassCount"></param>
        public static void Read_WQ_PointSources(Model model, DataSeriesType type, int LayerCount, int ClassCount, string strWorkPath, IODiagnostic diag, bool import = false)
        {
            // Reads the point source loading file when IWQPSL is 1 and then links each point
            // source to its flow series.
            int[] nWQVKey = new int[model.WQModule.NWQPS];
            List<BcFlowCell> fBCCells = new List<BcFlowCell>();
            float versionfile = 0;
            WaterQualityModule wqm = model.WQModule;
            if (wqm.IWQPSL == 1)
            {
                EFDC_Data.m_filename = "wqpsl.inp";

                string strFile = Path.Combine(strWorkPath, EFDC_Data.m_filename);
                // The series count is set from NPSTMSR even when the file turns out to be missing.
                model.NCSER[8] = wqm.NPSTMSR;
                if (!File.Exists(strFile))
                {
                    return;
                }
                // Without import, the file is read only when the module expects point source
                // series.
                if (import || (!import && wqm.NPSTMSR > 0))
                {
                    // Reads into PSLSR with one layer and NWQV classes, using IWQPSL 1.
                    Read_WQ_PSL(wqm.PSLSR, wqm, DataSeriesType.WaterQuality, 1, wqm.NWQV, strFile, 1, diag, out versionfile);
                }
                // Runs whenever the file exists, even when the read was skipped.
                MassLoading_UpdateFlowseries(model);
            }
        }

        /// <summary>
        /// After importing flow time series onto the WQ object, assign flow series its associated point series info
        /// </summary>
        /// <param name="model"></param>
        private static void MassLoading_UpdateFlowseries(Model model)
        {
            // Gives each point source with no flow series yet the IQSERQ of the first flow
            // boundary cell at the same I, J position.
            bool flowMatch;
            int matchCount = 0;
            int comp = 0;
            int size = 0;
            WaterQualityModule wqModule = model.WQModule;
            for (int i = 0; i < wqModule.NWQPS; i++)
            {
                // Matching happens only when psCells holds at least NWQPS entries.
                if (wqModule.NWQPS <= wqModule.psCells.Count)
                {
                    flowMatch = false;
                    for (int j = 0; j < model.BcGroupFlow.Count; j++)
                    {
                        matchCount++;
                        BoundaryGroup bg = model.BcGroupFlow[j];
                        comp = 0;
                        for (int k = 0; k < bg.Cells.Count; k++)
                        {
                            BcFlowCell flow = bg.Cells[k] as BcFlowCell;
                            comp++;
                            // A source that already has a QSeries is left unchanged.
                            if (flow.IPS == wqModule.psCells[i].I && flow.JPS == wqModule.psCells[i].J && wqModule.psCells[i].QSeries == 0)
                            {
                                flowMatch = true;
                                wqModule.psCells[i].QSeries = flow.IQSERQ;
                                break;
                            }

                        }
                        // Stops at the first group that gives a match.
                        if (flowMatch)
                        {
                            break;
                        }

                    }

                }
            }
        }
        /// <summary>
        /// Read in sdt_secWQControls from the input file
        /// </summary>
        /// <param name="filePath">Reference to the file location</param>
        public static void Read_Section_WQControls(Model model, string filePath)
        {
            // Falls back to EFDC.DS in the model's work path.
            if (!File.Exists(filePath))
            {
                filePath = Path.Combine(model.WorkPath, "EFDC.DS");
            }
            if (!File.Exists(filePath))
            {
                // 1000 tells ReadFromFile that no settings file was found; it resets the count to
                // zero.
                model.NCSER[8] = 1000;
            }
            if ((!System.IO.File.Exists(filePath) || model == null))
            {
                return;
            }

            IniFile ini = new IniFile(filePath);

            Dictionary<string, string> section;
            const string sectionWQControls = "WQControls";
            // Reads the WQControls section of the ini file into key/value pairs.
            section = ini.ReadSection(sectionWQControls);

            if (section.ContainsKey("nCSeries"))
            {
                // The stored value replaces the count; the current count is passed to the parse
                // call.
                model.NCSER[8] = (section["nCSeries"]).ParseInt(model.NCSER[8], "");
            }
        }
        /// <summary>
        /// Reads the same WQControls nCSeries value as Read_Section_WQControls, with no fallback
        /// path and no marker value when the file is missing.
        /// </summary>
        public static void Read_Section_BCGroups(Model model, string filePath)
        {
            if (!File.Exists(filePath) || model == null)
            {
                return;
            }

            IniFile ini = new IniFile(filePath);

            Dictionary<string, string> section;
            const string sectionWqBcGroups = "WQControls";
            section = ini.ReadSection(sectionWqBcGroups);

            if (section.ContainsKey("nCSeries"))
            {
                model.NCSER[8] = (section["nCSeries"]).ParseInt(model.NCSER[8], "");
            }
        }

        /// <summary>
        /// This writes the header for the source and sinks WQPSL file
        /// </summary>
        /// <param name="fo">Reference to the writer object</param>
        /// <param name="data">List of all source&sink data series</param>
        /// <param name="fileFormat">The input file format enum</param>
        public static void WriteWQPSLFileHeader(Model model, StreamWriter fo, List<WaterQualityDataSeries> data, string fileName, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // The EEMS85 format uses a fixed header with "C" comment lines and no format line.
            if (fileFormat == InputFormat.EEMS85)
            {
                fo.WriteLine("C ** READ IN TIME VARYING POINT SOURCE INPUT (UNIT INWQPSL)."); // IF (IWQPSL.GE.1) read in WQ WASTELOADS
                fo.WriteLine("C **    INPUT UNITS (KG/D) EXCEPT:  TAM(KMOL/D), FCB(MPN/D).");
                fo.WriteLine("C **    ");
                fo.WriteLine("C **   MWQPSR(NS) TCPSER(NS)  TAPSER(NS)  RMULADJ(NS)  ADDADJ(NS)"); //! WQPS SERIES IN FIRST MWQPSR
                fo.WriteLine("C **   TWQPSER(M,NS)  WQPSSER(M,NWV= 1: 7,NS)");
                fo.WriteLine("C **                  WQPSSER(M,NWV= 8:14,NS)");
                fo.WriteLine("C **                  WQPSSER(M,NWV=15:22,NS)");
                fo.WriteLine("C **");
                fo.WriteLine("C **  Time           CHC           CHD           CHG           ROC           LOC           DOC           ROP");
                fo.WriteLine("C **                 LOP           DOP           P4D           RON           LON           DON           NHX");
                fo.WriteLine("C **                 NOX           SUU           SAA           COD           DOX           TAM           FCB           MAC");
                fo.WriteLine("C **");
                fo.WriteLine("C **");  // !WQ Variables
            }
            else
            {
                // The newer header lists the base constituent columns, then one column per active
                // algae or zooplankton class.
                fo.WriteLine("*  {0} - {1} - Version: {2}", "wqpslc.inp", "POINT SOURCE LOADING CONCENTRATION DATA", EFDC_Data.Version);
                fo.WriteLine("*  Project: " + model.ProjectTitle);
                fo.WriteLine("*");
                fo.WriteLine("*  READ IN TIME VARYING POINT SOURCE INPUT (UNIT INWQPSL).");
                fo.WriteLine("*    INPUT UNITS (KG/D) EXCEPT:  TAM(KMOL/D), FCB(MPN/D).");
                fo.WriteLine("*    ");
                fo.WriteLine("*  MWQPSR(NS) TCPSER(NS)  TAPSER(NS)  RMULADJ(NS)  ADDADJ(NS)");  //! WQPS SERIES IN FIRST MWQPSR
                fo.WriteLine("*  TWQPSER(M,NS)  WQPSSER(M,NWV= 1: 7,NS)");
                fo.WriteLine("*                  WQPSSER(M,NWV= 8:14,NS)");
                fo.WriteLine("*                  WQPSSER(M,NWV=15:22,NS)");
                fo.WriteLine("*");
                fo.WriteLine("*  Time               ROC       LOC       DOC       ROP       LOP       DOP       P4D"); //! WQ Variables
                fo.WriteLine("*                     RON       LON       DON       NHX       NOX       SUU       SAA");
                string H = "*                     COD       DOX       TAM       FCB       CO2";
                // Column counter shared by algae and zooplankton, so the numbering continues. For
                // example, two active algae and one active zooplankton class give ALG1, ALG2,
                // ZOO3.
                int C = 0;
                if (model.PhytoModule != null && model.PhytoModule.Classes != null)
                {
                    for (int i = 0; i < model.PhytoModule.Classes.Count; i++)
                    {
                        if (model.PhytoModule.Classes[i].IsActive)
                        {
                            C++;
                            H += $"       ALG{C}";
                        }
                    }
                }
                
                if (model.ZoopModule != null && model.ZoopModule.Classes != null)
                {
                    // The zooplankton loop runs to model.NZOOP and indexes ZoopModule.Classes by
                    // that count.
                    for (int i = 0; i < model.NZOOP; i++)
                    {
                        if (model.ZoopModule.Classes[i].IsActive)
                        {
                            C++;
                            H += $"       ZOO{C}";
                        }
                    }
                }
                fo.WriteLine(H);
                fo.WriteLine("*");
            }
            // One format line, built from the first series, covers the whole file.
            if (fileFormat != InputFormat.EEMS85 && data.Count > 0)
            {
                fo.WriteLine("* Format:\t" + data[0].TimeFormat + "\t" + String.Join("\t", data[0].Formats));
            }
        }

        /// <summary>
        /// Calculates wq concentrations based on the given flow series with fine time step interval and the model input time step interval.
        /// </summary>
        /// <param name="LayerCount" type="int">The total layer count in the active/not hydrodynamical model</param>
        public static void Compute_WQ_PSL(Model model, DataSeriesType type, int LayerCount, int ClassCount, string strFolder, IODiagnostic diag)
        {
            // For each concentration series, finds its point source cell, collects the flow
            // boundary cells at that position and rescales the CWQSR values by the integrated flow
            // between consecutive flow series times.
            WaterQualityModule wqModule = model.WQModule;
            bool match = false;
            int BCC = 0;
            // Positions of matched flow cells, stored from index 1; slot 0 stays unused.
            int[] flowObsIndex = new int[model.NQSIJ];  //NQSIJ
            List<BcFlowCell> fBCCells = new List<BcFlowCell>();
            // Previous point source position, used to skip repeated work for the same I, J.
            int tmpNK = -1;
            int tmpIC = -1;
            // Point source cursor; it persists across series K, so the scan resumes after the last
            // source handled.
            int I = -1;
            bool SkipFlag = false;
            int ind = 1;
            int jj = 0;
            int comp = 0;
            int[] indBuild_index = new int[model.BcGroupFlow.Count];
            // One pass for each point source time series.
            for (int K = 0; K < wqModule.NPSTMSR; K++)
            {
                while (I < wqModule.NWQPS - 1)
                {
                    I++;
                    // Handles the next point source whose N equals the current series K.
                    if (K == wqModule.psCells[I].N)
                    {
                        match = false;
                        if (I > wqModule.NWQPS)
                        {
                            I = wqModule.NWQPS;
                            match = true;
                        }
                        // Rebuilds the flow match only when the position differs from the previous
                        // source.
                        if ((wqModule.psCells[I].I != tmpNK) || (wqModule.psCells[I].J != tmpIC) || match)
                        {
                            SkipFlag = false;
                            BCC = 0;
                            // Collects every flow cell at the source's position across all flow
                            // groups.
                            for (int j = 0; j < model.BcGroupFlow.Count; j++)
                            {
                                comp++;
                                BoundaryGroup bg = model.BcGroupFlow[j];
                                jj = 0;
                                for (int k = 0; k < bg.Cells.Count; k++)
                                {
                                    BcFlowCell flow = bg.Cells[k] as BcFlowCell;
                                    jj++;
                                    // BCC counts the matches, and the list fBCCells gets each
                                    // matching cell.
                                    if (flow.IPS == wqModule.psCells[I].I && flow.JPS == wqModule.psCells[I].J)
                                    {
                                        SkipFlag = true;
                                        BCC++;
                                        flowObsIndex[BCC] = jj;
                                        indBuild_index[j] = comp;
                                        fBCCells.Add(flow);
                                    }
                                }
                            }
                            if (SkipFlag)
                            {
                                // The source takes the flow series of the first matched cell, and
                                // its concentration series becomes K.
                                wqModule.psCells[I].QSeries = fBCCells[flowObsIndex[1]].IQSERQ;
                                wqModule.psCells[I].CSeries = K;
                                double[][] ratio = new double[BCC][];
                                int[] LastJ = new int[BCC];
                                // Builds one flow array per matched cell, starting from index 1 as
                                // flowObsIndex does.
                                for (int i = 1; i < BCC; i++)
                                {
                                    LastJ[i] = 1;
                                    int vl2 = flowObsIndex[i];
                                    int J = fBCCells[vl2].IQSERQ - 1;
                                    ratio[i] = new double[model.QSER[J].RowCnt];
                                    for (int II = 1; II < model.QSER[J].RowCnt; II++)
                                    {
                                        // A source layer between 1 and KC uses that layer's flow.
                                        // Any other layer is set to 0 and the flows of all layers
                                        // are summed.
                                        if (wqModule.psCells[I].K > 0 && wqModule.psCells[I].K <= model.Grid.KC)
                                        {
                                            ratio[i][II] = model.QSER[J].Values[II, wqModule.psCells[I].K - 1];
                                        }
                                        else
                                        {
                                            wqModule.psCells[I].K = 0;
                                            ratio[i][II] = 0;
                                            //sums all layer fluxes at time t of all point sources at boundary i
                                            for (int z = 0; z < model.Grid.KC; z++)
                                            {
                                                ratio[i][II] = ratio[i][II] + model.QSER[J].Values[II, z];
                                            }
                                        }
                                    }
                                }
                                // Start of the first integration interval.
                                double T1 = model.QSER[K].Times[0];
                                //combine concentration loading series with flow series (fine interval loading series) to compute loading for the model time step
                                for (int II = 2; II < model.QSER[K].RowCnt; II++)
                                {
                                    if (II % 100 == 0)
                                    {
                                        Console.WriteLine("Importing WQ Mass Loading, Converting Series:" + K.ToString() + ", Pt:" + II.ToString());
                                    }
                                    double T2 = model.QSER[K].Times[II];
                                    int JJ = 24;
                                    double TI = ((T2 - T1) / JJ) * 86400;
                                    // Doubles the step count until the step is at most 0.5. For
                                    // example, a 1-day gap stops at 48 steps of about 0.0208, and
                                    // a 30-day gap goes 48 (0.625) then 96 (0.3125).
                                    do
                                    {
                                        JJ = JJ * 2;
                                        TI = (T2 - T1) / JJ;
                                    } while (TI > 0.5);
                                    double sum = 0;
                                    double TT = 0;
                                    double Q1 = 0;
                                    double Q2 = 0;
                                    double TL = 0;
                                    int J = 1;
                                    // Sums the trapezoid-rule flow integral of every matched cell
                                    // over the interval, each scaled by its QSFACTOR.
                                    while (J < BCC)
                                    {
                                        TT = T1;
                                        int vl2 = flowObsIndex[J];
                                        int IL = fBCCells[vl2].IQSERQ - 1;
                                        // Flow at the start of the interval, interpolated from the
                                        // cell's flow series.
                                        Q1 = Utilities.Interpolate_Array_DS(TT, model.QSER[IL].Times, ratio[J], model.QSER[IL].RowCnt - 1, LastJ[J]);
                                        TL = 0;
                                        for (int MM = 1; MM < JJ; MM++)
                                        {
                                            TT = TT + TI;
                                            Q2 = Utilities.Interpolate_Array_DS(TT, model.QSER[IL].Times, ratio[J], model.QSER[IL].RowCnt - 1, LastJ[J]);
                                            // Trapezoid area of one sub-step: mean of the two end
                                            // flows × step length.
                                            TL = TL + ((Q1 + Q2) / 2) * TI;
                                            Q1 = Q2;
                                        }
                                        sum = sum + TL * fBCCells[vl2].QSFACTOR;
                                        J = J + 1;
                                    }
                                    TI = T2 - T1;
                                    // Turns the day-based integral into seconds.
                                    sum = sum * 86400;
                                    // A zero or negative total flow leaves the values unchanged,
                                    // which avoids a division by zero.
                                    if (sum > 0)
                                    {
                                        for (int k = 1; k < wqModule.NWQV + 1; k++)
                                        {
                                            // Value becomes value × interval length × 1000 /
                                            // integrated flow for every constituent 1 to NWQV.
                                            wqModule.CWQSR[K].Values[1, k, II] = (float)((wqModule.CWQSR[K].Values[1, k, II] * TI * 1000) / sum);
                                        }
                                    }
                                    // The first computed row is also copied to row 1, as the
                                    // existing comment notes.
                                    if (II == 2)   //Extrapolate to begining of time
                                    {
                                        for (int k = 1; k < wqModule.NWQV + 1; k++)
                                        {
                                            wqModule.CWQSR[K].Values[1, k, 1] = wqModule.CWQSR[K].Values[1, k, II];
                                        }
                                    }
                                    T1 = T2;
                                }
                                break;
                            }
                            else
                            {
                                //no flow series available set point source to 0 for this time series
                                for (int j = K; j < I - 1; j++)
                                {
                                    wqModule.psCells[j].QSeries = 0;
                                }
                                break;
                            }

                        }
                        // Remembers this position so the next source at the same I, J skips the
                        // rebuild.
                        tmpNK = wqModule.psCells[I].I;
                        tmpIC = wqModule.psCells[I].J;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends one point source built from a flow cell and raises NWQPS. Initialize_WQCells
        /// resets that count at the start and overwrites it at the end.
        /// </summary>
        private static void Add_PSCells2(Model model, List<WQ_PointSource> lstWQBC, BcFlowCell cell, BoundaryGroup flowgrp, int i, int K = 0, int QSeries = 0, int CSeries = 0, float QConst = 0f)
        {
            model.WQModule.NWQPS++;
            WQ_PointSource pointsrc = new WQ_PointSource();
            pointsrc.Update_PSCell(model, i, flowgrp, cell, K, QSeries, CSeries, QConst);
            lstWQBC.Add(pointsrc);
        }

        /// <summary>
        /// initialize q, c indices for each point source load by associated boundary cell used for wq_lpsl.cs
        /// </summary>
        /// <param name="tWQBC"></param>
        public static void Initialize_WQCells(Model model, List<WQ_PointSource> tWQBC)
        {
            // Rebuilds psCells from the flow boundary cells. Which cells become point sources
            // depends on IWQPSL and on each cell's series, constant flow and constant
            // concentrations.
            int i;
            int ij = -1;
            int n;
            List<WQ_PointSource> tmp = new List<WQ_PointSource>();
            bool typeFlow = false;
            // Position of the cell across all flow groups. It is passed to each new point source
            // and advances for every cell visited, added or not.
            i = 0;
            model.WQModule.NWQPS = 0;
            // With IWQPSL 2 every flow cell becomes a point source.
            if (model.WQModule.IWQPSL == 2)
            {
                foreach (BoundaryGroup BG in model.BcGroupFlow)
                {
                    {
                        foreach (BcFlowCell cell in BG.Cells)
                        {
                            // A cell whose ICSER[8] lies from 1 to NCSER[8] links its flow series
                            // and concentration series.
                            if (cell.ICSER[8] > 0 && cell.ICSER[8] <= model.NCSER[8])
                            {
                                ij = cell.IQSERQ;
                                Add_PSCells2(model, tmp, cell, BG, i, 0, cell.IQSERQ, cell.ICSER[8]);
                            }
                            else if (cell.QSSE > 0)
                            {
                                // A cell with constant flow QSSE and no valid series keeps only
                                // the constant flow.
                                Add_PSCells2(model, tmp, cell, BG, i, 0,
                                    0, 0, cell.QSSE); //QConstant
                            }
                            else

                            {
                                // Any other cell is added with default indices and no flow.
                                Add_PSCells2(model, tmp, cell, BG, i);
                            }
                            // Advances for every cell, so the index matches the cell's position
                            // across the groups.
                            i++;
                        }
                    }
                }
            }
            else
            {
                foreach (BoundaryGroup BG in model.BcGroupFlow)
                {
                    {

                        foreach (BcFlowCell cell in BG.Cells)
                        {
                            typeFlow = false;

                            // Cells of mass-loading-only groups are added with the group's layer
                            // and the cell's concentration series and constant flow.
                            if (BG.MLOnly)
                            {
                                if (cell != null)
                                {
                                    typeFlow = true;
                                    Add_PSCells2(model, tmp, cell, BG, i, BG.KC,
                                        0, cell.ICSER[8], cell.QSSE);
                                }
                            }
                            else if (cell.ICSER[8] > 0 && cell.ICSER[8] <= model.WQModule.PSLSR.Count)
                            {
                                // The cell's grid cell must exist to link its flow series.
                                Cell C = model.Grid.Cell(cell.IPS, cell.JPS);
                                // A missing grid cell ends the method before psCells is replaced,
                                // and NWQPS then holds the number of sources added so far.
                                if (C == null) return;
                                int IL = cell.IQSERQ - 1;  // use Series Q Index
                                typeFlow = true;
                                // Adds the source with the group's layer, the flow series and the
                                // concentration series.
                                Add_PSCells2(model, tmp, cell, BG, i, BG.KC,
                                    cell.IQSERQ, cell.ICSER[8]);

                            }
                            else if (cell.QSSE > 0)
                            {
                                // A constant-flow cell is added only when at least one of its
                                // first-row constant concentrations is positive.
                                typeFlow = false;
                                bool cwqflag = false;
                                for (int K = 0; K < model.WQModule.NWQV; K++)
                                {
                                    if (cell.CWQ != null && cell.CWQ[0, K] > 0)  //MaxConstant
                                    {
                                        cwqflag = true;
                                        break;
                                    }
                                }
                                if (cwqflag)
                                {
                                    typeFlow = true;
                                    Add_PSCells2(model, tmp, cell, BG, i, 0,
                                            0, 0, cell.QSSE); //QConstant
                                }
                            }
                            // Advances for every visited cell, including cells that were skipped.
                            i++; //psIndex = i
                        }
                    }
                }
            }

            // Assigning the parameter does not change the caller's list, so callers get the result
            // through psCells.
            tWQBC = tmp;
            model.WQModule.psCells = tmp;
            // The final count equals the number of sources built.
            model.WQModule.NWQPS = tmp.Count;
        }

        /// <summary>
        /// Get the total flow over a defined period given the point in time. This is averaged over the defined period
        /// </summary>
        /// <param name="qser">Flow series</param>
        /// <param name="QTmp">Flows of the series summed over the layers</param>
        /// <param name="startpoint">Indice of where the currend flow series is</param>
        /// <param name="Time1">Begining of defined period</param>
        /// <param name="Time2">End of defined period</param>
        /// <returns>Total sum over the defined period</returns>
        private static double GetTotalFlow(FlowDataSeries qser, double[] QTmp, int startpoint, double Time1, double Time2)
        {
            // Searches forward from startpoint for the observation rows that bound Time1 and
            // Time2, then sums QTmp over that range. For example, times 0 to 4, startpoint 0,
            // Time1 1 and Time2 3 give rows 1 and 2.
            int I = startpoint;
            int startobs = 0;
            int endobs = 0;
            int last = 0;
            // A start beyond the series returns NaN.
            if (startpoint < qser.RowCnt)
            {
                // First find the discrete observation time step that is closest to the sob time step
                do
                {
                    // Stops at the first row after startpoint whose time exceeds Time1; the row
                    // before it starts the window.
                    I++;
                    // Reaching the end clamps to RowCnt, so after the decrement the window starts
                    // at the last row.
                    if (I >= qser.RowCnt)
                    {
                        I = qser.RowCnt;
                        startobs = I;
                        break;
                    }
                    startobs = I;
                } while (Time1 >= qser.Times[I]);
                // Steps back to the last row whose time does not exceed Time1, floored at 0.
                startobs--;
                if (startobs < 0)
                {
                    startobs = 0;
                }

                // now find the end which is the closest to the defined eob time step
                do
                {
                    // Continues from the start row to the first row past Time2; the row before it
                    // ends the window.
                    I++;
                    if (I >= qser.RowCnt)
                    {
                        I = qser.RowCnt;
                        endobs = I;
                        break;
                    }
                    endobs = I;
                } while (Time2 >= qser.Times[I]);
                // End row, exclusive in the sum below.
                endobs--;
                if (endobs < 0)
                {
                    endobs = 0;
                }

                // Number of rows in the window.
                last = endobs - startobs;
                if (last > 0 && startobs < QTmp.Length)
                {
                    // Sums QTmp from startobs for `last` entries, so with startobs 1 and endobs 3
                    // it adds QTmp[1] and QTmp[2].
                    return (QTmp).Skip(startobs).Take(last).Sum();
                }
                else if (last <= 0 && startobs.IsBetween(0, QTmp.Length - 1))
                {
                    // A window without full rows returns the start row's flow when that row
                    // exists.
                    return QTmp[startobs];
                }

            }
            // NaN tells callers that no flow could be taken; Compute_WQ_MassLoadingsAVG then skips
            // the flow conversion.
            return double.NaN;
        }

        /// <summary>
        /// Get the mass loadings over a defined period given the point in time with in the model time step defined window.
        /// </summary>
        /// <param name="wqser">Water Quality Series</param>
        /// <param name="WQAvg">Averaged values of each constituent</param>
        /// <param name="startpoint">Indice of where the current flow series is</param>
        /// <param name="Time1">Begining of defined window</param>
        /// <param name="Time2">End of defined window</param>
        private static void GetMassLoadingAVG(WaterQualityModule wqModule, WaterQualityDataSeries wqser, ref float[] WQAvg, int startpoint, double Time1, double Time2)
        {
            // Averages each constituent's column 0 values over the observation rows between Time1
            // and Time2, using the same forward search as GetTotalFlow. For example, rows 2, 4, 6,
            // 8 at times 0 to 3 with Time1 0 and Time2 2.5 give (2 + 4) / 2 = 3.
            int I = startpoint;
            int startobs = 0;
            int endobs = 0;
            int last = 0;
            // A new zeroed array replaces the caller's array on every call, so windows with no
            // valid start row return zeros.
            WQAvg = new float[wqModule.NWQV];
            // A start beyond the series leaves the zeros.
            if (startpoint < wqser.RowCnt)
            {
                // First find the discrete observation time step that is closest to the sob time step
                do
                {

                    // Finds the first row after startpoint whose time exceeds Time1.
                    I++;
                    if (I >= wqser.RowCnt)
                    {
                        I = wqser.RowCnt;
                        startobs = I;
                        break;
                    }
                    startobs = I;
                } while (Time1 >= wqser.Times[I]);
                // The row before it starts the window, floored at 0.
                startobs--;
                if (startobs < 0)
                {
                    startobs = 0;
                }

                // now find the end which is the closest to the defined eob time step
                do
                {

                    // Finds the first row past Time2; unlike GetTotalFlow, the end is clamped to
                    // the last row.
                    I++;
                    if (I >= wqser.RowCnt)
                    {
                        I = wqser.RowCnt - 1;
                        endobs = I;
                        break;
                    }
                    endobs = I;
                } while (Time2 >= wqser.Times[I]);
                endobs--;
                if (endobs < 0)
                {
                    endobs = 0;
                }
                last = endobs - startobs;   //calculate number of columns between observations, only set for there being future obs. if nothing to compare it to, zero matrices
                if (last > 0)
                {
                    // Sums rows startobs to endobs - 1 for every constituent.
                    for (int J = startobs; J < endobs; J++)
                    {
                        for (int K = 0; K < wqModule.NWQV; K++)
                        {
                            WQAvg[K] = WQAvg[K] + wqser.Values[K, J, 0];    //accumulate sum of concentration value in the computation window.
                        }
                    }
                    // Divides each sum by the row count.
                    for (int J = 0; J < wqModule.NWQV; J++)
                    {
                        WQAvg[J] = WQAvg[J] / last; //compute average by dividing by count
                    }
                }
                else // Check for valid time, but set all values to the first one
                {
                    // A window without full rows copies the start row's values when that row
                    // exists.
                    if (startobs.IsBetween(0, wqser.RowCnt - 1))
                    {
                        for (int J = 0; J < wqModule.NWQV; J++)
                        {
                            WQAvg[J] = wqser.Values[J, startobs, 0];    //Current model time is not bound by next concentration observation, use current.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds SeriesConc from SeriesML. When IsForceBC[2] is set the series are copied
        /// unchanged; otherwise each series is resampled into WQPSL_Int windows and converted
        /// between concentration and mass loading using the matching flow series found through
        /// SInfo.
        /// </summary>
        public static void Compute_WQ_MassLoadingsAVG(Model model, WaterQualityModule wqModule, bool toML, ref List<WaterQualityDataSeries> SeriesConc, List<WaterQualityDataSeries> SeriesML, List<Profile_Construction> SInfo)
        {
            int n;
            int[] Index = new int[model.BcGroupFlow.Count];
            int II = 0;
            int iSer = 0;
            double cTmin = 0;
            double cTmax = 0;
            double sTmin = 0;
            double eTmin = 0;
            double TimeStep = 0;
            double QK;
            int I;
            int J;
            int K = 0;
            float[] TMP;
            float[] TMP1;
            float[] WQAvg;
            // Allocated for every layer and flow series.
            float[] QAVG = new float[model.Grid.KC * model.NQSER];
            double modTime = 0;
            int III = 0;
            double Exp_From_wq = 0;
            double ratio = 0;
            // Window length in days for the resampled series.
            float TSStep = wqModule.WQPSL_Int;
            double nModelTime = 0;
            double modelSTime = 0;
            int count = 0;

            try
            {
                // With no input series, SeriesConc keeps its current list.
                if (SeriesML.Count < 1)
                {
                    return;
                }
                // The caller's list is replaced with a new one.
                SeriesConc = new List<WaterQualityDataSeries>();
                if (model.IsForceBC[2])
                {
                    for (J = 0; J < wqModule.NPSTMSR; J++)
                    {
                        // The forced branch copies the first NPSTMSR series, so SeriesML must hold
                        // at least that many.
                        WaterQualityDataSeries series = new WaterQualityDataSeries(SeriesML[J].ColCnt, wqModule.NWQV, J, wqModule.IWQPSL);
                        series.CloneSeries(SeriesML[J]);
                        // The output keeps one column per constituent slot.
                        series.Values = new float[wqModule.NWQV, series.RowCnt, 1];
                        for (III = 0; III < series.RowCnt; III++)
                        {
                            for (int JJ = 0; JJ < wqModule.NWQV; JJ++)
                            {
                                series.Values[JJ, III, 0] = SeriesML[J].Values[JJ, III, 0];//nWQV = 0-21
                            }
                        }
                        SeriesConc.Add(series);
                    }
                }
                else  //Calculate mass loadings from pointsrc's
                {
                    TMP = new float[wqModule.NWQV];
                    TMP1 = new float[wqModule.NWQV];
                    WQAvg = new float[wqModule.NWQV];
                    double[] QTmp = new double[0];
                    // One output series for each input series that resolves to a valid index.
                    for (J = 0; J < SeriesML.Count; J++)
                    {
                        // Single-column output with NWQV constituent slots and IWQPSL 2.
                        WaterQualityDataSeries series = new WaterQualityDataSeries(1, wqModule.NWQV, J, 2);
                        Profile_Construction prfCon = null;
                        int EX = 0;
                        // SInfo.j is a one-based series number, so the entry whose j - 1 equals J
                        // belongs to this series.
                        foreach (Profile_Construction s in SInfo)   //contains time series count and # boundary cells associated with the series and the flow factor
                        {
                            if (J == SInfo[EX].j - 1)  //if index of outter loop matches outer time series loop, assign prfCon.
                            {
                                prfCon = s;
                                break;
                            }
                            EX++;
                        }

                        if (prfCon != null)
                        {
                            // Takes the zero-based flow series index, zero-based concentration
                            // series index, flow factor and layer (0 means all layers) from the
                            // entry.
                            n = prfCon.i - 1;
                            iSer = prfCon.j - 1;
                            ratio = prfCon.yVal;
                            I = prfCon.k;
                        }
                        else // prfCon will be null for concentration only (Do Not align with flow) series. These are assigned the model k value set equal to the segment index by default.
                        {
                            // Series without an entry use their own index and no flow; n = -1
                            // marks this case below.
                            iSer = J;
                            n = -1;
                            ratio = -1;
                            I = 0;
                        }
                        if (iSer.IsBetween(0, SeriesML.Count - 1))
                        {
                            // Concentration-only series start their windows one interval before
                            // their first time. For example, first time 10 and interval 0.5 give
                            // the first window 9.5 to 10.
                            if (n < 0 && iSer.IsBetween(0, SeriesML.Count - 1))
                            {
                                if (SeriesML[iSer].RowCnt > 1)
                                {
                                    cTmin = SeriesML[iSer].Times[0] - wqModule.WQPSL_Int;

                                    sTmin = SeriesML[iSer].Times[0];  //start min bounded by first water quality series time step
                                    eTmin = SeriesML[iSer].Times[SeriesML[iSer].RowCnt - 1];  //end min bounded by last water quality series time step
                                    modelSTime = cTmin;
                                    III = 0;
                                }
                            }
                            else if (n.IsBetween(0, model.QSER.Count - 1))
                            {
                                // With a flow series, QTmp holds the factored flow for each flow
                                // row.
                                count = model.QSER[n].RowCnt;
                                QTmp = new double[count];
                                III = 0;
                                for (; III < count; III++)
                                {
                                    // Layer 0 sums all layers × factor. Otherwise only that layer
                                    // is used; for example, layer 2 with factor 0.5 takes half of
                                    // column 1.
                                    if (I == 0)
                                    {
                                        QTmp[III] = 0;
                                        for (int L = 0; L < model.Grid.KC; L++)
                                        {
                                            QTmp[III] = (QTmp[III] + model.QSER[n].Values[III, L] * ratio);
                                        }
                                    }
                                    else
                                    {
                                        QTmp[III] = model.QSER[n].Values[III, I - 1] * ratio;
                                    }
                                }
                                // Copy of every constituent's column 0 values.
                                double[][] SerData = new double[wqModule.NWQV][];
                                K = 0;
                                for (; K < wqModule.NWQV; K++)
                                {
                                    SerData[K] = new double[SeriesML[iSer].RowCnt];
                                    III = 0;
                                    for (; III < SeriesML[iSer].RowCnt; III++)
                                    {
                                        SerData[K][III] = SeriesML[iSer].Values[K, III, 0];
                                    }
                                }
                                //find fine grid starting point at wq series rownum (0)
                                K = 0;
                                // Moves K to the first flow row at or after the concentration
                                // series start; the decrement below steps back to the row before
                                // it.
                                do
                                {
                                    K++;
                                    if (K >= model.QSER[n].RowCnt)
                                    {
                                        K = model.QSER[n].RowCnt - 1;
                                        break;
                                    }
                                } while (model.QSER[n].Times[K] < SeriesML[iSer].Times[0]);
                                K--;
                                // When the first flow row is already past the start, K stays 0 and
                                // the window starts at the first flow time.
                                if (K < 0)
                                {
                                    cTmin = model.QSER[n].Times[0];
                                    K = 0;
                                }
                                // Start of the span from the flow series.
                                sTmin = model.QSER[n].Times[K];

                                Exp_From_wq = QTmp[K];
                                // End of the span from the last flow time.
                                eTmin = model.QSER[n].Times[model.QSER[n].RowCnt - 1];

                                // When the concentration series has more than one row, the span
                                // widens to cover both series. For example, flow 0 to 10 and
                                // concentrations 2 to 12 give 0 to 12.
                                if (SeriesML[iSer].RowCnt > 1)
                                {
                                    sTmin = Math.Min(sTmin, SeriesML[iSer].Times[0]);
                                    eTmin = Math.Max(eTmin, SeriesML[iSer].Times[SeriesML[iSer].RowCnt - 1]);
                                }
                                // Windows begin at the start of the span.
                                cTmin = sTmin;
                                modelSTime = cTmin;
                            }

                            // First window end.
                            cTmax = cTmin + wqModule.WQPSL_Int;
                            float WQ = 0;
                            float WQPrev = 0;
                            double TOTSUM = 0;
                            float[][] tmpWQAvg = new float[wqModule.NWQV][];
                            double[] LocalTimes = new double[1];
                            // The output holds one row per WQPSL_Int window over the span. For
                            // sTmin 0, eTmin 10 and an interval of 0.5, that is (10 − 0) / 0.5 + 1
                            // = 21 rows. One spare row covers rounding in the window steps, and
                            // the times are trimmed to the rows filled.
                            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref LocalTimes, ((int)((eTmin - sTmin) / wqModule.WQPSL_Int)) + 2);
                            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref tmpWQAvg, wqModule.NWQV, ((int)((eTmin - sTmin) / wqModule.WQPSL_Int)) + 2);
                            // Counts the windows filled, which become the output rows.
                            III = 0;
                            // One window per WQPSL_Int step until the start passes the end of the
                            // span.
                            while (sTmin <= eTmin)
                            {
                                //calculate mass loadings avg from source and sink array in between time observations
                                GetMassLoadingAVG(wqModule, SeriesML[iSer], ref TMP, K, cTmin, cTmax);
                                // The window start becomes the output time.
                                LocalTimes[III] = sTmin;

                                //accumulate loadings during this computation period
                                modTime = sTmin - modelSTime;
                                // modTime is the time since the previous window start, which is
                                // WQPSL_Int after the first window; a zero first step is replaced
                                // by 1.
                                if (modTime == 0)
                                {
                                    modTime = 1;
                                }
                                // Total flow over the window from the factored flow array.
                                if (n >= 0)
                                {
                                    QK = GetTotalFlow(model.QSER[n], QTmp, K, cTmin, cTmax);
                                }
                                else
                                {
                                    // No flow: QK 1 leaves values unscaled by flow.
                                    QK = 1;
                                }
                                // convert between concentration and mass loading for the computation interval
                                for (int JJ = 0; JJ < wqModule.NWQV; JJ++)
                                {
                                    if (JJ == 17)  //Fecal coliform
                                    {
                                        // Slot 17 skips the 1000 factor used for the other
                                        // constituents.
                                        tmpWQAvg[JJ][III] = (float)(toML ?
                                          TMP[JJ] / (modTime) :
                                          TMP[JJ] * (modTime));
                                    }
                                    else
                                    {
                                        // To mass loading: value / 1000 / modTime; to
                                        // concentration: value × 1000 × modTime.
                                        tmpWQAvg[JJ][III] = (float)(toML ?
                                      TMP[JJ] / 1000 / (modTime) :
                                      TMP[JJ] * 1000 * (modTime));
                                    }
                                    // Flow applies only when a flow series exists and QK is a
                                    // nonzero number. For example, toML with value 8, interval
                                    // 0.25 and QK 2 gives 8 / 1000 / 0.25 × 2 × 86400 = 5529.6.
                                    if (n >= 0 && QK != 0 && !double.IsNaN(QK))
                                    {
                                        tmpWQAvg[JJ][III] = (float)(toML ?
                                    tmpWQAvg[JJ][III] * QK * 86400 :
                                    tmpWQAvg[JJ][III] / (QK * 86400));
                                    }
                                }
                                // Advances to the next window, whose start is the previous end.
                                III++;
                                WQPrev = WQ;
                                WQ = 0;
                                cTmin = cTmax;
                                cTmax = cTmax + wqModule.WQPSL_Int;
                                Exp_From_wq = TimeStep;
                                // Remembers this start so the next modTime equals the window step.
                                modelSTime = sTmin;
                                sTmin = sTmin + wqModule.WQPSL_Int;
                            }

                            // Trims the spare rows so RowCnt matches the windows filled.
                            Array.Resize(ref LocalTimes, III);
                            series.Times = LocalTimes;
                            series.RowCnt = LocalTimes.Length;
                            for (int i = 0; i < series.RowCnt; i++)
                            {
                                for (int j = 0; j < wqModule.NWQV; j++)
                                {
                                    series.Values[j, i, 0] = tmpWQAvg[j][i];
                                }
                            }
                            if (iSer.IsBetween(0, SeriesML.Count - 1))
                            {
                                // Only the first output series with a given name keeps it; later
                                // ones with the same source name keep their default name.
                                if (SeriesConc.Where(s => s.Name == SeriesML[iSer].Name).Count() < 1)
                                {
                                    series.Name = SeriesML[iSer].Name;
                                }
                                // Output values are final, so the scale and offset are set to
                                // identity and time to days.
                                series.ValueScale[0] = 1;
                                series.ValueOffset[0] = 0;
                                series.TimeScale = 86400;
                                series.TimeOffset = 0;

                                series.isUpdated = SeriesML[iSer].isUpdated;
                                // Series whose index falls outside SeriesML are not added.
                                SeriesConc.Add(series);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to the shared handler, and SeriesConc keeps the series added before
                // the failure.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Determines the minimum set of point source loading series, one per distinct combination of flow series, concentration series and flow factor.
        /// (1) assumes a united index scheme for references to time information and mass loadings information
        /// (2) only keeps a series where the time and mass loading needs to change.
        /// </summary>
        /// <param name="SInfo">Receives the series information</param>
        /// <param name="isMinSeries">Renumber the point source series and update the series counts</param>
        public static void GetMinLoadingSeries(Model model, WaterQualityModule wqModule, List<Profile_Construction> SInfo, bool isMinSeries = false)
        {
            // Fills SInfo with one record per concentration series that needs its own loading
            // series and sets NPSTMSR to the number of distinct sources counted. Sources that
            // share flow series, concentration series and flow factor with an earlier source reuse
            // that source's N.
            int nSeriesWq;
            int iGroup;
            bool found = false;
            bool modCSeries = false;
            int I = 0;
            int iSer = 0;
            int II = 0;
            double ratio = 0;
            Profile_Construction prfcs = new Profile_Construction();
            // Forced boundary series need no grouping, so SInfo and the counts are left as they
            // are.
            if (model.IsForceBC[2])
            {
                return;
            }
            else  //Do a prelim check for min counts.
            {
                II = 0;
                // SInfo is rebuilt from scratch.
                SInfo.Clear();
                for (int J = 0; J < wqModule.NWQPS; J++)
                {
                    // Only sources with a concentration series take part.
                    if (wqModule.psCells[J].CSeries > 0)
                    {
                        I = wqModule.psCells[J].QSeries;
                        iSer = wqModule.psCells[J].CSeries;
                        found = false;
                        // The flow factor comes from the first flow cell at the same position that
                        // uses the same concentration series; with no such cell, ratio keeps its
                        // last value.
                        foreach (BoundaryGroup bc in model.BcGroupFlow)
                        {
                            found = false;
                            foreach (BcFlowCell cell in bc.Cells)
                            {
                                if (cell.IPS == wqModule.psCells[J].I && cell.JPS == wqModule.psCells[J].J
                                    && cell.ICSER[8] == wqModule.psCells[J].CSeries)
                                {
                                    ratio = cell.QSFACTOR;
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                        }

                        Cell c = model.Grid.Cell(wqModule.psCells[J].I, wqModule.psCells[J].J);

                        // Sources outside the grid are skipped.
                        if (c != null)  
                        {
                            iGroup = wqModule.psCells[J].iGroup;
                            if (model.IsForceBC[2])
                            {
                                modCSeries = true;
                                for (int i = 1; i < J - 1; i++)
                                {
                                    if (iSer == wqModule.psCells[i].CSeries)
                                    {
                                        modCSeries = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Looks for an earlier source with the same flow series, the same
                                // concentration series and a flow cell with the same factor.
                                found = false;
                                modCSeries = true;
                                for (int K = 0; K < J; K++)
                                {                                             //check q factor
                                    if (I == wqModule.psCells[K].QSeries && iSer == wqModule.psCells[K].CSeries)
                                    {
                                        foreach (BoundaryGroup bc in model.BcGroupFlow)
                                        {
                                            found = false;
                                            foreach (BcFlowCell cell in bc.Cells)
                                            {
                                                if (cell.IPS == wqModule.psCells[K].I && cell.JPS == wqModule.psCells[K].J
                                                    && ratio == cell.QSFACTOR)
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (found) break;
                                        }

                                        // A match with a flow series from 1 to QSER.Count lets
                                        // this source share the earlier source's N.
                                        if (found && I.IsBetween(1, model.QSER.Count))
                                        {
                                            wqModule.psCells[J].N = wqModule.psCells[K].N;
                                            modCSeries = false;
                                            // The earlier source's layer value in flow row 2 is
                                            // compared with every nonzero layer. For example, row
                                            // 2 values 0.5, 0.5, 0 with layer 1 match, while 0.5,
                                            // 0.7 make the source separate again.
                                            if (wqModule.psCells[K].K > 0 && wqModule.psCells[K].K <= model.Grid.KC)
                                            {
                                                nSeriesWq = 2;
                                                double XY = model.QSER[I - 1].Values[nSeriesWq, wqModule.psCells[K].K - 1];
                                                for (int L = 0; L < model.Grid.KC; L++)
                                                {
                                                    if (model.QSER[I - 1].Values[nSeriesWq, L] != 0 && Math.Abs(XY - model.QSER[I - 1].Values[nSeriesWq, L]) > 0.00001)
                                                    {
                                                        modCSeries = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An earlier source with a layer outside 1 to KC is
                                                // set to 0, which means all layers.
                                                wqModule.psCells[K].K = 0;
                                            }
                                            // Only the first matching earlier source is checked.
                                            break;
                                        }
                                    }
                                }
                            }

                            // A source that still differs from every earlier one gets its own
                            // series.
                            if (modCSeries)
                            {
                                if (isMinSeries)
                                {
                                    II++;
                                    // Counts the distinct source and points its N at its own
                                    // concentration series.
                                    wqModule.psCells[J].N = iSer;  //.i-1 = time(flow series index)
                                }
                                // Adds one SInfo record per concentration series number; a later
                                // source with the same series adds nothing.
                                if (SInfo.Where(s => s.j == iSer).Count() < 1)
                                {
                                    prfcs = new Profile_Construction();
                                    prfcs.i = I;
                                    prfcs.j = iSer;
                                    prfcs.yVal = (float)ratio;

                                    // The record keeps the source's layer, with 0 meaning all
                                    // layers.
                                    prfcs.k = wqModule.psCells[J].K;
                                    SInfo.Add(prfcs);
                                }
                            }
                        }

                    }
                }
            }
            if (isMinSeries)
            {
                // The old series count is kept in NCSER[8] before NPSTMSR is replaced.
                model.NCSER[8] = wqModule.NPSTMSR;
            }
            // II grows only when isMinSeries is set, so other calls set NPSTMSR to 0.
            wqModule.NPSTMSR = II;
        }
        /// <summary>
        /// Groups the point sources, then converts SeriesWQ into SeriesML in the direction given by
        /// toML.
        /// </summary>
        public static void Compute_WQ_PSLC(Model model,
            bool toML,
            ref List<WaterQualityDataSeries> SeriesML,
            List<WaterQualityDataSeries> SeriesWQ,
            ref List<Profile_Construction> SInfo,
            IODiagnostic diag)
        {
            try
            {
                WaterQualityModule wqModule = model.WQModule;
                // Must run first: it fills SInfo and NPSTMSR, which the conversion reads.
                GetMinLoadingSeries(model, wqModule, SInfo, true);
                // SeriesWQ is the input and SeriesML receives the output.
                Compute_WQ_MassLoadingsAVG(model, wqModule, toML, ref SeriesML, SeriesWQ, SInfo);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: Writing failed because " + ex.Message + ".");
            }
        }

        /// <summary>
        /// Write the controls for the Point Source Loadings Series
        /// </summary>
        public static void Write_WQ_PointSources(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFolder, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // Writes wqpsl.inp into strFolder, choosing the series list by IWQPSL.
            EFDC_Data.m_filename = "wqpsl.inp";
            string strFile = Path.Combine(strFolder, EFDC_Data.m_filename);
            List<Profile_Construction> SInfo = new List<Profile_Construction>();
            WaterQualityModule wqModule = model.WQModule;
            // IsForceBC[1] is set when any flow group is mass-loading only.
            model.IsForceBC[1] = false;

            List<WaterQualityDataSeries> SeriesWQ = new List<WaterQualityDataSeries>();
            foreach(var group in model.BcGroupFlow)
            {
                if(group.MLOnly == true)
                {
                    model.IsForceBC[1] = true;
                    break;
                }
            }
            // Any mode other than 2 writes the series read from the loading file.
            if (wqModule.IWQPSL != 2)
            {
                Console.WriteLine("Writing " + EFDC_Data.m_filename);
                Write_WQ_PSL(model, wqModule.PSLSR, DataSeriesType.WaterQuality, model.Grid.KC, wqModule.NWQV, strFile, diag, fileFormat);
            }
            else if (wqModule.IWQPSL == 2 && model.WQModule.isWQPSL_Gen)
            {
                Console.WriteLine("Writing " + EFDC_Data.m_filename);
                Write_WQ_PSL(model, SeriesWQ, DataSeriesType.WaterQuality, model.Grid.KC, wqModule.NWQV, strFile, diag, fileFormat);
            }
        }
        /// <summary>
        /// This writes the source and sinks file
        /// </summary>
        /// <param name="data">List of data series</param>
        /// <param name="type">type of data</param>
        /// <param name="strFile">file name to write</param>
        public static void Write_WQ_PSL(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFile, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // Writes the point source loading file: a header, then for each series a header line
            // and one record per row, with the values spread over several lines.
            WaterQualityModule wqModule = model.WQModule;
            // The EEMS85 format has its own column layout.
            if (fileFormat == InputFormat.EEMS85)
            {
                Write_WQ_PSL085(model, data, DataSeriesType.WaterQuality, model.Grid.KC, wqModule.NWQV, strFile, diag, fileFormat);
                return;
            }

            PhytoplanktonModule phytoModule = model.PhytoModule;
            ZooplanktonModule zoopModule = model.ZoopModule;
            if (data == null || data.Count == 0)
            {
                return;
            }
            int I;
            int J;
            // Number of base constituent columns written before the algae and zooplankton columns.
            const int noAvgSeries = 19;
            // The 10.2 layout keeps three algae in slots 0 to 2, so the base constituents start at
            // slot 3.
            int algOffset = wqModule.IsWQ102 ? 3 : 0;
            int KK = 0;

            string strFrmt = "{0,14:" + Settings.TimeFormat + "}";


            // When the shared file name is wqpsl.inp, values use an 11-wide exponent format such
            // as 1.23E-04 instead of 9-wide fixed F4.
            bool istest = EFDC_Data.m_filename.ToLower() == "wqpsl.inp";
            try
            {
                using (StreamWriter fo = new StreamWriter(strFile.ToLower()))
                {
                    WriteWQPSLFileHeader(model, fo, data, EFDC_Data.m_filename, fileFormat);

                    string lrow = "";
                    for (int seriesIndex = 0; seriesIndex < data.Count; seriesIndex++) 
                    {
                        WaterQualityDataSeries series = data[seriesIndex];
                        int clsCnt = series.ClassCnt;
                        if (series != null)
                        {
                            // A zero time scale is replaced by 86400 on the series itself before
                            // it is written.
                            if (series.TimeScale == 0)
                            {
                                series.TimeScale = 86400;
                            }
                            // Scale 1 and offset 0 are written because the values in memory are
                            // already converted.
                            fo.WriteLine("{0,14:D} {1,9:F0} {2,9:F0} {3,9:F0} {4,9:F0} ! {5}",
                               series.RowCnt, series.TimeScale,
                               series.TimeOffset, 1, 0, series.Name);

                            for (I = 0; I < series.RowCnt; I++)
                            {
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    strFrmt = "{0,14:" + series.TimeFormat + "}";
                                }
                                fo.Write(strFrmt, series.Times[I]);
                                KK = 0;
                                // The 19 base values come from slot J + algOffset, with line
                                // breaks after the 7th and 14th values, so the lines hold 7, 7 and
                                // 5 values.
                                for (J = 0; J < noAvgSeries; J++)
                                {
                                    if (istest)
                                    {
                                        fo.Write(" {0,11:0.0####E00}", series.Values[J + algOffset, I, 0]);
                                    }
                                    else
                                    {
                                        fo.Write(" {0,9:F4}", series.Values[J + algOffset, I, 0]);
                                    }
                                    if (J == 6 || J == 13)
                                    {
                                        fo.WriteLine();
                                        fo.Write("{0,14}", " ");
                                    }
                                    KK++;
                                }

                                // KK continues from 19, so active algae classes take slots 19, 20
                                // and so on, within the class count.
                                if (phytoModule != null && phytoModule.Classes != null)
                                {
                                    foreach (var pc in phytoModule.Classes)
                                    {
                                        if (pc.IsActive && KK < clsCnt)
                                        {
                                            if (istest)
                                            {
                                                fo.Write(" {0,11:0.0####E00}", series.Values[KK, I, 0]);
                                            }
                                            else
                                            {
                                                fo.Write(" {0,9:F4}", series.Values[KK, I, 0]);
                                            }
                                            if (KK == 6 || KK == 13)
                                            {
                                                fo.WriteLine();
                                                fo.Write("{0,14}", " ");
                                            }
                                            KK++;
                                        }
                                    }
                                }

                                // Zooplankton classes continue the same slot counter after the
                                // algae.
                                if (zoopModule != null && zoopModule.Classes != null)
                                {
                                    foreach (var zc in zoopModule.Classes)
                                    {
                                        if (zc.IsActive && KK < clsCnt)
                                        {
                                            if (istest)
                                            {
                                                fo.Write(" {0,11:0.0####E00}", series.Values[KK, I, 0]);
                                            }
                                            else
                                            {
                                                fo.Write(" {0,9:F4}", series.Values[KK, I, 0]);
                                            }
                                            if (KK == 6 || KK == 13)
                                            {
                                                fo.WriteLine();
                                                fo.Write("{0,14}", " ");
                                            }
                                            KK++;
                                        }
                                    }
                                }

                                // Ends the record for this time step.
                                fo.WriteLine();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFile, ex,cleanMessage:false);
            }
        }

        /// <summary>
        /// Writes the EEMS85 point source layout: three algae group values first, then 18 base
        /// constituents, then a fourth algae group value when present.
        /// </summary>
        public static void Write_WQ_PSL085(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFile, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS103)
        {
            WaterQualityModule wqModule = model.WQModule;
            PhytoplanktonModule phytoModule = model.PhytoModule;
            if (data == null || data.Count == 0)
            {
                return;
            }
            int I;
            int KK = 0;

            string strFrmt = "{0,14:" + Settings.TimeFormat + "}";


            bool istest = EFDC_Data.m_filename.ToLower() == "wqpsl.inp";
            try
            {
                using (StreamWriter fo = new StreamWriter(strFile.ToLower()))
                {
                    WriteWQPSLFileHeader(model, fo, data, EFDC_Data.m_filename, fileFormat);

                    for (int seriesindex = 0; seriesindex < data.Count; seriesindex++)
                    {
                        WaterQualityDataSeries series = data[seriesindex];
                        int clsCnt = series.ClassCnt;
                        if (series != null)
                        {
                            if (series.TimeScale == 0)
                            {
                                series.TimeScale = 86400;
                            }
                            fo.WriteLine("{0,14:D} {1,9:F0} {2,9:F0} {3,9:F0} {4,9:F0} ! {5}",
                               series.RowCnt, series.TimeScale,
                               series.TimeOffset, 1, 0, series.Name);

                            for (I = 0; I < series.RowCnt; I++)
                            {
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    strFrmt = "{0,14:" + series.TimeFormat + "}";
                                }
                                fo.Write(strFrmt, series.Times[I]);

                                // Slot of the first algae class.
                                int recordStart = 19;

                                // One value per algae group 1 to 4; groups without a class stay 0.
                                float[] algalGroups = new float[4];
                                bool chb = false;
                                if (phytoModule != null && phytoModule.Classes != null)
                                {
                                    // For each group, the first active class with that group index
                                    // supplies slot 19 plus its position in the class list. For
                                    // example, with classes of groups 1, 2, 1, group 2 uses slot
                                    // 20.
                                    for (int G = 1; G <= 4; G++)
                                    {
                                        KK = 0;
                                        foreach (var pc in phytoModule.Classes)
                                        {
                                            if (pc.IsActive && pc.group_index == G)
                                            {
                                                if (KK + recordStart < clsCnt)
                                                {
                                                    if (G == 4)
                                                    {
                                                        chb = true;
                                                    }
                                                    algalGroups[G - 1] = series.Values[recordStart + KK, I, 0];
                                                    break;
                                                }
                                            }
                                            // The position counts every class, active or not, so
                                            // it matches the class list order.
                                            KK++;
                                        }
                                    }
                                }
                                // Writes the values of groups 1 to 3.
                                KK = 0;
                                for (; KK < 3; KK++)
                                {
                                    if (istest)
                                    {
                                        fo.Write(" {0,11:0.0####E00}", algalGroups[KK]);
                                    }
                                    else
                                    {
                                        fo.Write(" {0,9:F4}", algalGroups[KK]);
                                    }
                                }
                                KK = 0;
                                // Writes slots 0 to 17, breaking after slots 3 and 10, so with the
                                // three group values the lines hold 7, 7 and 7 values.
                                for (; KK < 18; KK++)
                                {
                                    if (istest)
                                    {
                                        fo.Write(" {0,11:0.0####E00}", series.Values[KK, I, 0]);
                                    }
                                    else
                                    {
                                        fo.Write(" {0,9:F4}", series.Values[KK, I, 0]);
                                    }
                                    if (KK == 3 || KK == 10)
                                    {
                                        fo.WriteLine();
                                        fo.Write("{0,14}", " ");
                                    }
                                }

                                // The group 4 value is added only when a group 4 class supplied
                                // one.
                                if ((phytoModule != null && phytoModule.Classes != null) && chb)
                                {
                                    if (istest)
                                    {
                                        fo.Write(" {0,11:0.0####E00}", algalGroups[3]);
                                    }
                                    else
                                    {
                                        fo.Write(" {0,9:F4}", algalGroups[3]);
                                    }
                                }
                                fo.WriteLine();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFile, ex,cleanMessage:false);
            }
        }

        /// <summary>
        /// Gets the parameter description of a WQCSRXX file of the 10.3 water quality model
        /// </summary>
        private static string wqcsrFileHeader103(string fileName, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // Maps a wqcsrNN.inp name to its constituent description for the header; any other
            // name gives an empty string.
            string parameter = string.Empty;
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
            }
            return parameter;
        }

        /// <summary>
        /// Gets the parameter description of a CWQSRXX file of the 10.2 water quality model
        /// </summary>
        private static string CWQSRFileHeader102(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Maps a cwqsrNN.inp name to its description. The three algae come first, so each
            // later constituent sits three numbers after its wqcsr counterpart.
            string parameter = string.Empty;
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
            }
            return parameter;
        }

        /// <summary>
        /// This writes the header of a concentration series file
        /// </summary>
        /// <param name="fo">Reference to the writer object</param>
        /// <param name="fileName">The name of the file being written</param>
        /// <param name="fileFormat">The input file format enum</param>
        public static void WriteCWQSRFileHeader(Model model, StreamWriter fo, string fileName, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // The description uses the wqcsr list only for EEMS103 and the cwqsr list for every
            // other format.
            string parameter = string.Empty;
            if (fileFormat == InputFormat.EEMS103)
            {
                parameter = wqcsrFileHeader103(fileName, fileFormat);
            }
            else
            {
                parameter = CWQSRFileHeader102(fileName, fileFormat);
            }

            if (fileFormat == InputFormat.EEMS85)
            {
                // An EEMS85 file reuses the header kept from reading when it is longer than
                // HeaderLengthCheck; otherwise a fixed "C" header is written.
                if (model.WQModule.header.ContainsKey(fileName) && model.WQModule.header[fileName].Length > EFDC_Data.HeaderLengthCheck)
                {
                    fo.WriteLine(model.WQModule.header[fileName]);
                    return;
                }
                fo.WriteLine("C  CWQSRXX.INP, Project ID: " + model.ProjectTitle);
                fo.WriteLine("C");
                fo.WriteLine("C  INPUT UNITS: (mg/L)   EXCEPT  TAM: (mol/L), FCB: (MPN/100mL).");
                fo.WriteLine("C");
                fo.WriteLine("C  ISTYP  MCSER(NS,8)  TCCSER(NS,8)  TACSER(NS,8)  RMULADJ(NS,8)  ADDADJ(NS,8)");
                fo.WriteLine("C  if istyp.eq.1 then read depth weights and single value of CSER");
                fo.WriteLine("C");
                fo.WriteLine("C     WKQ(K),K=1,KC");
                fo.WriteLine("C     TCSER(M,NS,8)   CSER(M,NS,8)  !(mcser(ns,8) pairs for ns=8,ncser(8) series)");
                fo.WriteLine("C");
                fo.WriteLine("C  else read a value of CSER for each layer");
                fo.WriteLine("C");
                fo.WriteLine("C    TCSER(M,NS,8)   (CSER(M,K,NS,8),K=1,KC) !(mcser(ns,8) pairs)");
                fo.WriteLine("C");
                fo.WriteLine("C");
                return;
            }

            // Other formats use a "*" header that includes the description and version.
            fo.WriteLine("*  {0} - {1} - Version: {2}", fileName.ToUpper(), parameter, EFDC_Data.Version);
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

        /// <summary>
        /// This writes the header of an algae concentration series file
        /// </summary>
        public static void WriteALGAESRFileHeader(Model model, StreamWriter fo, string fileName, string parameter, InputFormat fileFormat = InputFormat.EEMS103)
        {
            // Same "*" header as for concentration files, with the description supplied by the
            // caller.
            fo.WriteLine("*  {0} - {1} - Version: {2}", fileName.ToUpper(), parameter, EFDC_Data.Version);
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

        /// <summary>
        /// Assigns the concentration series of the matching open boundary level cell to the wq boundary
        /// </summary>
        public static void GetL_BCOpen(Model model, WQ_Boundary wqbc)
        {
            // Searches the level groups with the same boundary type for a cell at the wq
            // boundary's position and copies its concentration series into L.
            foreach (BoundaryGroup grp in model.BcGroupLevel)
            {
                // Groups of other types are skipped.
                if (grp != null && grp.Type == wqbc.Type)
                {
                    for (int i = 0; i < grp.Cells.Count; i++)
                    {
                        BcLevelCell cell = grp.Cells[i] as BcLevelCell;
                        if (cell.IBBC == wqbc.IWQCB && cell.JBBC == wqbc.JWQCB)
                        {
                            wqbc.L = cell.ICSER[8];
                            break;
                        }
                    }
                    // The search stops at the first group that gave a positive series. GetWQInfo
                    // sets L to -1 first so that a group without a match keeps the search going.
                    if (wqbc.L > 0)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the concentration series of the open boundary level cell at the wq boundary, -1 if there is none
        /// </summary>
        public static int Get_WQ_OpenBCs(Model model, WQ_Boundary wqbc)
        {
            // Returns the concentration series of the first level cell on a south, east, west or
            // north group at the boundary's side and position.
            foreach (BoundaryGroup grp in model.BcGroupLevel)
            {
                if (grp != null && (grp.Type == BoundaryType.South || grp.Type == BoundaryType.East || grp.Type == BoundaryType.West || grp.Type == BoundaryType.North))
                {
                    foreach (BcLevelCell cell in grp.Cells)
                    {
                        if (wqbc.Type == grp.Type && cell.IBBC == wqbc.IWQCB && cell.JBBC == wqbc.JWQCB)
                        {
                            return cell.ICSER[8];
                        }
                    }
                }
            }
            // -1 means no cell matched, and GetWQInfo then falls back to IWQOB[0].
            return -1;
        }

        /// <summary>
        /// Collects the distinct open boundary concentration series and assigns the series index to each wq boundary
        /// </summary>
        public static void GetWQInfo(List<Profile_Construction> WQInfo, Model model, bool forceBC, ref int nSer)
        {
            // Template copied into each new WQInfo entry.
            Profile_Construction prfCon = new Profile_Construction();
            WaterQualityModule wqModule = model.WQModule;
            int n = 0;
            // WQInfo is indexed from its start with nSer reset to zero, so it is expected to be
            // empty on entry.
            nSer = 0;
            int serIndex = 0;
            foreach (WQ_Boundary bc in wqModule.bcCells)
            {
                serIndex = Get_WQ_OpenBCs(model, bc);
                // With no matching level cell, the boundary's own IWQOB[0] series is used.
                serIndex = serIndex >= 0 ? serIndex : bc.IWQOB[0];
                if (bc.Type == BoundaryType.South || bc.Type == BoundaryType.West || bc.Type == BoundaryType.East || bc.Type == BoundaryType.North)
                {
                    // Series numbers above zero are collected; others give L 0.
                    if (serIndex > 0)
                    {
                        // n ends at the position of an existing entry with the same series, or at
                        // nSer + 1 when none matches.
                        for (n = 1; n <= nSer; n++)
                        {
                            if (WQInfo[n - 1].j == serIndex)
                            {
                                break;
                            }
                        }
                        // A new series becomes the next entry. For example, boundaries with series
                        // 5, 3, 5 give entries 5 and 3 and L values 1, 2, 1.
                        if (n > nSer)
                        {
                            prfCon.j = serIndex;
                            nSer++;
                            Profile_Construction newCon = new Profile_Construction();
                            Profile_Construction.AssignProfCons(prfCon, newCon);
                            WQInfo.Add(newCon);
                        }
                        // L is the one-based position of the boundary's series in WQInfo.
                        bc.L = n;
                    }
                    else
                    {
                        bc.L = 0;
                    }
                }
            }
            // The distinct count becomes the open boundary series count and each class's series
            // count.
            model.NCSER[9] = nSer;
            for (int i = 0; i < wqModule.NWQV && i < wqModule.NWQCSR.Length; i++)
            {
                wqModule.NWQCSR[i] = nSer;
            }

            // For any IWQPSL other than 1, L is set again from the level cell's series number
            // itself, and the count comes from CWQSR instead.
            if (wqModule.IWQPSL != 1)
            {
                foreach (WQ_Boundary bc in wqModule.bcCells)
                {
                    if ((bc.Type == BoundaryType.South || bc.Type == BoundaryType.West || bc.Type == BoundaryType.East || bc.Type == BoundaryType.North) && bc.IWQOB[0] > 0)
                    {
                        // -1 lets GetL_BCOpen keep searching until it finds a positive series.
                        bc.L = -1;
                        GetL_BCOpen(model, bc);
                        // No positive series found: the boundary has no series.
                        if (bc.L < 1)
                        {
                            bc.L = 0;
                        }
                    }
                }
                // Both the model count and the returned nSer follow the number of concentration
                // series.
                model.NCSER[8] = wqModule.CWQSR.Count;
                nSer = model.NCSER[8];
            }
        }

        /// <summary>
        /// Writes the WQCSRXX files
        /// </summary>
        /// <param name="data">List of data series</param>
        /// <param name="classCount">Number of classes, one file each</param>
        /// <param name="strFolder">The folder to write to</param>
        public static void WriteToFile(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFolder, IODiagnostic diag, InputFormat format = InputFormat.EEMS10)
        {
            // Writes one wqcsrNN.inp file per class. Each file holds every named series with the
            // values of one class slot, either one averaged weighted value or one value per layer
            // per row.
            if (data.Count == 0)
            {
                return;
            }
            // The 10.2 layout keeps the algae in slots 0 to 2, so wqcsr01 reads slot 3.
            int algOffset = model.WQModule.IsWQ102 ? 3 : 0;
            string strFrmt = "{0,14:" + Settings.TimeFormat + "}";
            PhytoplanktonModule phytoModule = model.PhytoModule;
            for (int cls = 0; cls < classCount; cls++)
            {
                // File number = class + 1, padded to two digits.
                EFDC_Data.m_filename = $"wqcsr{cls + 1:D2}.inp";
                string strFile = Path.Combine(strFolder, EFDC_Data.m_filename);
                try
                {
                    using (StreamWriter fo = new StreamWriter(strFile.ToLower()))
                    {
                        Console.WriteLine("Writing " + EFDC_Data.m_filename);
                        WriteCWQSRFileHeader(model, fo, EFDC_Data.m_filename, format);
                        if (format != InputFormat.EEMS85)
                        {
                            // All series in a file use the formats of the first series.
                            EFDC_Data.WriteSeriesFormats(fo, data[0]);
                        }
                        // In EEMS85 output, classes 0 to 2 and those above 19 read the algae
                        // slots.
                        bool isAlgaeFile85 = format == InputFormat.EEMS85 && (cls < 3 || cls > 19);
                        int fileOffset = algOffset;
                        if (isAlgaeFile85 && phytoModule != null && phytoModule.Classes != null && phytoModule.Classes.Count > 0)
                        {
                            // Algae files start at slot 19 when algae classes exist. For example,
                            // class 1 then reads slot 20.
                            fileOffset = 19;
                        }

                        foreach (WaterQualityDataSeries series in data)
                        {
                            int clsCnt = series.ClassCnt;
                            // Series without a name are not written.
                            if (series != null && series.Name != "")
                            {
                                series.CheckWeighting(false, cls, 0.0001);
                                // The column count is set to the layer count on the series before
                                // writing.
                                series.ColCnt = layerCount;
                                int colCnt = series.ColCnt;
                                // Slot read for this file: class plus the offset chosen above.
                                int valueIndex = cls + fileOffset;
                                EFDC_Data.WriteSeriesHeader(fo, series);
                                for (int row = 0; row < series.RowCnt; row++)
                                {
                                    if (!string.IsNullOrEmpty(series.TimeFormat))
                                    {
                                        strFrmt = "{0,14:" + series.TimeFormat + "}";
                                    }
                                    fo.Write(strFrmt, series.Times[row]);
                                    // Weighted series write one value per row.
                                    if (series.IsWeighting)
                                    {
                                        // The value is the mean of value / weight over layers with
                                        // a nonzero weight, which reverses ReadOneClass. For
                                        // example, weights 0.5 and 0.5 and stored values 2 and 2
                                        // give (4 + 4) / 2 = 4.
                                        if (valueIndex < clsCnt)
                                        {
                                            double sum = 0.0;
                                            double count = 0.0;
                                            for (int k = 0; k < colCnt; k++)
                                            {
                                                if (Math.Abs(series.Weights[k]) > 1e-9)
                                                {
                                                    sum += series.Values[valueIndex, row, k] / series.Weights[k];
                                                    count++;
                                                }
                                            }
                                            // With every weight near zero, the row writes 0.
                                            if (count > 0)
                                            {
                                                sum /= count;
                                            }
                                            fo.Write(" {0,9:" + series.Formats[0] + "}", sum);
                                        }
                                        else if (isAlgaeFile85 && phytoModule.Classes.Count > 0)
                                        {
                                            // An algae file whose slot lies past the class count
                                            // writes 0; for other files the row holds only the
                                            // time.
                                            fo.Write(" {0,9:" + series.Formats[0] + "}", 0);
                                        }
                                    }
                                    else
                                    {
                                        // Per-layer series write one value per layer with that
                                        // layer's format.
                                        for (int k = 0; k < colCnt; k++)
                                        {
                                            if (valueIndex < clsCnt)
                                            {
                                                fo.Write(" {0,9:" + series.Formats[k] + "}", series.Values[valueIndex, row, k]);
                                            }
                                            else if (isAlgaeFile85 && phytoModule.Classes.Count > 0)
                                            {
                                                fo.Write(" {0,9:" + series.Formats[k] + "}", 0);
                                            }
                                        }
                                    }
                                    fo.WriteLine();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(strFile, ex, cleanMessage: false);
                }
            }
        }

        /// <summary>
        /// Writes the CWQSRXX files of the older input format
        /// </summary>
        /// <param name="data">List of data series</param>
        /// <param name="classCount">Number of classes, one file each</param>
        /// <param name="strFolder">The folder to write to</param>
        public static void WriteToFile85(Model model, List<WaterQualityDataSeries> data, DataSeriesType type, int layerCount, int classCount, string strFolder, IODiagnostic diag, InputFormat format = InputFormat.EEMS10)
        {
            // Writes one cwqsrNN.inp file per class in the layout with algae first. Files 1 to 3
            // take the first active algae class of groups 1 to 3, files 4 to 22 the base
            // constituents, and any later file writes zeros.
            if (data.Count == 0)
            {
                return;
            }
            string strFrmt = "{0,14:" + Settings.TimeFormat + "}";
            PhytoplanktonModule phytoModule = model.PhytoModule;
            // Slot of the first algae class in the series.
            const int algStart = 19;
            for (int cls = 0; cls < classCount; cls++)
            {
                // File number = class + 1, so cls 0 writes cwqsr01.inp.
                EFDC_Data.m_filename = $"cwqsr{cls + 1:D2}.inp";
                string strFile = Path.Combine(strFolder, EFDC_Data.m_filename);
                try
                {
                    using (StreamWriter fo = new StreamWriter(strFile.ToLower()))
                    {
                        Console.WriteLine("Writing " + EFDC_Data.m_filename);
                        WriteCWQSRFileHeader(model, fo, EFDC_Data.m_filename, format);
                        if (format != InputFormat.EEMS85)
                        {
                            EFDC_Data.WriteSeriesFormats(fo, data[0]);
                        }

                        foreach (WaterQualityDataSeries series in data)
                        {
                            if (series != null && series.Name != "")
                            {
                                int clsCnt = series.ClassCnt;
                                // Weighting is checked per class before the header is written.
                                series.CheckWeighting(false, cls, 0.0001);
                                EFDC_Data.WriteSeriesHeader(fo, series);
                                for (int row = 0; row < series.RowCnt; row++)
                                {
                                    if (!string.IsNullOrEmpty(series.TimeFormat))
                                    {
                                        strFrmt = "{0,14:" + series.TimeFormat + "}";
                                    }
                                    fo.Write(strFrmt, series.Times[row]);
                                    if (series.IsWeighting)
                                    {
                                        double sum = 0.0;
                                        double count = 0.0;
                                        // Files 1 to 3 take the first active class whose group
                                        // index equals the file number, at slot 19 plus its
                                        // position among all classes.
                                        if (cls < 3)
                                        {
                                            if (phytoModule != null && phytoModule.Classes != null)
                                            {
                                                int alg = 0;
                                                foreach (PhytoplanktonClass pc in phytoModule.Classes)
                                                {
                                                    if (pc.IsActive && pc.group_index == cls + 1 && alg + algStart < clsCnt)
                                                    {
                                                        for (int k = 0; k < series.ColCnt; k++)
                                                        {
                                                            if (Math.Abs(series.Weights[k]) > 1e-9)
                                                            {
                                                                sum += series.Values[algStart + alg, row, k] / series.Weights[k];
                                                                count++;
                                                            }
                                                        }
                                                        break;
                                                    }
                                                    // The position counts inactive classes too, keeping
                                                    // it aligned with the slot order.
                                                    alg++;
                                                }
                                            }
                                            if (count > 0)
                                            {
                                                sum /= count;
                                            }
                                        }
                                        else if (cls < 22)
                                        {
                                            // Files 4 to 22 read slot cls - 3, so cwqsr04 reads
                                            // slot 0; the value is the mean of value / weight over
                                            // layers with nonzero weights.
                                            for (int k = 0; k < series.ColCnt; k++)
                                            {
                                                if (Math.Abs(series.Weights[k]) > 1e-9)
                                                {
                                                    sum += series.Values[cls - 3, row, k] / series.Weights[k];
                                                    count++;
                                                }
                                            }
                                            if (count > 0)
                                            {
                                                sum /= count;
                                            }
                                        }
                                        // Classes from 22 on, and algae files with no matching
                                        // class, write 0.
                                        fo.Write(" {0,9:" + series.Formats[0] + "}", sum);
                                    }
                                    else
                                    {
                                        for (int k = 0; k < series.ColCnt; k++)
                                        {
                                            double value = 0.0;
                                            // Per-layer values use the same slot choice as the
                                            // weighted branch, with no weight division.
                                            if (cls < 3)
                                            {
                                                if (phytoModule != null && phytoModule.Classes != null)
                                                {
                                                    int alg = 0;
                                                    foreach (PhytoplanktonClass pc in phytoModule.Classes)
                                                    {
                                                        if (pc.IsActive && pc.group_index == cls + 1 && alg + algStart < clsCnt)
                                                        {
                                                            value = series.Values[algStart + alg, row, k];
                                                            break;
                                                        }
                                                        alg++;
                                                    }
                                                }
                                            }
                                            else if (cls < 22)
                                            {
                                                value = series.Values[cls - 3, row, k];
                                            }
                                            // Each layer's value uses that layer's format.
                                            fo.Write(" {0,9:" + series.Formats[k] + "}", value);
                                        }
                                    }
                                    fo.WriteLine();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(strFile, ex, cleanMessage: false);
                }
            }
        }
        #endregion
    }
}
