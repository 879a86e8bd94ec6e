/*
 * Converts a Color to a hexadecimal string.
 */
using System;
using System.Drawing;

namespace EVRALIX.Common.Graphics
{
    /// <summary>
    /// System.Drawing color conversions.
    /// </summary>
    public static class ColorHelpers
    {
        public static string HexColor(Color c, bool isWebcolor = false)
        {
            if (isWebcolor)
            {
                // Alpha comes first, then the digits run BBGGRR, so opaque red gives "FF0000FF".
                // The default branch gives lowercase ARGB instead.
                return c.A.ToString("X2") + String.Format("{0:X6}", c.R + 256 * (c.G + 256 * c.B));
            }
            return String.Format("{0:x8}", c.ToArgb());
        }
    }
}
