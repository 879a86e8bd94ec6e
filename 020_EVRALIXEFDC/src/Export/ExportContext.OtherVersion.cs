/*
 * Bundles the export configuration, mesh, Tecplot writer and timestep range into one object, and
 * throws ArgumentNullException if any of the four arguments is null.
 */
using System;
using System.Collections.Generic;
using EVRALIX.EFDC.Abstractions;
using EVRALIX.EFDC.Export;

namespace EVRALIX.EFDC.Export
{
    internal class ExportContext
    {
        public ParameterExportConfiguration Config { get; }

        public IMeshData Mesh { get; }

        public ITecplotWriter Writer { get; }

        public List<double> Times { get; }

        public IEnumerable<int> TimestepRange { get; }

        public ExportContext(
            ParameterExportConfiguration config,
            IMeshData mesh,
            ITecplotWriter writer,
            IEnumerable<int> timestepRange)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
            Mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
            Writer = writer ?? throw new ArgumentNullException(nameof(writer));
            // This runs after config has been checked for null, so reading config.Times cannot
            // fail here. Times itself is not checked and may be null.
            Times = config.Times;
            TimestepRange = timestepRange ?? throw new ArgumentNullException(nameof(timestepRange));
        }
    }
}
