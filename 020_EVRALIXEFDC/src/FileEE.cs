/*
 * Names the files shared across modules as compile-time string constants, so a change here only
 * reaches calling code once it is rebuilt. The calibration names come in matching sets: each of
 * the prefixes TS, HF, CP, VP, LP, FX, CR and CRP has a data file, a format file and a layout
 * file. Each layout file has its own extension. PlotExtention is the one static field, so it alone
 * can change at run time.
 */
namespace EVRALIX.EFDC
{
    /// <summary>
    ///     List all file prefixes and names that are common among multiple modules.
    /// </summary>
    public static class FileEE
    {
        //important file names
        public const string EFDC_EE = @"EFDC.EE";
        public const string EFDC_DS = @"EFDC.DS";
        public const string EFDC_LOG = @"EFDC_LOG.EE";
        public const string EFDC_LOG_HTML = @"EFDC_LOG.HTML";
        public const string HARCONST = @"HARCONST.EE";

        public const string CalTS_Dat = @"CalTS_Data.dat";
        public const string CalHF_Dat = @"CalHF_Data.dat";
        public const string CalCP_Dat = @"CalCP_Data.dat";
        public const string CalVP_Dat = @"CalVP_Data.dat";
        public const string CalLP_Dat = @"CalLP_Data.dat";
        public const string CalFX_Dat = @"CalFX_Data.dat";
        public const string CalCR_Dat = @"CalCR_Data.dat";
        public const string CalCRP_Dat = @"CalCRP_Data.dat";

        public const string CalTS_Fmt = @"CalTS_Format.EE";
        public const string CalHF_Fmt = @"CalHF_Format.EE";
        public const string CalCP_Fmt = @"CalCP_Format.EE";
        public const string CalVP_Fmt = @"CalVP_Format.EE";
        public const string CalLP_Fmt = @"CalLP_Format.EE";
        public const string CalFX_Fmt = @"CalFX_Format.EE";
        public const string CalCR_Fmt = @"CalCR_Format.EE";
        public const string CalCRP_Fmt = @"CalCRP_Format.EE";

        public const string CalHF_Lay = @"CalHF_Layout.chf";
        public const string CalTS_Lay = @"CalTS_Layout.cts";
        public const string CalCP_Lay = @"CalCP_Layout.ccp";
        public const string CalVP_Lay = @"CalVP_Layout.cvp";
        public const string CalLP_Lay = @"CalLP_Layout.clp";
        public const string CalFX_Lay = @"CalFX_Layout.cfx";
        public const string CalCR_Lay = @"CalCR_Layout.crl";
        public const string CalCRP_Lay = @"CalCRP_Layout.crp";
        public const string TS_Lay = @"TS_Layout.tsl";

        public const string SWAN = @"SWAN.EE";

        /// <summary>
        /// This relative path uses a forward slash, which .NET file APIs on Windows also accept as
        /// a directory separator.
        /// </summary>
        public const string MDB = @"Data/EFDC.MDB";
        /// <summary>
        /// The extension carries its leading dot, so it is appended straight to a base name:
        /// "plot1" + PlotExtention gives "plot1.emf".
        /// </summary>
        public static string PlotExtention = ".emf";

        #region help files

        public const string HelpIndex = @"index.htm";
        public const string Help2DH = @"Help2DH.htm";
        public const string Help2DV = @"Help2DV.htm";
        public const string HelpTS = @"HelpTS.htm";
        public const string HelpVP = @"HelpVP.htm";
        public const string HelpLP = @"HelpLP.htm";
        public const string HelpCalib = @"HelpCalib.htm";
        public const string Help3DView = @"Help3DView.htm";
        public const string HelpCellMap = @"HelpCellMap.htm";
        public const string HelpTimeSeriesFormat = @"HelpTimeSeriesFormat.htm";

        #endregion
    }
}
