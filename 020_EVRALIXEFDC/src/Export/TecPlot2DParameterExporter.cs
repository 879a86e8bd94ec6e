using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using EFDC.Export.Strategies;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Exports 2D vertically aggregated parameter results to Tecplot format.
    /// Supports any 2D parameter with a configurable aggregation strategy.
    ///
    /// This exporter:
    /// - Projects the 3D Grid to a 2D Mesh2D
    /// - Exports node coordinates (X, Y, Z=0)
    /// - Exports variables in order: X, Y, then the parameters (the first parameter column is named Z)
    /// - Exports connectivity using FE-QUADRILATERAL format
    /// - Supports single or multiple timestep output
    ///
    /// This exporter REQUIRES a ParameterExportConfiguration with parameters that have a configured aggregation strategy
    /// (LayerOptions.ClassOption and LayerOptions.LayerOption/Level).
    ///
    /// Example use case:
    /// 3D Mesh → 2D Mesh2D (Grid) → Parameter at (Node,Class) → Aggregate over Layers → Export to Tecplot
    /// </summary>
    public class TecPlot2DParameterExporter : TecPlotParameterExporterBase
    {
        #region Constants
        /// <summary>
        /// Kept as a class constant; nothing in this class reads it.
        /// </summary>
        private const int missingValue = -999;
        #endregion

        #region Construction
        /// <summary>
        /// Creates a new TecPlot2DParameterExporter instance.
        /// </summary>
        /// <param name="model">The EFDC+ model containing computation results.</param>
        /// <param name="reporter">Optional progress reporter. If null, uses NullExportProgressReporter.</param>
        public TecPlot2DParameterExporter(Model model, IExportProgressReporter reporter = null)
            : base(model, reporter)
        {
        }
        #endregion

        #region Public Export Method
        /// <summary>
        /// Exports a parameter to Tecplot 2D format.
        /// </summary>
        /// <param name="config">Export configuration containing parameters, paths, options, and layer aggregation settings.</param>
        /// <returns>Export result containing success status and statistics.</returns>
        /// <exception cref="ArgumentException">Thrown when configuration is invalid.</exception>
        /// <exception cref="ArgumentNullException">Thrown when a required configuration field is missing.</exception>
        /// <exception cref="InvalidOperationException">Thrown when writing the Tecplot file fails.</exception>
        public ExportResult Export(ParameterExportConfiguration config)
        {
            // Validate export prerequisites
            ValidateExportPrerequisites(config);

            // Build 2D grid/mesh using Grid3D (EFDC+ pattern)
            Grid3D grid3D = new();
            grid3D.BuildFromGrid2D(m_model.Grid);
            Mesh2D FullMesh2D = grid3D.BuildMesh2D();

            // Use the full mesh directly to avoid accidental reordering/renumbering
            Mesh2D mesh = FullMesh2D;

            // Validate and get timestep range
            var timestepIndices = ValidateTimestepRange(config);

            // Validate output path
            string outputPath = Path.GetFullPath(config.OutputPath ?? throw new ArgumentException("OutputPath is not specified in configuration"));

            // Initialize result
            var resultBuilder = InitializeResultBuilder(config, outputPath);

            // Report start
            int totalSteps = timestepIndices.Count;
            // Reported before the output directory exists, so the start is signalled even if
            // directory creation then throws.
            m_reporter.OnExportStarted("2D Export", totalSteps);

            // Create output directory if needed
            string directory = Path.GetDirectoryName(outputPath);
            // GetDirectoryName can return null for a root path, so that case skips creation.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Build variable names string for Tecplot header
            // First parameter provides Z coordinate, remaining parameters are exported
            var paramNames = config.Parameters
                .SelectMany(p => GetParameterName(p).Split(' '))
                .ToArray();
            // Replaces the first parameter's own name with "Z" in the header. The guard avoids an
            // index error when no parameters are configured.
            if (paramNames.Length > 0)
                paramNames[0] = "Z"; // First column is Z node elevation
            var variableNames = new[] { "X", "Y" }.Concat(paramNames).ToArray();
            // Each name is quoted and space-separated, for example "X" "Y" "Z" "Salinity".
            var variablesString = string.Join(" ", variableNames.Select(v => $"\"{v}\""));
            // Extract 2D node coordinates (Z = 0 for 2D grid)
            var nodes = ExtractNodeCoordinates2D(mesh);

            // Extract 2D connectivity
            var connectivity = ExtractConnectivity2D(mesh);

            // Create writer
            ITecplotWriter writer = CreateWriter(config.Format);

            try
            {
                // Prepare export data structure (reusable across timesteps)
                var exportData = new TecplotExportData
                {
                    Nodes = nodes,
                    Connectivity = connectivity,
                    VariableNames = variableNames.Skip(2).ToArray(), // Skip X and Y from variable names
                    Title = "EFDC+ 2D Export",
                    VariablesString = variablesString
                };

                bool isFirstTimestep = true;

                // Reset ESCAPE key detection at start of timestep loop
                EVRALIX.Common.Utilities.isEscape = false;

                foreach (var timeIndex in timestepIndices)
                {
                    // timeIndex indexes the model's result times. The zone order follows the order
                    // of timestepIndices.
                    double targetTime = m_model.Results.Times[timeIndex];

                    // Generate zone name for this timestep (simulation time only)
                    string zoneName = GenerateZoneName(targetTime);

                    try
                    {
                        // Report progress
                        m_reporter.OnTimestepProcessing(timeIndex, targetTime);

                        // Retrieve parameter values at this timestep
                        float[][] parameterValues = RetrieveParameterValues(config, targetTime, timeIndex);
                        // Maps per-cell values to mesh nodes, because POINT packing needs one
                        // value per node. The result feeds the node lines directly.
                        float[][] nodeParameterValues = mesh.InterpolateParameterValuesToNodes(parameterValues);

                        // Prepare export data for this timestep
                        exportData.NodeValues = nodeParameterValues;
                        exportData.ZoneName = zoneName;
                        exportData.Time = targetTime;

                        // Write timestep
                        writer.ExportTimestep(exportData, outputPath, isFirstTimestep);

                        // Cleared only after a successful write. If the first step fails, the next
                        // step still creates the file with a full header and zone 1, which later
                        // zones share X, Y and connectivity from.
                        isFirstTimestep = false;

                        // Report completion
                        m_reporter.OnTimestepCompleted(timeIndex, targetTime);
                    }
                    catch (Exception ex)
                    {
                        // Whether the error is swallowed or rethrown is decided there from
                        // continueOnError. A rethrown exception leaves the loop and is wrapped by
                        // the outer catch.
                        HandleTimestepError(
                            ex,
                            timeIndex,
                            targetTime,
                            isShowStopDialogSet: false,
                            continueOnError: config.ContinueOnError,
                            resultBuilder: resultBuilder,
                            outputPath: outputPath);
                    }

                    // Check for cancellation (includes ESCAPE key detection via ShouldCancelExport())
                    if (ShouldCancelExport())
                    {
                        // Cancellation is checked only between steps, so a started step is always
                        // written out in full. The check also runs after a step that failed but
                        // was tolerated.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps anything that escapes the loop, including exceptions rethrown by
                // HandleTimestepError, so callers see one exception type. The cause is kept as the
                // inner exception.
                throw new InvalidOperationException($"Failed to write 2D Tecplot file: {ex.Message}", ex);
            }
            finally
            {
                // Runs on success, failure and cancellation alike.
                DisposeWriter(writer);
            }

            // Build and report final result
            var result = resultBuilder.Build();
            m_reporter.OnExportCompleted(result);
            return result;
        }
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// Extracts 2D node coordinates from a Mesh2D.
        /// Z coordinate is always 0.0 for 2D grids.
        /// </summary>
        private TecplotNodeData ExtractNodeCoordinates2D(Mesh2D mesh)
        {
            // All mesh nodes are exported, including those used only by unplotted cells. Array
            // position i is the node ID that the connectivity refers to.
            int nodeCount = mesh.NodeCount;
            double[] x = new double[nodeCount];
            double[] y = new double[nodeCount];
            double[] z = new double[nodeCount];

            for (int i = 0; i < nodeCount; i++)
            {
                x[i] = mesh.Nodes[i].X;
                y[i] = mesh.Nodes[i].Y;
                z[i] = 0.0; // 2D grid: all Z = 0
            }

            return new TecplotNodeData(x, y, z);
        }

        /// <summary>
        /// Extracts 2D cell connectivity (4 node IDs per cell) from the plotted cells of a Mesh2D.
        /// </summary>
        private TecplotConnectivityData ExtractConnectivity2D(Mesh2D mesh)
        {
            // Get plotted cells
            var plottedCells = mesh.Cells.Where(c => c != null && c.IsPlotted).ToList();
            // Only plotted, non-null cells become elements, so ELEMENTS can be lower than the mesh
            // cell count.
            int cellCount = plottedCells.Count;

            // Extract node IDs for each cell (zero-based)
            int[][] cellNodeIds = new int[cellCount][];
            for (int i = 0; i < cellCount; i++)
            {
                var cell = plottedCells[i];

                cellNodeIds[i] = new int[4];
                // Copies the first four zero-based node IDs into a fresh array. Array.Copy throws
                // if a cell holds fewer than four.
                Array.Copy(cell.NodeIds, cellNodeIds[i], 4);
            }

            return new TecplotConnectivityData(cellNodeIds, nodesPerCell: 4);
        }

        private string GetParameterName(ParameterConfiguration parConfig)
        {
            // Local helper to format levels for names (converts floats to a stable string)
            string FormatLevel(object lvl)
            {
                if (lvl == null) return "0";
                // Invariant culture keeps the dot decimal separator whatever the user's locale, so
                // a level of 2.5 becomes "2.5".
                if (lvl is float f) return f.ToString("G", CultureInfo.InvariantCulture);
                if (lvl is double d) return d.ToString("G", CultureInfo.InvariantCulture);
                // Try parsing any other numeric-ish value
                if (float.TryParse(lvl.ToString(), out var pf)) return pf.ToString("G", CultureInfo.InvariantCulture);
                return lvl.ToString().Replace(' ', '_');
            }

            // Basic validation
            if (parConfig == null) throw new ArgumentNullException(nameof(parConfig));
            if (parConfig.Parameter == null) throw new ArgumentException("ParameterConfiguration contains a null Parameter", nameof(parConfig));

            // Prefer Parameter.Name (human readable), fall back to Parameter.ID string
            string baseName = string.IsNullOrWhiteSpace(parConfig.Parameter.Name) ? parConfig.Parameter.ToString() : parConfig.Parameter.Name;
            // Guards against ToString returning null.
            baseName ??= "Parameter";

            // Gather layer/class info from ParameterConfiguration (or the stored LayerOptions)
            var lo = parConfig.LayerOptions;
            int cls = lo?.ClassOption ?? 0;
            int lyrOpt = lo?.LegacyLayerOption() ?? 0;
            object lvl = lo?.LegacyLevel();
            // With no grid KC is 0, so no layer number passes the specific-layer check below.
            int kcLocal = m_model?.Grid?.KC ?? 0;

            // Build a short human-friendly layer suffix
            string GetLayerSuffix()
            {
                // Single-layer parameters never get a layer suffix.
                if (parConfig.Parameter.Layers <= 1) return string.Empty;

                // Specific layer (1..KC)
                if (lyrOpt > 0 && lyrOpt <= kcLocal) return $"_layer{lyrOpt}";

                // Common aggregations
                if (lyrOpt == 0) return "_DepthAvg";
                // Options -2 and -8 both produce a depth-based name.
                if (lyrOpt == -2 || lyrOpt == -8)
                    return "_Depth" + FormatLevel(lvl);
                if (lyrOpt == -3) return "_Elev" + FormatLevel(lvl);
                if (lyrOpt == -4) return "_FlowWeighted";
                if (lyrOpt == -7) return "_BottomLayer";

                // Unrecognised layer options add no suffix rather than failing.
                return string.Empty;
            }

            // Remove problematic characters (commas, quotes, whitespace -> underscore)
            string nameNoSpaces = Regex.Replace(baseName.Trim(), "[\\\"\\s,]+", "_");

            // Compose final name: e.g. cls1_TopShearStress_DepthAvg
            string layerSuffix = GetLayerSuffix();

            // Vector parameters: X and Y component names
            switch (parConfig.Parameter.ID)
            {
                // Vector names return early, so they get no class prefix and skip the cleanup
                // below.
                case Parameters.Wind:
                    return "WindX" + layerSuffix + " WindY" + layerSuffix;

                case Parameters.Velocity:
                    return "VelX" + layerSuffix + " VelY" + layerSuffix;
            }

            // Generic parameters: class prefix + base name + optional layer suffix
            var nameParts = new List<string>();
            if (cls > 0) nameParts.Add($"cls{cls}");
            nameParts.Add(nameNoSpaces);
            // The leading underscore is trimmed so that the join does not produce a double
            // underscore.
            if (!string.IsNullOrEmpty(layerSuffix)) nameParts.Add(layerSuffix.TrimStart('_'));

            string finalName = string.Join("_", nameParts.Where(p => !string.IsNullOrEmpty(p)));
            // Example: class 1, name "\"Temp\"" and depth average give "_Temp_", then
            // "cls1__Temp__DepthAvg", then "cls1_Temp_DepthAvg".
            finalName = Regex.Replace(finalName, "_+", "_").Trim('_');

            // Falls back to the cleaned base name if everything collapses to empty.
            return string.IsNullOrEmpty(finalName) ? nameNoSpaces : finalName;
        }

        /// <summary>
        /// Retrieves the vertically aggregated values of all configured parameters at a timestep.
        /// Vector parameters contribute their X and Y components as two arrays.
        /// </summary>
        private float[][] RetrieveParameterValues(ParameterExportConfiguration config, double time, int timestepId)
        {
            var values = new List<float[]>();

            foreach (ParameterConfiguration parConfig in config.Parameters)
            {
                Parameters id = parConfig.Parameter.ID;
                // Vector parameters add two arrays, X then Y. The array count can therefore exceed
                // the parameter count, but the order still follows config.Parameters.
                if (id == Parameters.Wind || id == Parameters.Velocity)
                {
                    float[][] components = parConfig.VerticallyAggregatedValuesForAllClasses(parConfig.LayerOptions, time, timestepId);
                    // Thrown inside the timestep's try, so ContinueOnError decides whether the
                    // export goes on.
                    if (components == null || components.Length < 2)
                        throw new InvalidOperationException($"{parConfig.Parameter.ID} vector data must contain 2 components (X, Y).");

                    values.Add(components[0]);
                    values.Add(components[1]);
                }
                else
                {
                    float[] parameterValues = parConfig.GetVerticallyAggregatedValues(parConfig.LayerOptions, time, timestepId);
                    values.Add(parameterValues);
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Creates a Tecplot writer for the requested format using the FE-QUADRILATERAL strategy.
        /// </summary>
        protected override ITecplotWriter CreateWriter(TecplotFormat format)
        {
            // Only the strategy is passed, so the writer takes nodes and connectivity from
            // TecplotExportData on every call.
            return format switch
            {
                TecplotFormat.Ascii => new TecplotAsciiWriter(new FeQuadrilateralFormatStrategy()),
                TecplotFormat.Binary => new TecplotBinaryWriter(new FeQuadrilateralFormatStrategy()),
                _ => throw new NotSupportedException($"Tecplot format '{format}' is not supported")
            };
        }
        #endregion
    }
}
