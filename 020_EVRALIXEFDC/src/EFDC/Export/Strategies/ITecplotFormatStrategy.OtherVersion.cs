using System.Collections.Generic;
using EVRALIX.EFDC.Abstractions;

namespace EFDC.Export.Strategies
{
    /// <summary>
    /// Strategy interface for handling Tecplot formatting of different element types
    /// </summary>
    public interface ITecplotFormatStrategy
    {
        /// <summary>
        /// Gets the Tecplot zone type string for this element type
        /// </summary>
        string ZoneType { get; }
        
        /// <summary>
        /// Gets the number of nodes per cell for this element type
        /// </summary>
        int NodesPerCell { get; }
        
        /// <summary>
        /// Gets the Tecplot element type string
        /// </summary>
        string ElementTypeString { get; }
        
        /// <summary>
        /// Writes the connectivity data for this element type
        /// </summary>
        void WriteConnectivity(System.IO.StreamWriter writer, 
                             IReadOnlyList<ICellData> cells,
                             System.Text.StringBuilder stringBuilder);
        
        /// <summary>
        /// Validates that a cell is valid for this element type
        /// </summary>
        bool ValidateCell(ICellData cell);
    }
}
