using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.EFDC.Abstractions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Exports 2D parameter data to Tecplot format (ASCII or binary).
    /// 
    /// Output format:
    /// - 2D quadrilateral mesh (FEQUADRILATERAL / FE-QUADRILATERAL)
    /// - 4 nodes per element
    /// </summary>
    public class TecPlot2DParameterExporter : TecPlotParameterExporterBase
    {
        #region Constants

        /// <summary>
        /// The name says missing value, but it is not passed into any output here.
        /// </summary>
        private const int missingValue = -999;

        #endregion

        #region Fields

        private Mesh2D _mesh2D;

        /// <summary>Extracted node coordinates for 2D mesh.</summary>
        private TecplotNodeData _nodeData;

        /// <summary>Extracted cell connectivity for 2D mesh.</summary>
        private TecplotConnectivityData _connectivity;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new TecPlot2DParameterExporter.
        /// </summary>
        /// <param name="model">The EFDC model (must not be null).</param>
        /// <param name="reporter">Optional progress reporter. If null, uses NullExportProgressReporter.</param>
        /// <exception cref="ArgumentNullException">Thrown when model is null.</exception>
        public TecPlot2DParameterExporter(Model model, IExportProgressReporter reporter = null)
            : base(model, reporter)
        {
            // Build the 2D mesh once during construction using Grid3D
            var grid3D = new Grid3D();
            // The mesh is built once per exporter. Node X/Y and connectivity stay fixed for every
            // timestep and only Z is refreshed.
            grid3D.BuildFromGrid2D(m_model.Grid);
            _mesh2D = grid3D.BuildMesh2D();

            // Extract grid structure data once (constant across all timesteps)
            _nodeData = ExtractNodeCoordinates2D(_mesh2D);
            _connectivity = ExtractConnectivity2D(_mesh2D);
        }

        #endregion

        #region Primary Export Method

        /// <summary>
        /// Exports parameters using the specified configuration.
        /// </summary>
        /// <param name="config">Export configuration specifying timesteps, parameters, and format.</param>
        /// <returns>Export result with success/failure counts and timing information.</returns>
        /// <exception cref="ArgumentNullException">Thrown when config is null.</exception>
        /// <exception cref="ArgumentException">Thrown when config has invalid values.</exception>
        /// <exception cref="InvalidOperationException">Thrown when model state is invalid for export.</exception>
        public ExportResult Export(ParameterExportConfiguration config)
        {
            ValidateExportPrerequisites(config);

            var validIndices = ValidateTimestepRange(config);

            // OutputPath is resolved to absolute form, so the binary writer's exact-path append
            // check sees the same string on every timestep.
            var outputPath = Path.GetFullPath(config.OutputPath
                ?? throw new ArgumentException("OutputPath is not specified in configuration"));

            var builder = InitializeResultBuilder(config, outputPath);
            var expectedTotal = validIndices.Count;

            // Notify export started
            m_reporter.OnExportStarted("2D Export", expectedTotal);

            // Ensure output directory exists
            var outputDir = Path.GetDirectoryName(outputPath);
            if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            // Create Tecplot variable names with format/units
            // Build variables string for Tecplot header and extract simple names for export data
            var variablesString = BuildVariablesString(config);
            var variableNames = ExtractVariableNames(config);

            // Created outside the try block, so a TecIO availability failure is thrown directly
            // and not wrapped below.
            var writer = CreateWriter(config.Format);

            try
            {
                // Create Tecplot export data with variable names
                var exportData = new TecplotExportData
                {
                    Nodes = _nodeData,
                    Connectivity = _connectivity,
                    VariableNames = variableNames,
                    Title = "EFDC+ 2D Export",
                    VariablesString = variablesString
                };

                // Track whether this is the first timestep (needed for Tecplot append mode)
                var isFirstTimestep = true;

                // The shared escape flag is reset before the loop so an earlier cancel does not
                // stop this export at once.
                EVRALIX.Common.Utilities.isEscape = false;
                foreach (var timestepId in validIndices)
                {
                    var time = m_model.Results.Times[timestepId];

                    try
                    {
                        // Process timestep data: interpolate, compute layer ranges, cache 3D arrays
                        ProcessTimestepData(config, timestepId, time, exportData);

                        // Delegate file writing to the format-specific writer
                        writer.ExportTimestep(exportData, outputPath, isFirstTimestep);
                        // Cleared only after a successful write. If the first timestep fails, the
                        // next one becomes the file's first zone.
                        isFirstTimestep = false;

                        builder.RecordSuccess(timestepId, time);
                        m_reporter.OnTimestepCompleted(timestepId, time);
                    }
                    catch (Exception ex)
                    {
                        // Per-timestep errors go to the handler. Any exception it rethrows is
                        // wrapped by the outer catch.
                        HandleTimestepError(ex, timestepId, time, false, config.ContinueOnError, builder, outputPath);
                    }

                    // Cancellation is checked only after each timestep is finished, so a zone is
                    // never left half written.
                    if (ShouldCancelExport())
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any escape from the loop, including a rethrow from HandleTimestepError, surfaces
                // as InvalidOperationException.
                throw new InvalidOperationException($"Failed to write 2D Tecplot file: {ex.Message}", ex);
            }
            finally
            {
                // Runs on success and failure alike, so the binary file handle is closed before
                // the result is built.
                DisposeWriter(writer);
            }

            var result = builder.Build();
            m_reporter.OnExportCompleted(result);
            return result;
        }

        #endregion

        #region Data Preparation

        /// <summary>
        /// Prepares all data for export at a given timestep.
        /// 
        /// 1. Updates node elevations from the vertically aggregated Z parameter
        /// 2. Retrieves vertically aggregated values for each parameter
        /// 3. Interpolates from cells to nodes
        /// </summary>
        /// <param name="config">Export configuration.</param>
        /// <param name="timestepId">Timestep index.</param>
        /// <param name="time">Time value in model units (seconds or hours).</param>
        /// <param name="exportData">Pre-allocated TecplotExportData structure to populate.</param>
        private void ProcessTimestepData(ParameterExportConfiguration config, int timestepId, double time, TecplotExportData exportData)
        {
            var zoneName = GenerateZoneName(time);

            // Notify timestep processing
            m_reporter.OnTimestepProcessing(timestepId, time);

            // Get vertically aggregated values on cell centers according to layer options
            float[] cellCenterData = config.ZParameter.GetVerticallyAggregatedValues
            (
                config.ZParameter.LayerOptions,
                time,
                timestepId
            );

            // Update node elevations from the Z parameter and copy them into the node data
            var nodeZ = _mesh2D.InterpolateCellDataToNodes(cellCenterData);
            // _nodeData.Z is refilled in place for each timestep. exportData holds the same
            // object, so it sees the new values.
            for (int i = 0; i < _mesh2D.NodeCount; i++)
            {
                _nodeData.Z[i] = nodeZ[i];
            }

            // Retrieve values for requested layer options
            var parameterValues = RetrieveParameterValues(config, time, timestepId);

            // Interpolate parameter values from cells to nodes
            var nodeValues = _mesh2D.InterpolateParameterValuesToNodes(parameterValues);

            // Update the provided TecplotExportData structure
            exportData.NodeValues = nodeValues;
            exportData.ZoneName = zoneName;
            exportData.Time = time;
        }
        #endregion

        #region Grid Data Extraction

        /// <summary>
        /// Extracts node coordinates from 2D mesh into columnar format.
        /// </summary>
        /// <param name="mesh">2D mesh to extract from.</param>
        /// <returns>TecplotNodeData with columnar X, Y, Z arrays.</returns>
        private TecplotNodeData ExtractNodeCoordinates2D(Mesh2D mesh)
        {
            var nodeCount = mesh.NodeCount;
            var x = new double[nodeCount];
            var y = new double[nodeCount];
            var z = new double[nodeCount];

            for (int i = 0; i < nodeCount; i++)
            {
                x[i] = mesh.Nodes[i].X;
                y[i] = mesh.Nodes[i].Y;
                // Set to zero here. Each timestep overwrites Z before anything is written.
                z[i] = 0.0; // 2D mesh, elevation assigned later
            }

            return new TecplotNodeData(x, y, z);
        }

        /// <summary>
        /// Extracts cell connectivity from 2D mesh.
        /// </summary>
        /// <param name="mesh">2D mesh to extract from.</param>
        /// <returns>TecplotConnectivityData with node ID arrays.</returns>
        private TecplotConnectivityData ExtractConnectivity2D(Mesh2D mesh)
        {
            // Filter for active cells only
            var activeCells = mesh.Cells
                .Where(c => c != null && c.IsActive)
                .ToList();

            var cellCount = activeCells.Count;
            var cellNodeIds = new int[cellCount][];

            for (int i = 0; i < cellCount; i++)
            {
                var cell = activeCells[i];
                cellNodeIds[i] = new int[4];
                // Only the first 4 node IDs are copied, so these cells must be quads with 0-based
                // IDs.
                Array.Copy(cell.NodeIds, cellNodeIds[i], 4);
            }

            return new TecplotConnectivityData(cellNodeIds, 4);
        }

        #endregion

        #region Format-Specific Helper Methods

        /// <summary>
        /// Gets the display name for a parameter configuration including layer information.
        /// Overrides base to support 2D export with different display logic.
        /// </summary>
        protected override string GetParameterName(ParameterConfiguration parConfig)
        {
            string FormatLevel(object lvl)
            {
                if (lvl == null) return "0";
                if (lvl is float f) return f.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
                if (lvl is double d) return d.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
                // Parsing uses the current culture, but output is invariant, so a value like "1,5"
                // may be read differently under different locales.
                if (float.TryParse(lvl.ToString(), out float fv)) return fv.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
                return lvl.ToString().Replace(' ', '_');
            }
            // Validate parameter
            if (parConfig == null)
            {
                throw new System.ArgumentNullException(nameof(parConfig));
            }

            if (parConfig.Parameter == null)
            {
                throw new System.ArgumentException("ParameterConfiguration contains a null Parameter", nameof(parConfig));
            }

            string baseName = string.IsNullOrWhiteSpace(parConfig.Parameter.Name)
                ? parConfig.Parameter.ToString() ?? "Parameter"
                : parConfig.Parameter.Name;

            var opts = parConfig.LayerOptions;
            int classOption = opts?.ClassOption ?? 0;
            int lyrOpt = opts?.LegacyLayerOption() ?? 0;
            object level = opts?.LegacyLevel();
            int KC = m_model?.Grid?.KC ?? 0;

            string GetLayerSuffix()
            {
                // Single-layer parameters get no suffix, so the same parameter gets the same name
                // whatever layer option is chosen.
                if (parConfig.Parameter.Layers <= 1) return string.Empty;
                // Positive options between 1 and KC pick a layer. Option 3 with KC=5 gives
                // "_layer3". Positive values above KC fall through to no suffix.
                if (lyrOpt > 0 && lyrOpt <= KC) return $"_layer{lyrOpt}";
                if (lyrOpt == 0) return "_DepthAvg";
                if (lyrOpt == -2 || lyrOpt == -8) return "_Depth" + FormatLevel(level);
                if (lyrOpt == -3) return "_Elev" + FormatLevel(level);
                if (lyrOpt == -4) return "_FlowWeighted";
                if (lyrOpt == -7) return "_BottomLayer";
                return string.Empty;
            }

            // Build sanitized base name
            string sanitizedBase = System.Text.RegularExpressions.Regex.Replace(baseName.Trim(), @"[\""\s,]+", "_");
            string lay = GetLayerSuffix();

            // Vector parameters handled separately (components are exported as VelX/VelY etc.)
            if (parConfig.Parameter.ID == Parameters.WindVector)
            {
                // This returns two space-separated names, matching the two columns added for
                // vectors in RetrieveParameterValues.
                return $"WindX{lay} WindY{lay}";
            }
            if (parConfig.Parameter.ID == Parameters.VelVec)
            {
                return $"VelX{lay} VelY{lay}";
            }

            var parts = new List<string>();
            if (classOption > 0) parts.Add($"cls{classOption}");
            parts.Add(sanitizedBase);
            if (!string.IsNullOrEmpty(lay)) parts.Add(lay.TrimStart('_'));

            // Join non-empty parts with underscore
            string comb = string.Join("_", parts.Where(p => !string.IsNullOrEmpty(p)));
            // Repeated underscores are collapsed. Class 2, "Temp" and layer 3 give
            // "cls2_Temp_layer3".
            comb = System.Text.RegularExpressions.Regex.Replace(comb, "_+", "_").Trim('_');
            if (!string.IsNullOrEmpty(comb)) return comb;

            return sanitizedBase;
        }

        /// <summary>
        /// Retrieves parameter values for all parameters in config with explicit range specification.
        /// </summary>
        private float[][] RetrieveParameterValues(ParameterExportConfiguration config, double time, int timestepId)
        {
            var parameterValuesList = new List<float[]>();
            foreach (var pc in config.Parameters)
            {
                if (pc.Parameter.ID == Parameters.WindVector || pc.Parameter.ID == Parameters.VelVec)
                {
                    float[][] vecData = pc.VerticallyAggregatedValuesForAllClasses(pc.LayerOptions, time, timestepId);
                    // Vectors must give at least two arrays. Only the first two, X then Y, are
                    // used, in the same order as the WindX/WindY or VelX/VelY names.
                    if (vecData == null || vecData.Length < 2)
                        throw new System.InvalidOperationException($"{pc.Parameter.ID} vector data must contain 2 components (X, Y).");
                    parameterValuesList.Add(vecData[0]);
                    parameterValuesList.Add(vecData[1]);
                }
                else
                {
                    // Get parameter values using layer options and time range
                    float[] scalarData = pc.GetVerticallyAggregatedValues(pc.LayerOptions, time, timestepId);
                    parameterValuesList.Add(scalarData);
                }
            }
            return parameterValuesList.ToArray();
        }


        #endregion

        #region ITecplotWriter Factory

        /// <summary>
        /// Creates the appropriate Tecplot writer based on format option.
        /// Uses the default FE-QUADRILATERAL format strategy for 2D exports.
        /// </summary>
        /// <param name="format">Export format (ASCII or Binary).</param>
        /// <returns>Configured Tecplot writer with FE-QUADRILATERAL format strategy.</returns>
        protected override ITecplotWriter CreateWriter(TecplotFormat format)
        {
            // 2D output is always quads. The writers are built without a mesh, so only their
            // DTO-based paths can be used.
            return format switch
            {
                TecplotFormat.Ascii => new TecplotAsciiWriter(new global::EFDC.Export.Strategies.FeQuadrilateralFormatStrategy()),
                TecplotFormat.Binary => new TecplotBinaryWriter(new global::EFDC.Export.Strategies.FeQuadrilateralFormatStrategy()),
                _ => throw new NotSupportedException($"Tecplot format '{format}' is not supported")
            };
        }

        #endregion
    }
}
