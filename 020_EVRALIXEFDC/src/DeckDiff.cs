using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The differences between two decks, in the terms a modeller set the fields in.
    /// </summary>
    public sealed class DeckDiff
    {
        public List<DeckChange> Changed { get; } = new List<DeckChange>();

        public List<DeckChange> Added { get; } = new List<DeckChange>();

        public List<DeckChange> Removed { get; } = new List<DeckChange>();

        /// <summary>
        /// True when the engine stamps of the two decks are not the same.
        /// </summary>
        public bool VersionMoved => VersionBefore != VersionAfter;

        /// <summary>
        /// Both stamps stay empty when neither deck carries one, so two unstamped decks do not
        /// count as a version move.
        /// </summary>
        public string VersionBefore { get; set; } = string.Empty;

        public string VersionAfter { get; set; } = string.Empty;

        /// <summary>
        /// Stamp differences alone never make this true.
        /// </summary>
        public bool Any => Changed.Count > 0 || Added.Count > 0 || Removed.Count > 0;
    }
}
