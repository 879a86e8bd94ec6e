/*
 * Reads and writes the manual east-west cell connections kept in the grid's EW list, and only when
 * the grid's cell connection mode is REF_EW_ONLY or DUAL. Reading expects a count line followed by
 * that many lines of four integers, which are two column/row pairs. Each pair of cells that both
 * exist becomes an EastWestConnector. Writing emits a comment header, the connection count and one
 * line of four integers per connector, into a lower-cased file name in the target directory.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.GridIO;

public class MapPgEwFile : ModuleFileBase
{
    #region Constructors

    public MapPgEwFile(Grid grid, Model model)
    {
        _grid = grid;
        _model = model;
    }

    #endregion

    #region Properties

    public override string FileName => "mappgew.inp";

    public override bool ShouldRead => _grid.ControlData.CellConnections is (int)GridConnections.REF_EW_ONLY or (int)GridConnections.DUAL;

    /// <summary>
    /// The is-pattern binds tighter than &amp;&amp;, so this requires both that the grid is ready
    /// and that the mode is one of the two connection modes.
    /// </summary>
    public override bool ShouldWrite => _grid.IsReady && _grid.ControlData.CellConnections is (int)GridConnections.REF_EW_ONLY or (int)GridConnections.DUAL;

    #endregion
    
    #region Methods

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = FileName;

        int i, j;
        string S;
        int nLines = 0;
        int failed = 0;

        using var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        while (!sr.EndOfStream)
        {
            S = sr.ReadLine();
            // Ignore empty lines and comments
            if (string.IsNullOrEmpty(S))
                continue;
            if (Parse.Comments.Contains(S[0]))
                continue;

            // If this is a proper line then we should have the number of required lines to read
            int.TryParse(S.Trim(), out nLines);

            // nLines comes from the count line just parsed; text that is not an integer leaves it
            // 0, so no data lines are read for that block.
            int n = nLines;                                 // Number of instructions to read
            var flags = new int[4];                         // Flags that are read in
            // Each count line clears the list, so if the file holds several count blocks only the
            // last block's connectors remain, while failed keeps adding up over all of them.
            _grid.EW.Clear();

            for (j = 0; j < n; j++)                         // Loop on the number of lines of data expected to be read in, but read ALL of them
            {
                S = sr.ReadLine();
                // Blank and comment lines between data lines are skipped and do not use up one of
                // the n expected lines.
                while (!sr.EndOfStream && (string.IsNullOrEmpty(S) || Parse.Comments.Contains(S[0])))
                    S = sr.ReadLine();

                string[] stringComponents = S.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // A usable line has at least four fields; the first column/row pair is looked up
                // as the west cell and the second as the east cell.
                if (stringComponents.Length > 3)
                {
                    for (i = 0; i < 4; i++)
                        flags[i] = Parse.ParseInt(stringComponents[i], flags[i]);       // Parse the new flags from the 4 flag cells in this line

                    // Add to the grid
                    Cell west = _grid.Cell(flags[0], flags[1]);
                    Cell east = _grid.Cell(flags[2], flags[3]);
                    // A pair that names no cell is not added but is counted in failed, which is
                    // reported once after the whole file is read.
                    if (west != null && east != null)
                        _grid.EW.Add(new EastWestConnector(west, east));
                    else
                        failed++;
                }
                else
                {
                    // A line with fewer than four fields still uses up one of the n expected
                    // lines; it is reported and skipped.
                    string msg = $"Error reading {FileName}: Invalid data '{S}'";
                    IODiagnostic.Instance.AddError(msg);
                    LimitedLogger.Log(msg);
                }
            } // End for all grid connectors
        } // Next thing in the MAP file

        // Check failures
        if (failed > 0)
        {
            string msg = $"The file {FileName} contained {_grid.EW.Count} valid E-W connections and {failed} invalid connections.";
            IODiagnostic.Instance.AddError(msg);
            LimitedLogger.Log(msg);
        }
    } // End Read

    protected override void WriteCore(string filePath, InputFormat format)
    {
        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C  {0} - GRID EAST-WEST CONNECTIONS - Version: {1}", FileName, EFDC_Data.Version);
        sw.WriteLine("C  Project: " + _model.ProjectTitle);
        sw.WriteLine("C  File {0} provides information for making manual grid connections", FileName);
        sw.WriteLine("C                   in the East-West (I+1 and I-1) direction");
        sw.WriteLine("C  IWPEW,JWPEW =  I,J indices of the cell connected at the West face");
        sw.WriteLine("C  IEPEW,JEPEW =  I,J indices of the corresponding cell connected at the East face");
        sw.WriteLine("C  NPEWBP      =  Number of East-West connections");
        sw.WriteLine("C  ");
        sw.WriteLine("C  IWPEW   JWPEW   IEPEW   JEPEW  (Repeated NPEWBP times)");
        sw.WriteLine(" {0,10:D}", _grid.EW.Count);
        for (int j = 0; j < _grid.EW.Count; j++)
        {
            sw.WriteLine("{0,7:D} {1,7:D} {2,7:D} {3,7:D}", _grid.EW[j].East.Col, _grid.EW[j].East.Row, _grid.EW[j].West.Col, _grid.EW[j].West.Row);
        }
    }

    #endregion

    #region Fields

    readonly Grid _grid;
    readonly Model _model;
    #endregion
}
