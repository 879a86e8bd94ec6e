/*
 * Binds the non-cohesive sediment time-series file to the model's SNSER list. Reading, writing and
 * header building are handed to DataFileBase helpers with the NonCohesive series type.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SnSerFile : DataFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "snser.inp";
        /// <summary>
        /// Null-conditional access makes the comparison false when SedOrg or NonCohesives is
        /// missing, so the file is skipped in that case.
        /// </summary>
        public override bool ShouldRead => _sedModule.ControlData.SedOrg?.NonCohesives?.NumberOfTimeSeries > 0;
        public override bool ShouldWrite => _model.SNSER != null && _model.SNSER.Count > 0;

        #region Construction
        public SnSerFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }
        #endregion

        #region Methods
        public override string FileHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10) 
            => BuildDataSeriesHeader(_model, FileName, _model.SNSER, DataSeriesType.NonCohesive, format);

        /// <summary>
        /// The reader is given the layer count KC, the NSND count and the number of series that the
        /// control data declares.
        /// </summary>
        protected override void ReadCore(string filePath)
            => ReadDataSeriesFile(FileName, _model.SNSER, DataSeriesType.NonCohesive, _model.Grid.KC, _model.NSND, filePath, _sedModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries);

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
            => WriteDataSeriesFile(_model, FileName, _model.SNSER, DataSeriesType.NonCohesive, filePath, format);
        #endregion
    }
}
