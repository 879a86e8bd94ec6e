/*
 * Reads and writes the wind map file, which weights several wind series over the grid and is
 * handled only when more than one series exists.
 */
using System;
using EVRALIX.Common;
using InputFormat = EVRALIX.EFDC.Constants.Enums.InputFormat;

namespace EVRALIX.EFDC.Modules.IO.Wind
{
    /// <summary>
    /// Handles reading and writing of the wind map file (wndmap.inp).
    /// </summary>
    public class WndMapFile : ModuleFileBase
    {
        private readonly WindModule _module;
        private readonly Model _model;

        public override string FileName => "wndmap.inp";
        public override bool ShouldRead => _model.WindModule.NWSER > 1;
        public override bool ShouldWrite => _module.WindMap != null && _model.WindModule.NWSER > 1;

        public WndMapFile(WindModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            // The map is built from the series already in the module's WSER, so those must be
            // loaded first.
            _module.WindMap = new EFDC_Weight(_model.Grid, _model.Timing, _model.WindModule.NWSER, _module.WSER);
            _module.isDataRead = _module.WindMap.ReadFromFile(_model, _model.WindModule.NWSER, filePath);

            // The map is computed from the series only when the read succeeded and the file
            // reports Version 80.
            if (_module.isDataRead && _module.WindMap.Version == 80)
            {
                _module.WindMap.ComputeMap(_model, _module.WSER);
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            var directory = System.IO.Path.GetDirectoryName(filePath);
            // Writes into filePath's directory under the fixed map file name.
            _module.WindMap.WriteToFiles(_model, _module.WSER, 2, directory, "wndmap.inp", format);
        }
    }
}
