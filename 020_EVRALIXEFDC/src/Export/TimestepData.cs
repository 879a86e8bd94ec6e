using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Data structure to hold timestep information for export - memory optimized
    /// </summary>
    public class TimestepData
    {
        /// <summary>
        /// Timestep index
        /// </summary>
        public int TimeId { get; }

        /// <summary>
        /// Simulation time in seconds
        /// </summary>
        public double Time { get; }

        /// <summary>
        /// depth data - shared reference
        /// </summary>
        public float[] Depth { get; }

        /// <summary>
        /// Bottom elevation data - shared reference
        /// </summary>
        public float[] BottomElevation { get; }

        /// <summary>
        /// Parameter values for this timestep - jagged arrays to preserve 2D structure
        /// </summary>
        public List<float[][]> ParameterValues { get; set; }

        /// <summary>
        /// Indicates if this is the first timestep being exported
        /// </summary>
        public bool IsFirstTimestep;

        /// <summary>
        /// Initializes a new instance of the TimestepData class
        /// </summary>
        /// <param name="timeId">Timestep index</param>
        /// <param name="time">Simulation time in seconds</param>
        /// <param name="depth">depth data</param>
        /// <param name="bottomElevation">Bottom elevation data</param>
        /// <param name="parameterValues">Parameter values</param>
        public TimestepData(int timeId, double time, float[] depth, float[] bottomElevation,
                          List<float[][]> parameterValues)
        {
            // The constructor rejects null arrays, a null or empty parameter list and mismatched
            // depth and bottom lengths, so a new instance starts out consistent.
            if (depth == null)
                throw new ArgumentNullException(nameof(depth), $"Depth data is null for timestep {timeId}");
            if (bottomElevation == null)
                throw new ArgumentNullException(nameof(bottomElevation), $"Bottom elevation data is null for timestep {timeId}");
            if (parameterValues == null || parameterValues.Count == 0)
                throw new ArgumentNullException(nameof(parameterValues), $"Parameter values are null or empty for timestep {timeId}");

            // Equal lengths let depth and bottom elevation share one cell index.
            if (depth.Length != bottomElevation.Length)
                throw new ArgumentException($"Depth ({depth.Length}) and bottom elevation ({bottomElevation.Length}) array lengths must match for timestep {timeId}");

            TimeId = timeId;
            Time = time;
            // The arrays are stored by reference, not copied, so later writes by the caller show
            // up here.
            Depth = depth;
            BottomElevation = bottomElevation;
            // ParameterValues has a public setter and can be replaced after construction, so
            // Validate checks it again.
            ParameterValues = parameterValues;
        }

        /// <summary>
        /// Validate the timestep data
        /// </summary>
        /// <param name="verbose">Whether to perform verbose validation</param>
        /// <exception cref="InvalidOperationException">Thrown when data is invalid</exception>
        private void Validate(bool verbose = false)
        {
            if (Depth == null)
                throw new InvalidOperationException($"Depth data is null for timestep {TimeId}");

            if (BottomElevation == null)
                throw new InvalidOperationException($"Bottom elevation data is null for timestep {TimeId}");

            // Validate also rejects a null first entry, which the constructor does not check.
            if (ParameterValues == null || ParameterValues.Count == 0 || ParameterValues[0] == null)
                throw new InvalidOperationException($"Parameter values are null or empty for timestep {TimeId}");

            if (Depth.Length != BottomElevation.Length)
                throw new InvalidOperationException($"Depth ({Depth.Length}) and bottom ({BottomElevation.Length}) array lengths mismatch at timestep {TimeId}");

            // Verbose mode makes a full pass over every element, and both NaN and infinity fail
            // it.
            if (verbose)
            {
                // Additional validation for NaN or Infinity values in depth data
                for (int i = 0; i < Depth.Length; i++)
                {
                    if (float.IsNaN(Depth[i]) || float.IsInfinity(Depth[i]))
                        throw new ArgumentException($"Invalid depth value at index {i} in timestep {TimeId}: {Depth[i]}");
                }

                // Additional validation for NaN or Infinity values in bottom elevation data
                for (int i = 0; i < BottomElevation.Length; i++)
                {
                    if (float.IsNaN(BottomElevation[i]) || float.IsInfinity(BottomElevation[i]))
                        throw new ArgumentException($"Invalid bottom elevation at index {i} in timestep {TimeId}: {BottomElevation[i]}");
                }

                // Additional validation for NaN or Infinity values in parameter data
                var paramArrays = ParameterValues[0];
                // Only the first parameter set is scanned. Later entries in ParameterValues are
                // not checked.
                for (int cell = 0; cell < paramArrays.Length; cell++)
                {
                    // A null cell array is skipped rather than reported, so cells without layer
                    // data pass.
                    if (paramArrays[cell] == null) continue;

                    for (int layer = 0; layer < paramArrays[cell].Length; layer++)
                    {
                        float value = paramArrays[cell][layer];
                        if (float.IsNaN(value) || float.IsInfinity(value))
                            throw new ArgumentException($"Invalid parameter value at cell {cell}, layer {layer} in timestep {TimeId}: {value}");
                    }
                }
            }
        }
    }
}
