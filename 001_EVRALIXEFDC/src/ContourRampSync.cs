using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using System.Drawing.Drawing2D;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Keeps a contour and its <see cref="ColorRamp"/> on the same limits, and carries
    /// the ramp into a map's ini file beside the contour's own.
    ///
    /// The pair of writers exists because a map may be saved either through an 
    /// <c>IniFile</c> or through an open <c>StreamWriter</c>. The ramp keys use the 
    /// ramp's fixed prefix on either.
    /// </summary>
    public static class ContourRampSync
    {
        private const string RampPrefix = "ColorRamp";

        public static void SyncLimits(ColorRamp ramp, EE_Contour contour)
        {
            if (ramp is null || contour is null)
                return;

            float[] levels = contour.Levels;
            int n = levels is null ? 0 : levels.Length;
            // With no levels, the ramp keeps its previous limits. Render follows the same rule.
            if (n > 0)
                ramp.SetLimits(levels[0], levels[n - 1]);
        }

        public static void WriteIniFile(StreamWriter fo, ColorRamp ramp)
        {
            // A null ramp writes nothing, so a later read finds no count and keeps the caller's
            // ramp.
            ramp?.WriteIniFile(fo, RampPrefix);
        }

        public static void WriteIniFile(IniFile fi, string section, ColorRamp ramp)
        {
            ramp?.WriteIniFile(fi, section, RampPrefix);
        }

        /// <summary>
        /// Read the ramp a host serialized. The presence of the count key is the marker 
        /// that the ramp was saved - where the contour's own reader marks on <c>AutoRange</c>.
        /// </summary>
        public static ColorRamp ReadIniFile(IniFile fi, string section, ColorRamp ramp)
        {
            // This literal repeats RampPrefix, so change both together.
            if (fi.ReadInteger(section, "ColorRamp.Count", 0) <= 0)
                return ramp;

            // A ramp is created only when one was saved. Otherwise the caller's ramp, possibly
            // null, comes back unchanged.
            ramp ??= new ColorRamp();
            ramp.ReadIniFile(fi, section, RampPrefix);
            return ramp;
        }
    }
}
