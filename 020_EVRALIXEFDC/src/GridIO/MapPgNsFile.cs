/*
 * Handles the manual north-south cell connections stored in the grid's NS list, and only when the
 * connection mode is REF_NS_ONLY or DUAL. On read, a count line announces how many data lines
 * follow, and each data line holds two column/row pairs. When both cells exist, a
 * NorthSouthConnector is built from them in file order. On write, a comment header is followed by
 * the connector count on its own line and then four integers per connector.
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

public class MapPgNsFile : ModuleFileBase
{
    #region Constructors

    public MapPgNsFile(Grid grid, Model model)
    {
        _grid = grid;
        _model = model;
    }

    #endregion

    #region Properties

    public override string FileName => "mappgns.inp";

    public override bool ShouldRead => _grid.ControlData.CellConnections is (int)GridConnections.REF_NS_ONLY or (int)GridConnections.DUAL;

    /// <summary>
    /// Because the is-pattern binds tighter than &amp;&amp;, this reads as the grid being ready and
    /// the mode being one of the two connection modes.
    /// </summary>
    public override bool ShouldWrite => _grid.IsReady && _grid.ControlData.CellConnections is (int)GridConnections.REF_NS_ONLY or (int)GridConnections.DUAL;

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

            // nLines was set by the TryParse just above; an unparsable count line gives 0, and
            // that block then reads no data lines.
            int n = nLines;                                 // Number of instructions to read
            var flags = new int[4];                         // Flags that are read in
             // The list is emptied on every count line, so only the connectors of the last block
             // survive, while failed accumulates across all blocks.
             _grid.NS.Clear();

            for (j = 0; j < n; j++)                         // Loop on the number of lines of data expected to be read in, but read ALL of them
            {
                S = sr.ReadLine();
                // Comment and blank lines inside a block are passed over without counting against
                // n.
                while (!sr.EndOfStream && (string.IsNullOrEmpty(S) || Parse.Comments.Contains(S[0])))
                    S = sr.ReadLine();

                string[] stringComponents = S.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // Lines with four or more fields supply two column/row pairs; the first cell
                // becomes the connector's first argument and the second its second.
                if (stringComponents.Length > 3)
                {
                    for (i = 0; i < 4; i++)
                        flags[i] = Parse.ParseInt(stringComponents[i], flags[i]);       // Parse the new flags from the 4 flag cells in this line

                    // Add to the grid
                    Cell S1 = _grid.Cell(flags[0], flags[1]);
                    Cell S2 = _grid.Cell(flags[2], flags[3]);
                    // Missing cells do not stop reading; they only increase failed, which is
                    // summarised after the loop.
                    if (S1 != null && S2 != null)
                        _grid.NS.Add(new NorthSouthConnector(S1, S2));
                    else
                        failed++;
                }
                else
                {
                    // A short line still consumes one of the n expected data lines, so the block
                    // ends that many lines later.
                    string msg = $"Error reading {FileName}: Invalid data '{S}'";
                    IODiagnostic.Instance.AddError(msg);
                    LimitedLogger.Log(msg);
                }
            } // End for all grid connectors
        } // Next thing in the MAP file

        // Check failures
        if (failed > 0)
        {
            // The summary is logged as an error even though the valid connectors have already been
            // kept in NS.
            string msg = $"The file {FileName} contained {_grid.NS.Count} valid N-S connections and {failed} invalid connections.";
            IODiagnostic.Instance.AddError(msg);
            LimitedLogger.Log(msg);
        }
    } // End Read

    protected override void WriteCore(string filePath, InputFormat format)
    {
        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C  {0} - GRID NORTH-SOUTH CONNECTIONS - Version: {1}", FileName, EFDC_Data.Version);
        sw.WriteLine("C  Project: " + _model.ProjectTitle);
        sw.WriteLine("C  File {0} provides information for making manual grid connections", FileName);
        sw.WriteLine("C                   in the North-South (J+1 and J-1) direction");
        sw.WriteLine("C  ISPNS,JSPNS =  I,J indices of the cell connected at the South face");
        sw.WriteLine("C  INPNS,JNPNS =  I,J indices of the corresponding cell connected at the North face");
        sw.WriteLine("C  NPNSBP      =  Number of North-South connections");
        sw.WriteLine("C  ");
        sw.WriteLine("C  ISPNS   JSPNS   INPNS   JNPNS  (Repeated NPNSBP times)");
        sw.WriteLine(_grid.NS.Count);
        for (int j = 0; j < _grid.NS.Count; j++)
        {
            sw.WriteLine("{0,7:D} {1,7:D} {2,7:D} {3,7:D}", _grid.NS[j].North.Col, _grid.NS[j].North.Row, _grid.NS[j].South.Col, _grid.NS[j].South.Row);
        }
    }

    #endregion

    #region Fields

    readonly Grid _grid;
    readonly Model _model;
    #endregion
}
