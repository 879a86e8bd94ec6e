namespace EVRALIX.EFDC
{
    /// <summary>
    /// Before is empty for an added leaf and After is empty for a removed one. Only changed values
    /// can be marked inactive.
    /// </summary>
    public sealed class DeckChange
    {
        public DeckChange(string path, DeckChangeKind kind, string before, string after, bool inactive = false)
        {
            Path = path;
            Kind = kind;
            Before = before;
            After = after;
            Inactive = inactive;
        }

        /// <summary>Dotted path into the deck, e.g. "model_physics[8].power_plant"</summary>
        public string Path { get; }

        public DeckChangeKind Kind { get; }

        public string Before { get; }

        public string After { get; }

        /// <summary>
        /// True when the change is inside a feature that is switched off, so it has
        /// no effect on the run.
        /// </summary>
        public bool Inactive { get; }
    }
}
