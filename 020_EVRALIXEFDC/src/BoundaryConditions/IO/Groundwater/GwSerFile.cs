/*
 * Reads and writes gwser.inp, the groundwater interaction time series, for the model's GWSER list
 * through the DataFileBase read and write hooks. On read, ReadCore picks a layer count and hands
 * the model list to ReadFromFile. ReadFromFile skips the comment header and keeps any FORMAT:
 * hint. It then drops the series-count line and builds one GroundwaterDataSeries per header line
 * until a blank line or end of file. On write, WriteToFile emits the header, the first series'
 * formats, the series count and each series in list order, which is the layout ReadFromFile
 * expects back.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Modules.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Encoding = System.Text.Encoding;

namespace EVRALIX.EFDC.BoundaryConditions.IO.Groundwater
{
    public class GwSerFile : DataFileBase
    {
        private readonly Model _model;
        public override string FileName => "gwser.inp";
        /// <summary>
        /// Reading is wanted when the groundwater Option is 2 or when a series count is already
        /// set; either condition alone is enough.
        /// </summary>
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2 || _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.NumberOfSeries > 0;
        /// <summary>
        /// A null or empty GWSER list means no gwser.inp is written.
        /// </summary>
        public override bool ShouldWrite => _model.GWSER != null && _model.GWSER.Count > 0;

        public GwSerFile(Model model)
        {
            _model = model;
        }

        public override string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            using var sb = new StringWriter();
            sb.WriteLine("C ** GWSER.INP FILE, IN FREE FORMAT ACROSS LINE, REPEATS NGWSER TIMES");
            sb.WriteLine("C **");
            sb.WriteLine("C **");
            sb.WriteLine("C **    NGWSER: NUMBER OF GROUNDWATER INTERACTION TIME SERIES");
            sb.WriteLine("C **    MGWSER: NUMBER OF DATA POINTS IN THE SERIES");
            sb.WriteLine("C **    TCGWSER & TAGWSER: TIME MULTIPLIER AND OFFSET, RESPECTIVELY");
            sb.WriteLine("C **    RMULADJ & ADDADJ:  FLOW MULTIPLIER AND OFFSET, RESPECTIVELY");
            sb.WriteLine("C **    ITYPE:  0 - FLOWS ARE IN M^3/S, 1 - FLOWS ARE IN M/S AND USE DX*DY TO CONVERT TO M^3/S");
            sb.WriteLine("C **");
            sb.WriteLine("C **");
            sb.WriteLine("C ** MGWSER(NS)   TCGWSER(NS)  TAGWSER(NS)  RMULADJ(NS)  ADDADJ(NS)  ITYPE ");
            sb.WriteLine("C **");
            sb.WriteLine("C **  FOLLOWED BY MGSWER POINTS WITH TIME,FLOW,SAL,TEM,DYE,SFL,ETC.");
            sb.WriteLine("C **");
            return sb.ToString();
        }

        protected override void ReadCore(string filePath)
        {
            // Each series is sized with the groundwater module's layer count; when
            // GroundwaterModule is null the grid's KC is used instead.
            int ktm = _model.GroundwaterModule?.LayerCnt ?? _model.Grid.KC;
            // Delegate to the reader that accepts a prebuilt list and layer count
            ReadFromFile(_model.GWSER, ktm, filePath);
        }

        /// <summary>
        /// Reads groundwater time series from file into the provided list, given layer count and file path.
        /// </summary>
        public void ReadFromFile(List<GroundwaterDataSeries> data, int layerCount, string filePath)
        {
            filePath = CheckFilePath(filePath, FileName, null);
            // A missing file returns at once: the list keeps its earlier contents and
            // NumberOfSeries is not touched.
            if (!File.Exists(filePath)) return;

            string s = "";
            string[] formats = null;
            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite)))
            {
                // Skip header lines, capture format hint line
                do
                {
                    string l = sr.ReadLine();
                    s = l.Trim();
                    // Any header line containing FORMAT:, in any letter case, replaces the format
                    // tokens, so the last such line wins. This includes the non-comment line that
                    // ends the loop.
                    int fIdx = s.ToUpper().IndexOf("FORMAT:");
                    if (fIdx > -1)
                    {
                        var after = s.Substring(fIdx + 7);
                        formats = after.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                } while (!sr.EndOfStream && (string.IsNullOrEmpty(s) || EVRALIX.Common.Parse.Comments.Contains(s[0])));

                int idx = 0;
                data.Clear();
                // Overwriting s drops that count line. The number of series read comes from the
                // blank line or end of file, not from the count.
                s = sr.ReadLine();

                while (!sr.EndOfStream && !string.IsNullOrWhiteSpace(s))
                {
                    // idx is incremented inside this call, so idx == 1 is true only for the first
                    // series built; every series gets the same format tokens.
                    var gwSer = new GroundwaterDataSeries(_model, layerCount, idx++);
                    gwSer.ApplyFileFormats(formats, idx == 1);
                    gwSer.ReadSeriesHeader(sr, s);
                    // A series whose header gives no rows is read up to its header and then
                    // dropped. idx has still advanced, so later series keep their file position as
                    // index.
                    if (gwSer.RowCnt > 0)
                    {
                        gwSer.ReadFromFile(sr);
                        data.Add(gwSer);
                    }
                    s = sr.ReadLine();
                }

                // Only kept series are counted, so a series with zero rows does not add to
                // NumberOfSeries.
                _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.NumberOfSeries = data.Count;
            }
        }


        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            WriteToFile(_model.GWSER, filePath, format);
        }

        public void WriteToFile(List<GroundwaterDataSeries> data, string filePath, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
                return;

            filePath = CheckFilePath(filePath, FileName, null);
            // The file goes in the directory of the checked path with its name lower-cased; for
            // example GWSER.INP becomes gwser.inp.
            using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            sw.WriteLine(FileHeader(format).TrimCRLF());
            // Only the first series' formats are written, once, ahead of the count line; the
            // reader passes them to every series it builds.
            data[0].WriteSeriesFormats(sw);
            // The count is right-aligned in 7 characters after a space; for example 3 becomes a
            // space, six more spaces and then 3.
            sw.WriteLine($" {data.Count,7:D}");
            foreach (var gwSer in data)
            {
                gwSer.WriteToFile(sw);
            }
        }

    }
}
