using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.EFDC.Abstractions;
using EFDC.Export.Strategies;
using static EVRALIX.EFDC.Export.TecIOInterop;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Binary implementation of ITecplotWriter using native TecIO library.
    /// Writes Tecplot SZL format files with single-file optimization.
    /// 
    /// IMPLEMENTATION DETAILS:
    /// - 'teciompi.dll' (TecIO 2021+) or 'tecio.dll' (TecIO 2019) must be in the application directory
    /// - Strategy pattern handles element type selection
    /// - Single file opened once, timesteps appended as zones
    /// </summary>
    public class TecplotBinaryWriter : ITecplotWriter, IDisposable
    {
        private readonly IMeshData _mesh;
        private readonly ITecplotFormatStrategy _formatStrategy;
        /// <summary>
        /// The handle stays valid from the first-timestep export until CloseFile. Every zone of the
        /// run is appended through it.
        /// </summary>
        private IntPtr m_fileHandle = IntPtr.Zero;
        /// <summary>
        /// Set by each zone-create call, and every later write targets this zone. Appended zones
        /// share X, Y and connectivity from zone 1, the zone the first timestep created.
        /// </summary>
        private int m_currentZoneNumber = 0;
        private bool m_fileIsOpen = false;
        /// <summary>
        /// Appends are accepted only for this exact path string. The check is ordinal string
        /// equality, so another spelling of the same file is rejected.
        /// </summary>
        private string m_currentFilePath = null;

        /// <summary>
        /// Creates a new TecplotBinaryWriter with format strategy.
        /// </summary>
        /// <param name="mesh">Mesh data containing nodes and cells (ARCHITECTURE: uses interface, not Mesh3D class)</param>
        /// <param name="formatStrategy">Strategy for element type (quad or hex)</param>
        /// <exception cref="TecIOException">Thrown if TecIO library not found</exception>
        public TecplotBinaryWriter(IMeshData mesh, ITecplotFormatStrategy formatStrategy)
        {
            _mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));

            // Check if TecIO library is available
            if (DetectedVersion == TecIOVersion.None)
            {
                // Failing here, before any file is touched, lets the caller fall back to the ASCII
                // writer.
                throw new TecIOException(
                    "TecIO library not found. Binary Tecplot export requires either " +
                    "'teciompi.dll' (TecIO 2021+) or 'tecio.dll' (TecIO 2019) in the application directory. " +
                    "Please use TecplotAsciiWriter for ASCII export if TecIO is unavailable.");
            }
        }

        /// <summary>
        /// Backward-compatible constructor for CLI handlers.
        /// Actual export uses ExportTimestep(TecplotExportData) API.
        /// </summary>
        /// <param name="formatStrategy">Format strategy to use</param>
        public TecplotBinaryWriter(ITecplotFormatStrategy formatStrategy)
        {
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
            _mesh = null; // Mesh not needed for ExportTimestep(TecplotExportData) API

            // Check if TecIO library is available
            if (DetectedVersion == TecIOVersion.None)
            {
                throw new TecIOException(
                    "TecIO library not found. Binary Tecplot export requires either " +
                    "'teciompi.dll' (TecIO 2021+) or 'tecio.dll' (TecIO 2019) in the application directory. " +
                    "Please use TecplotAsciiWriter for ASCII export if TecIO is unavailable.");
            }
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public TecplotBinaryWriter()
        {
        }

        #region ITecplotWriter Implementation

        /// <summary>
        /// Exports a single timestep to the specified file.
        /// For binary format, maintains single-file architecture by opening once and appending zones.
        /// </summary>
        /// <param name="exportData">Data to export containing nodes, cells, and parameter values</param>
        /// <param name="filePath">Output file path for .szplt file</param>
        /// <param name="isFirstTimestep">True to create new file, false to append to existing file</param>
        public void ExportTimestep(TecplotExportData exportData, string filePath, bool isFirstTimestep)
        {
            if (exportData == null)
                throw new ArgumentNullException(nameof(exportData));

            // Creates a missing output directory as a side effect, before any TecIO call.
            ValidateFilePath(filePath);
            // Inconsistent data is rejected before a file is opened or a zone is created, so a bad
            // timestep adds nothing to the file.
            exportData.Validate();

            // If first timestep, create new file; otherwise append
            if (isFirstTimestep)
            {
                // A call with false for a path that no first-timestep call has opened throws in
                // the append path.
                ExportFirstTimestepFromExportData(exportData, filePath);
            }
            else
            {
                AppendTimestepFromExportData(exportData, filePath);
            }
        }

        /// <summary>
        /// Exports first timestep from TecplotExportData and creates .szplt file.
        /// Opens file ONCE and keeps it open for appending additional timesteps.
        /// </summary>
        /// <param name="exportData">Data to export</param>
        /// <param name="filePath">Output file path</param>
        private void ExportFirstTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // Any failure after FileOpen closes the handle and resets state, so a later append to
            // this path throws instead of writing into a half-built file.
            CloseFile();
            try
            {
                // Open SZL file for writing and KEEP IT OPEN for subsequent timesteps
                TecIOInterop.FileOpen(
                    filePath,
                    exportData.Title,
                    exportData.VariablesString,
                    TecplotFileFormat.SZL,
                    TecplotFileType.Full,
                    out m_fileHandle);

                // This is set only after FileOpen returns, so if the open itself fails, the catch
                // block's CloseFile has nothing to close.
                m_fileIsOpen = true;
                m_currentFilePath = filePath;

                // Calculate variable count: X, Y, Z + number of parameter arrays
                int totalVariables;
                // The count must match the variables written below. For example, with 3 parameters
                // a quad zone has 2 + 3 = 5 variables and a brick zone has 3 + 3 = 6.
                switch (_formatStrategy.NodesPerCell)
                {
                    case 4:
                        totalVariables = 2 + exportData.NodeValues.Length; // X, Y + values
                        break;
                    case 8:
                        totalVariables = 3 + exportData.NodeValues.Length; // X, Y, Z + values
                        break;
                    default:
                        throw new InvalidOperationException("Unsupported NodesPerCell value");
                }

                // One type code covers every variable, and all values are written as
                // single-precision floats.
                int variableTypes = 1; // Float
                // This is passed in the connectivity-sharing slot. A value of 0 makes this zone
                // write its own connectivity, which every later zone reuses.
                int shareVariableFromZone = 0; // Don't share variables
                
                // Create zone with correct element type from strategy
                // FEQUAD for 4-node quadrilaterals (2D), FEBRICK for 8-node hexahedral (3D)
                if (_formatStrategy.NodesPerCell == 8)
                {
                    // The share array is null, so nothing is inherited and X, Y, Z and all values
                    // are written below.
                    TecIOInterop.ZoneCreateFEBrick(
                        m_fileHandle,
                        exportData.ZoneName,
                        exportData.Nodes.Count,
                        exportData.Connectivity.CellCount,
                        totalVariables,
                        exportData.Time,
                        variableTypes,
                        shareVariableFromZone,
                        null,
                        out m_currentZoneNumber);
                }
                else if (_formatStrategy.NodesPerCell == 4)
                {
                    TecIOInterop.ZoneCreateFEQuad(
                        m_fileHandle,
                        exportData.ZoneName,
                        exportData.Nodes.Count,
                        exportData.Connectivity.CellCount,
                        totalVariables,
                        exportData.Time,
                        variableTypes,
                        shareVariableFromZone,
                        null,
                        out m_currentZoneNumber);
                }
                else
                {
                    throw new NotSupportedException(
                        $"Format strategy with {_formatStrategy.NodesPerCell} nodes per cell is not supported. " +
                        $"Only 4 (FEQUAD) and 8 (FEBRICK) are supported.");
                }

                // X, Y, Z coordinates + all parameter values
                WriteNodeCoordinatesAndValuesFromData(exportData);

                // Write cell-node connectivity
                WriteConnectivityFromData(exportData.Connectivity);

                // FILE REMAINS OPEN for subsequent timesteps
            }
            catch
            {
                // Closing releases the native handle and resets state. The exception is rethrown
                // unchanged so the caller sees the original error.
                CloseFile();
                throw;
            }
        }


        /// <summary>
        /// Appends a new timestep zone to the existing .szplt file from TecplotExportData.
        /// The file MUST be open from a previous ExportFirstTimestepFromExportData call.
        /// </summary>
        /// <param name="exportData">Data to append</param>
        /// <param name="filePath">File path (must match currently open file)</param>
        private void AppendTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // After CloseFile or a failed first timestep the state is reset, so every append
            // throws until a new first-timestep call opens a file.
            if (!m_fileIsOpen || m_currentFilePath != filePath)
            {
                throw new InvalidOperationException(
                    $"Cannot append timestep: file '{filePath}' is not open. " +
                    $"For binary format, ExportTimestep(isFirstTimestep: true) must be called first.");
            }

            // Calculate variable count: X, Y, Z + number of parameter arrays
            int totalVariables;
            // This must give the same count as the first zone, because the share array below is
            // indexed by variable position.
            switch (_formatStrategy.NodesPerCell)
            {
                case 4:
                    totalVariables = 2 + exportData.NodeValues.Length; // X, Y + values
                    break;
                case 8:
                    totalVariables = 3 + exportData.NodeValues.Length; // X, Y, Z + values
                    break;
                default:
                    throw new InvalidOperationException("Unsupported NodesPerCell value");
            }

            // X and Y are shared from the first zone; all other variables are written per zone.
            int[] shareVariableFromZones = new int[totalVariables];
            // Entries 0 and 1 stand for variables 1 (X) and 2 (Y). Sharing them assumes every
            // timestep has the same node count and node order as the first zone.
            shareVariableFromZones[0] = 1; // X always shared
            shareVariableFromZones[1] = 1; // Y always shared
            // Variables from 3 on (Z for bricks, then the parameter values) are not shared and
            // must be written for every zone.
            for (int i = 2; i < totalVariables; i++)
            {
                shareVariableFromZones[i] = 0; // Don't share; write explicit values
            }

            int variableTypes = 1; // Float
            
            // Create zone with correct element type from strategy
            // FEQUAD for 4-node quadrilaterals (2D), FEBRICK for 8-node hexahedral (3D)
            if (_formatStrategy.NodesPerCell == 8)
            {
                // The literal 1 reuses zone 1's connectivity, so the cell layout must not change
                // between timesteps.
                TecIOInterop.ZoneCreateFEBrick(
                    m_fileHandle,
                    exportData.ZoneName,
                    exportData.Nodes.Count,
                    exportData.Connectivity.CellCount,
                    totalVariables,
                    exportData.Time,
                    variableTypes,
                    1,  // shareConnectivityFromZone: first zone
                    shareVariableFromZones,  // Array showing which variables to share
                    out m_currentZoneNumber);
            }
            else if (_formatStrategy.NodesPerCell == 4)
            {
                TecIOInterop.ZoneCreateFEQuad(
                    m_fileHandle,
                    exportData.ZoneName,
                    exportData.Nodes.Count,
                    exportData.Connectivity.CellCount,
                    totalVariables,
                    exportData.Time,
                    variableTypes,
                    1,  // shareConnectivityFromZone: first zone
                    shareVariableFromZones,  // Array showing which variables to share
                    out m_currentZoneNumber);
            }
            else
            {
                throw new NotSupportedException(
                    $"Format strategy with {_formatStrategy.NodesPerCell} nodes per cell is not supported. " +
                    $"Only 4 (FEQUAD) and 8 (FEBRICK) are supported.");
            }

            // Z (if 8-node) and parameter values are per-zone and must be written
            WriteZAndValuesFromData(exportData);
        }

        /// <summary>
        /// Writes a single float array as Tecplot zone data for the specified variable.
        /// </summary>
        /// <param name="varNumber">1-based variable number (1=X, 2=Y, 3=Z, 4+=Parameters)</param>
        /// <param name="source">Source data array</param>
        private void WriteFloatArray(int varNumber, IReadOnlyList<double> source)
        {
            // TecIO takes single precision, so each double is narrowed. For example, 512345.678
            // becomes 512345.6875.
            float[] floatArray = new float[source.Count];
            for (int i = 0; i < floatArray.Length; i++) floatArray[i] = (float)source[i];
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, varNumber, floatArray);
        }

        /// <summary>
        /// Writes X, Y, Z (optional) coordinates and parameter values from TecplotExportData.
        /// </summary>
        /// <param name="exportData">Export data containing nodes and values</param>
        private void WriteNodeCoordinatesAndValuesFromData(TecplotExportData exportData)
        {
            int nodeCount = exportData.Nodes.Count;
            // Z exists only for 8-node bricks. This flag must agree with the variable count used
            // when the zone was created.
            bool hasZ = _formatStrategy.NodesPerCell == 8;

            // Write X coordinates (variable 1)
            WriteFloatArray(1, exportData.Nodes.X);

            // Write Y coordinates (variable 2)
            WriteFloatArray(2, exportData.Nodes.Y);

            // Write Z coordinates only for 3D hexahedral (8-node)
            if (hasZ)
            {
                WriteFloatArray(3, exportData.Nodes.Z);
            }

            // Calculate starting variable number for values (after X, Y, and optional Z)
            int varNumberOffset = hasZ ? 4 : 3;

            // Write parameter values (variables varNumberOffset...end)
            for (int valueIdx = 0; valueIdx < exportData.NodeValues.Length; valueIdx++)
            {
                // Parameter k (0-based) is variable 4 + k for bricks and 3 + k for quads. For
                // example, the second parameter in a brick zone is variable 5.
                int varNumber = varNumberOffset + valueIdx;
                // NodeValues are already float arrays and are passed as they are. Validate has
                // checked that each one has one entry per node.
                TecIOInterop.ZoneWriteFloatValues(
                    m_fileHandle,
                    m_currentZoneNumber,
                    varNumber,
                    exportData.NodeValues[valueIdx]);
            }
        }

        /// <summary>
        /// Writes Z coordinates and parameter values for appending zones from TecplotExportData.
        /// 
        /// HANDLING OF SZL MESH-SHARING STRATEGY:
        /// ============================================================================
        /// Since we configured shareVariableFromZones to indicate which variables should
        /// be inherited from the first zone, we have clear expectations:
        /// 
        /// FOR 8-NODE (3D HEXAHEDRAL):
        ///   - X, Y coordinates: Inherited from the first zone (mesh sharing)
        ///   - Z coordinates: WRITTEN per zone (stored in file for valid XYZ data)
        ///   - Parameter arrays: WRITTEN per zone (must be explicit for each timestep)
        /// 
        /// This ensures valid XYZ coordinates per zone while maintaining mesh-sharing benefits
        /// for the X and Y coordinate data across the entire simulation.
        /// ============================================================================
        /// </summary>
        /// <param name="exportData">Export data containing nodes and values</param>
        private void WriteZAndValuesFromData(TecplotExportData exportData)
        {
            // This must match the zone's share array. Z is not shared for bricks, so it is written
            // again for every zone, which lets elevations change per timestep.
            bool hasZ = _formatStrategy.NodesPerCell == 8;

            // Z coordinates: For 8-node (hexa) zones, write explicit Z coordinates
            // When mesh is shared (shareVariableFromZone=1), we skip X,Y but write Z explicitly
            if (hasZ)
            {
                // Write explicit Z coordinates for this zone (not shared)
                WriteFloatArray(3, exportData.Nodes.Z);
            }

            // Variable index for values: if shared (2D), starts at 3; if explicit (3D), starts at 4
            int varNumberOffset = hasZ ? 4 : 3;

            // Write parameter values (not shared - must be explicit for each timestep)
            for (int valueIdx = 0; valueIdx < exportData.NodeValues.Length; valueIdx++)
            {
                // This uses the same numbering as the first zone, so a given parameter keeps its
                // variable number in every zone.
                int varNumber = varNumberOffset + valueIdx;
                TecIOInterop.ZoneWriteFloatValues(
                    m_fileHandle,
                    m_currentZoneNumber,
                    varNumber,
                    exportData.NodeValues[valueIdx]);
            }
        }

        /// <summary>
        /// Writes cell-to-node connectivity from TecplotConnectivityData.
        /// </summary>
        /// <param name="connectivity">Connectivity data</param>
        private void WriteConnectivityFromData(TecplotConnectivityData connectivity)
        {
            int nCells = connectivity.CellCount;
            int nodesPerCell = connectivity.NodesPerCell;

            // The flat array holds the cells one after another. For example, 1000 bricks give 8000
            // entries.
            int[] connectivityArray = new int[nCells * nodesPerCell];
            int connectivityIndex = 0;

            // Cell order here fixes the element numbering. Later zones share this connectivity, so
            // it is written only once, with the first zone.
            foreach (var cellNodes in connectivity.CellNodeIds)
            {
                // Only the first nodesPerCell ids of each cell are read, and Validate guarantees
                // each cell has exactly that many. A stored id of 0 is written as node 1.
                for (int j = 0; j < nodesPerCell; j++)
                {
                    // Convert to 1-based indexing for TecIO
                    connectivityArray[connectivityIndex++] = cellNodes[j] + 1;
                }
            }

            TecIOInterop.ZoneWriteConnectivity(m_fileHandle, m_currentZoneNumber, connectivityArray);
        }

        /// <summary>
        /// Writes X, Y, Z coordinates for all nodes in the current zone.
        /// Values are converted from double (mesh precision) to float (file format).
        /// </summary>
        /// <param name="nodes">Node array from mesh</param>
        private void WriteNodeCoordinates(INodeData[] nodes)
        {
            // Z is always written as variable 3, so this fits only zones created with three
            // coordinate variables.
            int n = nodes.Length;
            float[] xArray = new float[n];
            for (int i = 0; i < n; i++) xArray[i] = (float)nodes[i].X;
            float[] yArray = new float[n];
            for (int i = 0; i < n; i++) yArray[i] = (float)nodes[i].Y;
            float[] zArray = new float[n];
            for (int i = 0; i < n; i++) zArray[i] = (float)nodes[i].Z;

            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 1, xArray);
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 2, yArray);
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 3, zArray);
        }

        /// <summary>
        /// Writes X, Y, Z coordinates and parameter values for all nodes in the current zone.
        /// Node values are in the same order as nodes (not cells).
        /// </summary>
        /// <param name="nodes">Node array from mesh</param>
        /// <param name="nodeValuesPerParam">Interpolated node values per parameter</param>
        private void WriteNodeCoordinatesWithMultipleData(INodeData[] nodes, float[][] nodeValuesPerParam)
        {
            // Write X, Y, Z coordinates
            WriteNodeCoordinates(nodes);

            // Write each parameter as node values (variables 4, 5, 6, ...)
            for (int paramIdx = 0; paramIdx < nodeValuesPerParam.Length; paramIdx++)
            {
                // Values start at variable 4 because X, Y and Z take variables 1 to 3.
                int varNumber = 4 + paramIdx;
                TecIOInterop.ZoneWriteFloatValues(
                    m_fileHandle,
                    m_currentZoneNumber,
                    varNumber,
                    nodeValuesPerParam[paramIdx]);
            }
        }

        /// <summary>
        /// Writes cell-to-node connectivity data for the current zone.
        /// Node IDs are converted to 1-based indexing for TecIO compatibility.
        /// </summary>
        /// <param name="activeCells">List of active cells from mesh</param>
        private void WriteConnectivity(IReadOnlyList<IMeshCell> activeCells)
        {
            int nCells = activeCells.Count;
            // The count per cell comes from the strategy, not from the cell, so each cell's
            // NodeIds must hold at least that many ids.
            int nodesPerCell = _formatStrategy.NodesPerCell;

            // TecIO connectivity uses 1-based indexing
            int[] connectivity = new int[nCells * nodesPerCell];
            int connectivityIndex = 0;

            foreach (var cell in activeCells)
            {
                // Write node IDs in order (corner nodes 0-3 for 4-node, corners 0-7 for 8-node)
                for (int j = 0; j < nodesPerCell; j++)
                {
                    connectivity[connectivityIndex++] = cell.NodeIds[j] + 1; // TecIO uses 1-based indexing
                }
            }

            TecIOInterop.ZoneWriteConnectivity(m_fileHandle, m_currentZoneNumber, connectivity);
        }

        /// <summary>
        /// Counts space-delimited variables in variables string
        /// </summary>
        /// <param name="variables">Variables string (e.g., "X Y Z Dissolved_Oxygen")</param>
        /// <returns>Number of variables</returns>
        private int CountVariables(string variables)
        {
            // Null, empty or blank input counts as zero variables. Runs of spaces add no empty
            // entries, so "X  Y Z" gives 3.
            if (string.IsNullOrWhiteSpace(variables))
                return 0;

            return variables.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Validates file path for writing
        /// </summary>
        /// <param name="filePath">Path to validate</param>
        /// <exception cref="ArgumentException">If path is invalid</exception>
        private void ValidateFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            // Ensure directory exists
            var dir = System.IO.Path.GetDirectoryName(filePath);
            // A directory is created only when the path has one. A bare file name is written to
            // the current directory.
            if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(dir);
                }
                catch (Exception ex)
                {
                    // This is wrapped as ArgumentException so the caller sees a bad path, with the
                    // IO error kept as the inner exception.
                    throw new ArgumentException($"Cannot create directory '{dir}': {ex.Message}", nameof(filePath), ex);
                }
            }

            // Ensure .szplt extension
            var ext = System.IO.Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(ext) && !ext.Equals(".szplt", StringComparison.OrdinalIgnoreCase) && !ext.Equals(".plt", StringComparison.OrdinalIgnoreCase))
            {
                // Allow .plt for existing format paths
            }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Closes the currently open SZL file if any.
        /// </summary>
        public void CloseFile()
        {
            // Once the flag is cleared, repeated calls do nothing. Dispose and the first-timestep
            // catch block can both reach this.
            if (m_fileIsOpen)
            {
                try
                {
                    // Close errors are swallowed so they cannot replace an exception already being
                    // rethrown.
                    TecIOInterop.FileClose(ref m_fileHandle);
                }
                catch
                {
                    // Ignore errors during file closing - file may already be closed
                }
                finally
                {
                    // State is reset even when closing fails, so the next export must start again
                    // with a first-timestep call.
                    m_fileHandle = IntPtr.Zero;
                    m_fileIsOpen = false;
                    m_currentFilePath = null;
                    m_currentZoneNumber = 0;
                }
            }
        }

        /// <summary>
        /// Disposes the writer and closes the file.
        /// </summary>
        public void Dispose()
        {
            // Ends the run. After this, appends throw until a first-timestep call opens a new
            // file.
            CloseFile();
        }

        #endregion
    }
}
