/*
 * Writes a diagnostic listing of each active cell's bottom layer and its layer thicknesses for
 * non-standard vertical grids; it is never read back.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.GridIO;

public class SgzLayerDiaFile : ModuleFileBase
{
    #region Constructors

    public SgzLayerDiaFile (Grid grid, Model model)
    {
        _grid = grid;
        _model = model;
    }

    #endregion

    #region Properties

    public override string FileName => "sgzlayer.dia";

    public override bool ShouldRead => false;

    public override bool ShouldWrite => _grid.IsReady && _grid.ControlData.GridVertical.Option != EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard;

    #endregion
    
    #region Methods

    protected override void ReadCore(string filePath)
    {
       // There is no reading for the $.dia files.
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        // M counts cells whose bottom layer KL is above layer 1 and is shown against the count of
        // all cells.
        int M = _grid.Cells.Where(s => s.KL > 1).Count();
        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C  {0} - SIGMA-ZED VERTICAL LAYERS: {1} OUT OF {2} ACTIVE CELLS  - Version: {3}", FileName, M, _grid.Cells.Count, EFDC_Data.Version);
        sw.WriteLine("C  Project: " + _model.ProjectTitle);
        sw.WriteLine("C  KL - Layer Number of Bottom Layer for Each Cell");
        sw.Write("C    I    J   KL nLayers");
        // Header columns run from KC down to 1, so rows with fewer layers fill only the leftmost
        // columns.
        for (int L = _grid.KC; L > 0; L--)
            sw.Write(" {0,7:D}", L);
        sw.WriteLine();

        foreach (var cell in _grid.Cells)
        {
            if (!cell.IsActive || cell.KL <= 0)
                continue;
            sw.Write("  {0,4:D} {1,4:D} {2,4:D} {3,7:D}", cell.Col, cell.Row, cell.KL, _grid.KC - cell.KL + 1);
            // Layers go from the top, KC, down to the cell's KL; for KC = 5 and KL = 3, nLayers is
            // 3 and DZCK is read at layer indices 4, 3 and 2.
            for (int K = _grid.KC; K >= cell.KL; K--)
                sw.Write(" {0,7:F5}", _grid.DZCK(cell.ID - 1, K - 1));
            sw.WriteLine();
        }
    }

    #endregion

    #region Fields

    readonly Grid _grid;
    readonly Model _model;

    #endregion
}
