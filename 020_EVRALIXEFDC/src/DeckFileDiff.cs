namespace EVRALIX.EFDC
{
    /// <summary>
    /// The differences between one file's two copies.
    /// </summary>
    public sealed class DeckFileDiff
    {
        /// <summary>
        /// DeckSet.Compare sets at most one flag, and only together with a null diff.
        /// </summary>
        public DeckFileDiff(string name, DeckDiff diff, bool onlyInCurrent = false, bool onlyInPrevious = false)
        {
            Name = name;
            Diff = diff;
            OnlyInCurrent = onlyInCurrent;
            OnlyInPrevious = onlyInPrevious;
        }

        public string Name { get; }

        /// <summary>
        /// The file's differences, or null when the file exists on only one side.
        /// </summary>
        public DeckDiff Diff { get; }

        public bool OnlyInCurrent { get; }

        public bool OnlyInPrevious { get; }

        /// <summary>
        /// A file on one side only always counts, and a missing Diff otherwise counts as no
        /// difference.
        /// </summary>
        public bool Any => OnlyInCurrent || OnlyInPrevious || (Diff != null && Diff.Any);
    }
}
