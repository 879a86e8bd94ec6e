using System;
using System.IO;
using System.Linq;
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
        /// Reads configuration parameters for a data series from a file stream and populates the series object.
        /// </summary>
        /// <param name="fi">The StreamReader for reading input data.</param>
        /// <param name="strData">The initial data string containing format-dependent configuration parameters.</param>
        /// <param name="series">The data series object to be configured and populated with values read from the stream.</param>
        /// <remarks>
        /// This method parses configuration parameters from a file stream, including series name, time-series data, weighting factors,
        /// and other metadata. It expects the input data to be in a specific format and handles subsequent data lines based on the parsed parameters.
        /// It also performs post-reading error checks, such as validating weighting factors for flow values.
        /// </remarks>
        public static void ReadSeriesConfig(StreamReader fi, string strData, EFDC_DataSeries series)
        {
            // Reads the series settings line "INTYPE MCSER TCCSER TACSER RMULADJ ADDADJ" and, when
            // INTYPE > 0, the following line of layer weights.
            string[] vals = null;
            string msg;
            int len = 0;
            if (series != null)
            {
                len = InputUtilities.ParseDataLine(strData, out vals, out msg, true);
                // A trailing comment on the data line becomes the series name.
                if (!string.IsNullOrWhiteSpace(msg) || !string.IsNullOrEmpty(msg))
                {
                    series.Name = msg;
                }
            }
            else
            {
                return;
            }


            int colCnt = series.ColCnt;
            // At least four values are needed before settings and default weights are applied;
            // with fewer, the existing values and weights are kept.
            if (len > 3 && series != null)
            {
                series.InType = Utilities.ParseInt(vals[0], series.InType, "");
                series.IsWeighting = series.InType > 0;

                series.Weights = new double[colCnt];
                // set default weights
                double d = series.Type == DataSeriesType.Flow ? 1.0 / colCnt : 1.0;
                for (int k = 0; k < colCnt; k++)
                {
                    series.Weights[k] = d;
                }

                series.RowCnt = Utilities.ParseInt(vals[1], series.RowCnt, "");
                series.TimeScale = Utilities.ParseDblSafe(vals[2], series.TimeScale, "");
                series.TimeOffset = Utilities.ParseDblSafe(vals[3], series.TimeOffset, "");
            }
            if (len > 4)
            {
                float.TryParse(vals[4], out series.ValueScale);
            }
            if (len > 5)
            {
                float.TryParse(vals[5], out series.ValueOffset);
            }
            if (len > 6)
            {
                // The seventh value is stored in MiscData[1] for every series and, for weighted
                // series, also in MiscData[2].
                float.TryParse(vals[6], out series.MiscData[1]);
            }
            if (series.IsWeighting)
            {
                if (len > 6)
                {
                    float.TryParse(vals[6], out series.MiscData[2]);
                }
                len = InputUtilities.ReadDataLine(fi, out vals, out msg);
                // Sizes the weights to the current layer count in case they were never allocated
                // because the settings line was short.
                ArrayResize.Resize1D(ref series.Weights, colCnt);
                // A weights line with fewer values than layers is logged and leaves the weights as
                // they stood.
                if (vals.Length >= colCnt)
                {
                    double weightSum=0;
                    for (int k = 0; k < colCnt; k++)
                    {
                        double.TryParse(vals[k], out series.Weights[k]);
                        weightSum += series.Weights[k];
                    }
                    // Flow weights must sum to about 1 (0.95 to 1.05); outside that range they are
                    // reset to the even split, e.g. 0.25 each for four layers.
                    if (series.Type == DataSeriesType.Flow && (weightSum < 0.95 ||  weightSum > 1.05))
                    {
                        EventLogger.Log($"Weighting factors are incorrect for series {series.Name}", "EFDC_Data/ReadSeries", EventLoggerEntryType.Error);
                                                // Set default weights
                        for (int k = 0; k < colCnt; k++)
                        {
                            series.Weights[k] = (1.0 / colCnt);
                        }                        
                    }
                }
                else {
                    EventLogger.Log($"Error parsing weighting factors for series {series.Name}", "EFDC_Data/ReadSeries", EventLoggerEntryType.Error);
                }
            }
            // A zero value scale turns every value of the series to zero, so it is logged as a
            // warning rather than rejected.
            if (series.ValueScale == 0)
            {
                EventLogger.Log($"Warning value scale is zero for {series.Type.GetDescription()} series '{series.Name}'", "EFDC_Data/Read", EventLoggerEntryType.Warning);
            }
        }


        /// <summary>
        /// Reads the header section of a data series file and populates the corresponding properties of the data series object.
        /// </summary>
        /// <param name="fi">The StreamReader for reading the input data file.</param>
        /// <param name="bskip">A boolean flag indicating whether to skip additional header lines.</param>
        /// <param name="strData">The data line from the file that contains the header information.</param>
        /// <param name="series">The EFDC_DataSeries object to be populated with header information.</param>
        /// <remarks>
        /// This method reads the header section of a data series file and populates the corresponding properties of the data series object.
        /// The header section typically contains information such as the series name, row count, time scale, offset, value scale, and other parameters.
        /// The method parses the header line and extracts the necessary information to populate the data series object.
        /// </remarks>
        public static void ReadSeriesHeader(StreamReader fi, bool bskip, string strData, EFDC_DataSeries series)
        {
            string[] vals = null;
            string msg;
            int len = 0;
            if (series == null)
            {
                return;
            }
            len = InputUtilities.ParseDataLine(strData, out vals, out msg, true);
            if (!string.IsNullOrWhiteSpace(msg) || !string.IsNullOrEmpty(msg))
            {
                series.Name = msg;
            }
            int i = 0;
            // Five values are required: MCSER, TCCSER, TACSER, RMULADJ and ADDADJ, with no INTYPE
            // in front; bskip and fi are not used here.
            if (len > 4 && series != null)
            {
                // An unparsable row count becomes 0 instead of keeping the previous value.
                int.TryParse(vals[0], out i);
                series.RowCnt = i;
                series.TimeScale = Utilities.ParseDblSafe(vals[1], series.TimeScale, "");
                series.TimeOffset = Utilities.ParseDblSafe(vals[2], series.TimeOffset, "");
                series.ValueScale = Utilities.ParseFltSafe(vals[3], series.ValueScale, "");
                series.ValueOffset = Utilities.ParseFltSafe(vals[4], series.ValueOffset, "");
            }
        }

        public static void WriteSeriesHeader(StreamWriter fo, EFDC_DataSeries series)
        {
            if (series != null)
            {
                // Weights are checked only for type codes below 9 other than Level; Flow is
                // checked as a flow series.
                if ((byte)series.Type < 9 && series.Type != DataSeriesType.Level)
                {
                    // correct the weights which can cause unexpected failures
                    series.CheckWeighting((series.Type == DataSeriesType.Flow), -1, 1e-6);
                }
                // The header must not claim INTYPE=1 without a weights line, so weighting is
                // turned off when there are no weights.
                if (series.IsWeighting && series.Weights == null)
                {
                    series.IsWeighting = false;
                }
                // Column order matches what ReadSeriesConfig parses: INTYPE, row count, time
                // scale, time offset, value scale, value offset, then the name after "!".
                fo.WriteLine("{0,4:D} {1,9:D} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} ! {6}", (series.IsWeighting ? 1 : 0), series.RowCnt, series.TimeScale, series.TimeOffset, series.ValueScale, series.ValueOffset, series.Name);
                if (series.IsWeighting && series.Weights != null)
                {
                    // The 14-space indent lines the weights up under the time column.
                    fo.Write("{0,14}", " ");
                    for (int j = 0; j < series.ColCnt; j++)
                    {
                        fo.Write(" {0}", series.Weights[j]);
                    }
                    fo.WriteLine();
                }
            }
        }

        //"* FORMAT: F0 F0	F3	1
        public static void WriteSeriesFormats(StreamWriter fo, EFDC_DataSeries series)
        {
            fo.WriteLine("* Format:\t" + series.TimeFormat + "\t" + string.Join("\t",  series.Formats));
        }

        /// <summary>
        /// Returns the bare file name when no path is given; a path not ending in .INP is treated
        /// as a folder and the file name is appended. When a warning is given and the file is
        /// missing, the original path is returned after printing the warning.
        /// </summary>
        protected static string CheckFilePath(string filePath, string fileName, string warning=null)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return fileName;
            }
            string filePath2 = filePath;
            if (!filePath2.ToUpper().EndsWith(".INP"))
            {
                filePath2 = Path.Combine(filePath2, fileName);
            }
            if (warning != null && !File.Exists(filePath2))
            {
                Console.WriteLine(warning, fileName);
                return filePath;
            }
            return filePath2;
        }

        /// <summary>
        /// formats[0] is the time format and the rest are the column formats; needs at least two
        /// entries, and columns beyond the supplied ones reuse formats[1].
        /// </summary>
        public static void SetFormats(EFDC_DataSeries series, string[] formats)
        {
            int len = series.ColCnt;
            if (formats != null && formats.Length > 1)
            {
                series.TimeFormat = formats[0].ToLower();
                if (formats[0].ToLower().StartsWith("f"))
                {
                    // For "f3" the precision is 3; a non-numeric suffix keeps the current
                    // TimePrec.
                    series.TimePrec = Utilities.ParseInt(formats[0].Substring(1), series.TimePrec, "");
                }
                else
                {
                    series.TimePrec = GetExponentialPrecision(formats[0]);
                }
                for (int k = 0; k < len; k++)
                {
                    series.Formats[k] = (k < formats.Length - 1) ? formats[k + 1] : formats[1];
                    series.Formats[k] = GetValidExponentialFormat(series.Formats[k]);
                    series.Formats[k] = series.Formats[k].ToLower();
                }
            }
        }

        /// <summary>
        /// Gets a valid exponential format string based on the provided format.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <returns>A valid exponential format string.</returns>
        private static string GetValidExponentialFormat(string format)
        {
            string newFormat = format;
            // Shorthand such as "E10.4" becomes "e10", from the first run of digits; custom
            // patterns containing "0." such as "0.00e+0" are left unchanged.
            if (format.ToLower().Contains("e") && !format.ToLower().Contains("0."))
            {
                Regex rx = new Regex(@"\d+");
                Match match = rx.Match(format);
                if (match.Success)
                {
                    newFormat = "e" + match.Value.ToString();
                }
                else
                {
                    newFormat = format;
                }
            }
            return newFormat;

        }

        /// <summary>
        /// Calculates the precision of an exponential format string.
        /// </summary>
        /// <param name="format">The exponential format string.</param>
        /// <returns>The precision value.</returns>
        public static int GetExponentialPrecision(string format)
        {
            if (string.IsNullOrEmpty(format)) return 0;

            // Find the index of the exponent marker ('e' or 'E')
            int exponentMarkerIndex = format.IndexOfAny(new[] { 'e', 'E' });

            // If the exponent marker isn't found, return a default precision (0)
            if (exponentMarkerIndex == -1) return 0;

            // Get the substring before the exponent marker
            string mantissaFormat = format.Substring(0, exponentMarkerIndex);

            // Calculate the precision based on the mantissa format
            int precision = mantissaFormat.Length - 1;

            return precision;
        }

        protected static string TimeFormat()
        {
            return "{0,14:" + Settings.TimeFormat + "}";
        }

        public static string[] GetFormat(string str)
        {
            // str e.g. *  FORMAT: F3 E10.4 F3

            string strUpper = str.ToUpper();
            // Matches the optional "*", the word FORMAT and an optional colon; returns lowercase
            // tokens, e.g. "* FORMAT: F3 E10.4" gives ["f3", "e10.4"], and null when no FORMAT
            // text is present.
            string strMatchPattern = @"\*?\s*FORMAT\s*:?(.*)";
            Match matchFormat = System.Text.RegularExpressions.Regex.Match(strUpper, strMatchPattern);
            if (matchFormat.Success)
            {
                string formatLine = matchFormat.Groups[1].Value.Trim();

                formatLine = formatLine.ToLower();
                return formatLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            }
            return null;
        }

    }
}
