using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Holds timestep state for Tecplot 3D mesh export.
    /// Represents a snapshot of mesh geometry and parameter values at one timestep.
    /// </summary>
    public class TimestepData
    {
        /// <summary>
        /// Timestep index in results file (0-based index)
        /// </summary>
        public int TimeId { get; }

        /// <summary>
        /// Simulation time in days from model base date (from GetResultsTimes())
        /// </summary>
        public double Time { get; }

        /// <summary>
        /// Water surface values for this timestep.
        /// </summary>
        public float[] Depth { get; }

        /// <summary>
        /// Bottom elevations for this timestep.
        /// </summary>
        public float[] BottomElevation { get; }

        /// <summary>
        /// Parameter values from model: cellValues[parameterIndex][cell][layer]
        /// Multiple parameters can be included in one export.
        /// Each parameter is 2D array: [cell 0..Ncells-1][layer 0..kb-1]
        /// Parameters are extracted in order from IExportParameterConfiguration.Parameters
        /// </summary>
        public List<float[][]> ParameterValues { get; set; }

        /// <summary>
        /// The pipeline sets this before writing. Writers use it to decide whether to start a new
        /// file and header.
        /// </summary>
        public bool IsFirstTimestep = false;

        /// <summary>
        /// Initializes a new TimestepData instance with all required timestep data.
        /// </summary>
        /// <param name="timeId">0-based timestep index</param>
        /// <param name="time">Simulation time in days from model base date</param>
        /// <param name="depth">Updated water surface elevations for each node at this timestep</param>
        /// <param name="bottomElevation">Updated bottom elevations for each node at this timestep</param>
        /// <param name="parameterValues">Parameter values: [cell][layer]</param>
        /// <exception cref="ArgumentNullException">Thrown if any required data is null or empty</exception>
        /// <exception cref="ArgumentException">Thrown if depth and bottomElevation arrays have mismatched lengths</exception>
        public TimestepData(
            int timeId,
            double time,
            float[] depth,
            float[] bottomElevation,
            List<float[][]> parameterValues)
        {
            // Null and length checks are done at construction, so later code can read Depth and
            // BottomElevation without null checks.
            if (depth == null)
                throw new ArgumentNullException(nameof(depth),
                    $"Depth data is null for timestep {timeId}");

            if (bottomElevation == null)
                throw new ArgumentNullException(nameof(bottomElevation),
                    $"Bottom elevation data is null for timestep {timeId}");

            // A null or empty list is reported as ArgumentNullException even when only empty.
            if (parameterValues == null || parameterValues.Count == 0)
                throw new ArgumentNullException(nameof(parameterValues),
                    $"Parameter values are null or empty for timestep {timeId}");

            // Depth and bottom elevation are used together per entry to place nodes, so their
            // lengths must match one to one.
            if (depth.Length != bottomElevation.Length)
                throw new ArgumentException(
                    $"Depth ({depth.Length}) and bottom elevation ({bottomElevation.Length}) array lengths must match for timestep {timeId}");

            TimeId = timeId;
            Time = time;
            Depth = depth;
            BottomElevation = bottomElevation;
            ParameterValues = parameterValues;
        }

        /// <summary>
        /// Validates:
        /// - Depth array is not null
        /// - BottomElevation array is not null
        /// - ParameterValues is not empty (at least one parameter)
        /// - Depth and Bottom array lengths match
        /// - No NaN or Infinity values in critical arrays (verbose only)
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Thrown if Depth is null, Bottom is null, ParameterValues is empty,
        /// or array lengths mismatch
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown if values are invalid (NaN/Infinity)
        /// </exception>
        private void Validate(bool verbose = false)
        {
            if (Depth == null)
                throw new InvalidOperationException(
                    $"Depth data is null for timestep {TimeId}");

            if (BottomElevation == null)
                throw new InvalidOperationException(
                    $"Bottom elevation data is null for timestep {TimeId}");

            // Unlike the constructor, this also rejects a null first parameter, which the NaN scan
            // below would dereference.
            if (ParameterValues == null || ParameterValues.Count == 0 || ParameterValues[0] == null)
                throw new InvalidOperationException(
                    $"Parameter values are null or empty for timestep {TimeId}");

            if (Depth.Length != BottomElevation.Length)
                throw new InvalidOperationException(
                    $"Depth ({Depth.Length}) and bottom ({BottomElevation.Length}) " +
                    $"array lengths mismatch at timestep {TimeId}");

            if (verbose)
            {
                // Check for NaN/Infinity in all critical arrays
                for (int i = 0; i < Depth.Length; i++)
                {
                    if (float.IsNaN(Depth[i]) || float.IsInfinity(Depth[i]))
                        throw new ArgumentException(
                            $"Invalid depth value at index {i} in timestep {TimeId}: {Depth[i]}");
                }

                for (int i = 0; i < BottomElevation.Length; i++)
                {
                    if (float.IsNaN(BottomElevation[i]) || float.IsInfinity(BottomElevation[i]))
                        throw new ArgumentException(
                            $"Invalid bottom elevation at index {i} in timestep {TimeId}: {BottomElevation[i]}");
                }

                float[][] firstParam = ParameterValues[0];
                for (int cellIdx = 0; cellIdx < firstParam.Length; cellIdx++)
                {
                    if (firstParam[cellIdx] != null)
                    {
                        for (int layerIdx = 0; layerIdx < firstParam[cellIdx].Length; layerIdx++)
                        {
                            float value = firstParam[cellIdx][layerIdx];
                            if (float.IsNaN(value) || float.IsInfinity(value))
                                throw new ArgumentException(
                                    $"Invalid parameter value at cell {cellIdx}, layer {layerIdx} " +
                                    $"in timestep {TimeId}: {value}");
                        }
                    }
                }
            }
        }
    }
}
