/*
 * Handles the sediment-bed particulate organic carbon initial conditions stored in
 * OrganicCarbonOptions.PocBed.Data. Reading first seeds the grid with the constant IcConstant.
 * Only when a class passes AnyClassUsesISTOC with 2 and Icflag is 1 does it overwrite the grid
 * from the file through ChemFateFileHelper.ReadSingleClassIC; a missing file is logged and the
 * constants remain. Writing passes the same grid and a fixed block header to
 * ChemFateFileHelper.WriteSingleClassIC.
 */
using System.IO;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class PocBedICFile : ModuleFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "pocb.inp";

    /// <summary>
    /// Writing requires sediment to be on, at least one bed layer, Icflag equal to 1 and a class
    /// passing AnyClassUsesISTOC with 2.
    /// </summary>
    public override bool ShouldWrite => _model.IsSedimentOn && _model.KB > 0 && _module.ControlData.OrganicCarbonOptions.PocBed.Icflag == 1 &&
                                        ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 2);

    public PocBedICFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var carbonOptions = _module.ControlData.OrganicCarbonOptions;
        var pocGridData = carbonOptions.PocBed.Data;
        var kb = _model.KB;
        // The constant is applied before any check, so every covered cell and layer holds
        // IcConstant even if reading stops early. The loops stop at the smaller of LC or MaxCells
        // and of KB or MaxLayers.
        var ic = (float)carbonOptions.PocBed.IcConstant;

        // Apply constant IC values to the grid
        for (int i = 0; i < _model.Grid.LC && i < pocGridData.MaxCells; i++)
        {
            for (int k = 0; k < kb && k < pocGridData.MaxLayers; k++)
            {
                pocGridData[i, k] = ic;
            }
        }

        // The read is gated by the same class and Icflag tests as writing, but without the
        // sediment and layer checks.
        var required = ChemFateFileHelper.AnyClassUsesISTOC(_module.Classes, 2) && carbonOptions.PocBed.Icflag == 1;
        if (required == false) return;

        if (File.Exists(filePath) == false)
        {
            LimitedLogger.Log("Error: File {0} does not exist!", FileName);
            return;
        }

        // intype and nKB are passed by reference, so the helper can change this shared module
        // state.
        ChemFateFileHelper.ReadSingleClassIC(filePath, _model.Grid, pocGridData, kb,
            false, ref _module.intype, ref _module.nKB,
            _module.header, FileName);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        var header = BuildHeader();
        var kBedLayers = _model.KB;
        var blockHeader = string.Format("{0,9:D} {1,6:D} {2,7:D}", 1, 1, kBedLayers);
        ChemFateFileHelper.WriteSingleClassIC(filePath, _model, _module.ControlData.OrganicCarbonOptions.PocBed.Data,
            kBedLayers, header, blockHeader);
    }

    private string BuildHeader()
    {
        using var writer = new StringWriter();
        writer.WriteLine(@"C ** {0} - Particulate organic carbon IC file for the sediment bed - Version: {1}", FileName, EFDC_Data.Version);
        writer.WriteLine(@"C ** Project: " + _model.ProjectTitle);
        writer.WriteLine(@"C **");
        writer.WriteLine(@"C ** ISALTYP: 0 - Read STPOCB in L array order");
        writer.WriteLine(@"C **          1 - Read L, I, J and STPOCB");
        writer.WriteLine(@"C ** IREAD:   0 - All bed layers will get the same STPOCB value)");
        writer.WriteLine(@"C **          1 - Read STPOCB from 1 to KB    (Every layer specified)");
        writer.WriteLine(@"C **          2 - Read STPOCB from 1 to KBINPUT");
        writer.WriteLine(@"C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
        writer.WriteLine(@"C **");
        writer.WriteLine(@"C ISALTYP  IREAD KBINPUT");

        return writer.ToString();
    }
}
