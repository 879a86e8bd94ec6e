using System;
using System.Globalization;
using System.IO;
using EVRALIX.EFDC.Abstractions;
using EFDC.Export.Strategies;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Decorator for Tecplot ASCII format writer.
    /// Composes with a format strategy (FE-QUADRILATERAL, FE-BRICK) to write mesh data
    /// in Tecplot ASCII format (.plt).
    /// </summary>
    public class TecplotAsciiWriter : ITecplotWriter
    {
        /// <summary>
        /// _mesh is null when built with the strategy-only constructor, and ValidateNodeValues
        /// dereferences it, so that check can only run on a writer built with a mesh.
        /// </summary>
        private readonly IMeshData _mesh;
        private readonly ITecplotFormatStrategy _formatStrategy;
        private const int BUFFER_SIZE = 65536;

        // Standard number format for Tecplot output (G6 = up to 6 significant digits)
        private const string DEFAULT_FORMAT = "G6";
        /// <summary>
        /// Coordinates use fixed decimals and data uses up to 6 significant digits. Both use the
        /// current culture, so a comma decimal separator would also be written.
        /// </summary>
        private const string COORD_FORMAT = "F4"; // 4 decimal places for coordinates

        /// <summary>
        /// Initializes a new TecplotAsciiWriter.
        /// </summary>
        /// <param name="mesh">Mesh data to export.</param>
        /// <param name="formatStrategy">Format strategy (FE-QUADRILATERAL or FE-BRICK).</param>
        public TecplotAsciiWriter(IMeshData mesh, ITecplotFormatStrategy formatStrategy)
        {
            _mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
        }

        /// <summary>
        /// Initializes a new TecplotAsciiWriter with only a format strategy.
        /// Used by ExportStrategies that stream data by zone.
        /// </summary>
        /// <param name="formatStrategy">Format strategy (FE-QUADRILATERAL or FE-BRICK).</param>
        public TecplotAsciiWriter(ITecplotFormatStrategy formatStrategy)
        {
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
            _mesh = null;
        }

        /// <summary>
        /// Writes Tecplot file header (TITLE and VARIABLES).
        /// </summary>
        private void WriteHeader(StreamWriter writer, string title, string variables)
        {
            writer.WriteLine($"TITLE = \"{title}\"");
            writer.WriteLine($"VARIABLES = {variables}");
        }

        /// <summary>
        /// Writes node coordinates and multiple parameter values.
        /// Format: X Y Z P1 P2 P3 ...
        /// </summary>
        private void WriteNodeCoordinatesWithMultipleData(
            StreamWriter writer,
            INodeData[] nodes,
            float[][] nodeValuesPerParam)
        {
            // Each row of nodeValuesPerParam is indexed by node.Id, not by position, so every row
            // needs at least max(Id)+1 entries.
            var numParams = nodeValuesPerParam.Length;
            var sb = new System.Text.StringBuilder(1024);

            foreach (var node in nodes)
            {
                sb.Clear();

                // X, Y, Z with fixed precision
                sb.Append(node.X.ToString(COORD_FORMAT))
                  .Append(' ')
                  .Append(node.Y.ToString(COORD_FORMAT))
                  .Append(' ')
                  .Append(node.Z.ToString(COORD_FORMAT));

                // Each parameter (using general format for data)
                for (int paramIdx = 0; paramIdx < numParams; paramIdx++)
                {
                    // One column per parameter, in the same order as the VARIABLES list after X Y
                    // Z. A node with X=1, Y=2, Z=3 and one value 0.5 becomes "1.0000 2.0000 3.0000
                    // 0.5".
                    sb.Append(' ').Append(nodeValuesPerParam[paramIdx][node.Id].ToString(DEFAULT_FORMAT));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes node Z coordinate and multiple parameter values (without X/Y repeat).
        /// </summary>
        private void WriteNodeZAndMultipleData(
            StreamWriter writer,
            INodeData[] nodes,
            float[][] nodeValuesPerParam)
        {
            // Rows start at Z because X and Y are shared from zone 1. This matches
            // VARSHARELIST=([1,2]=1) in the zone header.
            var numParams = nodeValuesPerParam.Length;
            var sb = new System.Text.StringBuilder(512);

            foreach (var node in nodes)
            {
                sb.Clear();
                sb.Append(node.Z.ToString(COORD_FORMAT));

                for (int paramIdx = 0; paramIdx < numParams; paramIdx++)
                {
                    sb.Append(' ').Append(nodeValuesPerParam[paramIdx][node.Id].ToString(DEFAULT_FORMAT));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes timestep zone header.
        /// </summary>
        private void WriteTimestepZoneHeader(StreamWriter writer, string zoneName, int nodeCount, int elementCount, double time, bool isFirst = false)
        {
            // Every zone after the first reuses zone 1's connectivity and its X and Y columns, so
            // zone 1 must have been written with both.
            var connectivityShareStr = isFirst ? "" : ", CONNECTIVITYSHAREZONE=1";
            var varSharingStr = isFirst ? "" : ", VARSHARELIST=([1,2]=1)";
            writer.WriteLine($"ZONE T=\"{zoneName}\"");
            // The time is written with six decimals, so a time of 3600 becomes
            // SOLUTIONTIME=3600.000000.
            writer.WriteLine($"NODES={nodeCount}, ELEMENTS={elementCount}, " +
                                 $"DATAPACKING=POINT, SOLUTIONTIME={time:F6}");
            writer.WriteLine($"ZONETYPE={_formatStrategy.ZoneType}{connectivityShareStr}{varSharingStr}");
        }

        /// <summary>
        /// Validates file path before operations.
        /// </summary>
        private void ValidateFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            // Check directory exists
            var directory = Path.GetDirectoryName(filePath);
            // An empty directory means the path is relative to the working directory, so nothing
            // is created in that case.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                try { Directory.CreateDirectory(directory); }
                catch (Exception ex)
                {
                    // Any failure to create the directory is rethrown as an ArgumentException on
                    // filePath, with the cause kept as the inner exception.
                    throw new ArgumentException(
                        $"Cannot create directory '{directory}': {ex.Message}", nameof(filePath), ex);
                }
            }
        }

        /// <summary>
        /// Validates title parameter.
        /// </summary>
        private void ValidateTitle(string title)
        {
            if (string.IsNullOrWhiteSpace(title))
                throw new ArgumentException("Title cannot be null or empty", nameof(title));
        }

        /// <summary>
        /// Validates variables parameter.
        /// </summary>
        private void ValidateVariables(string variables)
        {
            if (string.IsNullOrWhiteSpace(variables))
                throw new ArgumentException("Variables cannot be null or empty", nameof(variables));
        }

        /// <summary>
        /// Validates variable name parameter.
        /// </summary>
        private void ValidateVariableName(string variableName)
        {
            if (string.IsNullOrWhiteSpace(variableName))
                throw new ArgumentException("Variable name cannot be null or empty", nameof(variableName));
        }

        /// <summary>
        /// Validates grid data before writing.
        /// </summary>
        private void ValidateGridData(INodeData[] nodes, System.Collections.Generic.IReadOnlyList<ICellData> activeCells)
        {
            // Empty node or cell arrays are rejected rather than written, because a zone with zero
            // nodes or elements is written as an empty zone.
            if (nodes == null || nodes.Length == 0)
                throw new InvalidOperationException("Mesh has no nodes to export");

            if (activeCells == null || activeCells.Count == 0)
                throw new InvalidOperationException("Mesh has no active cells to export");

            // Validate cell node counts and node IDs
            foreach (var cell in activeCells)
            {
                if (!_formatStrategy.ValidateCell(cell))
                    throw new InvalidOperationException(
                        $"Cell has invalid node count (expected {_formatStrategy.NodesPerCell}, got {cell.NodeCount})");

                // Validate all node IDs
                foreach (var nodeId in cell.NodeIds)
                {
                    // Node IDs are 0-based here. They become 1-based only when connectivity is
                    // written.
                    if (nodeId < 0 || nodeId >= nodes.Length)
                        throw new InvalidOperationException(
                            $"Cell references invalid node ID {nodeId} (valid range: 0-{nodes.Length - 1})");
                }
            }
        }

        /// <summary>
        /// Validates parameter value array.
        /// </summary>
        private void ValidateNodeValues(float[] nodeValues, bool allowNaN = false)
        {
            if (nodeValues == null)
                throw new ArgumentNullException(nameof(nodeValues), "Node values array cannot be null");

            // Uses _mesh.NodeCount, so a writer created without a mesh throws
            // NullReferenceException here instead of the ArgumentException.
            if (nodeValues.Length != _mesh.NodeCount)
                throw new ArgumentException(
                    $"Node values array length ({nodeValues.Length}) must match node count ({_mesh.NodeCount})",
                    nameof(nodeValues));

            // NaN and infinity are rejected unless allowNaN is set, because their ToString output
            // is text that does not parse as a number.
            if (!allowNaN)
            {
                // Check for NaN/Infinity values
                for (int i = 0; i < nodeValues.Length; i++)
                {
                    if (float.IsNaN(nodeValues[i]))
                        throw new ArgumentException($"Node value at index {i} is NaN", nameof(nodeValues));
                    if (float.IsInfinity(nodeValues[i]))
                        throw new ArgumentException($"Node value at index {i} is Infinity", nameof(nodeValues));
                }
            }
        }

        #region ITecplotWriter Implementation

        /// <summary>
        /// Exports a single timestep using an immutable typed DTO.
        /// </summary>
        public void ExportTimestep(TecplotExportData exportData, string filePath, bool isFirstTimestep)
        {
            if (exportData == null) throw new ArgumentNullException(nameof(exportData));
            ValidateFilePath(filePath);
            // Validation runs before any file is opened, so invalid data never truncates an
            // existing file.
            exportData.Validate();

            // The first timestep overwrites the file and later ones append, so callers must pass
            // isFirstTimestep=true exactly once per file, first.
            if (isFirstTimestep)
                ExportFirstTimestepFromExportData(exportData, filePath);
            else
                AppendTimestepFromExportData(exportData, filePath);
        }

        /// <summary>
        /// Writes the first timestep creating a new file using immutable DTO.
        /// </summary>
        private void ExportFirstTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // The writer is opened without appending, so any existing file at filePath is
            // truncated.
            try
            {
                // Create/overwrite file
                using var writer = new StreamWriter(filePath, false, System.Text.Encoding.UTF8, BUFFER_SIZE);

                // Write header
                WriteHeader(writer, exportData.Title, exportData.VariablesString);

                // Write zone header
                WriteTimestepZoneHeaderFromData(writer, exportData, isFirst: true);

                // Write node coordinates and data
                WriteNodeCoordinatesAndValues(writer, exportData);

                // Write connectivity
                WriteConnectivityFromData(writer, exportData.Connectivity);
            }
            catch (IOException ex)
            {
                // Rethrows with the path added. The original exception is kept as the inner
                // exception.
                throw new IOException($"Failed to write Tecplot file '{filePath}': {ex.Message}", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new UnauthorizedAccessException($"Access denied when writing to '{filePath}': {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Appends timestep to existing file using immutable DTO.
        /// </summary>
        private void AppendTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // Appending to a missing file would create a file whose first zone shares from a zone
            // 1 that does not exist.
            if (!File.Exists(filePath))
                throw new FileNotFoundException($"Cannot append to file '{filePath}' - file does not exist.");

            try
            {
                // Every append reopens the file. State is held on disk, not in this writer, so
                // appends can follow a different writer instance.
                using var writer = new StreamWriter(filePath, true, System.Text.Encoding.UTF8, BUFFER_SIZE);

                // For variable sharing, only write timestep header and Z + parameter values
                WriteTimestepZoneHeaderFromData(writer, exportData, isFirst: false);
                // No connectivity block is written here because CONNECTIVITYSHAREZONE=1 takes it
                // from zone 1.
                WriteNodeZAndValues(writer, exportData);
            }
            catch (IOException ex)
            {
                throw new IOException($"Failed to append to Tecplot file '{filePath}': {ex.Message}", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new UnauthorizedAccessException($"Access denied when appending to '{filePath}': {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Writes timestep zone header from immutable DTO.
        /// </summary>
        private void WriteTimestepZoneHeaderFromData(StreamWriter writer, TecplotExportData exportData, bool isFirst)
        {
            // The sharing rule must stay identical to WriteTimestepZoneHeader so both header paths
            // produce compatible zones.
            var connectivityShareStr = isFirst ? "" : ", CONNECTIVITYSHAREZONE=1";
            var varSharingStr = isFirst ? "" : ", VARSHARELIST=([1,2]=1)";
            
            writer.WriteLine($"ZONE T=\"{exportData.ZoneName}\"");
            // ELEMENTS is taken from the active-cell count in Connectivity, not the mesh cell
            // count. The node count covers all nodes.
            writer.WriteLine($"NODES={exportData.Nodes.Count}, ELEMENTS={exportData.Connectivity.CellCount}, " +
                                 $"DATAPACKING=POINT, SOLUTIONTIME={exportData.Time.ToString("F6", CultureInfo.InvariantCulture)}");
            writer.WriteLine($"ZONETYPE={_formatStrategy.ZoneType}{connectivityShareStr}{varSharingStr}");
        }

        /// <summary>
        /// Writes node coordinates and multiple parameter values from immutable DTO.
        /// </summary>
        private void WriteNodeCoordinatesAndValues(StreamWriter writer, TecplotExportData exportData)
        {
            var nodeCount = exportData.Nodes.Count;
            var numParams = exportData.NodeValues.Length;
            var sb = new System.Text.StringBuilder(1024);

            // Rows are written in array order, so row i is node i, and a 1-based connectivity
            // entry k points to row k.
            for (int i = 0; i < nodeCount; i++)
            {
                sb.Clear();

                // X, Y, Z with fixed precision
                sb.Append(exportData.Nodes.X[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture))
                  .Append(' ')
                  .Append(exportData.Nodes.Y[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture))
                  .Append(' ')
                  .Append(exportData.Nodes.Z[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture));

                // Each parameter (using general format for data)
                for (int paramIdx = 0; paramIdx < numParams; paramIdx++)
                {
                    sb.Append(' ').Append(exportData.NodeValues[paramIdx][i].ToString(DEFAULT_FORMAT, CultureInfo.InvariantCulture));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes node Z coordinate and multiple parameter values for variable sharing from immutable DTO.
        /// </summary>
        private void WriteNodeZAndValues(StreamWriter writer, TecplotExportData exportData)
        {
            var nodeCount = exportData.Nodes.Count;
            var numParams = exportData.NodeValues.Length;
            var sb = new System.Text.StringBuilder(512);

            // Per appended zone, Nodes.Z changes while X and Y stay the same as in the first zone.
            // This row layout depends on that.
            for (int i = 0; i < nodeCount; i++)
            {
                sb.Clear();
                sb.Append(exportData.Nodes.Z[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture));

                for (int paramIdx = 0; paramIdx < numParams; paramIdx++)
                {
                    sb.Append(' ').Append(exportData.NodeValues[paramIdx][i].ToString(DEFAULT_FORMAT, CultureInfo.InvariantCulture));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes connectivity from immutable DTO.
        /// </summary>
        private void WriteConnectivityFromData(StreamWriter writer, TecplotConnectivityData connectivity)
        {
            var sb = new System.Text.StringBuilder(256);
            var nodesPerCell = connectivity.NodesPerCell;

            foreach (var nodeIds in connectivity.CellNodeIds)
            {
                sb.Clear();
                
                // Write 1-based node IDs
                for (int i = 0; i < nodesPerCell; i++)
                {
                    if (i > 0) sb.Append(' ');
                    // Tecplot connectivity is 1-based, so node 0 becomes 1. A cell [0,1,5,4] is
                    // written as "1 2 6 5".
                    sb.Append(nodeIds[i] + 1);
                }

                writer.WriteLine(sb.ToString());
            }
        }

        #endregion
    }
}
