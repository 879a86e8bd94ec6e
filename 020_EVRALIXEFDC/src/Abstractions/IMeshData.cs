/*
 * Interfaces for reading a mesh: nodes with an id and X, Y, Z coordinates, the active cells with
 * the node ids of their corners, and an interpolator that turns cell data given as float arrays
 * into one flat float array.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC.Abstractions
{
    public interface IMeshData
    {
        int NodeCount { get; }
 
        int ActiveCellCount { get; }
 
        INodeData[] GetNodes();
 
        IReadOnlyList<IMeshCell> GetActiveCells();
 
        IDataInterpolator DataInterpolator { get; }
    }
 
    public interface INodeData
    {
        int Id { get; }
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
 
    public interface IMeshCell
    {
        int[] NodeIds { get; }  // 4 nodes or 3 
        bool IsActive { get; }
        int NodeCount { get; }
    }
 
    public interface IDataInterpolator
    {
        float[] InterpolateCellDataToNodes(float[][] cellData);
    }
}
