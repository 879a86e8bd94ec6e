using System.Collections.Generic;

namespace EVRALIX.EFDC.Input.Cards
{
    /// <summary>
    /// Mutable state bag passed to every card reader during sequential parsing.
    /// Fields are updated in-place by individual readers.
    /// </summary>
    public class CardReadContext
    {
        // -- Immutable references (set once by orchestrator) --
        public required Model Model { get; init; }
        /// <summary>
        /// Init-only binds the references, not the contents. Readers still mutate the shared model
        /// and the one line list, and they move through the lines by changing Index.
        /// </summary>
        public required List<string> Lines { get; init; }

        // -- Mutable navigation --
        public int Index { get; set; }

        // -- Mutable format flags --
        public bool IsNewFormat { get; set; }

        // -- Transient mutable state --
        public string CardId { get; set; } = "";

        public bool IsVisMud { get; set; }
        public bool Flag { get; set; }
    }
}
