using System;

namespace EVRALIX.EE
{
    /// <summary>
    /// Event args raised when a cut/decomp action occurs.
    /// </summary>
    public sealed class CutDecompChangedEventArgs : EventArgs
    {
        public CutDecompChangedEventArgs(CutDecompAction action)
        {
            Action = action;
        }

        /// <summary>
        /// Get-only, so every handler of one raise sees the same action.
        /// </summary>
        public CutDecompAction Action { get; }
    }
}
