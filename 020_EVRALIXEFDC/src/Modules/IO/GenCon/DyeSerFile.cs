/*
 * Reads and writes the dye time series file dser.inp for the tracer module. Parsing and formatting
 * are handed to the shared data-series routines of DataFileBase, tagged as DataSeriesType.Dye.
 * Reading runs only when the control data declares at least one series, and writing only when the
 * series list is non-empty.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC.Modules.IO.GenCon
{
    public class DyeSerFile : DataFileBase
    {
        private readonly TracerModule _module;
        private readonly Model _model;

        public override string FileName => "dser.inp";
        public override bool ShouldRead => _module.ControlData.NumberOfTimeSeries > 0;
        public override bool ShouldWrite => _module.DataSeries != null && _module.DataSeries.Count > 0;

        public DyeSerFile(TracerModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        public override string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return BuildDataSeriesHeader(_model, FileName, _module.DataSeries, DataSeriesType.Dye, format);
        }

        protected override void ReadCore(string filePath)
        {
            ReadDataSeriesFile(FileName, _module.DataSeries, DataSeriesType.Dye, _model.Grid.KC, _module.ClassCount, filePath, _module.ControlData.NumberOfTimeSeries);
            // The count loaded from the file wins over the control data. For example, if 3 series
            // were declared but 2 were loaded, NumberOfTimeSeries becomes 2 and a warning is
            // logged.
            if (_module.ControlData.NumberOfTimeSeries != _module.DataSeries.Count)
            {
                _module.ControlData.NumberOfTimeSeries = _module.DataSeries.Count;
                LimitedLogger.Log($"Warning!  NCSER3 entered on Card 22 does not match number of series in DSER.  Resetting to DSER: {_module.ControlData.NumberOfTimeSeries}");
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            WriteDataSeriesFile(_model, FileName, _module.DataSeries, DataSeriesType.Dye, filePath, format);
        }
    }
}
