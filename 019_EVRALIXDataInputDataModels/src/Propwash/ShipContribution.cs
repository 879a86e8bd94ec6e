using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    /// <summary>
    /// What a single source brought to a ship's resolved record. It holds a
    /// measurement when any particular the source brought is numeric.
    /// </summary>
    public sealed class ShipContribution
    {
        /// <summary>The particulars the source resolved.</summary>
        public ShipInfoData Record { get; init; } = new ShipInfoData();

        /// <summary>Which of the particulars the source named, for HasMeasurement.</summary>
        public IReadOnlyList<ShipParticular> Fields { get; init; } = Array.Empty<ShipParticular>();

        /// <summary>The sources that contributed.</summary>
        public IReadOnlyList<string> Sources { get; init; } = Array.Empty<string>();

        /// <summary>Which source each particular came from.</summary>
        public IReadOnlyDictionary<ShipParticular, string> FieldSources { get; init; } = new Dictionary<ShipParticular, string>();

        /// <summary>
        /// This rests on Fields alone, not on Record's values. A source that named only text
        /// particulars has no measurement.
        /// </summary>
        public bool HasMeasurement => Fields.Any(f => f.IsNumber);
    }
}
