/*
 * Reads and writes docw.inp, the starting dissolved organic carbon for each water column cell and
 * layer, kept in OrganicCarbonOptions.DocWater.Data. Reading fills the first LC cells and KC
 * layers with IcConstant. Only when DocWater.Icflag is 1 and some class has ISTOC 1 or 2 does it
 * lay values parsed by ChemFateFileHelper.ReadSingleClassIC over that prefill; the helper also
 * sets the module's shared intype, nKB (to KC) and stashed header. Writing emits a comment header,
 * a control line of ISALTYP 1 and one row of L, I, J and KC values per active cell.
 */
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;

namespace EVRALIX.EFDC.Modules.IO.ChemFate
{
    /// <summary>
    /// docw.inp - Dissolved organic carbon IC file for the water column.
    /// </summary>
    public class DocWaterICFile : ModuleFileBase
    {
        private readonly ChemFateModule _module;
        private readonly Model _model;

        public override string FileName => "docw.inp";

        /// <summary>
        /// Unlike docb.inp, writing here does not depend on sediment being on.
        /// </summary>
        public override bool ShouldWrite
        {
            get
            {
                return _module.ControlData.OrganicCarbonOptions.DocWater.Icflag == 1
                    && ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 1);
            }
        }

        public DocWaterICFile(ChemFateModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            OrganicCarbonOptions opts = _module.ControlData.OrganicCarbonOptions;
            GridData<float> IC = opts.DocWater.Data;
            int KC = _model.Grid.KC;
            float icConst = (float)opts.DocWater.IcConstant;

            for (int c = 0; c < _model.Grid.LC && c < IC.MaxCells; c++)
            {
                for (int k = 0; k < KC && k < IC.MaxLayers; k++)
                {
                    IC[c, k] = icConst;
                }
            }

            // This is the same condition as ShouldWrite; when it fails, the IcConstant prefill is
            // the final initial condition.
            bool needsRead = ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 1)
                             && opts.DocWater.Icflag == 1;
            if (!needsRead)
            {
                return;
            }

            if (!File.Exists(filePath))
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            // Passing isDocBed false keeps the prefill, so a cell the file does not list keeps
            // IcConstant. For each value token, ParseFltSafe is given the cell's current value as
            // its fallback.
            ChemFateFileHelper.ReadSingleClassIC(filePath, _model.Grid, IC, KC, isDocBed: false,
                                                 ref _module.intype, ref _module.nKB, _module.header, FileName);
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            string header = BuildHeader();
            // Water files carry only ISALTYP; 1 means every row begins with L, I, J, matching the
            // rows WriteSingleClassIC writes.
            string controlLine = string.Format("{0,9:D}", 1);
            ChemFateFileHelper.WriteSingleClassIC(filePath, _model, _module.ControlData.OrganicCarbonOptions.DocWater.Data, _model.Grid.KC, header, controlLine);
        }

        private string BuildHeader()
        {
            using (StringWriter output = new StringWriter())
            {
                output.WriteLine("C ** {0} - Dissolved organic carbon IC file for water column - Version: {1}", FileName, EFDC_Data.Version);
                output.WriteLine("C ** Project: " + _model.ProjectTitle);
                output.WriteLine("C ** ");
                output.WriteLine("C ** ISALTYP: 0 - STDOCW(L,1:KC)");
                output.WriteLine("C **          1 - L, I, J, STDOCW(L,1:KC)");
                output.WriteLine("C ** ");
                output.WriteLine("C ISALTYP");
                output.WriteLine("C *******************************************************************************");
                return output.ToString();
            }
        }
    }
}
