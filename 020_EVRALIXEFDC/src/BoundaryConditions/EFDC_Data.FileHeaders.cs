/*
 * Builds the comment header written at the top of EFDC boundary condition input files, and reads a
 * version number back from a header line. HeaderText picks a header by data series type: most
 * types go to the FileHeader method of a series class, and the rest use the generic concentration
 * header defined here. The generic header reads the shared static m_filename and Version, so it
 * shows whatever those hold when it is called. Its layout depends on the file format and on
 * whether m_filename names a toxic dry or wet deposition file. GetVersion pulls the number that
 * follows a "Version:" tag.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.BoundaryConditions.Exceptions;
using EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    ///  Base class for reading and writing EFDC boundary condition files
    /// </summary>
    public partial class EFDC_Data
    {
        /// <summary>
        /// Written after "Version:" in every generic header title line, which is the tag GetVersion
        /// parses. It is static and mutable, so every header built in the process shares one value.
        /// </summary>
        public static float Version = 11.2f;
        /// <summary>
        /// Used as the file name in the header title lines; while it stays empty, titles begin with
        /// a blank name. The exact values TXDRY.INP and TXWET.INP also select the deposition header
        /// layout.
        /// </summary>
        public static string m_filename = "";
        public static int m_header = 0;
        public static int HeaderLengthCheck = 15;

        /// <summary>
        /// Temp, Salinity and SFL go to TransportData, and dye, sediment and toxic types go to
        /// BCSeriesData. Both are passed null as their second argument. WithdrawReturn and
        /// WaterQuality use the generic header in this class.
        /// </summary>
        public static string HeaderText(Model model, DataSeriesType type, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            switch (type)
            {
                case DataSeriesType.Ice:
                    return IceData.FileHeader(model, fileFormat);
                case DataSeriesType.Atmospheric:
                    return AtmosphericData.FileHeader(model, fileFormat);
                case DataSeriesType.Wind:
                    return WindData.FileHeader(model, fileFormat);
                case DataSeriesType.Level:
                    return WSELData.FileHeader(model, fileFormat);
                case DataSeriesType.Flow:
                    return FlowData.FileHeader(model, fileFormat);
                case DataSeriesType.WithdrawReturn:
                    return FileHeader(model, type, fileFormat);
                case DataSeriesType.Temp:
                case DataSeriesType.Salinity:
                case DataSeriesType.SFL:
                    return TransportData.FileHeader(model, null, type, fileFormat);
                case DataSeriesType.GroundWater:
                    return GroundwaterData.FileHeader(model, fileFormat);
                case DataSeriesType.Dye:
                case DataSeriesType.Cohesive:
                case DataSeriesType.NonCohesive:
                case DataSeriesType.Toxics:
                case DataSeriesType.ToxWet:
                case DataSeriesType.ToxDry:

                    return BCSeriesData.FileHeader(model, null, type, fileFormat);
                case DataSeriesType.WaterQuality:
                    return FileHeader(model, type, fileFormat);
                case DataSeriesType.Structure:
                    return LookupTableDataSeries.FileHeader(model, fileFormat);
                default:
                    // Any type not listed above also gets the generic concentration header.
                    return EFDC_Data.FileHeader(model, type, fileFormat);
            }
        }
        public static string FileHeader(Model model, DataSeriesType type, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
                // The EEMS85 check comes first, so an EEMS85 file always gets this short header,
                // even when m_filename is a deposition file.
                if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("*  {0} - CONCENTRATION TIME SERIES DATA - Version: {1}", m_filename, Version);
                    // Eleven "*" lines follow the two title lines, so this header is 13 full lines
                    // plus the closing "* " fragment.
                    for (int cnt = 0; cnt < 11; cnt++) sw.WriteLine("*");
                }
                else if (m_filename == "TXDRY.INP" || m_filename == "TXWET.INP")
                {
                    // The deposition header describes a single series read as INTYPE=1, where the
                    // layer weights are ignored and each time has one value per toxic constituent.
                    if (m_filename == "TXDRY.INP")
                    {
                        sw.WriteLine("*  {0} - DRY DEPOSITION FLUX TIME SERIES DATA - Version: {1}", m_filename, Version);
                    }
                    else if(m_filename == "TXWET.INP")
                    {
                        sw.WriteLine("*  {0} - WET DEPOSITION CONCENTRATION TIME SERIES DATA - Version: {1}", m_filename, Version);
                    }
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("* ");
                    sw.WriteLine("*  TIME-SERIES DATA (ONLY ONE SERIES ALLOWED)");
                    sw.WriteLine("*  INTYPE  MCSER(1)  TCCSER(1)  TACSER(1)  RMULADJ(1)  ADDADJ(1)");
                    sw.WriteLine("* ");
                    sw.WriteLine("*  INTYPE=1   READ LAYER WEIGHTS THEN A SINGLE VALUE FOR EACH TIME");
                    sw.WriteLine("*  ");
                    sw.WriteLine("*  INTYPE=1 Structure");
                    sw.WriteLine("*    WKQ(K),K=1,KC                  ! WEIGHT MULTIPLIER (IGNORED)");
                    sw.WriteLine("*    TCSER(M,NT)    CSER(M,1,1)     ! MCSER PAIRS FOR EACH TOXIC CONSTITUENT");
                    sw.WriteLine("*                   CSER(M,NT,1)    ! LOOP OVER REMAINING NTOX CONSTITUENTS");
                }
                else
                {
                    // simple header style:
                    switch (type)
                    {
                        // Only Temp and Salinity get their own title, and every other type is
                        // labelled concentration data. For example, type Temp with m_filename
                        // "TEMP.INP" and Version 11.2 gives "*  TEMP.INP - TEMPERATURE TIME SERIES
                        // DATA - Version: 11.2", with the decimal separator taken from the current
                        // culture.
                        case DataSeriesType.Temp:
                            sw.WriteLine("*  {0} - TEMPERATURE TIME SERIES DATA - Version: {1}", m_filename, Version);
                            break;
                        case DataSeriesType.Salinity:
                            sw.WriteLine("*  {0} - SALINITY TIME SERIES DATA - Version: {1}", m_filename, Version);
                            break;
                        default:
                            sw.WriteLine("*  {0} - CONCENTRATION TIME SERIES DATA - Version: {1}", m_filename, Version);
                            break;
                    }
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("* ");
                    // This header describes NCSER repeated series, each introduced by the
                    // INTYPE/MCSER/TCCSER/TACSER/RMULADJ/ADDADJ line, followed by layout notes for
                    // INTYPE=1 and INTYPE=0.
                    sw.WriteLine("*  Time-series data repeats NCSER times");
                    sw.WriteLine("*  INTYPE  MCSER(NS)  TCCSER(NS)  TACSER(NS)  RMULADJ(NS)  ADDADJ(NS)");
                    sw.WriteLine("* ");
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        sw.WriteLine("*  If INTYPE=1  READ DEPTH WEIGHTS AND SINGLE VALUE OF TIME-SERIES");
                        sw.WriteLine("*     ELSE      READ A VALUE FOR EACH LAYER");
                        sw.WriteLine("*  INTYPE=1 Structure");
                        sw.WriteLine("*    WKQ(K),K=1,KC                  ! WEIGHT MULTIPLIER FOR EACH LAYER");
                        sw.WriteLine("*    TCSER(M,NS)    CSER(M,1,NS)    ! MCSER(NS) PAIRS FOR NS=1,NCSER SERIES");
                    }
                    else  //EEMS10 or above
                    {
                        sw.WriteLine("*  IF INTYPE=1  READ LAYER WEIGHTS THEN A SINGLE VALUE FOR EACH TIME");
                        sw.WriteLine("*     ELSE");
                        sw.WriteLine("*               READ A VALUE FOR EACH LAYER FOR EACH TIME");
                        sw.WriteLine("*  ");
                        sw.WriteLine("*  INTYPE=1 Structure");
                        sw.WriteLine("*    WKQ(K),K=1,KC                  ! WEIGHT MULTIPLIER FOR EACH LAYER");
                        sw.WriteLine("*    TCSER(M,NS)    CSER(M,1,NS)    ! MCSER(NS) PAIRS FOR NS=1,NCSER SERIES");
                        sw.WriteLine("*");
                    }
                    sw.WriteLine("*  INTYPE=0 Structure");
                    sw.WriteLine("*    TCSER(M,NS)    (CSER(M,K,NS),K=1,KC) !(MCSER(NS) pairs)");
                }
                // The closing "* " is written without a line break, so the returned string does
                // not end with a newline.
                sw.Write("* ");

                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns 0 when lineFormat has no Version tag. A null lineFormat makes Regex.Match throw;
        /// the catch logs a warning to the console and the method also returns 0.
        /// </summary>
        public static float GetVersion(string lineFormat)
        {
            try
            {

                // The match ignores case. The group captures a run of digits and dots, or else any
                // non-space token. For example, "*  FLOW.INP - ... - Version: 11.2" captures
                // "11.2".
                string r = @"\bVersion:\s*([\d.]+|\S+)\b";
                Match match = Regex.Match(lineFormat, r, RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    // 0.0f is passed to Utilities.ParseFlt as the fallback value for the captured
                    // text.
                    return Utilities.ParseFlt(match.Groups[1].Value, 0.0f);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Handle invalid input string format
                Console.WriteLine("Warning: Failed to get the file version. {0}", ex.Message);
            }
            return 0;
        }
    }
}
