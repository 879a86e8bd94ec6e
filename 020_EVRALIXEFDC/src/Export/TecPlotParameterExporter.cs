using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EVRALIX.EFDC.Abstractions;
using EVRALIX.Common;
using EFDC;
using EFDC.Export;
using EFDC.Export.Strategies;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Exports model parameters to Tecplot format (.plt files) with support for
    /// multiple format backends (ASCII, Binary) via strategy pattern.
    /// </summary>
    /// <remarks>
    /// COMPUTATIONAL ARCHITECTURE SEPARATION:
    /// - Uses ParameterExportConfiguration for computational parameterization
    /// - Pure C# with no UI dependencies
    /// - Reports progress through IExportProgressReporter interface
    /// </remarks>
    public class TecPlotParameterExporter : TecPlotParameterExporterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TecPlotParameterExporter"/> class.
        /// </summary>
        /// <param name="model">EFDC model to export from (must not be null).</param>
        /// <param name="reporter">Progress reporter for export events (optional, defaults to silent).</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="model"/> is null.</exception>
        public TecPlotParameterExporter(Model model, IExportProgressReporter reporter = null)
            : base(model, reporter)
        {
        }

        /// <summary>
        /// Exports the specified parameter configuration to Tecplot format.
        /// </summary>
        /// <param name="config">
        /// Configuration specifying which parameters to export, time range, output path, and format.
        /// Must not be null and must pass validation.
        /// </param>
        /// <returns>
        /// ExportResult containing success/failure status, timestep information, and output details.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="config"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown when model validation fails.</exception>
        public ExportResult Export(ParameterExportConfiguration config)
        {
            // Validation
            ValidateExportPrerequisites(config);

            // Initialization
            ExportContext context = InitializeExport(config);

            // Pipeline execution
            return ExecutePipeline(context);
        }

        /// <summary>
        /// Initializes the export context with mesh, writer, and timestep range.
        /// </summary>
        /// <param name="config">Export configuration.</param>
        /// <returns>Initialized export context.</returns>
        private ExportContext InitializeExport(ParameterExportConfiguration config)
        {
            // Build 3D grid structure (do this ONCE before timestep loop)
            var grid3D = new Grid3D();
            // The grid is built once per export. All timesteps share this mesh, and only node
            // elevations can change afterwards.
            grid3D.BuildFromGrid2D(m_model.Grid);

            // Build mesh representation with 3D layer information
            var mesh = grid3D.BuildMesh3D();

            // Create appropriate writer based on format
            var writer = CreateWriter(config.Format);

            // Calculate timestep range
            var timestepRange = config.CalculateTimestepRange();

            return new ExportContext(config, mesh, writer, timestepRange);
        }

        /// <summary>
        /// Gets the name of the Parameter or its specific class, stripped of problematic characters.
        /// </summary>
        /// <param name="parConfig">The parameter configuration containing the parameter and class.</param>
        /// <returns>The file-safe filename without extension.</returns>
        private string GetParameterName(ParameterConfiguration parConfig)
        {
            if (parConfig == null) throw new ArgumentNullException(nameof(parConfig));
            if (parConfig.Parameter is null) throw new ArgumentException("ParameterConfiguration contains a null Parameter", nameof(parConfig));

            // GeneralF_f.vel parameter can hold X,Y,Z velocities
            var ID = parConfig.Parameter.ID;
            // Velocity yields three space-separated names, and ExtractVariableNames splits them so
            // each component gets its own variable. This return comes before the sanitizing below,
            // so these spaces are kept.
            if (ID == Common.Enums.Parameters.VEL)
                return "VelX VelY VelZ";

            // A blank name falls back to ToString, and then to "Parameter" if that is null.
            string localString = string.IsNullOrWhiteSpace(parConfig.Parameter.Name) ? parConfig.Parameter.ToString() ?? "Parameter" : parConfig.Parameter.Name;

            // Strip spaces and commas/quotes (substitute underscore for spaces and commas and quotes)
            // sanitize the Parameter Name, since we will use it as a filename (with the extension added).
            // This is done because if there are spaces in the filename, it is handled inconsistently in Tecplot's import engine,
            // if it can handle quotes at all (loading comma separated names of files to make a time series isn't possible).
            var paramName = localString.Trim();
            // Each run of quotes, whitespace and commas becomes a single underscore. For example,
            // "Dissolved, Oxygen" becomes "Dissolved_Oxygen".
            return Regex.Replace(paramName, "[\\\"\\s,]+", "_");
        }

        /// <summary>
        /// Executes the timestep processing pipeline.
        /// </summary>
        /// <param name="context">Export context containing configuration, mesh, writer, and timesteps.</param>
        /// <returns>Export result containing success/failure status.</returns>
        private ExportResult ExecutePipeline(ExportContext context)
        {
            var resultBuilder = InitializeResultBuilder(context.Config, context.Config.OutputPath);
            // Used only for the start notification.
            var parameterUnit = string.Join(", ", context.Config.Parameters.Select(p => GetParameterName(p)));

            // A failure while this is still true ends the export, because no file exists yet to
            // append to.
            var isFirstTimestep = true;
            int successCount = 0;

            m_reporter.OnExportStarted(parameterUnit, context.TimestepRange.Count());
            // Clears any escape flag left from an earlier operation before cancellation is checked
            // after each timestep.
            Utilities.isEscape = false;

            foreach (var timestepId in context.TimestepRange)
            {
                // Times is indexed by timestep id, not by loop position.
                var time = context.Times[timestepId];

                // The steps run in a fixed order: read the data, move node elevations, transpose
                // to [layer][cell], then interpolate and write. Elevations are moved on every
                // timestep, the first included.
                try
                {
                    m_reporter.OnTimestepProcessing(timestepId, time);

                    // Retrieve timestep data
                    TimestepData timestepData = RetrieveTimestepData(context, timestepId, time);

                    // Update mesh 3D elevations from water depths (if needed)
                    if (context.Config.UpdateElevations)
                        UpdateMeshElevations(context.Mesh, timestepData);

                    // Transpose parameter values from [cell][layer] to [layer][cell] per parameter
                    timestepData.ParameterValues = TransposeParameterValues(timestepData);
                    // The writer uses this flag to choose between opening a new file and appending
                    // a zone.
                    timestepData.IsFirstTimestep = isFirstTimestep;

                    // Interpolate and prepare data for export
                    ExportTimestep(context, timestepData);

                    resultBuilder.RecordSuccess(timestepId, time);
                    m_reporter.OnTimestepCompleted(timestepId, time);

                    // Cleared only after the write succeeds, so a failed first timestep leaves it
                    // true.
                    isFirstTimestep = false;
                    successCount++;
                }
                catch (Exception ex)
                {
                    // This rethrows as InvalidOperationException unless ContinueOnError is set.
                    // Otherwise the timestep is recorded as skipped and the loop goes on.
                    HandleTimestepError(ex, timestepId, time, isFirstTimestep, context.Config.ContinueOnError, resultBuilder, context.Config.OutputPath);

                    // A failed first timestep leaves no file to append to
                    if (isFirstTimestep)
                        break;
                }

                // Check for user cancellation
                if (ShouldCancelExport())
                    break;
            }

            // Cleanup
            DisposeWriter(context.Writer);

            // Build and return result
            var result = resultBuilder.Build();
            m_reporter.OnExportCompleted(result);

            return result;
        }

        /// <summary>
        /// Retrieves water depth and parameter values for a timestep.
        /// </summary>
        private TimestepData RetrieveTimestepData(ExportContext context, int timestepId, double time)
        {
            // Retrieve water depth for the timestep.
            // MUST pass isWC=false for hydro files (water depth only); isWC=true triggers
            // WC-layout restart file reads impossible in .tpp hydro analysis
            float[] depth = m_model.Results.GetWaterDepth(time, timestepId, null, false, false);

            // Retrieve bottom elevation ===============================================================================================||
            float[] bottomElevation = m_model.Results.GetBottomElevation(time, timestepId, null, false);

            // Retrieve parameter values for each configured parameter over time ===============================================================
            var cellDataArrays = new List<float[][]>();
            // Parameters are read in configuration order. This order must match the names from
            // BuildVariablesString and ExtractVariableNames.
            foreach (var param in context.Config.Parameters)
            {
                var paramID = param.Parameter.ID;

                // Velocity expands to three arrays in X, Y, Z order, matching the "VelX VelY VelZ"
                // names.
                if (paramID == Common.Enums.Parameters.VEL)
                {
                    // GET the [variable] [cell] [layer] 3 velocity components for the timestep
                    var velVectors = param.Parameter.GetValues(timestepId);
                    // Fewer than three components throws, which fails only this timestep when
                    // ContinueOnError is set.
                    if (velVectors == null || velVectors.Length < 3)
                        throw new InvalidOperationException($"{param.Parameter.ID} vector data must contain 3 components (X, Y, Z).");

                    cellDataArrays.Add(velVectors[0]);
                    cellDataArrays.Add(velVectors[1]);
                    cellDataArrays.Add(velVectors[2]);
                    continue;
                }

                var paramValues = param.GetValues(time, timestepId);
                if (paramValues == null)
                    throw new InvalidOperationException($"Parameter {param.Parameter.Name} returned null values for timestep {timestepId}");
                cellDataArrays.Add(paramValues);
            }

            return new TimestepData(timestepId, time, depth, bottomElevation, cellDataArrays);
        }

        /// <summary>
        /// Updates mesh 3D node elevations based on water depth for this timestep.
        /// </summary>
        private void UpdateMeshElevations(IMeshData mesh, TimestepData data)
        {
            var mesh3d = mesh as Mesh3D;
            // The mesh is shared by all timesteps, so new elevations carry into every later zone
            // until the next update.
            mesh3d.UpdateNodeElevations(data.Depth, data.BottomElevation);

            // Report elevation range
            var nodes = mesh3d.Nodes;
            
            // Min and Max throw on an empty sequence, so the report is skipped for a mesh with no
            // nodes.
            if (nodes.Length != 0)
            {
                double minElev = nodes.Min(n => n.Z);
                double maxElev = nodes.Max(n => n.Z);
                m_reporter.OnElevationsUpdated(data.TimeId, minElev, maxElev);
            }
        }

        /// <summary>
        /// Transposes parameter values from [cell][layer] ordering to [layer][cell] ordering.
        /// 
        /// Original format: [cell=0..m-1][layer=0..n-1]
        /// Transposed format: [layer=0..n-1][cell=0..m-1]
        /// </summary>
        private List<float[][]> TransposeParameterValues(TimestepData data)
        {
            // Transpose all parameters uniformly
            int paramCount = data.ParameterValues.Count;
            if (paramCount == 0)
                throw new InvalidOperationException($"No parameter data for timestep {data.TimeId}");

            // Validate input dimensions
            // Indexers are [cell][layer]
            var sourceParam = data.ParameterValues[0];
            // Dimensions come from the first parameter. Only the first cell of each parameter is
            // checked for layer count, so a shorter row further on throws IndexOutOfRangeException
            // during the copy.
            int cellCount = sourceParam.Length;
            // A null first row counts as zero layers and is rejected below.
            int layerCount = sourceParam[0]?.Length ?? 0;

            if (cellCount == 0 || layerCount == 0)
                throw new InvalidOperationException($"Invalid dimensions for timestep {data.TimeId}");
            // Validate all parameters have consistent dimensions
            for (int i = 1; i < paramCount; i++)
            {
                // All parameters must share cell and layer counts, because they are interpolated
                // on the same mesh.
                if (data.ParameterValues[i].Length != cellCount)
                    throw new InvalidOperationException(
                        $"Parameter {i} has {data.ParameterValues[i].Length} cells, " +
                        $"expected {cellCount} at timestep {data.TimeId}");
                if (data.ParameterValues[i][0]?.Length != layerCount)
                    throw new InvalidOperationException(
                        $"Parameter {i} has {data.ParameterValues[i][0]?.Length} layers, " +
                        $"expected {layerCount} at timestep {data.TimeId}");
            }

            // Allocate transposed arrays for all parameters
            var transposedList = new List<float[][]>();

            // Transpose each parameter: [cell][layer] -> [layer][cell]
            for (int paramIdx = 0; paramIdx < paramCount; paramIdx++)
            {
                var currentParam = data.ParameterValues[paramIdx];
                // For example, 2 cells by 3 layers [[a,b,c],[d,e,f]] become 3 layers by 2 cells
                // [[a,d],[b,e],[c,f]].
                var currentTransposed = new float[layerCount][];
                for (int layer = 0; layer < layerCount; layer++)
                {
                    currentTransposed[layer] = new float[cellCount];
                    for (int cell = 0; cell < cellCount; cell++)
                    {
                        currentTransposed[layer][cell] = currentParam[cell][layer];
                    }
                }
                transposedList.Add(currentTransposed);
            }

            return transposedList;
        }


        /// <summary>
        /// Builds the variables string for Tecplot zone header.
        /// E.g., "X Y Z DO" for single parameter, or "X Y Z DO WQCBL1" for multiple
        /// </summary>
        private string BuildVariablesString(ParameterExportConfiguration config)
        {
            // 3D coordinate variables
            var vars = new StringBuilder("X Y Z");

            // Parameter variables
            foreach (var param in config.Parameters)
            {
                // The ClassId suffix rule here must stay in step with ExtractVariableNames, so the
                // header names line up with the value arrays.
                vars.Append(" ");

                // Strip spaces and commas/quotes (substitute underscore for spaces and commas and quotes)
                var varName = this.GetParameterName(param);

                // Append ClassId, if there is one.
                if (param.ClassId > 0)
                    varName += $"_C{param.ClassId}";

                // Velocity adds "VelX VelY VelZ" here, which is three variables from one
                // parameter.
                vars.Append(varName);
            }

            return vars.ToString();

        }

        /// <summary>
        /// Exports the current timestep data to Tecplot format.
        /// Interpolates cell data to nodes using mesh topology, validates node values,
        /// creates TecplotExportData, and delegates to the format writer.
        /// </summary>
        /// <param name="context">Export context containing mesh, writer, and configuration.</param>
        /// <param name="timestepData">Timestep data.</param>
        private void ExportTimestep(ExportContext context, TimestepData timestepData)
        {
            // Interpolate cell data to nodes and validate
            float[][] nodeValuesPerParam = InterpolateAndValidateCellData(context.Mesh, timestepData.ParameterValues);

            // Create export data with both coordinates and values
            TecplotExportData exportData = CreateExportData(
                context.Mesh,
                nodeValuesPerParam,
                context.Config,
                timestepData.Time,
                timestepData.TimeId,
                timestepData.IsFirstTimestep);

            // Write using the selected format strategy
            context.Writer.ExportTimestep(exportData, context.Config.OutputPath, timestepData.IsFirstTimestep); 
        }

        /// <summary>
        /// Interpolates cell-centered data to node locations and validates results.
        /// </summary>
        /// <param name="mesh">Mesh data providing interpolation services.</param>
        /// <param name="cellDataArrays">Cell-centered parameter data arrays.</param>
        /// <returns>Node-interpolated data arrays (one per parameter).</returns>
        private float[][] InterpolateAndValidateCellData(IMeshData mesh, List<float[][]> cellDataArrays)
        {
            // There is one node array per cell array. Velocity contributes three, so this can be
            // larger than the parameter count.
            var nodeValuesPerParam = new float[cellDataArrays.Count][];
            for (int i = 0; i < cellDataArrays.Count; i++)
            {
                nodeValuesPerParam[i] = mesh.DataInterpolator.InterpolateCellDataToNodes(cellDataArrays[i]);
                 // Each array is checked right after interpolation, so the first bad one fails the
                 // whole timestep before anything is written.
                 ValidateNodeValues(nodeValuesPerParam[i], mesh.NodeCount);
            }
            return nodeValuesPerParam;
        }

        /// <summary>
        /// Validates that node values array is properly populated with no null or NaN values.
        /// </summary>
        /// <param name="nodeValues">Node values to validate.</param>
        /// <param name="expectedCount">Expected number of nodes.</param>
        private void ValidateNodeValues(float[] nodeValues, int expectedCount)
        {
            if (nodeValues == null)
                throw new ArgumentNullException(nameof(nodeValues), "Node values array cannot be null");
            if (nodeValues.Length != expectedCount)
                throw new ArgumentException($"Node values array length ({nodeValues.Length}) must match node count ({expectedCount})", nameof(nodeValues));
            // Check for NaN or infinity values
            for (int i = 0; i < nodeValues.Length; i++)
            {
                // NaN and infinity are rejected, not clamped. A single bad node skips the timestep
                // or stops the export.
                if (float.IsNaN(nodeValues[i]))
                    throw new ArgumentException($"Node value at index {i} is NaN", nameof(nodeValues));
                if (float.IsInfinity(nodeValues[i]))
                    throw new ArgumentException($"Node value at index {i} is Infinity", nameof(nodeValues));
            }
        }



        /// <summary>
        /// Creates TecplotExportData from mesh and parameter values.
        /// Converts Mesh nodes into strategy-agnostic coordinate lists.
        /// </summary>
        /// <param name="mesh">Mesh data providing nodes and connectivity.</param>
        /// <param name="nodeValuesPerParam">Parameter values at nodes (already interpolated).</param>
        /// <param name="config">Export configuration providing parameter names.</param>
        /// <param name="time">Simulation time.</param>
        /// <param name="timestepId">Timestep identifier.</param>
        /// <param name="isFirst">Is this the first export (as opposed to an append)?</param>
        /// <returns>Complete export data package.</returns>
        private TecplotExportData CreateExportData(
            IMeshData mesh,
            float[][] nodeValuesPerParam,
            ParameterExportConfiguration config,
            double time,
            int timestepId,
            bool isFirst)
        {
            var mesh3d = mesh as Mesh3D;

            // Extract node coordinates into strategy-compatible data structure
            TecplotNodeData nodeData = ExtractNodeCoordinates(mesh3d);

            // Extract cell-to-node connectivity
            TecplotConnectivityData connectivityData = ExtractConnectivity(mesh3d);

            // The zone name is calendar time to the minute, so two timesteps within the same
            // minute get the same name.
            string zoneName = GenerateZoneName(time);

            // Create complete TecplotExportData packet
            string variables = BuildVariablesString(config);
            var variableNames = ExtractVariableNames(config);

            return new TecplotExportData
            {
                Nodes = nodeData,
                Connectivity = connectivityData,
                NodeValues = nodeValuesPerParam,
                VariableNames = variableNames,
                ZoneName = zoneName,
                Time = time,
                Title = "EFDC+ 3D Export",
                VariablesString = variables
            };
        }

        /// <summary>
        /// Extracts X, Y, Z coordinates from mesh into TecplotNodeData format.
        /// </summary>
        private TecplotNodeData ExtractNodeCoordinates(Mesh3D mesh)
        {
            // Coordinates are copied for every timestep, because node Z can change between
            // timesteps.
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
        /// Extracts cell-to-node connectivity from mesh in 2D array format.
        /// Each active cell gets its 8 node IDs from the mesh grid.
        /// </summary>
        private TecplotConnectivityData ExtractConnectivity(Mesh3D mesh)
        {
            // Cell order follows GetActiveCells. It must stay the same across timesteps, because
            // later zones reuse the first zone's connectivity.
            var activeCells = mesh.SourceGrid.GetActiveCells();
            int cellCount = activeCells.Count;

            // Create cell-to-node 2D array: [cellIndex][nodeIndexWithinCell]
            // Each cell has 8 vertices for a complete 3D hexa cell.
            int[][] cellNodeIds = new int[cellCount][];
            for (int i = 0; i < cellCount; i++)
            {
                var cell = activeCells[i];
                // Always a brick with 8 ids per cell. Each cell's NodeIds must hold at least 8, or
                // Array.Copy throws.
                cellNodeIds[i] = new int[8];

                // Extract first 8 node IDs from this cell (one per corner of the 3D brick)
                Array.Copy(cell.NodeIds, cellNodeIds[i], 8);
            }

            return new TecplotConnectivityData(cellNodeIds, 8);
        }

        /// <summary>
        /// Extracts parameter name list from export configuration.
        /// </summary>
        private string[] ExtractVariableNames(ParameterExportConfiguration config)
        {
            var names = new List<string>();

            foreach (var param in config.Parameters)
            {
                string varName = GetParameterName(param);
                
                // ClassId above 0 adds a suffix, so class 2 of "DO" becomes "DO_C2". Class 0 adds
                // nothing.
                if (param.ClassId > 0)
                    varName += $"_C{param.ClassId}";

                // Split if name contains space (e.g. velocity components)
                string[] parts = varName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Velocity's three names become three entries, which keeps names one-to-one with
                // the value arrays.
                names.AddRange(parts);
            }

            return names.ToArray();
        }



        /// <summary>
        /// Creates the appropriate Tecplot writer based on format strategy.
        /// </summary>
        protected override ITecplotWriter CreateWriter(TecplotFormat format)
        {
            // Both formats use the brick strategy, matching the 8-node connectivity built in
            // ExtractConnectivity.
            return format switch
            {
                TecplotFormat.Ascii => new TecplotAsciiWriter(new FeBrickFormatStrategy()),
                TecplotFormat.Binary => new TecplotBinaryWriter(new FeBrickFormatStrategy()),
                _ => throw new NotSupportedException($"Tecplot format '{format}' is not supported")
            };
        }

    }
}
