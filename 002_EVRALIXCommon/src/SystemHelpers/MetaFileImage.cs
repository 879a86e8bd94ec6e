using System;
using System.Runtime.InteropServices;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// GDI enhanced-metafile calls used when an image is saved as .emf (Windows only: gdi32).
    /// </summary>
    public static class MetaFileImage
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll")]
        public static extern int DeleteEnhMetaFile(IntPtr hemf);
    }
}
