/*
 * Reads and writes atmmap.inp through an EFDC_Weight object, and only when the model has more than
 * one atmospheric series (NASER above one). Reading builds a fresh object from the grid, timing,
 * series count and series list, and its read result sets IsDataRead. Writing needs that object and
 * passes it the target directory and file name.
 */
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.Atmospheric
{
    public class AtmMapFile : ModuleFileBase
    {
        private readonly AtmosphericModule _module;
        private readonly Model _model;

        public override string FileName => "atmmap.inp";

        public override bool ShouldRead => _model.AtmModule.NASER > 1;

        public override bool ShouldWrite => _module.AtmMap != null && _model.AtmModule.NASER > 1;

        public AtmMapFile(AtmosphericModule module, Model model)
        {
            _module = module; 
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            _module.AtmMap = new EFDC_Weight(_model.Grid, _model.Timing, _model.AtmModule.NASER, _module.ASER);
            _module.IsDataRead = _module.AtmMap.ReadFromFile(_model, _model.AtmModule.NASER, filePath);
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            var path = Path.GetDirectoryName(filePath);
            _module.AtmMap.WriteToFiles(_model, _module.ASER, 1, path, FileName, format);
        }
    }
}
