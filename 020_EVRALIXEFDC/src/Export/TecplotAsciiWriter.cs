using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using EVRALIX.EFDC.Abstractions;
using EFDC.Export.Strategies;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Writes Tecplot ASCII (.dat) files for 2D unstructured meshes.
    /// Output format: FE-QUADRILATERAL zone type with POINT packing.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <b>Format Details:</b>
    /// - Uses POINT packing (all variables at each node together)
    /// - Zone type: FE-QUADRILATERAL (4-node quadrilateral finite elements)
    /// - Standard Tecplot ASCII format compatible with Tecplot 360+
    /// </para>
    /// <para>
    /// <b>File Structure:</b>
    /// TITLE = "&lt;title&gt;"
    /// VARIABLES = "X" "Y" "Z" "Param1" ... "ParamN"
    /// ZONE T="Timestep1"
    /// NODES=&lt;count&gt;, ELEMENTS=&lt;count&gt;, DATAPACKING=POINT, SOLUTIONTIME=&lt;time&gt;
    /// ZONETYPE=FE-QUADRILATERAL
    /// [node coordinates and parameter values]
    /// [connectivity data - 4 node IDs per quadrilateral cell]
    /// </para>
    /// <para>
    /// <b>Thread Safety:</b> This class is NOT thread-safe. Each instance should be used from a single thread.
    /// </para>
    /// <para>
    /// <b>Performance:</b> Optimized for large meshes using StreamWriter with 64KB buffer.
    /// </para>
    /// </remarks>
    public class TecplotAsciiWriter : ITecplotWriter
    {
        #region Fields

        /// <summary>
        /// Null when the strategy-only constructor is used. ExportTimestep reads mesh data only
        /// from TecplotExportData.
        /// </summary>
        private readonly IMeshData _mesh;
        private readonly ITecplotFormatStrategy _formatStrategy;
        /// <summary>
        /// Larger buffer means fewer disk writes for meshes with many node lines.
        /// </summary>
        private const int BUFFER_SIZE = 65536; // 64KB buffer for StreamWriter
        /// <summary>
        /// Six significant digits: 12.3456789 is written as 12.3457.
        /// </summary>
        private const string DEFAULT_FORMAT = "G6"; // 6 significant digits for parameter values
        /// <summary>
        /// Four decimals: 1234.56789 is written as 1234.5679.
        /// </summary>
        private const string COORD_FORMAT = "F4"; // 4 decimal places for coordinates (sufficient for meter-scale model coords)

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new TecplotAsciiWriter for the specified 2D mesh.
        /// </summary>
        /// <param name="mesh">The 2D mesh containing grid geometry (must not be null).</param>
        /// <param name="formatStrategy">The Tecplot format strategy to use (determines zone type and validation).</param>
        /// <exception cref="ArgumentNullException">Thrown when mesh or formatStrategy is null.</exception>
        public TecplotAsciiWriter(IMeshData mesh, ITecplotFormatStrategy formatStrategy)
        {
            _mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
        }

        /// <summary>
        /// Creates a new TecplotAsciiWriter for appending mode with the specified format strategy.
        /// </summary>
        /// <param name="formatStrategy">The Tecplot format strategy to use (determines zone type and validation).</param>
        /// <exception cref="ArgumentNullException">Thrown when formatStrategy is null.</exception>
        /// <remarks>
        /// Use this constructor when using writers in append mode where the mesh is not needed
        /// until the timestep is being written. The mesh is retrieved from the TecplotExportData parameter.
        /// </remarks>
        public TecplotAsciiWriter(ITecplotFormatStrategy formatStrategy)
        {
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
            _mesh = null; // Mesh determined by context in Export calls
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Writes the Tecplot ASCII header with title and variables.
        /// </summary>
        private void WriteHeader(StreamWriter writer, string title, string variables)
        {
            writer.WriteLine($"TITLE = \"{title}\"");
            writer.WriteLine($"VARIABLES = {variables}");
        }

        /// <summary>
        /// Writes node coordinates and multiple parameter values.
        /// </summary>
        private void WriteNodeCoordinatesWithMultipleData(StreamWriter writer, INodeData[] nodes, float[][] nodeValuesPerParam)
        {
            int paramCount = nodeValuesPerParam.Length;
            // One builder is cleared and reused per node line to limit allocations.
            var sb = new StringBuilder(1024); // Reuse StringBuilder

            foreach (var node in nodes)
            {
                sb.Clear();
                // Node coordinates
                sb.Append(node.X.ToString(COORD_FORMAT)).Append(' ')
                  .Append(node.Y.ToString(COORD_FORMAT)).Append(' ')
                  .Append(node.Z.ToString(COORD_FORMAT));

                // Parameter values for this node
                for (int p = 0; p < paramCount; p++)
                {
                    // Indexed by node.Id, not by loop position, so IDs must be valid indices into
                    // every value array.
                    sb.Append(' ').Append(nodeValuesPerParam[p][node.Id].ToString(DEFAULT_FORMAT));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes node Z coordinate and multiple parameter values (for append mode with shared nodes).
        /// </summary>
        private void WriteNodeZAndMultipleData(StreamWriter writer, INodeData[] nodes, float[][] nodeValuesPerParam)
        {
            int paramCount = nodeValuesPerParam.Length;
            var sb = new StringBuilder(512); // Reuse StringBuilder, smaller for Z + params only

            foreach (var node in nodes)
            {
                sb.Clear();
                // Only Z coordinate (X, Y shared from first zone)
                sb.Append(node.Z.ToString(COORD_FORMAT));

                // Parameter values for this node
                for (int p = 0; p < paramCount; p++)
                {
                    // Same node.Id indexing as the full-row variant.
                    sb.Append(' ').Append(nodeValuesPerParam[p][node.Id].ToString(DEFAULT_FORMAT));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes a timestep zone header with all Tecplot zone metadata.
        /// </summary>
        private void WriteTimestepZoneHeader(StreamWriter writer, string zoneName, int nodeCount, int elementCount, double time, bool isFirst = false)
        {
            // For subsequent timesteps, share X, Y coordinates and connectivity from first zone
            string connectivityShare = isFirst ? "" : ", CONNECTIVITYSHAREZONE=1";
            // 1-based Tecplot variable numbers: variables 1 and 2 (X, Y) are taken from zone 1, so
            // each row in later zones starts at Z.
            string varShare = isFirst ? "" : ", VARSHARELIST=([1,2]=1)"; // Share X and Y variables (1-indexed)

            // The zone name is quoted, so it may contain spaces.
            writer.WriteLine($"ZONE T=\"{zoneName}\"");
            writer.WriteLine($"NODES={nodeCount}, ELEMENTS={elementCount}, " +
                           $"DATAPACKING=POINT, SOLUTIONTIME={time:F6}");
            writer.WriteLine($"ZONETYPE={_formatStrategy.ZoneType}{connectivityShare}{varShare}");
        }

        /// <summary>
        /// Validates file path before writing.
        /// </summary>
        private void ValidateFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            string directory = Path.GetDirectoryName(filePath);
            // GetDirectoryName gives null for a root path and empty for a bare file name. Both
            // mean there is nothing to create.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    // Directory failures surface as ArgumentException on filePath, with the cause
                    // kept as inner.
                    throw new ArgumentException($"Cannot create directory '{directory}': {ex.Message}", nameof(filePath), ex);
                }
            }
        }

        /// <summary>
        /// Validates title parameter before writing.
        /// </summary>
        private void ValidateTitle(string title)
        {
            if (string.IsNullOrWhiteSpace(title))
                throw new ArgumentException("Title cannot be null or empty", nameof(title));
        }

        /// <summary>
        /// Validates variables parameter before writing.
        /// </summary>
        private void ValidateVariables(string variables)
        {
            if (string.IsNullOrWhiteSpace(variables))
                throw new ArgumentException("Variables cannot be null or empty", nameof(variables));
        }

        /// <summary>
        /// Validates variable name when adding new parameter.
        /// </summary>
        private void ValidateVariableName(string variableName)
        {
            if (string.IsNullOrWhiteSpace(variableName))
                throw new ArgumentException("Variable name cannot be null or empty", nameof(variableName));
        }

        /// <summary>
        /// Validates that grid data is valid for Tecplot export.
        /// </summary>
        private void ValidateGridData(INodeData[] nodes, IReadOnlyList<IMeshCell> activeCells)
        {
            if (nodes == null || nodes.Length == 0)
                throw new InvalidOperationException("Mesh has no nodes to export");

            // An empty element set cannot form an FE zone.
            if (activeCells == null || activeCells.Count == 0)
                throw new InvalidOperationException("Mesh has no active cells to export");

            // Validate all cells have correct node count for current format
            foreach (var cell in activeCells)
            {
                // The node count per cell must match what the strategy expects, 4 for
                // FE-QUADRILATERAL.
                if (!_formatStrategy.ValidateCell(cell))
                    throw new InvalidOperationException($"Cell has invalid node count (expected {_formatStrategy.NodesPerCell}, got {cell.NodeCount})");

                // Validate node IDs are within range
                foreach (int nodeId in cell.NodeIds)
                {
                    // IDs are zero-based, so the valid range is 0 to node count minus 1.
                    if (nodeId < 0 || nodeId >= nodes.Length)
                        throw new InvalidOperationException(
                            $"Cell references invalid node ID {nodeId} (valid range: 0-{nodes.Length - 1})");
                }
            }
        }

        /// <summary>
        /// Validates node values are finite and match node count.
        /// </summary>
        private void ValidateNodeValues(float[] nodeValues, bool allowNaN = false)
        {
            if (nodeValues == null)
                throw new ArgumentNullException(nameof(nodeValues), "Node values array cannot be null");

            // Node values must match the mesh one-to-one.
            if (nodeValues.Length != _mesh.NodeCount)
                throw new ArgumentException(
                    $"Node values array length ({nodeValues.Length}) must match node count ({_mesh.NodeCount})",
                    nameof(nodeValues));

            // Check for non-finite values (optional, may indicate missing/masked data)
            if (!allowNaN)
            {
                for (int i = 0; i < nodeValues.Length; i++)
                {
                    // NaN and Infinity are rejected unless allowNaN is set.
                    if (float.IsNaN(nodeValues[i]))
                        throw new ArgumentException(
                            $"Node value at index {i} is NaN",
                            nameof(nodeValues));
                    if (float.IsInfinity(nodeValues[i]))
                        throw new ArgumentException(
                            $"Node value at index {i} is Infinity",
                            nameof(nodeValues));
                }
            }
        }

        #endregion

        #region ITecplotWriter Implementation

        /// <summary>
        /// Exports a complete timestep with one or more parameters in a single operation (recommended method).
        /// Creates a new file for first timestep, or appends to existing file for subsequent timesteps.
        /// </summary>
        /// <param name="exportData">Complete timestep data including mesh, node values for all parameters, metadata, and connectivity.</param>
        /// <param name="filePath">Path to the Tecplot output file (must not be null or empty).</param>
        /// <param name="isFirstTimestep">True to create a new file (overwrites existing); false to append to existing file.</param>
        /// <exception cref="ArgumentNullException">Thrown when exportData is null.</exception>
        /// <exception cref="ArgumentException">Thrown when filePath is null or empty, or when exportData validation fails.</exception>
        /// <exception cref="IOException">Thrown when file creation or writing fails.</exception>
        /// <exception cref="UnauthorizedAccessException">Thrown when access to file location is denied.</exception>
        /// <remarks>
        /// <para>
        /// This is the primary export method used by TecPlotParameterExporterBase. It emits a <b>single FE-QUADRILATERAL zone</b>
        /// containing node coordinates (X, Y, Z), the requested parameter values per node, and connectivity. For FIRST timestep,
        /// the complete Tecplot structure is written (header, zone header, nodes, connectivity). For SUBSEQUENT timesteps
        /// (isFirstTimestep = false), only zone header and node data are appended; X, Y and connectivity are shared from zone 1.
        /// </para>
        /// <para>
        /// <b>Performance:</b> Uses StringBuilder for efficient line construction, StreamWriter with 64KB buffer for file I/O,
        /// and minimal allocations in hot loops. The append mode opens the file for appending.
        /// </para>
        /// <para>
        /// <b>Example Appended Output:</b>
        /// <code>
        /// ZONE T="Timestep 2"
        /// NODES=101550, ELEMENTS=99264, DATAPACKING=POINT, SOLUTIONTIME=7200.000000
        /// ZONETYPE=FE-QUADRILATERAL, CONNECTIVITYSHAREZONE=1, VARSHARELIST=([1,2]=1)
        /// [Only Z, Parameters... node data - X, Y columns shared from zone 1]
        /// </code>
        /// </para>
        /// <para>
        /// <b>Thread Safety:</b> NOT thread-safe. Each writer instance should be used from a single thread.
        /// </para>
        /// </remarks>
        public void ExportTimestep(TecplotExportData exportData, string filePath, bool isFirstTimestep)
        {
            // Checked before any file is opened, so a bad call never truncates earlier output.
            if (exportData == null)
                throw new ArgumentNullException(nameof(exportData));

            // May create the output directory as a side effect.
            ValidateFilePath(filePath);
            exportData.Validate();

            // True overwrites the whole file. False adds one zone to the end of it.
            if (isFirstTimestep)
            {
                // FIRST TIMESTEP: Create new file with complete header and grid structure
                ExportFirstTimestepFromExportData(exportData, filePath);
            }
            else
            {
                // SUBSEQUENT TIMESTEP: Append only zone data
                AppendTimestepFromExportData(exportData, filePath);
            }
        }

        /// <summary>
        /// Exports first timestep using TecplotExportData structure (for new consolidated design).
        /// </summary>
        private void ExportFirstTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            try
            {
                // append: false truncates any existing file. Encoding.UTF8 writes its preamble
                // only at the start of this new file, not on later appends.
                using var writer = new StreamWriter(filePath, false, Encoding.UTF8, BUFFER_SIZE);

                // Write file header (once per file)
                WriteHeader(writer, exportData.Title, exportData.VariablesString);

                // Write timestep zone header metadata
                WriteTimestepZoneHeaderFromData(writer, exportData, isFirst: true);

                // Write all node data (coordinates + values inline)
                WriteNodeCoordinatesAndValues(writer, exportData);

                // Write connectivity (4 nodes per quad in FE-QUADRILATERAL format)
                WriteConnectivityFromData(writer, exportData.Connectivity);
            }
            catch (IOException ex)
            {
                // Rethrown with the path added; the original exception is kept as inner.
                throw new IOException($"Failed to write Tecplot file '{filePath}': {ex.Message}", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new UnauthorizedAccessException($"Access denied when writing to '{filePath}': {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Appends timestep using TecplotExportData structure (for new consolidated design).
        /// </summary>
        private void AppendTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // Appending needs the header and zone 1 already on disk, because later zones refer to
            // zone 1. Failing here avoids producing a file of headerless zones.
            if (!File.Exists(filePath))
                throw new FileNotFoundException($"Cannot append to file '{filePath}' - file does not exist.");

            try
            {
                // Open in APPEND mode for subsequent timesteps (efficient - only new data)
                using var writer = new StreamWriter(filePath, append: true, Encoding.UTF8, BUFFER_SIZE);

                // Write zone header for this timestep
                WriteTimestepZoneHeaderFromData(writer, exportData, isFirst: false);

                // Write Z, parameters, and parameter values inline with node data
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
        /// Writes timestep zone header using TecplotExportData.
        /// </summary>
        private void WriteTimestepZoneHeaderFromData(StreamWriter writer, TecplotExportData exportData, bool isFirst)
        {
            // Zone 1 must carry its own X, Y and element list. Every later zone points back to
            // zone 1 and writes no connectivity.
            string connectivityShare = isFirst ? "" : ", CONNECTIVITYSHAREZONE=1";
            string varShare = isFirst ? "" : ", VARSHARELIST=([1,2]=1)";

            writer.WriteLine($"ZONE T=\"{exportData.ZoneName}\"");
            // ELEMENTS is the plotted-cell count, not the mesh cell count. F6 writes a time of
            // 7200 as 7200.000000.
            writer.WriteLine($"NODES={exportData.Nodes.Count}, ELEMENTS={exportData.Connectivity.CellCount}, " +
                           $"DATAPACKING=POINT, SOLUTIONTIME={exportData.Time.ToString("F6", CultureInfo.InvariantCulture)}");
            writer.WriteLine($"ZONETYPE={_formatStrategy.ZoneType}{connectivityShare}{varShare}");
        }

        /// <summary>
        /// Writes all node data (X, Y, Z coordinates and values) inline for better performance.
        /// </summary>
        private void WriteNodeCoordinatesAndValues(StreamWriter writer, TecplotExportData exportData)
        {
            var nodes = exportData.Nodes;
            // Every NodeValues array must hold at least Nodes.Count entries. Values are taken by
            // array position i, which must match the node's position in Nodes.
            int paramCount = exportData.NodeValues.Length; // Number of parameter arrays
            int nodeCount = nodes.Count;
            var sb = new StringBuilder(1024);

            for (int i = 0; i < nodeCount; i++)
            {
                sb.Clear();
                // Coordinates
                sb.Append(nodes.X[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture)).Append(' ')
                  .Append(nodes.Y[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture)).Append(' ')
                  .Append(nodes.Z[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture));

                // Values for all parameters
                for (int p = 0; p < paramCount; p++)
                {
                    sb.Append(' ').Append(exportData.NodeValues[p][i].ToString(DEFAULT_FORMAT, CultureInfo.InvariantCulture));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes node Z and parameter values inline (X, Y shared in append mode).
        /// </summary>
        private void WriteNodeZAndValues(StreamWriter writer, TecplotExportData exportData)
        {
            var nodes = exportData.Nodes;
            int paramCount = exportData.NodeValues.Length;
            int nodeCount = nodes.Count;
            var sb = new StringBuilder(512);

            for (int i = 0; i < nodeCount; i++)
            {
                sb.Clear();
                // Only Z coordinate (X, Y shared from zone 1)
                sb.Append(nodes.Z[i].ToString(COORD_FORMAT, CultureInfo.InvariantCulture));

                // Values for all parameters
                for (int p = 0; p < paramCount; p++)
                {
                    sb.Append(' ').Append(exportData.NodeValues[p][i].ToString(DEFAULT_FORMAT, CultureInfo.InvariantCulture));
                }

                writer.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Writes connectivity from TecplotConnectivityData structure.
        /// </summary>
        private void WriteConnectivityFromData(StreamWriter writer, TecplotConnectivityData connectivity)
        {
            var sb = new StringBuilder(256);
            int nodesPerCell = connectivity.NodesPerCell;

            // One line per element, in connectivity order. Nothing is written here for appended
            // zones.
            foreach (var cellNodes in connectivity.CellNodeIds)
            {
                sb.Clear();
                for (int c = 0; c < nodesPerCell; c++)
                {
                    if (c > 0) sb.Append(' ');
                    // Stored IDs are zero-based and Tecplot counts nodes from 1, so a cell {0, 1,
                    // 5, 4} is written as "1 2 6 5".
                    sb.Append((cellNodes[c] + 1)); // Tecplot uses 1-based indexing
                }
                writer.WriteLine(sb.ToString());
            }
        }

        #endregion
    }
}
