/*
 * Handles the water-column particulate organic carbon initial conditions stored in
 * OrganicCarbonOptions.PocWater.Data. Reading fills every cell and layer up to KC with IcConstant,
 * then overwrites them from the file through ChemFateFileHelper.ReadSingleClassIC. It does this
 * only when a class passes AnyClassUsesISTOC with 2 and Icflag is 1; a missing file is logged.
 * Writing delegates to ChemFateFileHelper.WriteSingleClassIC with a one-value block header.
 */
using System.IO;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class PocWaterICFile : ModuleFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "pocw.inp";

    /// <summary>
    /// Unlike the bed file, there is no sediment check here.
    /// </summary>
    public override bool ShouldWrite => _module.ControlData.OrganicCarbonOptions.PocWater.Icflag == 1 &&
                                        ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 2);

    public PocWaterICFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var carbonOptions = _module.ControlData.OrganicCarbonOptions;
        var pocGridData = carbonOptions.PocWater.Data;
        var kc = _model.Grid.KC;
        var ic = (float)carbonOptions.PocWater.IcConstant;

        // The constant stays in place whenever the file is not required or cannot be found. Both
        // loops are capped by the grid's capacity.
        for (int i = 0; i < _model.Grid.LC && i < pocGridData.MaxCells; i++)
        {
            for (int lay = 0; lay < kc && lay < pocGridData.MaxLayers; lay++)
            {
                pocGridData[i, lay] = ic;
            }
        }

        var required = ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 2) && carbonOptions.PocWater.Icflag == 1;
        if (required == false) return;

        if (File.Exists(filePath) == false)
        {
            LimitedLogger.Log("Error: File {0} does not exist!", FileName);
            return;
        }

        ChemFateFileHelper.ReadSingleClassIC(filePath, _model.Grid, pocGridData, kc, false, ref _module.intype, ref _module.nKB, _module.header, FileName);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        var header = BuildHeader();
        var blockHeader = string.Format("{0,9:D}", 1);
        ChemFateFileHelper.WriteSingleClassIC(filePath, _model, _module.ControlData.OrganicCarbonOptions.PocWater.Data, _model.Grid.KC, header, blockHeader);
    }

    private string BuildHeader()
    {
        using var writer = new StringWriter();
        writer.WriteLine(@"C ** {0} - Particulate organic carbon IC file for water column - Version: {1}", FileName, EFDC_Data.Version);
        writer.WriteLine(@"C ** Project: " + _model.ProjectTitle);
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C ** ISALTYP: 0 - STPOCW(L,1:KC)");
        writer.WriteLine(@"C **          1 - L, I, J, STPOCW(L,1:KC)");
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C ISALTYP");
        writer.WriteLine(@"C *******************************************************************************");

        return writer.ToString();
    }
}
