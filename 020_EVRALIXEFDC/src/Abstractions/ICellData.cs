using System;

namespace EVRALIX.EFDC.Abstractions
{
    /// <summary>
    /// Interface for accessing cell data in the mesh
    /// </summary>
    public interface ICellData
    {
        /// <summary>
        /// Array of node IDs that form this cell
        /// </summary>
        int[] NodeIds { get; }
        
        /// <summary>
        /// Whether this cell is active in the simulation
        /// </summary>
        bool IsActive { get; }
        
        /// <summary>
        /// Number of nodes in this cell
        /// </summary>
        int NodeCount { get; }
    }
}
