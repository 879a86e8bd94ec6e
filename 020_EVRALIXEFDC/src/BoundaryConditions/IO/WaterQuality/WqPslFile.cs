/*
 * Reads and writes point-source water-quality series, where each row holds a time and values for
 * many constituents spread over several lines, and links mass-loading sources to flow series.
 * ReadWqPsl parses such a file into a fresh list, converting times to days and applying each
 * series' value offset and scale. ReadWqMlTimeSeries uses it for wqpsl.inp in mass-loading mode,
 * then calls MassLoadingUpdateFlowSeries to fill unset flow series ids from point-source boundary
 * cells at the same grid position. WriteWqPsl and WriteWqPslFileHeader produce the file, placing
 * plankton group values around the leading constituents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using static EVRALIX.EFDC.Constants.Enums;

// ReSharper disable PossibleLossOfFraction

namespace EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality
{
    public class WqPslFile
    {
        /// <summary>
        /// Model supplying the water-quality module, point-source boundary groups and project
        /// title.
        /// </summary>
        private readonly Model _model;

        public WqPslFile(Model model)
        {
            this._model = model;
        }

        /// <summary>
        /// Replaces the contents of data with the series in fileName and returns how many series
        /// headers were read, including series with no rows, which are not kept. versionFile stays
        /// 0 unless a header line contains "version:". iwqpsl == 1 marks the series as mass
        /// loading. Each series is sized for NWQV + 1 classes, and only layer column 0 is filled.
        /// </summary>
        public int ReadWqPsl(List<ConcentrationDataSeries> data, WaterQualityModule wqModule, DataSeriesType type,
            int layerCount, int classCount, string fileName, int iwqpsl, out float versionFile)
        {
            int count = 0;
            string[] strFormats = null;

            data.Clear();
            versionFile = 0;

            if (!File.Exists(fileName))
            {
                LimitedLogger.Log("Error: The file <" + Path.GetFileName(fileName) + "> does not exist!");
                return 0;
            }

            LimitedLogger.Log("Reading " + Path.GetFileName(fileName));

            string currentLine = "";

            try
            {
                using (StreamReader sr =
                    new StreamReader(new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read,
                        FileShare.ReadWrite)))
                {
                    // Header pass: the first line that yields formats supplies them, and any line
                    // with "version:" sets the version. Reading stops at the first non-blank line
                    // that doesn't start with a comment character, which is the first series
                    // header.
                    do
                    {
                        currentLine = sr.ReadLine().Trim();

                        if (strFormats == null)
                            strFormats = EFDC_Data.GetFormat(currentLine);

                        if (currentLine.ToLower().IndexOf("version:", StringComparison.Ordinal) >= 0)
                        {
                            versionFile = EFDC_Data.GetVersion(currentLine.ToLower());
                        }
                    } while (!sr.EndOfStream && (string.IsNullOrEmpty(currentLine) ||
                                                 Parse.Comments.Contains(currentLine[0])));

                    int tokenCnt = 0;
                    int itemCount = 0;
                    bool firstSeries = true;

                    // currentLine holds a series header on entry; a blank line or the end of the
                    // stream ends the list.
                    while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(currentLine))
                    {
                        ConcentrationDataSeries cs = new ConcentrationDataSeries(DataSeriesType.WQC, layerCount,
                            wqModule.NWQV + 1, itemCount, iwqpsl == 1);
                        count++;
                        cs.SetFormats(strFormats);

                        DataSeries ds = new DataSeries(itemCount);
                        ds.ReadSeriesHeader(sr, firstSeries, currentLine);
                        cs.Name = ds.Name;
                        cs.RowCnt = ds.RowCnt;

                        cs.TimeScale = ds.TimeScale;
                        cs.TimeOffset = ds.TimeOffset;

                        if (ds.ValueScale == 0)
                        {
                            LimitedLogger.Log("Warning value scale is zero for {0} series '{1}'",
                                EnumHelper.GetDescription(cs.Type), cs.Name);
                        }

                        // The header's value scale and offset are copied to every class of the
                        // series.
                        for (int i = 0; i < cs.ClassCnt; i++)
                        {
                            cs.ValueScale[i] = ds.ValueScale;
                            cs.ValueOffset[i] = ds.ValueOffset;
                        }

                        for (int i = 0; i < cs.RowCnt; i++)
                        {
                            // First line: time and items 0-6
                            tokenCnt = InputUtilities.ReadDataLine(sr, out string[] tokens, out currentLine);

                            if (tokenCnt > 0)
                            {
                                // Times are converted to days as scale times (time + offset),
                                // divided by 86400. Example: scale 3600, time 12 and offset 0 give
                                // 43200 / 86400 = 0.5 days.
                                cs.Times[i] = ds.TimeScale * (Parse.ParseDblSafe(tokens[0]) + ds.TimeOffset);
                                cs.Times[i] = cs.Times[i] / 86400;

                                // A row's values are parsed only when its first line has more than
                                // 7 tokens; otherwise no further lines are read for that row.
                                if (tokenCnt > 7)
                                {
                                    // 1 time, 7 WQ points = 8
                                    for (int j = 0; j < 7; j++)
                                    {
                                        cs.Values[j, i, 0] = Parse.ParseFltSafe(tokens[j + 1]);
                                    }

                                    // Second line items 7-13
                                    tokenCnt = InputUtilities.ReadDataLine(sr, out tokens, out currentLine);

                                    if (tokenCnt >= 7)
                                    {
                                        for (int j = 0; j < 7; j++)
                                        {
                                            cs.Values[j + 7, i, 0] = Parse.ParseFltSafe(tokens[j]);
                                        }
                                    }

                                    // Third line for the remaining items, including phytoplankton and zooplankton
                                    tokenCnt = InputUtilities.ReadDataLine(sr, out tokens, out currentLine);

                                    //start at 14 (0-13 is already filled)
                                    if (MathHelpers.IsBetween(tokenCnt, 0, classCount + 1 - 14))
                                    {
                                        for (int j = 14; j < classCount + 1; j++)
                                        {
                                            if (j - 14 < tokenCnt)
                                                cs.Values[j, i, 0] = Parse.ParseFltSafe(tokens[j - 14]);
                                        }
                                    }

                                    for (int j = 0; j < classCount + 1; j++)
                                    {
                                        // Each value becomes (value + offset) * scale; for
                                        // example, 10 with offset 2 and scale 0.5 gives 6.
                                        cs.Values[j, i, 0] = (cs.Values[j, i, 0] + ds.ValueOffset) * ds.ValueScale;
                                    }
                                }
                            }
                        }

                        // Don't scale timing
                        cs.TimeScale = 86400;
                        // Don't offset timing
                        cs.TimeOffset = 0;
                        // Don't handle value scale and offset
                        cs.ValueOffset[0] = 0;
                        // Times are already in days, so neutral time factors are stored. Only
                        // class 0's value factors are reset; the other classes keep the factors
                        // copied from the header.
                        cs.ValueScale[0] = 1;

                        cs.MassLoading = (iwqpsl == 1);

                        // A series with no rows is dropped but still counted in the returned
                        // total.
                        if (cs.RowCnt > 0)
                            data.Add(cs);

                        // The line after the last row is taken as the next series header.
                        currentLine = sr.ReadLine();
                        firstSeries = false;
                        itemCount++;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are reported and swallowed; series already added stay in data and the
                // count so far is returned.
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }

            return count;
        }

        /// <summary>
        /// Loads mass-loading point-source series from wqpsl.inp into PSLSR, only when IWQPSL is 1
        /// and the file exists. NumberOfTimeSeries is set to NPSTMSR before reading. The series are
        /// read when importing or when NPSTMSR is positive, and the file's version is discarded.
        /// Flow series ids are linked afterwards even when nothing was read.
        /// </summary>
        public void ReadWqMlTimeSeries(DataSeriesType type, int layerCount, int classCount,
            string strWorkPath, bool import = false)
        {
            WaterQualityModule wq = this._model.WQModule;

            if (wq.IWQPSL == 1)
            {
                string fileNameWithPath = Path.Combine(strWorkPath, "wqpsl.inp");

                if (!File.Exists(fileNameWithPath))
                    return;

                this._model.WQModule.ControlData.NumberOfTimeSeries = wq.NPSTMSR;

                if (import || (!import && wq.NPSTMSR > 0))
                {
                    this.ReadWqPsl(wq.PSLSR, wq, DataSeriesType.WQC, layerCount, wq.NWQV,
                        fileNameWithPath, 1, out var verFile);
                }

                MassLoadingUpdateFlowSeries(this._model);
            }
        }

        /// <summary>
        /// Writes every non-null series to strFile under a lower-cased file name. Each series
        /// starts with a line of row count, time scale, time offset, 1 and 0. Each row then becomes
        /// a record of three lines of seven values, with an optional eighth value on the last line.
        /// </summary>
        public void WriteWqPsl(List<ConcentrationDataSeries> data, DataSeriesType type,
            int layerCount, int classCount, string strFile, InputFormat fileFormat = InputFormat.EEMS103)
        {
            if (data == null || data.Count == 0)
                return;

            WaterQualityModule wq = this._model.WQModule;
            PhytoplanktonModule phyto = wq.SubModules.Phyto;

            int j, jj;
            string tformat = "{0,14:" + Settings.TimeFormat + "}";
            // A file named wqpsl.inp gets scientific notation 11 wide; any other name gets four
            // fixed decimals 9 wide.
            bool mlInEEMS = Path.GetFileName(strFile).Equals("wqpsl.inp", StringComparison.OrdinalIgnoreCase);

            try
            {
                using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(strFile), Path.GetFileName(strFile).ToLower())))
                {
                    WriteWqPslFileHeader(this._model, fo, data, Path.GetFileName(strFile), fileFormat);

                    for (int id = 0; id < data.Count; id++)
                    {
                        ConcentrationDataSeries series = data[id];
                        int numWqv = series.ClassCnt;

                        if (series != null)
                        {
                            // A zero time scale is replaced by 86400 on the series itself before
                            // it is written.
                            if (series.TimeScale == 0)
                                series.TimeScale = 86400;

                            fo.WriteLine("{0,14:D} {1,9:F0} {2,9:F0} {3,9:F0} {4,9:F0} ! {5}", series.RowCnt,
                                series.TimeScale, series.TimeOffset, 1, 0, series.Name);

                            for (j = 0; j < series.RowCnt; j++)
                            {
                                if (!string.IsNullOrEmpty(series.TimeFormat))
                                {
                                    tformat = "{0,14:" + series.TimeFormat + "}";
                                }

                                fo.Write(tformat, series.Times[j]);

                                int class_offset = 19;
                                float[] result = new float[4];
                                bool hasZoop = false;

                                if (phyto?.Classes != null)
                                {
                                    // For each plankton group 1 to 4, the first active class in
                                    // that group whose slot 19 + position is below the class count
                                    // supplies the value. Position counts every class in the list,
                                    // active or not, and groups without a match write 0. Example:
                                    // an active group-2 class at list position 1 reads class 20.
                                    for (int pgc = 1; pgc <= 4; pgc++)
                                    {
                                        jj = 0;

                                        foreach (PhytoplanktonClass c in phyto.Classes)
                                        {
                                            if (c.IsActive && (c.group_index == pgc) && ((jj + class_offset) < numWqv))
                                            {
                                                if (pgc == 4)
                                                    hasZoop = true;

                                                result[pgc - 1] = series.Values[class_offset + jj, j, 0];
                                                break;
                                            }

                                            jj++;
                                        }
                                    }
                                }
                                    
                                // Record layout: three group values, then classes 0 to 17. Lines
                                // break after class 3 and class 10, and each new line is padded 14
                                // spaces under the time column, giving seven values per line.
                                for (jj = 0; jj < 3; jj++)
                                {
                                    if (mlInEEMS)
                                        fo.Write(" {0,11:0.0####E00}", result[jj]);
                                    else
                                        fo.Write(" {0,9:F4}", result[jj]);
                                }

                                for (jj = 0; jj < 18; jj++)
                                {
                                    if (mlInEEMS)
                                        fo.Write(" {0,11:0.0####E00}", series.Values[jj, j, 0]);
                                    else
                                        fo.Write(" {0,9:F4}", series.Values[jj, j, 0]);

                                    if (jj == 3 || jj == 10)
                                    {
                                        fo.WriteLine();
                                        fo.Write("{0,14}", " ");
                                    }
                                }

                                // The group-4 value is appended to the last line only when a
                                // group-4 class was found.
                                if (phyto?.Classes != null && hasZoop)
                                {
                                    if (mlInEEMS)
                                        fo.Write(" {0,11:0.0####E00}", result[3]);
                                    else
                                        fo.Write(" {0,9:F4}", result[3]);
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

        /// <summary>
        /// Writes the fixed comment header and the column label line; the title names wqpslc.inp
        /// whatever fileName is. A label ALGn is added for each active phytoplankton class, and
        /// ZOOn for each active zooplankton class among the first NZOOP, with n continuing from the
        /// algae. Example: 3 active algae and 1 active zooplankton class give ALG1 ALG2 ALG3 ZOO4.
        /// When data is non-empty, a tab-separated format line from the first series ends the
        /// header.
        /// </summary>
        public static void WriteWqPslFileHeader(Model model, StreamWriter fo, List<ConcentrationDataSeries> data,
            string fileName, InputFormat fileFormat = InputFormat.EEMS103)
        {
            fo.WriteLine($"*  {"wqpslc.inp"} - POINT SOURCE LOADING CONCENTRATION DATA - Version: {13.0}");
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
            fo.WriteLine(
                "*  Time               ROC       LOC       DOC       ROP       LOP       DOP       P4D");
            fo.WriteLine(
                "*                     RON       LON       DON       NHX       NOX       SUU       SAA");
            string extra =
                "*                     COD       DOX       TAM       FCB       CO2";

            int n = 0;

            if (model.WQModule.SubModules.Phyto?.Classes != null)
            {
                for (int jj = 0; jj < model.WQModule.SubModules.Phyto.Classes.Count; jj++)
                {
                    PhytoplanktonClass c = model.WQModule.SubModules.Phyto.Classes[jj];

                    if (c.IsActive)
                    {
                        n++;
                        extra += $"       ALG{n}";
                    }
                }
            }

            if (model.WQModule.SubModules.Zoop?.Classes != null)
            {
                for (int jj = 0; jj < model.NZOOP; jj++)
                {
                    var c = model.WQModule.SubModules.Zoop.Classes[jj];

                    if (c.IsActive)
                    {
                        n++;
                        extra += $"       ZOO{n}";
                    }
                }
            }

            fo.WriteLine(extra);
            fo.WriteLine("*");
            if (data.Count > 0)
            {
                fo.WriteLine($"* Format:\t{data[0].TimeFormat}\t{string.Join("\t", data[0].Formats)}");
            }
        }

        /// <summary>
        /// For each of the NWQPS point-source cells whose QSeries is 0, takes FlowSeriesId from the
        /// first point-source boundary cell at the same column IPS and row JPS, searching groups in
        /// order. Nothing changes when NWQPS exceeds the psCells count, and cells that already have
        /// a series keep it.
        /// </summary>
        private static void MassLoadingUpdateFlowSeries(Model model)
        {
            WaterQualityModule wq = model.WQModule;


            for (int n = 0; n < wq.NWQPS; n++)
            {
                if (wq.NWQPS > wq.psCells.Count)
                    continue;

                bool foundMatch = false;

                for (int r = 0; r < model.BoundaryConditionRepository.BcGroupPointSource.Count; r++)
                {
                    PointSourceBcGroup group = model.BoundaryConditionRepository.BcGroupPointSource[r];

                    for (int c = 0; c < group.Cells.Count; c++)
                    {
                        BcPtSrcCell cell = group.Cells[c];

                        if (cell.Options.column_idx == wq.psCells[n].IPS &&
                            cell.Options.row_idx == wq.psCells[n].JPS &&
                            wq.psCells[n].QSeries == 0)
                        {
                            foundMatch = true;
                            wq.psCells[n].QSeries = cell.Options.FlowSeriesId;
                            break;
                        }
                    }

                    if (foundMatch)
                        break;
                }
            }
        }
    }
}
