/*
 * String constants for section keys (EESection) and file-name prefixes (FileHF); being const,
 * their values are copied into calling code at compile time, so changing one needs callers
 * rebuilt.
 */
namespace EVRALIX.EFDC
{
    public static class EESection
    {
        public const string View3D = "3DView";
        public const string View2DH = "2DHView";
        public const string View2D = "View2D";
        public const string View2DV = "2DVView";

        public const string ChartLayout = "ChartLayout";

        public const string TS = "TimeSeries";
        public const string VP = "VProfile";
        public const string LP = "LProfile";
        public const string FluxPlots = "FluxPlots";
    }

    public static class FileHF
    {
        public const string HYD = "HFRE_HYD_";
        public const string WC = "HFRE_WC_";
        public const string WQ = "HFRE_WQ_";
    }
}
