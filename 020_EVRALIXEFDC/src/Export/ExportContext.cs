using System;
using System.Collections.Generic;
using EVRALIX.EFDC.Abstractions;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Shared state and resources that parameter exporters need during execution.
    /// Encapsulates common dependencies to avoid long parameter lists.
    /// </summary>
    class ExportContext
    {
        /// <summary>
        /// Configuration defining the parameter to export and its time range.
        /// </summary>
        public ParameterExportConfiguration Config { get; }

        /// <summary>
        /// Mesh and geometry for the EFDC model.
        /// </summary>
        public IMeshData Mesh { get; }

        /// <summary>
        /// Writer interface for Tecplot output.
        /// </summary>
        public ITecplotWriter Writer { get; }

        /// <summary>
        /// List of simulation times from the configuration.
        /// </summary>
        public List<double> Times { get; }

        /// <summary>
        /// Range of timesteps (TS indices) to process.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> TimestepRange { get; }

        /// <summary>
        /// Every dependency is null-checked except Times. It is read from config.Times once, here,
        /// and is not checked.
        /// </summary>
        public ExportContext(
            ParameterExportConfiguration config,
            IMeshData mesh,
            ITecplotWriter writer,
            System.Collections.Generic.IEnumerable<int> timestepRange)
        {
            // config is checked before config.Times is read, so a null config raises
            // ArgumentNullException rather than NullReferenceException.
            Config = config ?? throw new ArgumentNullException(nameof(config));
            Mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            Writer = writer ?? throw new ArgumentNullException(nameof(writer));
            Times = config.Times;
            TimestepRange = timestepRange ?? throw new ArgumentNullException(nameof(timestepRange));
        }
    }
}
