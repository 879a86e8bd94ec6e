/*
 * Reads and writes the list of cells flagged for HMD calculations, and is active while the
 * horizontal turbulence Subset setting is above 0. The reader takes a count from the first
 * non-comment line and sets Subset to 0 when that count is below 1. It then reads that many rows
 * and sets flags in a boolean array sized by the grid's LC. The writer counts the flagged cells
 * and lists each one, so the array must already exist.
 */
using System;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic;

public class MapHmdFile : ModuleFileBase
{
    private readonly HydrodynamicModule _module;
    private readonly Model _model;
    
    public override string FileName => "maphmd.inp";
    public override bool ShouldRead => _module.ControlData.Turbulence.Horizontal.Subset > 0;
    public override bool ShouldWrite => _module.ControlData.Turbulence.Horizontal.Subset > 0;

    public MapHmdFile(HydrodynamicModule module, Model model)
    {
        _module = module;
        _model = model;
    }
    #region Overrides of DataFile

    protected override void ReadCore(string filePath)
    {
        string line;

        using var infile = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

        Int32 linesRead;
        int id, lhmd, ihmd, jhmd;

        //skip the comments
        do { line = infile.ReadLine().Trim(); }
        while (!infile.EndOfStream && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));
        // The line left after skipping comments holds the count; if the file ends first, the last
        // line read is used instead.
        var items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
        if (items.Length >= 1)
        {
            _module.nHMDCells = Parse.ParseInt(items[0]);
        }

        // A count below 1 switches the feature off in the control data, but the flag array is
        // still allocated, empty.
        if (_module.nHMDCells < 1)
        {
            _module.ControlData.Turbulence.Horizontal.Subset = 0;
        }
        // The array length is LC, and entries are indexed by cell.ID-1.
        _module.HMDCells = new bool[_model.Grid.LC];

        //then read one cell record per line
        for (long i = 1; i <= _module.nHMDCells; i++)
        {
            //read the line
            line = infile.ReadLine();

            //break on the separators
            items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            // Rows with fewer than three fields are skipped but still count toward the nHMDCells
            // rows read.
            if (items.Length > 2)
            {
                id = Parse.ParseInt(items[0]);
                lhmd = Parse.ParseInt(items[1]);
                ihmd = Parse.ParseInt(items[2]);

                // The cell is looked up with the second and third columns; id is parsed but does
                // not select the cell.
                var cell = _model.Grid.Cell(lhmd, ihmd);
                if (cell != null)
                {
                    _module.HMDCells[cell.ID-1] = true;
                }
            }
        }
    }

    protected override void WriteCore(string filePath, Enums.InputFormat format)
    {
        using var infile = new StreamWriter(filePath);
        infile.WriteLine("C  {0} - LIST OF CELLS FOR WHICH HMD CALCULATIONS WILL BE PERFORMED - Version: {1}", FileName, EFDC_Data.Version);
        infile.WriteLine("C  Project: " + _model.ProjectTitle);
        infile.WriteLine("C");
        infile.WriteLine("C  NHMDF     =  NUMBER OF CELLS IN LIST");
        infile.WriteLine("C  L, I, J   =  L,I,J INDICES OF THE CELL TO BE USED");
        infile.WriteLine("C");
        infile.WriteLine("C     LHMDF   IHMDF   JHMDF  (REPEATED NHMDF TIMES)");
        // The count line is recomputed from the flags, not taken from nHMDCells, so it always
        // matches the rows that follow.
        infile.WriteLine(" {0,5:D}", _model.Grid.Cells.Count(c => _module.HMDCells[c.ID-1]));

        foreach (var c in _model.Grid.Cells)
        {
            if (_module.HMDCells[c.ID-1])
            {
                // Each listed row writes c.ID as L, followed by column and row.
                infile.WriteLine("    {0,7:D} {1,7:D} {2,7:D}", c.ID, c.Col, c.Row);
            }                
        }            
    }

    #endregion
}
