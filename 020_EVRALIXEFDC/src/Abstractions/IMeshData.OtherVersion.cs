using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.Abstractions
{
    /// <summary>
    /// Interface for 2D mesh data access
    /// </summary>
    public interface IMeshData
    {
        /// <summary>
        /// Total number of nodes in the mesh
        /// </summary>
        int NodeCount { get; }
        
        /// <summary>
        /// Number of active cells in the mesh
        /// </summary>
        int ActiveCellCount { get; }
        
        /// <summary>
        /// Get all nodes in the mesh
        /// </summary>
        /// <returns>Array of node data with coordinates</returns>
        INodeData[] GetNodes();
        
        /// <summary>
        /// Get all active cells in the mesh
        /// </summary>
        /// <returns>List of active cell data</returns>
        IReadOnlyList<ICellData> GetActiveCells();
        
        /// <summary>
        /// Get data interpolator for cell-to-node interpolation
        /// </summary>
        IDataInterpolator DataInterpolator { get; }
    }
}
