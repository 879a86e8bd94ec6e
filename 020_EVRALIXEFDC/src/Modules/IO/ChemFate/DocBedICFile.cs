/*
 * Reads and writes docb.inp, the starting dissolved organic carbon for each sediment bed cell and
 * layer, kept in OrganicCarbonOptions.DocBed.Data. Reading first sets the cells that fit to the
 * scalar IcConstant. Only when DocBed.Icflag is 1 and some class has ISTOC 1 or 2 does it pass the
 * file to ChemFateFileHelper.ReadSingleClassIC, which also updates the module's shared intype, nKB
 * and header entry. Writing builds a fixed comment header and a three-column control line, then
 * lets the same helper write one row per active cell.
 */
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.ChemFate
{
    /// <summary>
    /// docb.inp - Dissolved organic carbon IC data file for the sediment bed.
    /// </summary>
    public class DocBedICFile : ModuleFileBase
    {
        private readonly ChemFateModule _module;
        private readonly Model _model;

        public override string FileName => "docb.inp";

        /// <summary>
        /// Writing also needs sediment on and at least one bed layer, which the read path does not
        /// check.
        /// </summary>
        public override bool ShouldWrite
        {
            get
            {
                return _model.IsSedimentOn
                    && _model.KB > 0
                    && _module.ControlData.OrganicCarbonOptions.DocBed.Icflag == 1
                    && ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 1);
            }
        }

        public DocBedICFile(ChemFateModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            OrganicCarbonOptions opts = _module.ControlData.OrganicCarbonOptions;
            GridData<float> IC = opts.DocBed.Data;
            int KB = _model.KB;
            float icConst = (float)opts.DocBed.IcConstant;

            // The prefill covers only the first LC cells and KB layers that fit the allocated
            // array. Because ReadSingleClassIC is called with isDocBed true, it zeroes these same
            // cells again before parsing, so when the file is read, any cell it does not list ends
            // at 0 rather than IcConstant.
            for (int l = 0; l < _model.Grid.LC && l < IC.MaxCells; l++)
            {
                for (int k = 0; k < KB && k < IC.MaxLayers; k++)
                {
                    IC[l, k] = icConst;
                }
            }

            bool needsRead = ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 1)
                             && opts.DocBed.Icflag == 1;
            if (!needsRead)
            {
                return;
            }

            // A missing file is logged and leaves the IcConstant prefill as the result.
            if (!File.Exists(filePath))
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            ChemFateFileHelper.ReadSingleClassIC(filePath, _model.Grid, IC, KB, isDocBed: true,
                                                 ref _module.intype, ref _module.nKB, _module.header, FileName);
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            string header = BuildHeader();
            // This follows the header's ISALTYP IREAD KBINPUT columns: ISALTYP 1 (rows carry L, I,
            // J), IREAD 1 and KBINPUT = KB. With KB = 3 it prints 1, 1 and 3, right-aligned in
            // widths 9, 6 and 7. The reader takes only the first of these tokens.
            string controlLine = string.Format("{0,9:D} {1,6:D} {2,7:D}", 1, 1, _model.KB);
            ChemFateFileHelper.WriteSingleClassIC(filePath, _model, _module.ControlData.OrganicCarbonOptions.DocBed.Data, _model.KB, header, controlLine);
        }

        /// <summary>
        /// The header ends with the column-name comment line, so the control line written next sits
        /// directly under it.
        /// </summary>
        private string BuildHeader()
        {
            using (StringWriter output = new StringWriter())
            {
                output.WriteLine("C ** {0} - Dissolved organic carbon IC file for the sediment bed - Version: {1}",
                                 FileName, EFDC_Data.Version);
                output.WriteLine("C ** Project: " + _model.ProjectTitle);
                output.WriteLine("C **");
                output.WriteLine("C ** ISALTYP: 0 - Read STDOCB in L array order");
                output.WriteLine("C **          1 - Read L, I, J and STDOCB");
                output.WriteLine("C ** IREAD:   0 - All bed layers will get the same STDOCB value)");
                output.WriteLine("C **          1 - Read STDOCB from 1 to KB    (Every layer specified)");
                output.WriteLine("C **          2 - Read STDOCB from 1 to KBINPUT");
                output.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                output.WriteLine("C **");
                output.WriteLine("C ISALTYP  IREAD KBINPUT");
                return output.ToString();
            }
        }
    }
}
