using System.IO;
using EVRALIX.Common;
using PelriRio;


namespace EVRALIX.EE
{
    /// <summary> Provides functions and utilities for the EFDC+ Explorer program (EEMS). </summary>
    public class Act_Program
    {
        /// <summary> Initialize EEMS environment. </summary>
        public static void Init()
        {
            // The product name and version are appended to the shared folders, so each version
            // keeps separate user data. Init must run only once, otherwise the suffix is appended
            // twice.
            CommonLib.USER_PUBLIC_FOLDER = Path.Combine(CommonLib.USER_PUBLIC_FOLDER, Act_Program.ProdName + Act_Program.ProdVersion);

            CommonLib.APPDATA_LOCAL = Path.Combine(CommonLib.APPDATA_LOCAL, Act_Program.ProdName + Act_Program.ProdVersion);
        }

        // The licence's product and version ("EEMS", "13.0"); a model's EEVersion is ProdName + ProdVersion ("EEMS10" before).
        public static string ProdName = LicSetting.EEMS_PRODUCT;
        public static string ProdVersion = LicSetting.EEMS_VERSION;
        // Product and full release ("EEMS13.0.0"), as the reports' default ProdRelease ("EEMS10.3.0") reads.
        public static string ProdSubVersion = ProdName + LicSetting.EEMS_VERSION_FULL;

        public static string ProdNameVersion = ProdName + " " + ProdVersion;
        public static string BetaText = "";


        public static int DemoLevel = -1;
        public static string DemoLimits = "";


        public static int ActivedFormIdx = 0;

    }
}
