/*
 * Reads and writes the per-layer transport time series files for salt, temperature and dye,
 * choosing the file name, series count and model list from the series type given at construction.
 * Only temperature and salt map to a model list (TSER and SSER). For dye the list is null, so
 * reading and writing return without touching the file. Reading skips the comment block while
 * collecting formats, then builds one series per header, each reading its own rows from the shared
 * reader. Writing emits a header that ends with the first series' column headings, then that
 * series' formats, then every series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.BoundaryConditions.IO.Transport
{
    public class TransportSerFile : DataFileBase
    {
        private readonly Model _model;
        private readonly DataSeriesType _type;

        public TransportSerFile(Model model, DataSeriesType type)
        {
            _model = model;
            _type = type;
        }

        /// <summary>
        /// Any type other than the three listed throws, so an instance built with another type
        /// fails as soon as its file name is needed.
        /// </summary>
        public override string FileName
        {
            get
            {
                switch (_type)
                {
                    case DataSeriesType.SALTSER:
                        return "sser.inp";
                    case DataSeriesType.TEMPSER:
                        return "tser.inp";
                    case DataSeriesType.DYETSER:
                        return "dser.inp";
                    default:
                        throw new ArgumentException($"Unsupported transport type: {_type}");
                }
            }
        }

        public override bool ShouldRead
        {
            get
            {
                switch (_type)
                {
                    case DataSeriesType.TEMPSER:
                        // The null-conditional chain yields a null int when the module or its
                        // control data is missing, and null > 0 is false, so reading is skipped.
                        return _model.TempModule?.ControlData?.NumberOfTimeSeries > 0;
                    case DataSeriesType.SALTSER:
                        return _model.SaltModule?.ControlData?.NumberOfTimeSeries > 0;
                    default:
                        return false;
                }
            }
        }

        public override bool ShouldWrite => ModelList != null && ModelList.Count > 0;

        public override string BuildHeader(InputFormat format = InputFormat.EEMS10)
        {
            using (var writer = new StringWriter())
            {
                // EFDC_Data.m_filename is static, shared state; it is set to this file's name just
                // before EFDC_Data.FileHeader is called.
                EFDC_Data.m_filename = FileName;

                writer.WriteLine(EFDC_Data.FileHeader(_model, _type, format));

                // Column headings come from the first series only.
                if (ModelList != null && ModelList.Count > 0)
                {
                    writer.Write(ModelList[0].ColumnHeaders());
                }

                return writer.ToString();
            }
        }

        protected override void ReadCore(string filePath)
        {
            if (ModelList == null)
                return;

            // A missing module gives -1 here, which ReadFromFile treats as no limit.
            var ser = NumberOfTimeSeriesForType();

            ReadFromFile(ModelList, _model.Grid.KC, filePath, ser);
        }

        /// <summary>
        /// A missing file returns before data is cleared. nser of -1 reads until a blank line or
        /// end of file; other values stop once that many non-empty series have been added. The line
        /// after each series is taken as the next series header.
        /// </summary>
        public void ReadFromFile(List<TransportDataSeries> data, int layerCount, string filePath, int nser = -1)
        {
            filePath = CheckFilePath(filePath, FileName);

            if (!File.Exists(filePath))
                return;

            IODiagnostic.Instance.SetText("Reading " + FileName);

            var strData = "";
            string[] formats = null;
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var fi = new StreamReader(file))
            {
                do
                {
                    var strLine = fi.ReadLine();
                    strData = strLine.Trim();

                    if (formats == null)
                    {
                        formats = EFDC_Data.GetFormat(strData);
                    }
                }
                while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])));

                var ncons = 0;
                data.Clear();

                for (; !fi.EndOfStream && !string.IsNullOrWhiteSpace(strData) && (nser == -1 || (nser > 0 && data.Count < nser)); strData = fi.ReadLine())
                {
                    var item = new TransportDataSeries(_type, layerCount, ncons++);
                    // ncons has already been incremented, so only the first series gets true.
                    item.ApplyFileFormats(formats, ncons == 1);
                    item.ReadSeriesHeader(fi, strData);

                    // A header with zero rows is skipped without reading rows, and it is not added
                    // to the list.
                    if (item.RowCnt > 0)
                    {
                        item.ReadFromFile(fi);
                        data.Add(item);
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            if (ModelList == null)
                return;

            WriteToFile(ModelList, filePath, format);
        }

        public void WriteToFile(List<TransportDataSeries> data, string filePath, InputFormat format = InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
            {
                return;
            }

            filePath = CheckFilePath(filePath, FileName);

            using (var fname = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                fname.WriteLine(FileHeader(format));

                data[0].WriteSeriesFormats(fname);

                foreach (var item in data)
                {
                    item.WriteToFile(fname);
                }
            }
        }

        /// <summary>
        /// Maps the series type to the model's list; dye and any other type get null, and every use
        /// in this class checks for null first.
        /// </summary>
        private List<TransportDataSeries> ModelList
        {
            get
            {
                switch (_type)
                {
                    case DataSeriesType.TEMPSER:
                        return _model.TSER;
                    case DataSeriesType.SALTSER:
                        return _model.SSER;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Falls back to -1, the no-limit value of ReadFromFile, when the module or its control
        /// data is absent or the type has no count here.
        /// </summary>
        private int NumberOfTimeSeriesForType()
        {
            switch (_type)
            {
                case DataSeriesType.TEMPSER:
                    return _model.TempModule?.ControlData?.NumberOfTimeSeries ?? -1;
                case DataSeriesType.SALTSER:
                    return _model.SaltModule?.ControlData?.NumberOfTimeSeries ?? -1;
                default:
                    return -1;
            }
        }
    }
}
