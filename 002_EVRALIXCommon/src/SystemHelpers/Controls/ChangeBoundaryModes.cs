namespace EVRALIX.Common.SystemHelpers.Controls
{
    /// <summary>The values of EvralixControl.ChangeMode: what a drag of the panel does.</summary>
    public static class ChangeBoundaryModes
    {
        public const int None = 0;
        public const int Move = 1;
        public const int Resize = 2;
    }
}
