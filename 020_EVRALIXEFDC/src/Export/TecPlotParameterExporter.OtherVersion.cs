using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Utils;
using EVRALIX.EFDC.Abstractions;
using EVRALIX.EFDC.Export;
using EFDC.Export.Strategies;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Writes each selected timestep as an 8-node brick zone, using the same brick format strategy
    /// for both text and binary output.
    /// </summary>
    public class TecPlotParameterExporter : TecPlotParameterExporterBase
    {
        /// <summary>
        /// Implements base abstract method - creates a Tecplot writer for the specified format.
        /// </summary>
        protected override ITecplotWriter CreateWriter(TecplotFormat format)
        {
            ITecplotWriter writer;
            switch (format)
            {
                case TecplotFormat.Ascii:
                    writer = new TecplotAsciiWriter(new FeBrickFormatStrategy());
                    break;
                case TecplotFormat.Binary:
                    writer = new TecplotBinaryWriter(new FeBrickFormatStrategy());
                    break;
                default:
                    throw new NotSupportedException($"Tecplot format '{format}' is not supported");
            }
            return writer;
        }

        /// <summary>
        /// Initializes a new TecPlotParameterExporter with the specified model and optional progress reporter.
        /// </summary>
        /// <param name="model">The EFDC model containing grid, results, and timing data. Cannot be null.</param>
        /// <param name="reporter">Optional progress reporter for monitoring export operations. If null, uses NullProgressReporter.</param>
        /// <exception cref="ArgumentNullException">Thrown when model is null.</exception>
        public TecPlotParameterExporter(Model model, IExportProgressReporter reporter = null)
            : base(model, reporter)
        {
        }

        #region Public API

        /// <summary>
        /// Exports 3D water quality parameters to Tecplot format over specified timesteps.
        /// Generates a unified 3D mesh with nodes at all layer boundaries (HPI subdivision).
        /// </summary>
        /// <param name="config">Export configuration specifying parameters, format, output path, and timestep range</param>
        /// <returns>ExportResult containing success/failure for each timestep and parameter</returns>
        /// <exception cref="ArgumentNullException">Thrown if config is null</exception>
        /// <exception cref="ArgumentException">Thrown if config validation fails</exception>
        /// <exception cref="InvalidOperationException">Thrown if model or grid is null/uninitialized</exception>
        public ExportResult Export(ParameterExportConfiguration config)
        {
            // The check comes before mesh building so a null config or grid fails before any work
            // is done.
            this.ValidateExportPrerequisites(config);

            ExportContext context = this.InitializeExport(config);
            return this.ExecutePipeline(context);
        }

        #endregion

        #region Export Initialization & Coordination

        /// <summary>
        /// Initializes all export prerequisites: mesh, writer, and timestep range.
        /// </summary>
        private ExportContext InitializeExport(ParameterExportConfiguration config)
        {
            // Build 3D mesh
            Grid3D grid3D = new Grid3D();
            // The mesh is built once for the whole run. Later timesteps only move node Z values,
            // and connectivity is rebuilt from the same active cells.
            grid3D.BuildFromGrid2D(m_model.Grid);
            Mesh3D mesh = grid3D.BuildMesh3D();

            // Create writer
            ITecplotWriter writer = this.CreateWriter(config.Format);

            // Calculate timestep range
            IEnumerable<int> timestepRange = config.CalculateTimestepRange();

            return new ExportContext(config, mesh, writer, timestepRange);
        }

        private string GetParameterName(ParameterConfiguration parConfig)
        {
            if (parConfig == null)
                throw new ArgumentNullException(nameof(parConfig));
            if (parConfig.Parameter == null)
                throw new ArgumentException("ParameterConfiguration contains a null Parameter", nameof(parConfig));

            string name;
            Parameters p = parConfig.Parameter.ID;

            // The vector parameter turns into three space-separated names, which
            // ExtractVariableNames later splits to match the three data arrays.
            if (p == Parameters.VelVec)
            {
                return "VelX VelY VelZ";
            }

            // Use custom Name property if available, otherwise fall back to ToString()
            name = string.IsNullOrWhiteSpace(parConfig.Parameter.Name) ? parConfig.Parameter.ToString() ?? "Parameter" : parConfig.Parameter.Name;

            // The class suffix is added here, so the base BuildVariablesString adds it a second
            // time for the same parameter.
            if (parConfig.ClassId > 0)
            {
                name += $"_C{parConfig.ClassId}";
            }
            // Quotes, commas and whitespace become underscores, so the name cannot break the
            // quoted, delimited Tecplot variable list. For example, "Dye 1, total" becomes
            // "Dye_1_total".
            return Regex.Replace(name.Trim(), @"[\""\s,]+", "_");
        }

        /// <summary>
        /// Executes the main export pipeline: initializes results, iterates timesteps, handles errors.
        /// </summary>
        private ExportResult ExecutePipeline(ExportContext context)
        {
            // Initialize result tracking
            ExportResultBuilder resultBuilder = this.InitializeResultBuilder(
                context.Config,
                context.Config.OutputPath);

            string parameterNames = string.Join(", ", context.Config.Parameters.Select(p => this.GetParameterName(p)));

            bool isFirstTimestep = true;

            m_reporter.OnExportStarted(parameterNames, totalTimesteps: context.TimestepRange.Count());

            // The escape flag is cleared before the loop so that a cancel from an earlier run does
            // not stop this one at once.
            Utilities.isEscape = false;

            foreach (int timestepId in context.TimestepRange)
            {
                double time = context.Times[timestepId];

                try
                {
                    m_reporter.OnTimestepProcessing(timestepId, time);
                    TimestepData timestepData = RetrieveTimestepData(context, timestepId, time);

                    // Every timestep, the first included, moves the nodes to its own free
                    // surface, since the export may start later than the initial state.
                    if (context.Config.UpdateElevations)
                    { // Update every timestep, the first included
                        // Update mesh node elevations with free surface changes
                        UpdateMeshElevations(context.Mesh, timestepData);
                    }

                    // This replaces the [cell][layer] lists with [layer][cell] lists in place. The
                    // interpolator receives only the transposed form.
                    timestepData.ParameterValues = this.TransposeParameterValues(timestepData);

                    timestepData.IsFirstTimestep = isFirstTimestep;
                    ExportTimestep(context, timestepData);

                    resultBuilder.RecordSuccess(timestepId, time);
                    m_reporter.OnTimestepCompleted(timestepId, time);

                    // This is cleared only after a successful write, so a failed first step counts
                    // as first and the loop breaks below.
                    isFirstTimestep = false;

                }
                catch (Exception ex)
                {
                    this.HandleTimestepError(
                        ex, timestepId, time, isFirstTimestep,
                        context.Config.ContinueOnError, resultBuilder,
                        context.Config.OutputPath);

                    // When the first timestep fails under ContinueOnError, nothing has been
                    // written, so the loop stops rather than trying later steps against a partial
                    // file.
                    if (isFirstTimestep)
                        break;
                }

                // Cancellation is checked after each timestep, even a failed one, so the current
                // step is always finished or recorded first.
                if (this.ShouldCancelExport())
                    break;
            }

            // Cleanup
            DisposeWriter(context.Writer);
            ExportResult result = resultBuilder.Build();
            m_reporter.OnExportCompleted(result);
            return result;
        }

        #endregion

        #region Timestep Data Retrieval

        /// <summary>
        /// Retrieves all necessary data for a timestep: water elevation, bottom elevation, and parameter values.
        /// </summary>
        private TimestepData RetrieveTimestepData(
            ExportContext context,
            int timestepId,
            double time)
        {
            // waterSurfaceElevationValues from GetWaterDepth()
            float[] waterSurfaceElevationValues = m_model.Results.GetWaterDepth(time, timestepId);
            // bottomElevationVAlues from GetBottomElevation
            float[] BottomElevationValues = m_model.Results.GetBottomElevation(time, timestepId);

            // Arrays are added in the order of the configured parameters, with a vector adding X,
            // Y, Z in turn. This order must match ExtractVariableNames.
            List<float[][]> cellDataArrays = new List<float[][]>();

            // Add each configured parameter
            foreach (ParameterConfiguration parConfig in context.Config.Parameters)
            {
                Parameters pID = parConfig.Parameter.ID;
                if (pID == Parameters.VelVec)
                {
                    // Vector values come from the parameter itself by timestep index alone. Other
                    // parameters go through the configuration with the time as well.
                    float[][][] result = parConfig.Parameter.GetValues(timestepId, null);

                    if (result == null || result.Length < 3)
                        throw new InvalidOperationException(
                            $"{parConfig.Parameter.ID} vector data must contain 3 components (X, Y, Z).");

                    // Add the 3 sub-arrays separately
                    // These are maintained as SEPARATE Tecplot variables
                    cellDataArrays.Add(result[0]); // VelX
                    cellDataArrays.Add(result[1]); // VelY
                    cellDataArrays.Add(result[2]); // VelZ
                }
                else
                {
                    float[][] cellData = parConfig.GetValues(time, timestepId);
                    if (cellData == null)
                    {
                        throw new InvalidOperationException(
                            $"Parameter {parConfig.Parameter.Name} returned null values for timestep {timestepId}");
                    }
                    cellDataArrays.Add(cellData);
                }
            }
            return new TimestepData(timestepId, time, waterSurfaceElevationValues, BottomElevationValues, cellDataArrays);
        }

        /// <summary>
        /// Updates mesh node elevations based on current timestep's free surface.
        /// Called once per timestep to update vertical node positions with free surface changes.
        /// </summary>
        private void UpdateMeshElevations(IMeshData mesh, TimestepData data)
        {
            Mesh3D mesh3d = mesh as Mesh3D;
            // The cast assumes a Mesh3D. Any other IMeshData gives null and throws here.
            mesh3d.UpdateNodeElevations(data.Depth, data.BottomElevation);

            Node3D[] nodes = mesh3d.Nodes;
            if (nodes.Length > 0)
            {
                var minZ = nodes.Min(n => n.Z);
                var maxZ = nodes.Max(n => n.Z);
                m_reporter.OnElevationsUpdated(data.TimeId, minZ, maxZ);
            }
        }

        #endregion

        #region Parameter Values Transpose
        /// <summary>
        /// Transposes cell data arrays from [cell][layer] structure to [layer][cell] structure.
        /// </summary>
        private List<float[][]> TransposeParameterValues(TimestepData data)
        {
            int numParameters = data.ParameterValues.Count;
            if (numParameters == 0)
                throw new InvalidOperationException($"No parameter data for timestep {data.TimeId}");

            // Validate all parameter arrays have consistent dimensions
            float[][] firstArray = data.ParameterValues[0];
            int numCells = firstArray.Length;
            // Layer count is read from the first cell only. Every other cell is assumed to have at
            // least that many layers, or the copy below goes out of range.
            int maxLayers = firstArray[0]?.Length ?? 0;

            if (numCells == 0 || maxLayers == 0)
                throw new InvalidOperationException($"Invalid dimensions for timestep {data.TimeId}");

            // Check all parameters have the same dimensions
            for (int p = 1; p < numParameters; p++)
            {
                if (data.ParameterValues[p].Length != numCells)
                    throw new InvalidOperationException(
                        $"Parameter {p} has {data.ParameterValues[p].Length} cells, " +
                        $"expected {numCells} at timestep {data.TimeId}");

                // Each parameter is compared only on its first cell's layer count. A null first
                // cell gives null, which fails the check.
                if (data.ParameterValues[p][0]?.Length != maxLayers)
                    throw new InvalidOperationException(
                        $"Parameter {p} has {data.ParameterValues[p][0]?.Length} layers, " +
                        $"expected {maxLayers} at timestep {data.TimeId}");
            }

            // TRANSPOSE: [parameter][cell][layer] -> [parameter][layer][cell]
            var cellValuesPerLayerPerParam = new List<float[][]>();

            for (int p = 0; p < numParameters; p++)
            {
                float[][] original = data.ParameterValues[p];
                float[][] transposed = new float[maxLayers][];

                for (int layer = 0; layer < maxLayers; layer++)
                {
                    transposed[layer] = new float[numCells];
                    for (int cell = 0; cell < numCells; cell++)
                    {
                        transposed[layer][cell] = original[cell][layer];
                    }
                }

                cellValuesPerLayerPerParam.Add(transposed);
            }

            return cellValuesPerLayerPerParam;
        }

        /// <summary>
        /// Exports a single timestep to file.
        /// Interpolates cell data to nodes, creates export data, and writes via ITecplotWriter.
        /// </summary>
        private void ExportTimestep(
            ExportContext context,
            TimestepData timestepData)
        {
            // Interpolate cell data to node data
            float[][] nodeValuesPerParam = InterpolateAndValidateCellData(
                context.Mesh, timestepData.ParameterValues);

            // Create export data package
            TecplotExportData exportData = this.CreateExportData(
                context.Mesh,
                nodeValuesPerParam,
                context.Config,
                timestepData.Time,
                timestepData.TimeId,
                timestepData.IsFirstTimestep);

            context.Writer.ExportTimestep(exportData, context.Config.OutputPath, timestepData.IsFirstTimestep);
        }

        /// <summary>
        /// Interpolates cell centers data to node values for each parameter.
        /// Returns node values for each parameter in same order as cell values.
        /// </summary>
        private float[][] InterpolateAndValidateCellData(
            IMeshData mesh,
            List<float[][]> cellDataArrays)
        {
            float[][] nodeValues = new float[cellDataArrays.Count][];

            for (int p = 0; p < cellDataArrays.Count; p++)
            {
                // Each interpolated result must have one value per mesh node with no NaN or
                // Infinity, or the whole timestep is rejected.
                nodeValues[p] = mesh.DataInterpolator.InterpolateCellDataToNodes(cellDataArrays[p]);

                // Validate the result
                ValidateNodeValues(nodeValues[p], mesh.NodeCount);
            }

            return nodeValues;
        }

        /// <summary>
        /// Validates that node value arrays have correct length and valid numeric values.
        /// </summary>
        private void ValidateNodeValues(float[] nodeValues, int expectedCount)
        {
            if (nodeValues == null)
            {
                throw new ArgumentNullException(nameof(nodeValues), "Node values array cannot be null");
            }

            if (nodeValues.Length != expectedCount)
            {
                throw new ArgumentException(
                    $"Node values array length ({nodeValues.Length}) must match node count ({expectedCount})",
                    nameof(nodeValues));
            }

            // Validate no NaN or Infinity values
            for (int i = 0; i < nodeValues.Length; i++)
            {
                if (float.IsNaN(nodeValues[i]))
                {
                    throw new ArgumentException(
                        $"Node value at index {i} is NaN",
                        nameof(nodeValues));
                }

                if (float.IsInfinity(nodeValues[i]))
                {
                    throw new ArgumentException(
                        $"Node value at index {i} is Infinity",
                        nameof(nodeValues));
                }
            }
        }

        /// <summary>
        /// Creates export data container from node values and mesh info.
        /// </summary>
        private TecplotExportData CreateExportData(
            IMeshData mesh,
            float[][] nodeValuesPerParam,
            ParameterExportConfiguration config,
            double time,
            int timestepId,
            bool isFirst)
        {
            // The export data is rebuilt every timestep with fresh coordinate arrays, so Z
            // reflects the latest elevation update.
            Mesh3D mesh3d = mesh as Mesh3D;
            // Extract node coordinates
            TecplotNodeData nodes = ExtractNodeCoordinates(mesh3d);

            // Extract cell connectivity
            TecplotConnectivityData connectivity = ExtractConnectivity(mesh3d);

            // Generate metadata
            string zoneName = this.GenerateZoneName(time);
            string variablesString = this.BuildVariablesString(config);
            string[] variableNames = this.ExtractVariableNames(config);

            return new TecplotExportData
            {
                Nodes = nodes,
                Connectivity = connectivity,
                NodeValues = nodeValuesPerParam,
                VariableNames = variableNames,
                ZoneName = zoneName,
                Time = time,
                Title = "EFDC+ 3D Export",
                VariablesString = variablesString
            };
        }

        /// <summary>
        /// Extracts node coordinates from 3D mesh.
        /// </summary>
        private TecplotNodeData ExtractNodeCoordinates(Mesh3D mesh)
        {
            int nodeCount = mesh.NodeCount;

            double[] x = new double[nodeCount];
            double[] y = new double[nodeCount];
            double[] z = new double[nodeCount];

            for (int i = 0; i < nodeCount; i++)
            {
                x[i] = mesh.Nodes[i].X;
                y[i] = mesh.Nodes[i].Y;
                z[i] = mesh.Nodes[i].Z;
            }

            return new TecplotNodeData(x, y, z);
        }

        /// <summary>
        /// Extracts cell connectivity for 3D mesh: copies the first 8 node IDs of each active cell.
        /// </summary>
        /// <param name="mesh">3D mesh containing cells with populated NodeIds.</param>
        /// <returns>TecplotConnectivityData with 8-node topology for all hexahedral cells.</returns>
        /// <exception cref="ArgumentException">Thrown if cell's NodeIds array is shorter than 8 elements.</exception>
        private TecplotConnectivityData ExtractConnectivity(Mesh3D mesh)
        {
            // Connectivity assumes active cells come in the same order and count as the cell
            // arrays passed to the interpolator.
            List<Cell3D> cells = mesh.SourceGrid.GetActiveCells();
            int cellCount = cells.Count;

            int[][] cellNodeIds = new int[cellCount][];

            for (int c = 0; c < cellCount; c++)
            {
                Cell3D cell = cells[c];

                // 3D mesh populates NodeIds in Grid3D.BuildMesh3D()
                cellNodeIds[c] = new int[8];

                // Only the first 8 IDs are copied. A NodeIds array shorter than 8 throws here.
                System.Array.Copy(cell.NodeIds, cellNodeIds[c], 8);
            }

            return new TecplotConnectivityData(cellNodeIds, 8); // 8 nodes per cell = FE-BRICK
        }
        #endregion
    }
}
