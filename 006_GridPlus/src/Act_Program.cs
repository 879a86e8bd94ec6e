/*
 * Holds process-wide product identity values as static fields. Init nests the shared user-public
 * folder and local application-data folder paths under a subfolder named from the product name and
 * version, with no separator between them.
 */
using System.IO;
using EVRALIX.Common;


namespace GridPlus
{
    /// <summary> Provides functions and utilities for EFDC+ program. </summary>
    public class Act_Program
    {
        /// <summary> Initialize EFDC+ environment. </summary>
        public static void Init()
        {
            // ProdName and ProdVersion are static field initializers, so they are already set when
            // Init runs; both folder paths get the same subfolder name.
            CommonLib.USER_PUBLIC_FOLDER = Path.Combine(CommonLib.USER_PUBLIC_FOLDER, Act_Program.ProdName + Act_Program.ProdVersion);

            CommonLib.APPDATA_LOCAL = Path.Combine(CommonLib.APPDATA_LOCAL, Act_Program.ProdName + Act_Program.ProdVersion);
        }

        public static string ProdName = "Grid+";
        public static string ProdVersion = "1.2";
        public static string ProdSubVersion = "Grid+ 1.2";

        public static string ProdNameVersion = "Grid+ 1.2";
        public static string BetaText = "";


        public static int DemoLevel = -1;
        public static string DemoLimits = "";


        public static int ActivedFormIdx = 0;

    }
}
