using System;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic;

public class AvMapFile : ModuleFileBase
{
    private readonly HydrodynamicModule _module;
    private readonly Model _model;
    
    public override string FileName => "avmap.inp";
    public override bool ShouldRead => _module.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 1;
    public override bool ShouldWrite => _module.ControlData.Turbulence.Vertical.Background.SpatiallyVary == 1;
    
    public AvMapFile(HydrodynamicModule module, Model model)
    {
        _module = module;
        _model = model;
    }
    #region Overrides of DataFile

    protected override void ReadCore(string filePath)
    {
        // Fresh arrays mean unlisted cells stay 0, and a value that fails to parse falls back to
        // that 0.
        var n = _model.Grid.Cells.Count;
        _module.MapAVO = new float[n];
        _module.MapABO = new float[n];

        var line = "";
        using var infile = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        // This loop stops on the first non-blank, non-comment line; at end of stream the last line
        // read is used as is.
        do
        {
            line = infile.ReadLine().Trim();
            if (infile.EndOfStream) break;
        } while (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0]));

        while (!(string.IsNullOrEmpty(line)))
        {
            var items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            var cellId = Parse.ParseInt(items[0]);
            var i = Parse.ParseInt(items[1]);
            var j = Parse.ParseInt(items[2]);
            var cell = _model.Grid.Cell(i, j);
            if (cell != null)
            {
                _module.MapAVO[cell.ID-1] = (float)Parse.ParseFltSafe(items[3],_module.MapAVO[cell.ID-1]);
                _module.MapABO[cell.ID-1] = (float)Parse.ParseFltSafe(items[4],_module.MapABO[cell.ID-1]);
            }

            // Reading stops at end of stream or at the first empty line.
            line = infile.EndOfStream ? string.Empty : infile.ReadLine().Trim();
        }
    }

    protected override void WriteCore(string filePath, Enums.InputFormat format)
    {      
        // If either map is null, the method returns without creating the file.
        if (_module.MapAVO == null || _module.MapABO == null) return;
        using var csv_out = new StreamWriter(filePath);

        csv_out.WriteLine("C  {0} - SPATIALLY Spatially varying AVO and ABO - Version: {1}", FileName, EFDC_Data.Version);
        csv_out.WriteLine("C  Project: " + _model.ProjectTitle);
        csv_out.WriteLine("C");
        csv_out.WriteLine("C");
        csv_out.WriteLine("C        L         I         J       AVO       ABO");
        foreach (var c in _model.Grid.Cells)
        {
            csv_out.WriteLine(" {0,9:D} {1,9:D} {2,9:D} {3,9:0.0###E0} {4,9:0.0###E0}", c.ID + 1, c.Col, c.Row, _module.MapAVO[c.ID-1], _module.MapABO[c.ID-1]);
        }
    }

    #endregion
}
