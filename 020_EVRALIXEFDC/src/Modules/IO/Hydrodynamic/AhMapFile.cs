using System;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic;

public class AhMapFile : ModuleFileBase
{
    private readonly HydrodynamicModule _module;
    private readonly Model _model;
    
    public override string FileName => "ahmap.inp";
    public override bool ShouldRead => _module.ControlData.Turbulence.Horizontal.Smagorinsky.SpatiallyVary == 1;
    public override bool ShouldWrite => _module.ControlData.Turbulence.Horizontal.Smagorinsky.SpatiallyVary == 1;

    public AhMapFile(HydrodynamicModule module, Model model)
    {
        _module = module;
        _model = model;
    }
    #region Overrides of DataFile

    protected override void ReadCore(string filePath)
    {
        // All three arrays are replaced, so cells not listed in the file stay 0, and the fallbacks
        // passed to ParseFltSafe below are those zeros.
        var n = _model.Grid.Cells.Count;
        _module.AHOMF = new float[n];
        _module.MapAHO = new float[n];
        _module.MapAHD = new float[n];
            
        // 'C  AHMAP.INP - Map of listed AHO and AHD values over entire grid.
        // 'C       L       I       J   AHO   AHD

        using var infile = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        var line = "";
        do
        {
            // This loop leaves the first non-blank, non-comment line in line; if the stream ends
            // first, the last line read is kept and processed below.
            line = infile.ReadLine().Trim();
            if (infile.EndOfStream) break;
        } while (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0]));

        while (!(string.IsNullOrEmpty(line)))
        {
            var items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            var l = Parse.ParseInt(items[0]);
            var i = Parse.ParseInt(items[1]);
            var j = Parse.ParseInt(items[2]);
            var cell = _model.Grid.Cell(i, j);
            // Rows whose I,J matches no grid cell are skipped without notice.
            if (cell != null)
            {
                //  SET b.c. AND NEGATE AHOAH(M,1), IF SPECIFIED
                var tmpD = (float)Parse.ParseFltSafe(items[3], _module.MapAHO[cell.ID-1]);
                // A negative AHO is treated as a per-area value: -0.5 on a 10 by 20 cell gives
                // AHOMF 0.5 and MapAHO 0.5*200 = 100. A non-negative AHO is treated as the total:
                // 100 on the same cell gives MapAHO 100 and AHOMF 100/200 = 0.5.
                if (tmpD < 0)
                {
                    _module.AHOMF[cell.ID-1] = Math.Abs((float)tmpD);
                    _module.MapAHO[cell.ID-1] = Math.Abs((float)tmpD) * cell.DX * cell.DY;
                }
                else
                {
                    _module.AHOMF[cell.ID-1] = (float)tmpD / (cell.DX * cell.DY);
                    _module.MapAHO[cell.ID-1] = (float)tmpD;
                }

                // An unparsable AHD falls back to the absolute value of the current entry, which
                // is 0 after the allocation above.
                _module.MapAHD[cell.ID-1] = (float)Parse.ParseFltSafe(items[4], Math.Abs(_module.MapAHD[cell.ID-1]));

            }

            // End of stream or an empty line ends the data, so a blank line in the middle stops
            // reading there.
            line = infile.EndOfStream ? string.Empty : infile.ReadLine().Trim();
        }
    }

    protected override void WriteCore(string filePath, Enums.InputFormat format)
    {
            
        // If either map was never allocated, the method returns before the file is created.
        if (_module.MapAHO == null || _module.MapAHD == null) return;
        using var csvout = new StreamWriter(filePath);
        csvout.WriteLine("C  {0} - SPATIALLY VARIABLE BACKGROUND DIFFUSIVITY (AHO) AND SMAGORINSKY COEFFICIENT  - Version: {1}", FileName, EFDC_Data.Version);
        csvout.WriteLine("C  Project: " + _model.ProjectTitle);
        csvout.WriteLine("C");
        csvout.WriteLine("C");
        csvout.WriteLine("C        L         I         J       AHO       AHD");

        foreach (var c in _model.Grid.Cells)
        {
            // The format 0.0###E0 gives scientific notation with one to four decimals; the L
            // column is written as c.ID + 1.
            csvout.WriteLine(" {0,9:D} {1,9:D} {2,9:D} {3,9:0.0###E0} {4,9:0.0###E0}", c.ID + 1, c.Col, c.Row, _module.MapAHO[c.ID-1], _module.MapAHD[c.ID-1]);
        }
    }

    #endregion
}
