namespace EVRALIX.Common.SystemHelpers.Controls
{
    /// <summary>
    /// Values of EvralixControl.m_mode. controlheight stretches only the height, as a footer
    /// drag does (SelectedCells).
    /// </summary>
    public static class StretchMode
    {
        public const int none = 0;
        public const int move = 1;
        public const int resize = 2;
        public const int controlheight = 3;
    }
}
