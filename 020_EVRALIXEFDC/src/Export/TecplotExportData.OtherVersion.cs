/*
 * Bundles one timestep's node coordinates, cell connectivity, per-variable node values and header
 * text for a Tecplot writer. Validate checks that each part is present, then runs the node and
 * connectivity checks, then matches array sizes.
 */
using System;

namespace EVRALIX.EFDC.Export
{
    public class TecplotExportData
    {
        public TecplotNodeData Nodes { get; set; }
        public TecplotConnectivityData Connectivity { get; set; }
        public float[][] NodeValues { get; set; }
        public string[] VariableNames { get; set; }
        public string ZoneName { get; set; }
        public double Time { get; set; }
        public string Title { get; set; }
        public string VariablesString { get; set; }

        /// <summary>
        /// Throws on the first failed check, so the delegated Validate calls never see a null Nodes
        /// or Connectivity.
        /// </summary>
        public void Validate()
        {
            if (Nodes == null)
                throw new ArgumentNullException("Nodes");

            if (Connectivity == null)
                throw new ArgumentNullException("Connectivity");

            if (NodeValues == null || NodeValues.Length == 0)
                throw new ArgumentException("NodeValues cannot be null or empty");

            if (VariableNames == null || VariableNames.Length == 0)
                throw new ArgumentException("VariableNames cannot be null or empty");

            if (string.IsNullOrWhiteSpace(ZoneName))
                throw new ArgumentException("ZoneName cannot be null or empty");

            // Validate counts match
            Nodes.Validate();
            Connectivity.Validate();

            int nodeCount = Nodes.Count;
            // Each variable needs one value per node: with 1,000 nodes, every NodeValues[p] must
            // hold 1,000 floats.
            for (int p = 0; p < NodeValues.Length; p++)
            {
                if (NodeValues[p].Length != nodeCount)
                    throw new ArgumentException(
                        $"NodeValues[{p}] has {NodeValues[p].Length} values, expected {nodeCount}");
            }

            // Names pair one to one with value arrays, so a velocity vector exported as VelX, VelY
            // and VelZ needs three names and three arrays.
            if (VariableNames.Length != NodeValues.Length)
                throw new ArgumentException(
                    $"VariableNames has {VariableNames.Length} names, " +
                    $"but NodeValues has {NodeValues.Length} arrays");
        }
    }
}
