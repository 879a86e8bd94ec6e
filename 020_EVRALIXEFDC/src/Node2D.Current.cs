using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK.Mathematics;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents a 2D node in an unstructured mesh.
    /// Implements INodeData from Abstractions layer.
    /// </summary>
    public class Node2D : INodeData
    {
        /// <summary>
        /// Position indices in the original structured grid [i,j]
        /// </summary>
        public int I;
        public int J;

        /// <summary>
        /// Node identifier (index in the mesh node array).
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 2D coordinates.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// Z value (elevation averaged from connected cells)
        /// </summary>
        public double Z { get; set; }
        
        /// <summary>
        /// List of cells (elements) that contain this node as a corner
        /// </summary>
        public List<Cell> ConnectedCells {  get; set; }

        /// <summary>
        /// List of neighboring nodes connected through cells.
        /// </summary>
        public List<Node2D> Neighbors { get; set; }

        /// <summary>
        /// Interpolated values from connected cells (for node-based rendering).
        /// Index:  variableIndex (parallel to Grid.VariableArgs)
        /// </summary>
        public float[] InterpolatedValues;

        /// <summary>
        /// Constructor for simple 2D node (no Z coordinate).
        /// </summary>
        public Node2D(int id, double x, double y, int i, int j)
        {
            // Id is the index into the owning mesh's Nodes array.
            Id = id;
            X = x;
            Y = y;
            I = i;
            J = j;
            ConnectedCells = new List<Cell>();
            Neighbors = new List<Node2D>();
        }

        /// <summary>
        /// Updates node elevation (Z-coordinate) from connected cell values.
        /// Called periodically to recompute node locations based on dynamic WSE.
        /// Pure virtual data update - no OpenGL state.
        /// </summary>
        /// <param name="z">depth of water</param>
        public void UpdateElevation(float[] z)
        {
            // Leaves Z unchanged when no cells are connected.
            if (ConnectedCells == null || ConnectedCells.Count == 0)
                return;

            // Average depth values from parent cells
            double z_sum = 0;
            int z_count = 0;

            foreach (var cell in ConnectedCells)
            {
                if (cell == null)
                    continue;

                int cellIdx = cell.ID - 1;  // Cells have 1-indexed IDs
                // Cell IDs outside the array are skipped instead of throwing; with no usable cell,
                // Z keeps its previous value.
                if (cellIdx >= 0 && cellIdx < z.Length)
                {
                    z_sum += z[cellIdx];
                    z_count++;
                }
            }

            // Update node Z coordinate if we found cell values
            if (z_count > 0)
            {
                // Equal-weight mean of the valid connected cells, e.g. 1.0 and 2.0 give Z = 1.5.
                Z = z_sum / z_count;
            }
        }        
 
    }
}
