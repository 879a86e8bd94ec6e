/*
 * Contract for writing Tecplot mesh output: a strategy gives the zone type, nodes per cell and
 * element type text, writes cell connectivity, and checks each cell.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies
{
    public interface ITecplotFormatStrategy
    {
        string ZoneType { get; }
        int NodesPerCell { get; }
        string ElementTypeString { get; }
        
        void WriteConnectivity(StreamWriter writer, IReadOnlyList<IMeshCell> cells, StringBuilder stringBuilder);
        
        bool ValidateCell(IMeshCell cell);
    }
}
