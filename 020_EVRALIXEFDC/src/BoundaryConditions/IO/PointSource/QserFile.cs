/*
 * Reads and writes the point source flow time series file into the model's QSER list, with each
 * series sized to the grid's layer count. Reading skips the leading comment block while picking up
 * the column formats, then hands each series header line to a new series, which reads its own
 * header and rows from the shared reader. The line after each series is taken as the next header.
 * Writing emits the comment header, the first series' formats and then every series in order.
 * Reading depends on the series count of the JSON point source boundary, and writing depends on
 * the list contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.BoundaryConditions.IO.PointSource
{
    public class QserFile : DataFileBase
    {
        private readonly Model _model;

        public QserFile(Model model)
        {
            _model = model;
        }

        public override string FileName => "qser.inp";

        public override bool ShouldRead => ((EVRALIX.Data.InputDataModels.BoundaryConditions.Boundary)_model.JsonInputData.boundary_conditions.psbc).NumberOfTimeSeries > 0;

        public override bool ShouldWrite => _model.QSER != null && _model.QSER.Count > 0;

        public override string BuildHeader(InputFormat format = InputFormat.EEMS10)
        {
            using (var writer = new StringWriter())
            {
                writer.WriteLine("*  {0} - FLOW TIME SERIES DATA - Version: {1}", FileName, 13f);

                if (_model != null)
                {
                    writer.WriteLine("*  Project: " + _model.ProjectTitle);
                }

                writer.WriteLine("*");
                writer.WriteLine("*  INTYPE = 1                             ! INPUT TOTAL FLOW AND SPLIT FOR EACH LAYER");
                writer.WriteLine("*    WKQ(K),K=1,KC                        ! FLOW SPLITS FOR EACH LAYER");
                writer.WriteLine("*    TQSER(M,NS)    QSERT(M,NS)           ! TOTAL FLOW FOR CURRENT TIME");
                writer.WriteLine("*");
                writer.WriteLine("*  INTYPE = 0                             ! INPUT FLOWS FOR EACH LAYER");
                writer.WriteLine("*    TQSER(M,NS)    (QSER(M,K,NS),K=1,KC) ! ");
                writer.WriteLine("*");
                writer.WriteLine("*   MQSER:    NUMBER OF DATA POINTS IN SERIES ");
                writer.WriteLine("*   TCQSER:   TIME CONVERSION TO SECONDS - MULTIPLIER   TQSER = (TQSER + TAQSER)*TCQSER");
                writer.WriteLine("*   TAQSER:   TIME CONVERSION TO SECONDS - OFFSET       TQSER = (TQSER + TAQSER)*TCQSER");
                writer.WriteLine("*   RMULADJ:  FLOW CONVERSION TO M^3/S - MULTIPLIER     QSER = (QSER + ADDADJ)*RMULADJ");
                writer.WriteLine("*   ADDADJ:   FLOW CONVERSION TO M^3/S - OFFSET         QSER = (QSER + ADDADJ)*RMULADJ");
                writer.WriteLine("*   ICHGQS:   0 - USE FLOWS AS INPUT (DEFAULT),         1 - MAX(QSER,0), -1 - MIN(QSER,0)  ");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("* REPEAT FOR EACH SERIES");
                writer.WriteLine("* InType     MQSER    TCQSER    TAQSER   RMULADJ    ADDADJ    ICHGQS   ! ID");
                writer.Write("*");

                return writer.ToString();
            }
        }

        protected override void ReadCore(string filePath)
        {
            // The grid's KC sets the layer count of each series, and the JSON count limits how
            // many series are read.
            ReadFromFile(_model.QSER, _model.Grid.KC, filePath, ((EVRALIX.Data.InputDataModels.BoundaryConditions.Boundary)_model.JsonInputData.boundary_conditions.psbc).NumberOfTimeSeries);
        }

        /// <summary>
        /// A missing file returns before data is cleared, so the list keeps its previous contents.
        /// nser defaults to -1, which means no limit, and zero or another negative value reads
        /// nothing. Series with no rows are neither added nor counted toward nser.
        /// </summary>
        public void ReadFromFile(List<FlowDataSeries> data, int layerCount, string filePath, int nser = -1)
        {
            filePath = CheckFilePath(filePath, FileName);

            if (!File.Exists(filePath))
                return;

            string strData = "";
            // strName lives outside the loop, so a header without NAMED keeps the last name seen
            // in an earlier header.
            string strName = "";
            string[] formats = null;
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(file))
            {
                // When this loop ends, strData holds the first series header and formats holds the
                // first non-null result of GetFormat.
                do
                {
                    var strLine = sr.ReadLine();
                    strData = strLine.Trim();

                    if (formats == null)
                    {
                        formats = EFDC_Data.GetFormat(strData);
                    }
                }
                while (!sr.EndOfStream && (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])));

                var ncon = 0;
                data.Clear();

                for (; !sr.EndOfStream && !string.IsNullOrWhiteSpace(strData) && (nser == -1 || (nser > 0 && data.Count < nser)); strData = sr.ReadLine())
                {
                    // Any exception while building or reading a series is caught and dropped. The
                    // loop then takes the next line as a header, wherever the reader stopped.
                    try
                    {
                        var item = new FlowDataSeries(layerCount, ncon++);

                        // A positive layer count becomes the column count; zero or less leaves the
                        // value set by the constructor.
                        if (layerCount > 0)
                        {
                            item.ColCnt = layerCount;
                        }

                        // The text after "NAMED" and one separator becomes the name. For example
                        // "... ! NAMED Inflow A" gives the index of the N, and adding 6 skips
                        // "NAMED " to yield "Inflow A".
                        if (strData.ToUpper().Contains("NAMED"))
                        {
                            var iNamed = strData.ToUpper().IndexOf("NAMED") + 6;
                            strName = strData.Substring(iNamed, strData.Length - iNamed);
                        }

                        // Formats are applied before the header is read, and ncon == 1 holds only
                        // for the first series because ncon was already incremented.
                        item.ApplyFileFormats(formats, ncon == 1);
                        item.ReadSeriesHeader(sr, strData, strName);

                        if (item.RowCnt > 0)
                        {
                            item.ReadFromFile(sr);
                            data.Add(item);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            WriteToFile(_model.QSER, filePath, format);
        }

        /// <summary>
        /// Writes to the lower-cased file name in the same folder; a null or empty list returns
        /// before any file is opened.
        /// </summary>
        public void WriteToFile(List<FlowDataSeries> data, string filePath, InputFormat format = InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
                return;

            filePath = CheckFilePath(filePath, FileName);
            using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine(FileHeader(format).TrimCRLF());

                // The first series supplies the single format line for the whole file.
                data[0].WriteSeriesFormats(sw);

                foreach (var item in data)
                {
                    item.WriteToFile(sw);
                }
            }
        }
    }
}
