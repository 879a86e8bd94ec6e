/*
 * Holds a boundary series for layered transport (salinity, temperature, tracer, toxic and
 * similar), with one column per layer, and moves it to and from text. The constructor labels each
 * layer column and picks units and a number format by series type and mass-loading state.
 * ReadSeriesHeader parses a header line into the row count, scales and offsets, then reads one
 * line of per-layer weights when weighting is on. Read_WQ_SUNDAY uses it on a sunday.inp file,
 * converting times and values while reading and then resetting scale and offset to identity.
 * WriteToFile writes the header, then either one weighted value per row or every layer value.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Class defining Transport Boundary Conditions.
    /// </summary>
    [Serializable]
    public class TransportDataSeries : DataSeries
    {
        /// <summary>
        /// Public class constructor.
        /// </summary>
        public TransportDataSeries(DataSeriesType type, int LayerCount, int idx) : base(idx)
        {
            ID = idx;
            // m_massloading is read before this constructor sets anything, so the default units
            // follow its state after the base constructor; types the switch does not handle keep
            // mg/L (or kg/day) and format F3.
            string units = m_massloading ? "kg/day" : "mg/L";
            string format = "F3";
            Type = type;
            ColCnt = LayerCount;
            m_layerType = 2;
            // Only salinity and temperature change units; tracer and toxic change only the format.
            // For example, a Temperature series not in mass loading gets °C and F5.
            switch (type)
            {
                case DataSeriesType.Salinity:
                    units = m_massloading ? "kg/day" : "ppt";
                    format = "F5";
                    break;
                case DataSeriesType.Temperature:
                    units = m_massloading ? "joules/day" : "°C";
                    format = "F5";
                    break;
                case DataSeriesType.TracerConcentration:
                    format = "F4";
                    break;
                case DataSeriesType.ToxicConcentration:
                    format = "F3";
                    break;
            }

            // Each layer gets the same units and format; the loop assumes Columns, Units and
            // Formats hold at least LayerCount entries.
            for (int c = 0; c < LayerCount; c++)
            {
                Columns[c] = $"Layer {c + 1}";
                Units[c] = units;
                Formats[c] = format;
            }
        }

        /// <summary>
        /// strData is the header line the caller has already read, and fi must be positioned just
        /// after it so the weights line can be read next.
        /// </summary>
        public void ReadSeriesHeader(StreamReader fi, string strData, int clsid)
        {
            string[] t;
            string name;
            //Read past header records containing series name and  time increment info
            int n = InputUtilities.ParseDataLine(strData, out t, out name, true);
            // Name is replaced whenever the parsed name is not empty, because the second test also
            // accepts a name made only of whitespace.
            if (!string.IsNullOrWhiteSpace(name) || !string.IsNullOrEmpty(name))
                Name = name;
            // At least six fields are needed. Each parse passes the current value as its fallback,
            // so a field that fails to parse keeps the earlier value.
            if (n > 5)
            {
                InType       = Parse.ParseInt(t[0], InType, "");
                // A positive InType means a line of weighting factors follows the header.
                IsWeighting  = InType > 0;
                RowCnt       = Parse.ParseInt(t[1], RowCnt, "");
                TimeScale    = Parse.ParseDblSafe(t[2], TimeScale, "");
                TimeOffset   = Parse.ParseDblSafe(t[3], TimeOffset, "");
                ValueScale   = Parse.ParseFltSafe(t[4], ValueScale, "");
                ValueOffset  = Parse.ParseFltSafe(t[5], ValueOffset, "");
            }
            else
                LimitedLogger.Log("Error parsing series header: {0}", strData);

            if (IsWeighting)
            {
                int colCnt = ColCnt;
                //Read in weighting factors for each column in series
                n = InputUtilities.ReadDataLine(fi, out t, out name);
                // Extra tokens are ignored. With too few, every weight becomes 1.0; for example,
                // three layers and two tokens give 1, 1, 1.
                if (t.Length >= colCnt)
                {
                    for (int l = 0; l < colCnt; l++)
                    {
                        Weights[l] = Parse.ParseDblSafe(t[l], Weights[l], "");
                    }
                }
                else
                {
                    LimitedLogger.Log("Error parsing weighting factors for series {0}", Name);
                    for (int l = 0; l < colCnt; l++)
                    {
                        Weights[l] = 1.0;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the format for WQ_SUNDAY inputs.
        /// </summary>
        /// <param name="model">The EFDC Model</param>
        /// <param name="layerCount">The number of layers in the WQ Sunday inputs.</param>
        /// <param name="filePath">Path for writing the output file.</param>
        public void Write_WQ_Sunday(Model model, DataSeriesType type, int layerCount, string filePath)
        {
            int l;
            // Default time format, replaced by the series' own TimeFormat when it has one.
            string plc = EFDC_Data.TimeFormat();

            filePath = EFDC_Data.CheckFilePath(filePath, "sunday.inp");

            try
            {
                // Only the file name is lowercased; the directory part is kept as given.
                using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    //Add headers to have the WQ inputs work in EFDC Explorer
                    fo.WriteLine("*  {0} - SUNDAY DATA - Version: {1}", "sunday.inp", EFDC_Data.Version);
                    fo.WriteLine("*  Project: {0}", model.ProjectTitle);
                    fo.WriteLine("*");
                    fo.WriteLine("*  NSUNDAY,TCSUNDAY, TASUNDAY,RMULADJ,ADDADJ");
                    // Values follow the order in the comment line above: row count, time scale,
                    // time offset, value scale, value offset.
                    fo.WriteLine("{0,14:D} {1,9:F3} {2,9:F4} {3,9:F4} {4,9:F4}",
                        RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset);

                    //Write data series 
                    for (int k = 0; k < RowCnt; k++)  //**For each time step 
                    {
                        TransportDataSeries fs = (TransportDataSeries)this;
                        if ((fs != null) && (fs.Name != ""))
                        {
                            // The inner loop resets k and runs it up to RowCnt, so the outer loop
                            // ends after one pass and each row is written once. A series with an
                            // empty Name gets the header and no rows.
                            k = 0;
                            while (k < fs.RowCnt)
                            {
                                if (!string.IsNullOrEmpty(fs.TimeFormat))
                                {
                                    // Builds a composite format such as "{0,14:F5}" from the
                                    // series time format.
                                    plc = "{0,14:" + fs.TimeFormat + "}";
                                }
                                fo.Write(plc, fs.Times[k]);
                                for (l = 0; l < fs.ColCnt; l++)
                                {
                                    fo.Write(" {0,9:" + fs.Formats[l] + "}", fs.Values[k, l]);
                                }
                                fo.WriteLine();
                                k++;
                            }
                        }  //End check if series is empty
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }

        /// <summary>
        /// Read WQ_SUNDAY       
        /// </summary>
        /// <param name="strPath">Path of the sunday.inp file or its folder</param>
        public void Read_WQ_SUNDAY(WaterQualityModule wq, DataSeriesType type, string strPath)
        {
            // Falls back to the file named in wq.WQC51[4] under strPath when the default
            // sunday.inp path does not exist.
            string plc = EFDC_Data.CheckFilePath(strPath, "sunday.inp");
            if (!File.Exists(plc))
                plc = Path.Combine(strPath, wq.WQC51[4]);
            if (File.Exists(plc))
            {
                //Load from sunday file
                string strData = "";
                string[] t = null;
                string[] pinric = null;
                LimitedLogger.Log($"Reading {plc}");
                try
                {
                    using (StreamReader fi = new StreamReader(
                        new FileStream(plc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        //Read Header, Get Data Format
                        do
                        {
                            // Skips blank and comment lines. A *FORMAT line supplies per-column
                            // formats from the text after its first eight characters. The first
                            // other line stays in strData as the series header.
                            strData = fi.ReadLine().Trim();
                            if (strData.ToUpper().StartsWith("*FORMAT"))
                                pinric = strData.Substring(8).Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        }
                        while ((!fi.EndOfStream) && ((String.IsNullOrEmpty(strData)) || (Parse.Comments.Contains(strData[0]))));

                        bool firstRead = true;
                        while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(strData))
                        {
                            // The header is parsed before SetFormats, so the formats apply to the
                            // row count that was just read.
                            ReadSeriesHeader(fi, firstRead, strData);                            
                            SetFormats(pinric);
                            // Parse Data Lines
                            for (int k = 0; k < RowCnt; k++)
                            {
                                strData = fi.ReadLine();
                                if (strData != null)
                                {
                                    t = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    // Times are kept in days; for example, TimeScale 1, offset 0
                                    // and a raw 43200 give 0.5, and TimeScale 86400 with a raw 1.5
                                    // gives 1.5.
                                    Times[k] = TimeScale * (Parse.ParseDblSafe(t[0]) + TimeOffset) / 86400.0;
                                    // Only the first two value tokens are read; column 1 is stored
                                    // as read.
                                    Values[k, 0] = Parse.ParseFltSafe(t[1]);
                                    Values[k, 1] = Parse.ParseFltSafe(t[2]);
                                    // Only column 0 gets the offset and scale: a raw 2 with offset
                                    // 1 and scale 0.5 gives (2+1)*0.5 = 1.5.
                                    Values[k, 0] = Parse.ParseFltSafe(((Values[k, 0] + ValueOffset) * ValueScale).ToString());
                                }
                            }
                            firstRead = false;                                
                        }
                        // The values are already converted, so the header is set to identity and
                        // later writes report no further scaling.
                        TimeScale = 86400.0;
                        TimeOffset = 0.0;
                        ValueOffset = 0.0F;
                        ValueScale = 1.0F;                            
                    } //End Using
                } //End Try
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(plc, ex, true);
                }
            }
            else
            {
                // A missing file is only logged; the series keeps its current data.
                LimitedLogger.Log("Error: File {0} does not exist!", Path.GetFileName(plc));
                return;
            }
        }

        /// <summary>
        /// The unit display updates when a series
        /// mass loading status is changed.
        /// </summary>
        public override void ChangeUnits()
        {
            // The concentration units are saved when mass loading is on, or on the first call, so
            // turning mass loading off restores each column's own units.
            if (m_massloading || ConcUnits == null)
                ConcUnits = Units.DeepClone();

            // Every type except Temperature resolves to kg/day.
            string dUnits = "kg/day";
            if (m_massloading)
            {
                switch (Type)
                {
                    case DataSeriesType.Temperature: dUnits = "joules/day"; break;
                    case DataSeriesType.Salinity:    dUnits = "kg/day";     break;
                    default:                         dUnits = "kg/day";     break;
                }
            }
            for (int k = 0; k < ColCnt; k++)
                Units[k] = m_massloading ? dUnits : ConcUnits[k];
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // The constructor rebuilds the layer labels for ColCnt layers, then CopyBaseTo copies
            // the base state into the new series.
            TransportDataSeries tSeries = new TransportDataSeries(Type, ColCnt, ID);
            CopyBaseTo(tSeries);
            return tSeries;
        }

        public string ColumnHeaders()
        {
            using (StringWriter sw = new StringWriter())
            {
                // For two layers this gives "*         TIME   LAYER_1   LAYER_2".
                sw.Write($"*{"TIME",13}");
                for (int k = 1; k <= m_ColCnt; k++)
                    sw.Write($" {"LAYER_" + k,9}");
                return sw.ToString();
            }
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // A zero or negative scale would make the header meaningless, so the defaults 86400
            // and 1 are written instead.
            if (TimeScale < Constants.EPSILON9)
                TimeScale = 86400.0d;
            if (ValueScale < Constants.EPSILON9)
                ValueScale = 1.0F;
            string tFormat = JulianTimeFormat();

            if (Type != DataSeriesType.SEDIMENT_FLUXES && !m_massloading) //EVRALIX SEDIMENT-FLUXES inputs exempt from normalization
                ConfirmWeighting(false);

            // Weighted output applies only to concentration series; a mass-loading series always
            // writes full columns. The leading header field records which layout follows.
            bool iw = (!m_massloading && IsWeighting);
            int m = (iw ? 1 : 0);
            // The final numeric field is the mass-loading flag, and the series name follows the
            // "!".
            fo.WriteLine($"{m,4:D} {RowCnt,9:D} {TimeScale,9:F3} {TimeOffset,9:F4} {ValueScale,9:F4} {ValueOffset,9:F4} {(m_massloading ? 1 : 0)} ! {Name}");

            int k;
            if (iw)
            {
                //Write weighting factors
                fo.Write($"{" ",14}");
                // The 14-space pad lines the weights up after the time column.
                for (k = 0; k < ColCnt; k++)
                    fo.Write($" {FormatWeight(Weights[k]),12}");
                fo.WriteLine();

                //Write series values - only one value per column
                for (int j = 0; j < RowCnt; j++)
                {
                    fo.Write(tFormat, Times[j]);
                    // The doubled braces build a format such as " {0,9:F3}", so each row holds one
                    // combined value in column 0's format.
                    fo.WriteLine($" {{0,9:{Formats[0]}}}", WeightedValue(j));
                }
                return;
            }

            //Else: All other series write all values in rows and columns
            for (int j = 0; j < RowCnt; j++)
            {
                // General layout: one row per time, holding one value per layer in that layer's
                // format.
                fo.Write(tFormat, Times[j]);
                for (k = 0; k < ColCnt; k++)
                    fo.Write($" {{0,9:{Formats[k]}}}", Values[j, k]);
                fo.WriteLine();
            }
        }
    }
}
