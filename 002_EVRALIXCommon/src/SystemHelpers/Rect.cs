using System.Runtime.InteropServices;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// A window rectangle as user32's GetWindowRect fills it: left, top, right and bottom edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width => Right - Left;
        public int Height => Bottom - Top;
    }
}
