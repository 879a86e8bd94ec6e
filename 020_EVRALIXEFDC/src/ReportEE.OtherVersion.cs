using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

#if !WEBBLAZOR
using EVRALIX.Streams;
#endif
using EVRALIX.Utility;
using EVRALIX.EFDC;
using System.Reflection.Metadata;

namespace EVRALIX.EFDC
{
    public static class ReportEE
    {
        public const string INDEX = "_index.htm";
        public const string GRID = "grid.htm";
        public const string DATA = "data_series.htm";
        public const string BOUNDARY = "boundary.htm";
        public const string HYDRO = "hydro.htm";
        public const string SEDTRAN = "sedtran.htm";
        public const string WQ = "water_quality.htm";
        public const string CALIB_TS = "calibTS_stats.htm";
        public const string CALIB_FX = "calibFX_stats.htm";
        public const string CALIB_VP = "calibVP_stats.htm";
        public const string CALIB_HF = "calibHF_stats.htm";
        public const string CALIB_CR = "calibCR_stats.htm";
        public const string CALIB_CP = "calibCP_stats.htm";
        public const string CALIB_HS = "calibHS_stats.htm";
    }
}
