/*
 * Connects the cohesive sediment time-series file to the shared data-series reader, writer and
 * header builder, all of which act on the model's SDSER list.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Sediment;
using DataSeriesType = EVRALIX.Common.Enums.DataSeriesType;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SdSerFile : DataFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "sdser.inp";
        /// <summary>
        /// Reading depends on the configured count of cohesive series, with a missing SedOrg or
        /// Cohesives counted as 0. Writing depends on SDSER already holding entries.
        /// </summary>
        public override bool ShouldRead => (_sedModule.ControlData.SedOrg?.Cohesives?.NumberOfTimeSeries ?? 0) > 0;
        public override bool ShouldWrite => _model.SDSER != null && _model.SDSER.Count > 0;

        public SdSerFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        public override string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            return BuildDataSeriesHeader(_model, FileName, _model.SDSER, DataSeriesType.Cohesive, format);
        }
        protected override void ReadCore(string filePath)
        {
            // This dereferences SedOrg and Cohesives directly; ShouldRead returns true only when
            // both exist and the series count is positive.
            ReadDataSeriesFile(FileName, _model.SDSER, DataSeriesType.Cohesive, _model.Grid.KC, _model.NSED,
                filePath, _sedModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries);
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            WriteDataSeriesFile(_model, FileName, _model.SDSER, DataSeriesType.Cohesive, filePath, format);
        }
    }
}
