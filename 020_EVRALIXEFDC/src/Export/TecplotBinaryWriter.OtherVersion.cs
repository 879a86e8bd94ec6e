using System;
using System.IO;
using EVRALIX.EFDC.Abstractions;
using EFDC.Export.Strategies;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Decorator for Tecplot binary format writer using TecIO API.
    /// Composes with a format strategy (FE-QUADRILATERAL, FE-BRICK) to write mesh data
    /// in Tecplot binary format (.plt or .szplt).
    /// </summary>
    public class TecplotBinaryWriter : ITecplotWriter, IDisposable
    {
        private readonly IMeshData _mesh;
        private readonly ITecplotFormatStrategy _formatStrategy;
        /// <summary>
        /// A native TecIO handle. It stays open from the first timestep until CloseFile or Dispose
        /// runs, and every zone is written through it.
        /// </summary>
        private IntPtr m_fileHandle = IntPtr.Zero;
        private int m_currentZoneNumber = 0;
        private bool m_fileIsOpen = false;
        /// <summary>
        /// Appends are accepted only for this exact path string. A different spelling of the same
        /// file is refused.
        /// </summary>
        private string m_currentFilePath = null;

        /// <summary>
        /// Initializes a new TecplotBinaryWriter.
        /// </summary>
        /// <param name="mesh">Mesh data to export.</param>
        /// <param name="formatStrategy">Format strategy (FE-QUADRILATERAL or FE-BRICK).</param>
        /// <exception cref="TecIOException">Thrown if TecIO library is not available.</exception>
        public TecplotBinaryWriter(IMeshData mesh, ITecplotFormatStrategy formatStrategy)
        {
            _mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));

            // Verify TecIO is available
            if (TecIOInterop.DetectedVersion == TecIOVersion.Unknown)
            {
                // Checked at construction so a missing native library fails before any export
                // starts, not partway through a run.
                throw new TecIOException(
                    "TecIO library not found. Binary Tecplot export requires either 'teciompi.dll' " +
                    "(TecIO 2021+) or 'tecio.dll' (TecIO 2019) in the application directory. " +
                    "Please use TecplotAsciiWriter for ASCII export if TecIO is unavailable.");
            }
        }

        /// <summary>
        /// Initializes a new TecplotBinaryWriter with only a format strategy.
        /// </summary>
        /// <param name="formatStrategy">Format strategy (FE-QUADRILATERAL or FE-BRICK).</param>
        /// <exception cref="TecIOException">Thrown if TecIO library is not available.</exception>
        public TecplotBinaryWriter(ITecplotFormatStrategy formatStrategy)
        {
            _formatStrategy = formatStrategy ?? throw new ArgumentNullException(nameof(formatStrategy));
            _mesh = null;

            // Verify TecIO is available
            if (TecIOInterop.DetectedVersion == TecIOVersion.Unknown)
            {
                throw new TecIOException(
                    "TecIO library not found. Binary Tecplot export requires either 'teciompi.dll' " +
                    "(TecIO 2021+) or 'tecio.dll' (TecIO 2019) in the application directory. " +
                    "Please use TecplotAsciiWriter for ASCII export if TecIO is unavailable.");
            }
        }

        /// <summary>
        /// Exports a single timestep using an immutable typed DTO.
        /// </summary>
        public void ExportTimestep(TecplotExportData exportData, string filePath, bool isFirstTimestep)
        {
            if (exportData == null) throw new ArgumentNullException(nameof(exportData));
            ValidateFilePath(filePath);
            // Validation comes before FileOpen so bad data never leaves a half-open binary file
            // behind.
            exportData.Validate();

            if (isFirstTimestep)
                ExportFirstTimestepFromExportData(exportData, filePath);
            else
                AppendTimestepFromExportData(exportData, filePath);
        }

        /// <summary>
        /// Writes first timestep using immutable DTO.
        /// </summary>
        private void ExportFirstTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // This writes zone 1. If a file is still open from an earlier run, it is closed first.
            CloseFile();
            try
            {
                // Open binary file
                TecIOInterop.FileOpen(
                    filePath,
                    exportData.Title,
                    exportData.VariablesString,
                    TecplotFileFormat.SZL,
                    TecplotFileType.Full,
                    out m_fileHandle);

                // Set before zone creation so the catch block below closes the handle if any later
                // step throws.
                m_fileIsOpen = true;
                m_currentFilePath = filePath;

                // Create zone
                int numVars = 3 + exportData.NodeValues.Length; // X, Y, Z + parameters
                // The first zone has no earlier zone to share connectivity from.
                int shareZone = 0;

                // Determine zone type from format strategy
                int zoneType;
                // The numbers 5 and 3 are TecIO's FE zone-type codes for FEBRICK and FEQUAD. Only
                // these two cell sizes map to a code.
                if (_formatStrategy.NodesPerCell == 8)
                {
                    zoneType = 5; // FEBRICK
                }
                else if (_formatStrategy.NodesPerCell == 4)
                {
                    zoneType = 3; // FEQUAD
                }
                else
                {
                    throw new NotSupportedException(
                        $"Format strategy with {_formatStrategy.NodesPerCell} nodes per cell is not supported. " +
                        $"Only 4 (FEQUAD) and 8 (FEBRICK) are supported.");
                }

                // The 0 and null mean the first zone shares no variables, so it must carry its own
                // X, Y, Z and connectivity.
                TecIOInterop.ZoneCreateFE(
                    m_fileHandle,
                    zoneType,
                    exportData.ZoneName,
                    exportData.Nodes.Count,
                    exportData.Connectivity.CellCount,
                    numVars,
                    exportData.Time,
                    shareZone,
                    0,
                    null,
                    out m_currentZoneNumber);

                // Write data from immutable DTO
                WriteNodeCoordinatesAndValuesFromData(exportData);
                // Connectivity is written only in the first zone. Later zones refer back to it
                // through shareZone.
                WriteConnectivityFromData(exportData.Connectivity);
            }
            catch
            {
                // Ensure file is closed on error
                CloseFile();
                // Closes the handle, then rethrows the original exception. The file is left as far
                // as it got.
                throw;
            }
        }

        /// <summary>
        /// Appends timestep using immutable DTO.
        /// </summary>
        private void AppendTimestepFromExportData(TecplotExportData exportData, string filePath)
        {
            // For binary format, append requires the file to be open from first timestep
            if (!m_fileIsOpen || m_currentFilePath != filePath)
                throw new InvalidOperationException(
                    $"Cannot append timestep: file '{filePath}' is not open. " +
                    $"For binary format, ExportTimestep(isFirstTimestep: true) must be called first.");

            // Create new zone in the same file
            int numVars = 3 + exportData.NodeValues.Length; // X, Y, Z + parameters
            // One flag per variable, in header order. A 1 means the value is taken from zone 1, so
            // only X and Y (indices 0 and 1) are reused.
            int[] varSharing = new int[numVars];
            varSharing[0] = 1; // X shared
            varSharing[1] = 1; // Y shared
            for (int i = 2; i < numVars; i++)
                varSharing[i] = 0; // Z and parameters not shared
            int shareZone = 1;

            // Determine zone type from format strategy
            int zoneType;
            if (_formatStrategy.NodesPerCell == 8)
            {
                zoneType = 5; // FEBRICK
            }
            else if (_formatStrategy.NodesPerCell == 4)
            {
                zoneType = 3; // FEQUAD
            }
            else
            {
                throw new NotSupportedException(
                    $"Format strategy with {_formatStrategy.NodesPerCell} nodes per cell is not supported. " +
                    $"Only 4 (FEQUAD) and 8 (FEBRICK) are supported.");
            }

            TecIOInterop.ZoneCreateFE(
                m_fileHandle,
                zoneType,
                exportData.ZoneName,
                exportData.Nodes.Count,
                exportData.Connectivity.CellCount,
                numVars,
                exportData.Time,
                shareZone,
                1,
                varSharing,
                out m_currentZoneNumber);

            // Write Z coordinates and parameter values (zone is sharing X, Y, and connectivity)
            WriteZAndValuesFromData(exportData);
        }

        /// <summary>
        /// Writes a float array from optimized double source data.
        /// </summary>
        private void WriteFloatArray(int varNumber, System.Collections.Generic.IReadOnlyList<double> source)
        {
            // Doubles are narrowed to float, so coordinates lose precision beyond about 7
            // significant digits. Large projected coordinates can be rounded.
            float[] data = new float[source.Count];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (float)source[i];
            }
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, varNumber, data);
        }

        /// <summary>
        /// Writes node coordinates and values from immutable DTO.
        /// </summary>
        private void WriteNodeCoordinatesAndValuesFromData(TecplotExportData exportData)
        {
            int nodeCount = exportData.Nodes.Count;

            // Write X, Y, Z coordinates (variables 1-3)
            WriteFloatArray(1, exportData.Nodes.X);
            WriteFloatArray(2, exportData.Nodes.Y);
            WriteFloatArray(3, exportData.Nodes.Z);

            // Write parameter values (variables 4+)
            int varNumber = 4;
            for (int i = 0; i < exportData.NodeValues.Length; i++)
            {
                int currentVarNumber = varNumber + i;
                // Parameter arrays are passed as they are, with no length or NaN check here.
                TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, currentVarNumber, exportData.NodeValues[i]);
            }
        }

        /// <summary>
        /// Writes Z coordinates and parameter values for variable sharing from immutable DTO.
        /// </summary>
        private void WriteZAndValuesFromData(TecplotExportData exportData)
        {
            // Z is variable 3 (X and Y are shared from first timestep)
            WriteFloatArray(3, exportData.Nodes.Z);

            // Write parameter values (variables 4+)
            int varNumber = 4;
            for (int i = 0; i < exportData.NodeValues.Length; i++)
            {
                int currentVarNumber = varNumber + i;
                TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, currentVarNumber, exportData.NodeValues[i]);
            }
        }

        /// <summary>
        /// Writes connectivity from immutable DTO.
        /// </summary>
        private void WriteConnectivityFromData(TecplotConnectivityData connectivity)
        {
            int cellCount = connectivity.CellCount;
            int nodesPerCell = connectivity.NodesPerCell;
            // Cells are flattened one after another. With 100 quad cells the array has 400
            // entries.
            int[] connectivityData = new int[cellCount * nodesPerCell];

            int idx = 0;
            foreach (var nodeIds in connectivity.CellNodeIds)
            {
                for (int i = 0; i < nodesPerCell; i++)
                {
                    // Use 1-based node IDs for Tecplot
                    connectivityData[idx++] = nodeIds[i] + 1;
                }
            }

            TecIOInterop.ZoneWriteConnectivity(m_fileHandle, m_currentZoneNumber, connectivityData);
        }

        /// <summary>
        /// Writes node coordinates and values.
        /// </summary>
        private void WriteNodeCoordinates(INodeData[] nodes)
        {
            int nodeCount = nodes.Length;

            // Write X coordinates (variable 1)
            float[] xCoords = new float[nodeCount];
            for (int i = 0; i < nodeCount; i++)
                xCoords[i] = (float)nodes[i].X;
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 1, xCoords);

            // Write Y coordinates (variable 2)
            float[] yCoords = new float[nodeCount];
            for (int i = 0; i < nodeCount; i++)
                yCoords[i] = (float)nodes[i].Y;
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 2, yCoords);

            // Write Z coordinates (variable 3)
            float[] zCoords = new float[nodeCount];
            for (int i = 0; i < nodeCount; i++)
                zCoords[i] = (float)nodes[i].Z;
            TecIOInterop.ZoneWriteFloatValues(m_fileHandle, m_currentZoneNumber, 3, zCoords);
        }

        /// <summary>
        /// Writes node coordinates and multiple parameter values.
        /// Variables: X(1), Y(2), Z(3), P1(4), P2(5), ..., PN(3+N)
        /// </summary>
        private void WriteNodeCoordinatesWithMultipleData(INodeData[] nodes, float[][] nodeValuesPerParam)
        {
            // Write coordinates (variables 1-3)
            WriteNodeCoordinates(nodes);

            // Write parameter values: variable numbers are 4, 5, 6, ..., 3+N
            for (int paramIdx = 0; paramIdx < nodeValuesPerParam.Length; paramIdx++)
            {
                int varNumber = 4 + paramIdx;
                TecIOInterop.ZoneWriteFloatValues(
                    m_fileHandle, m_currentZoneNumber, varNumber, nodeValuesPerParam[paramIdx]);
            }
        }

        /// <summary>
        /// Writes cell connectivity.
        /// </summary>
        private void WriteConnectivity(System.Collections.Generic.IReadOnlyList<ICellData> activeCells)
        {
            int cellCount = activeCells.Count;
            // The node count per cell comes from the strategy, not from each cell, so a shorter
            // cell would throw IndexOutOfRange.
            int nodesPerCell = _formatStrategy.NodesPerCell;
            int[] connectivity = new int[cellCount * nodesPerCell];

            int idx = 0;
            foreach (var cell in activeCells)
            {
                for (int i = 0; i < nodesPerCell; i++)
                {
                    // Use 1-based node IDs for Tecplot
                    connectivity[idx++] = cell.NodeIds[i] + 1;
                }
            }

            TecIOInterop.ZoneWriteConnectivity(m_fileHandle, m_currentZoneNumber, connectivity);
        }

        /// <summary>
        /// Counts number of variables in space-separated variable string.
        /// </summary>
        private int CountVariables(string variables)
        {
            if (string.IsNullOrWhiteSpace(variables))
                return 0;

            // Splitting on single spaces only, so a quoted name containing spaces is counted as
            // more than one variable.
            return variables.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Validates file path for binary format.
        /// </summary>
        private void ValidateFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            // Check directory exists
            var directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                try { Directory.CreateDirectory(directory); }
                catch (Exception ex)
                {
                    throw new ArgumentException(
                        $"Cannot create directory '{directory}': {ex.Message}", nameof(filePath), ex);
                }
            }

            // Validate extension
            var extension = Path.GetExtension(filePath);
            // No extension is rejected. The file format is always SZL, whatever the extension
            // says.
            if (!string.IsNullOrEmpty(extension) &&
                !extension.Equals(".szplt", StringComparison.OrdinalIgnoreCase) &&
                !extension.Equals(".plt", StringComparison.OrdinalIgnoreCase))
            {
                // Other extensions are accepted as-is
            }
        }

        /// <summary>
        /// Closes the binary file if open.
        /// </summary>
        public void CloseFile()
        {
            if (m_fileIsOpen)
            {
                try
                {
                    // Errors from closing are swallowed, so a partly flushed file gives no
                    // exception here.
                    TecIOInterop.FileClose(ref m_fileHandle);
                }
                catch
                {
                    // Ignore close errors - file may already be closed
                }
                finally
                {
                    // Reset in finally so the writer is always back to a closed state, even if
                    // close throws.
                    m_fileHandle = IntPtr.Zero;
                    m_fileIsOpen = false;
                    m_currentFilePath = null;
                    m_currentZoneNumber = 0;
                }
            }
        }

        /// <summary>
        /// Disposes resources and closes file handle.
        /// </summary>
        public void Dispose()
        {
            CloseFile();
        }
    }
}
