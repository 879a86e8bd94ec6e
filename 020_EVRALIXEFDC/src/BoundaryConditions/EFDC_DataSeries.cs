/*
 * Holds one tabular boundary-condition time series: a Times array with one entry per row and a
 * Values matrix with one row per time and one column per layer, plus per-column headers, formats,
 * units and weights. ReadFromFile reads RowCnt lines and hands them to
 * ParallelPartialSeriesProcess, which scales and offsets each time and value and, through
 * InitValueFormat and GetFormat, widens display precisions from the raw text. Setting RowCnt
 * resizes the arrays, and layer changes go through ResizeWCLayers or RedistributeBCSeries, which
 * spread each row's values over the new layer count. Query methods give per-layer statistics,
 * linear interpolation and row totals, and CloneSeries copies one series into another.
 */
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Parameter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    //Abstract Class for Any Time Series that is stored in tabular format.
    //Assumptions: All tables will have the first column as Time ( recorded in Julian date).
    //All other columns are values at different ids, layers, etc.
    //Date format and Value format are subject to change by the user.
    [Serializable()]
    public class EFDC_DataSeries
    {
        //Series Identification Section
        public int ID { get; set; }       //Series ID, corresponding to Ser_#, used to link the series tomodel boundary locations.
        
        [JsonProperty]
        public string Name { get; set; }  //Series Name, user defined name for the series.

        [JsonProperty]
        public DataSeriesType Type;                  //Series type, for internal use only.  Values are not persisted within model files.

        //Series Location Section
        [JsonProperty]
        public double Longitude;          //Location of the data as Longtitude and Latitude (for map display)
        [JsonProperty]
        public double Latitude;

        //Series Specification Section
        public double X;                  //Location of the data point, in UTM coordinates.
        public double Y;

        /// <summary>
        /// Interpolate in this class interpolates linearly whatever this value holds; CloneSeries
        /// copies it.
        /// </summary>
        public int InType;                //Interpolation index: 0 = Step and 1 = Linear

        /// <summary>
        /// When true, ParallelPartialSeriesProcess reads a single value per line and spreads it
        /// over the columns by Weights; CheckWeighting sets it from the data.
        /// </summary>
        public bool IsWeighting;          //Whether to use field data or computed weights
        public string[] Columns;          //Time Series Column headers.
        public string[] Formats;          //Value formats, used for display and output to the file.
        public string[] Units;            //User display units for the time series fields.
        /// <summary>
        /// One entry per column. ResizeWCLayers gives Flow series equal fractions that split a
        /// total and other types 1 each; CheckWeighting may set it to null.
        /// </summary>
        public double[] Weights;          //Distribution weights for each column.

        /// <summary>
        /// Kept at RowCnt entries by the RowCnt setter; parsed times are stored as (raw +
        /// TimeOffset) * TimeScale / 86400.
        /// </summary>
        public double[] Times;            //Times corresponding to the first column of the time series cleared as a public for curve fitting.
        /// <summary>
        /// Indexed [row, column] and sized RowCnt by ColCnt through the RowCnt setter and
        /// ResizeWCLayers.
        /// </summary>
        public float[,] Values;

        public int HeaderCnt;             //Number of header lines that are at the top of the old boundary conditions time series.
        public string TimeTitle = "Time"; //One can set up different title for users (Label in the application).
        /// <summary>
        /// GetFormat rebuilds this as "f" plus TimePrec, and JulianTimeFormat places it inside a
        /// composite format item.
        /// </summary>
        public string TimeFormat = "F4";  //One can set up different format for users (Label in the application).  Different to .GetCurrentTime, which sets up the exact precision that the user want.
        public int TimePrec = 4;          //Number of significant figures.

        /// <summary>
        /// Parsing multiplies by this and divides by 86400, so the default leaves times unchanged
        /// and 3600 turns hours into days (48 * 3600 / 86400 = 2). ReadFromFile resets this and the
        /// three fields below after each read, so they apply to one read only.
        /// </summary>
        public double TimeScale = 86400;  //Multiplying time scale for the time column (e.g., hour to day).
        public double TimeOffset = 0;     //Offset for the time column.
        /// <summary>
        /// Applied as (raw + ValueOffset) * ValueScale, offset first: raw 10, offset 2 and scale
        /// 0.5 give 6.
        /// </summary>
        public float ValueScale = 1;      //Multipling scale for all data columns (e.g, UTM length conversion).
        public float ValueOffset = 0;     //Offset for all data columns

        public double TMin;               //Minimum time to be accepted in the boundary condition.
        public double TMax;               //Maximum time to be accepted in the boundary condition

        protected int m_ClsCnt = 1;       //Number of classes.  The default is 1.
        protected int m_ColCnt = 1;       //Number of columns.
        /// <summary>
        /// CloneSeries and ReadFromFile assign this directly, which bypasses the array resize done
        /// by the RowCnt setter.
        /// </summary>
        protected int m_RowCnt = 0;       //Number of rows in the boundary condition.
        /// <summary>
        /// While 0, the default, RedistributeBCSeries returns without touching the series.
        /// </summary>
        protected int m_layerType;        //Layer type; 0 means no redistribution between layerings.
        protected float m_invalidflag = -999;  //Invalid flag for users.

        public int IOpt1 = 0;             //Miscellaneous field for a single array element space that is of the integer type.

        public float InvalidFlag
        {
            get { return m_invalidflag; }
            set { m_invalidflag = value; }
        }

        public Units BaseUnits;           //Base unit for the boundary conditions.  One can call this instead of the value units (which is a list) for unit conversions.

        /// <summary>
        /// The one-argument constructor sizes this to 11; CloneSeries shares the source array
        /// rather than copying it.
        /// </summary>
        public float[] MiscData;          //Extra storage space for special purpose series handling.
        /// <summary>
        /// While false, InvalidFlag aside, InitValueFormat returns all-zero precisions and both
        /// GetFormat overloads leave formats as they are, so parsing does not change any format.
        /// </summary>
        public bool UpdateFormat;         //Update layer format indicator

        /// <summary>
        /// Builds a one-column, zero-row series; Values and Times are only sized once RowCnt is
        /// set, through its setter.
        /// </summary>
        public EFDC_DataSeries(int idx)
        {
            Type = DataSeriesType.Notset;
            ID = idx;
            Name = string.Format("Series {0}", idx);
            m_RowCnt = 0;
            m_ColCnt = 1;

            Columns = new string[] { "Layer 1" };
            Units = new string[] { "-" };
            Formats = new string[] { "F3" };

            //The total misc data will be defined as 11
            MiscData = new float[11];
        }

        /// <summary>
        /// Rescales each row of a weighted Flow series so column j becomes the row total times
        /// Weights[j]. With weights 0.25 and 0.75, a row 2, 6 sums to 8 and stays 2, 6, while a row
        /// 4, 0 becomes 1, 3. Unweighted series and other types are left unchanged.
        /// </summary>
        public void UpdateFlowWeighting()
        {
            if (!IsWeighting)
            {
                return;
            }
            if (Type != DataSeriesType.Flow)
            {
                return;
            }

            // The row sum is taken in full before any column of that row is overwritten, since
            // each new value depends on the old total.
            for (int i = 0; i < RowCnt; i++)
            {
                float fSum = 0;
                for (int j = 0; j < ColCnt; j++)
                {
                    fSum += Values[i, j];
                }
                for (int j = 0; j < ColCnt; j++)
                {
                    Values[i, j] = (float)(fSum * Weights[j]);
                }
            }

        }

        /// <summary>
        /// Reports whether sample i is needed to cover the window Date1..Date2: it lies inside, or
        /// it is the last sample before Date1 with a next sample past Date1, or the first after
        /// Date2 with a previous one before Date2. With times 1, 3, 5 and window 2..4, index 0
        /// passes the second test and index 2 the third. cnt bounds the look-ahead and must not
        /// exceed times.Length.
        /// </summary>
        public static bool TimeValidInRange(double[] times, int i, int cnt, double Date1, double Date2)
        {
            if ((times[i] >= Date1) && (times[i] <= Date2))
            {
                return true;
            }

            if ((times[i] < Date1) && (i < cnt - 1) && (times[i + 1] > Date1))
            {
                return true;
            }

            if ((times[i] > Date2) && (i > 0) && (times[i - 1] < Date2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a series type to a display title and a pair of units, taking the units from the
        /// model's matching parameter when it has one and otherwise a fixed pair per type; that
        /// parameter is returned, or null. Control sets only a fixed title, WaterQuality sets only
        /// units and leaves the title empty, and unmatched types get the hydraulic structure title.
        /// Control and unmatched types keep the length units assigned before the switch.
        /// </summary>
        public static Parameter.Parameter SeriesQuantity(Model model, DataSeriesType type, out string title, out Units[] m_units)
        {
            title = "";
            Parameter.Parameter param = null;
            m_units = param != null ? param.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            switch (type)
            {
                case DataSeriesType.Dye:
                    title = Parameters.Dye.GetDescription();                    
                    param = model.GetParameter(Parameters.Dye);
                    m_units = param != null ? param.Units : new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                case DataSeriesType.Flow:
                    title = Parameters.VelFlow.GetDescription();                 
                    param = model.GetParameter(Parameters.VelFlow);
                    m_units = param != null ? param.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                    break;
                case DataSeriesType.Salinity:
                    title = Parameters.Salinity.GetDescription();                   
                    param = model.GetParameter(Parameters.Salinity);
                    m_units = param != null ? param.Units : new Units[] { new UnitSalinityPPT(), new UnitSalinityPPT() };
                    break;
                case DataSeriesType.Temp:               
                    title = Parameters.Temperature.GetDescription();                   
                    param = model.GetParameter(Parameters.Temperature);
                    m_units = param != null ? param.Units : new Units[] { new UnitTemperatureCelsius(), new UnitTemperatureFahrenheit() };
                    break;
                case DataSeriesType.Wind:
                    title = Parameters.WindSpeed.GetDescription();                   
                    param = model.GetParameter(Parameters.WindSpeed);
                    m_units = param != null ? param.Units : new Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedFootPerSecond() };                    
                    break;
                case DataSeriesType.Level:               
                    title = Parameters.WaterElevation.GetDescription();                   
                    param = model.GetParameter(Parameters.WaterElevation);
                    m_units = param != null ? param.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
                    break;
                case DataSeriesType.Atmospheric:                
                    title = Parameters.ASER.GetDescription();                    
                    param = model.GetParameter(Parameters.ASER);
                    m_units = param != null ? param.Units : new Units[] { new UnitPressureMillibar(), new UnitPressureMillibar() };
                    break;
                case DataSeriesType.Cohesive:              
                    title = Parameters.SED.GetDescription();                   
                    param = model.GetParameter(Parameters.SED);
                    m_units = param != null ? param.Units : new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                case DataSeriesType.NonCohesive:              
                    title = Parameters.SND.GetDescription();                    
                    param = model.GetParameter(Parameters.SND);
                    m_units = param != null ? param.Units : new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                // The three toxic types share one parameter, one title and one fallback unit pair.
                case DataSeriesType.Toxics:
                case DataSeriesType.ToxWet:
                case DataSeriesType.ToxDry:
                    title = Parameters.Toxics.GetDescription();                    
                    param = model.GetParameter(Parameters.Toxics);
                    m_units = param != null ? param.Units : new Units[] { new UnitDensityMicrogramPerLiter(), new UnitFluxPoundPerSecondPerFoot() };
                    break;
                case DataSeriesType.Ice:                
                    title = Parameters.IceThickness.GetDescription();                    
                    param = model.GetParameter(Parameters.IceThickness);
                    m_units = param != null ? param.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
                    break;
                case DataSeriesType.Control:
                    title = "Constituent";
                    break;
                case DataSeriesType.GroundWater:
                    title = Parameters.Groundwater.GetDescription();                
                    param = model.GetParameter(Parameters.Groundwater);
                    m_units = param != null ? param.Units : new Units[] { new UnitDimensionless(), new UnitDimensionless() };
                    break;
                case DataSeriesType.WaterQuality:                    
                    m_units = param != null ? param.Units : new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
                    break;
                default:
                    title = "Operation rules for hydraulic structure control";
                    break;
            }

            return param;

        }

        /// <summary>
        /// Sets only ID and Name, so Columns, Units, Formats and MiscData stay null and Type keeps
        /// its default enum value, unlike the one-argument constructor.
        /// </summary>
        public EFDC_DataSeries(int id_, string name_)
        {
            ID = id_;
            Name = name_;
        }

        public virtual int ClassCnt
        {
            get { return m_ClsCnt; }
            set { m_ClsCnt = value; }
        }

        /// <summary>
        /// Setting a new count resizes Values to count by ColCnt and Times to count; setting the
        /// current count does nothing.
        /// </summary>
        public virtual int RowCnt
        {
            get { return m_RowCnt; }
            set
            {
                if (m_RowCnt == value)
                {
                    return;
                }
                m_RowCnt = value;
                ArrayResize.Resize2D<float>(ref Values, m_RowCnt, m_ColCnt);
                ArrayResize.Resize1D<double>(ref Times, m_RowCnt);
            }
        }

        /// <summary>
        /// ResizeWCLayers runs while m_ColCnt still holds the old count, which it reads to choose
        /// between merging and spreading values. For the types ResizeWCLayers skips, only the
        /// stored count changes here.
        /// </summary>
        public virtual int ColCnt
        {
            get { return m_ColCnt; }
            set
            {
                if (m_ColCnt == value)
                {
                    return;
                }
                ResizeWCLayers(value);
                m_ColCnt = value;
            }
        }
        
        /// <summary>
        /// Changes the layer count to KC: each row's old columns are summed, scaled by a ratio and
        /// copied into every new column, then Columns, Formats and Units are rebuilt with "Layer n"
        /// headers and the first old format and unit. A KC of 0 and the listed non-layered types
        /// return with nothing changed, and an unchanged count only resets weights and headers.
        /// </summary>
        public virtual void ResizeWCLayers(int KC)
        {
            if (Type == DataSeriesType.WithdrawReturn || Type == DataSeriesType.Structure ||
                Type == DataSeriesType.Wind || Type == DataSeriesType.Atmospheric || Type == DataSeriesType.Ice ||
                Type == DataSeriesType.Vegetation || Type == DataSeriesType.GroundWater
                || Type == DataSeriesType.Control
                || Type == DataSeriesType.Harmonic || Type == DataSeriesType.ToxWet)
            {
                return;
            }

            if (KC == 0)
            { return; }

            ArrayResize.Resize1D(ref Weights, KC);

            // Flow splits a total over the new layers (1/KC), other types divide by the old count
            // to average the old layers, and Level keeps the plain sum. Three old layers 2, 4, 6
            // going to two give Flow 6, 6, a concentration 4, 4 and Level 12, 12.
            double fRatio = 1.0 / KC;
            if (Type == DataSeriesType.Flow)
            {
                fRatio = 1.0 / KC;
            }
            else
            {
                fRatio = 1.0 / m_ColCnt;
            }

            if (Type == DataSeriesType.Level)
            {
                fRatio = 1;
            }

            if (double.IsNaN(fRatio))
                fRatio = 1;


            // Flow weights sum to 1 across the new layers; other types weight every layer by 1.
            if (Type == DataSeriesType.Flow)
            {
                for (int i = 0; i < KC; i++)
                {
                    Weights[i] = fRatio;
                }
            }
            else
            {
                for (int i = 0; i < KC; i++)
                {
                    Weights[i] = 1;
                }
            }

            // Shrinking: the total is built in column 0 before the array is cut, and the bounds
            // checks skip indexes past the array's real size.
            if (m_ColCnt > KC)
            {
                if ((Values != null))
                {
                    for (int i = 0; i < m_RowCnt; i++)
                    {
                        if (i < Values.GetLength(0))
                        {
                            //Total the numbers in old layer-it
                            for (int j = 1; j < m_ColCnt; j++)
                            {
                                if (j < Values.GetLength(1))
                                {
                                    Values[i, 0] += Values[i, j];
                                }
                            }

                            //Assign the total to the first column
                            Values[i, 0] = (float)(Values[i, 0] * fRatio);

                            //Distribute in each layer
                            for (int j = 1; j < KC; j++)
                            {
                                if (j < Values.GetLength(1))
                                {
                                    Values[i, j] = Values[i, 0];
                                }
                            }
                        }
                    }
                }

                // The resize comes after the merge so trailing columns are dropped only once their
                // values are folded into column 0.
                ArrayResize.Resize2D<float>(ref Values, m_RowCnt, KC);
            }
            else if (m_ColCnt < KC)//Proportional to the new number of layers
            {
                // Growing: the array is widened first so the new columns exist to receive the
                // copied value.
                ArrayResize.Resize2D<float>(ref Values, m_RowCnt, KC);
                for (int i = 0; i < m_RowCnt; i++)
                {
                    //Sum the existing values
                    for (int j = 1; j < m_ColCnt; j++)
                    {
                        Values[i, 0] += Values[i, j];
                    }

                    Values[i, 0] = (float)(Values[i, 0] * fRatio);

                    //Distribute in each top layer
                    for (int j = 1; j < KC; j++)
                    {
                        Values[i, j] = Values[i, 0];
                    }
                }
            }

            m_ColCnt = KC;
            // The first format and unit are captured before the arrays are replaced, with defaults
            // when they are missing.
            string format = Formats != null && Formats.Length > 0 ? Formats[0] : "F3";
            string unit = Units != null && Units.Length > 0 ? Units[0] : "mg/L";

            // All three arrays are replaced even when the count is unchanged, so custom headers
            // are reset to "Layer n".
            Columns = new string[m_ColCnt];
            Formats = new string[m_ColCnt];
            Units = new string[m_ColCnt];

            for (int i = 0; i < m_ColCnt; i++)
            {
                Columns[i] = string.Format("Layer {0}", i + 1);
                Formats[i] = format;
                Units[i] = unit;
            }

        }

        /// <summary>
        /// Fills whichever location pair is missing from the other, treating zero as missing.
        /// Geographic to UTM uses the given zone and truncates X and Y to whole units; UTM to
        /// geographic needs a zone in -60..60 other than 0 and rounds to three decimals. When both
        /// pairs are set, or both are zero, nothing changes.
        /// </summary>
        public void UpdateCoordinate(int utmZone)
        {
            var proj = new Projection();
            proj.Zone = utmZone;

            if (Longitude != 0 && Latitude != 0)
            {
                if (X == 0 || Y == 0)
                {
                    proj.Geo_2_UTM(Longitude, Latitude, out X, out Y);
                    X = (int)X;
                    Y = (int)Y;
                }
            }
            if (X != 0 && Y != 0)
            {
                if (Longitude == 0 || Latitude == 0)
                {
                    if (utmZone == 0)
                    {
                        utmZone = Projection.UtmZone(Longitude, Latitude);
                    }
                    if (utmZone != 0 && utmZone >= -60 && utmZone <= 60)
                    {
                        proj.UTM_2_Geo(X, Y, out Longitude, out Latitude);
                        Longitude = Math.Round(Longitude, 3);
                        Latitude = Math.Round(Latitude, 3);
                    }                    
                }
            }
        }

        /// <summary>
        /// Parses lines startIdx up to endIdx - 1 into the same rows of Times and Values, so both
        /// arrays must already hold at least endIdx rows. Each line is split on
        /// StringConstants.Separators; the first token is the time and the rest are values, each
        /// shifted by its offset and multiplied by its scale. A null line leaves its row as it was.
        /// For the first 100 rows the raw value text also widens the column formats.
        /// </summary>
        public void ParallelPartialSeriesProcess(string[] strLines, int startIdx, int endIdx)
        {
            string strLine = "";
            string[] datLine;

            float fVal = 0;
            
            int[] valPrec = InitValueFormat();
            int decE = 0;

            for (int i = startIdx; i < endIdx; i++)
            {
                //Find the first valid line
                strLine = strLines[i];

                if (strLine == null)
                {
                    continue;
                }
                datLine = strLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // Weighted mode reads one value and writes Weights[j] times it into every column,
                // so with weights 0.2 and 0.8 a flow of 10 becomes 2 and 8. Lines with fewer than
                // two tokens are skipped.
                if (IsWeighting)
                {
                    if (datLine.Length > 1)
                    {
                        Times[i] = Utilities.ParseDblSafe(datLine[0], Times[i]); //Time
                        // Raw time 12 with offset 0 and scale 3600 is stored as 0.5.
                        Times[i] = (Times[i] + TimeOffset) * TimeScale / 86400;
                        
                        fVal = Utilities.ParseFltSafe(datLine[1], fVal); //Flow
                        fVal = (float)((fVal + ValueOffset) * ValueScale);

                        if (i < 100)
                        {
                            GetFormat(datLine[1].ToString(), decE, valPrec[0], ref Formats[0]);
                        }

                        for (int j = m_ColCnt - 1; j >= 0; j--)
                        {
                            Values[i, j] = (float)(Weights[j] * fVal);
                        }
                    }
                }
                else
                {
                    // An empty line leaves its row as it was.
                    if (datLine.Length == 0)
                    { continue; }
                    Times[i] = Utilities.ParseDblSafe(datLine[0], Times[i]); //Time
                    Times[i] = (Times[i] + TimeOffset) * TimeScale / 86400;
                  
                    // Tokens past ColCnt are ignored, and a short line leaves its remaining
                    // columns unchanged.
                    for (int j = 0; j < m_ColCnt && j < datLine.Length - 1; j++)
                    {
                        // A failed TryParse sets fVal to 0, so an unparsable value is stored as (0
                        // + ValueOffset) * ValueScale.
                        float.TryParse(datLine[j + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fVal);  //Value
                        Values[i, j] = (float)((fVal + ValueOffset) * ValueScale);
                        if (i < 100)
                        {
                            GetFormat(datLine[j + 1].ToString(), decE, valPrec[j], ref Formats[j]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counts the characters after the first dot: "12.345" gives 3, and "12" gives 0, as does
        /// ".5", since a dot at index 0 is not counted. Every character after the dot counts, so
        /// "1.5E-05" gives 5.
        /// </summary>
        public int GetDecimalCount(string item)
        {
            int findIdx = item.IndexOf(".");
            int decLen = 0;

            if (findIdx > 0)
            {
                decLen = item.Length - findIdx - 1;
            }
            return decLen;
        }
        /// <summary>
        /// Reads each column's precision from its current format: "F4" gives 4, and an exponential
        /// format gives the position of E minus 2, so "0.000e0" gives 3. Missing or one-character
        /// formats give 3, and any exception, such as Formats being shorter than ColCnt, resets
        /// every column to 3. With UpdateFormat false all entries are 0.
        /// </summary>
        public int[] InitValueFormat()
        {
            int[] valPrec = new int[m_ColCnt];
            try
            {
                if (UpdateFormat)
                {
                    for (int i = 0; i < m_ColCnt; i++)
                    {
                        valPrec[i] = 3;
                        if (Formats[i] != null && Formats[i].Length > 1)
                        {
                            if (Formats[i].ToUpper().IndexOf("E") > 0)
                            {
                                valPrec[i] = Formats[i].ToUpper().IndexOf("E") - 2;
                            }
                            else
                            {
                                int.TryParse(Formats[i].Substring(1, Formats[i].Length - 1), out valPrec[i]); //Precision of value column
                            }
                        }
                    }
                }
            }
            catch
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    valPrec[i] = 3;
                }                
            }
            return valPrec;
        }

        /// <summary>
        /// Scans up to the first 100 rows to set TimePrec and TimeFormat from the decimals in each
        /// time's string form, capped at 6. When isValueFormat is set it also widens each column's
        /// format from its values, taken for ConcentrationDataSeries from its three-dimensional
        /// array at class clsId. valPrec needs ColCnt entries. A Flow series with fewer than 1000
        /// rows whose largest nonzero absolute row total is at most 0.001 then gets an exponential
        /// format in every column.
        /// </summary>
        public void GetFormat(int[] valPrec, bool isValueFormat = false, int clsId = 0)
        {
            if (!UpdateFormat)
            {
                return;
            }
            //use the top 100 records , if record count is less than 100, use the whole
            int timePrec = TimePrec;
            int cntCheck = m_RowCnt > 100 ? 100 : m_RowCnt;
            int decLen = 0;
            int decE = 0;
            // The pattern test yields null for other series, and conValues is only read in the
            // ConcentrationDataSeries branch.
            float[,,] conValues = (this as object) is ConcentrationDataSeries cds ? cds.Values : null;
            for (int i = 0; i < cntCheck; i++)
            {

                if (i == 0)
                {
                    // Row 0 sets the starting precision even below the old TimePrec, and later
                    // rows can only raise it: times 1.5, 2.25, 3 give "f1" and then "f2".
                    timePrec = GetDecimalCount(Times[i].ToString());                    
                    TimePrec = timePrec > 6 ? 6 : timePrec;
                    TimeFormat = "f" + TimePrec.ToString();
                }

                if (GetDecimalCount(Times[i].ToString()) > timePrec)
                {
                    decLen = GetDecimalCount(Times[i].ToString());
                    TimePrec = Math.Max(TimePrec, decLen);
                    TimePrec = TimePrec > 6 ? 6 : TimePrec;
                    TimeFormat = "f" + TimePrec.ToString();
                }

                if (isValueFormat)
                {
                    for (int j = 0; j < m_ColCnt; j++)
                    {
                        if (this is ConcentrationDataSeries)
                        {
                            GetFormat(conValues[clsId, i, j].ToString(), decE, valPrec[j], ref Formats[j]);
                        }
                        else if (this != null)
                        {
                            GetFormat(Values[i, j].ToString(), decE, valPrec[j], ref Formats[j]); //Do not deal with negative value in check.
                        }
                    }
                }
            }

            if (Type == DataSeriesType.Flow)
            {
                bool isMarine = false;
                double maxVal = -1;
                double temp = 0;

                // Series with 1000 rows or more skip the magnitude scan and keep the formats set
                // above.
                if (RowCnt < 1000)
                {
                    for (int i = 0; i < RowCnt; i++)
                    {
                        temp = 0;
                        for (int j = 0; j < ColCnt; j++)
                        {
                            temp += Values[i, j];
                        }
                        temp = Math.Abs(temp);
                        if (temp > maxVal && temp != 0)
                        {
                            maxVal = temp;
                        }
                    }
                    if (maxVal > 0 && maxVal <= 0.001)
                    {
                        isMarine = true;
                    }
                }
                if (isMarine)
                {
                    for (int i = 0; i < m_ColCnt; i++)
                    {
                        Formats[i] = "0.0####e-0";
                    }
                }
            }
        }
        /// <summary>
        /// Builds a custom numeric format with decE zeros after the point, so 2 gives "0.00e0"; a
        /// decE of 0 or less gives "e".
        /// </summary>
        private string GetExponentialFormat(int decE)
        {
            if (decE > 0)
            {
                string expForm = "0.";
                for (int i = 0; i < decE; i++)
                {
                    expForm += "0";
                }
                expForm += "e0";
                return expForm;
            }
            else
            {
                return "e";
            }
        }
        /// <summary>
        /// Widens one column's format from the text of a single value. Text with an E after its
        /// first character becomes an exponential format sized to the digits between the dot and
        /// the E, so "1.25E-03" gives "0.00e0", unless the current format already holds "#E". decE
        /// is passed by value, so no width carries over between calls.
        /// </summary>
        public void GetFormat(string item, int decE, int valPrec, ref string format)
        {
            //There are values with no fractional part on the lateral inflow time series file, but ASER can be decimal.
            if (UpdateFormat)
            {
                int dotIdx = GetDecimalCount(item);
                if (item.ToUpper().IndexOf("E") > 0)
                {
                    var diff = item.ToUpper().IndexOf("E") - item.IndexOf(".") - 1;
                    if (diff > decE && format.ToUpper().IndexOf("#E") < 0)
                    {
                        decE = diff;
                        format = GetExponentialFormat(decE);
                    }

                }
                else
                {
                    // A fixed format only grows past the column's stored precision when the
                    // current format is fixed; otherwise the stored precision is used, or the
                    // current fixed precision if that is larger.
                    int curPrec = 0;
                    // With stored precision 3 and current format "f2", "1.2345" gives "f4" and
                    // "1.5" gives "f3"; under an exponential current format, "1.2345" gives "f3".
                    if (format.ToUpper().IndexOf("F") >= 0)
                    {
                        int.TryParse(format.Substring(format.ToUpper().IndexOf("F") + 1), out curPrec);
                    }
                    if (dotIdx > valPrec && format.ToUpper().IndexOf("F") >= 0 )
                    {
                        format = string.Format("f{0}", Math.Max(dotIdx, curPrec));
                    }
                    else
                    {
                        format = string.Format("f{0}", Math.Max(valPrec, curPrec));
                    }
                }
            }

        }

        /// <summary>
        /// Prints the file name and a line number for an early end of input; the cast needs the
        /// reader to be built on a FileStream and throws InvalidCastException otherwise.
        /// </summary>
        private void ShowReport(StreamReader fi, int iline)
        {
            FileStream fs = (FileStream)fi.BaseStream;
            string fileName = Path.GetFileName(fs.Name);
            Console.WriteLine("Warning: Mismatch found at line {0} in the file: {1}", iline, fileName);
        }

        /// <summary>
        /// Reads RowCnt lines from the reader's current position, so any header must already be
        /// consumed and Values and Times must already be sized to RowCnt. After parsing, the scale
        /// and offset fields return to neutral values, so they must be set again before each read.
        /// </summary>
        public virtual void ReadFromFile(StreamReader fi)
        {
            string[] strLines = new string[m_RowCnt];

            int[] valPrec = new int[m_ColCnt];

            for (int i = 0; i < m_RowCnt; i++)
            {
                if (fi.EndOfStream)
                {
                    // On early end of file, the row count drops to i, the number of lines that
                    // were read. Values and Times are not shrunk.
                    m_RowCnt = i;
                    // i + 1 is the 1-based position, within this block, of the first line that was
                    // missing.
                    ShowReport(fi, i + 1);
                    break;
                }
                strLines[i] = fi.ReadLine();
            }

            ParallelPartialSeriesProcess(strLines, 0, m_RowCnt);
            TimeScale = 86400;
            TimeOffset = 0;

            ValueScale = 1;
            ValueOffset = 0;
        }

        /// <summary>
        /// Runs the same small-magnitude test as the end of GetFormat, but for any type and row
        /// count and whatever UpdateFormat holds: if the largest nonzero absolute row total is at
        /// most 0.001, every column gets an exponential format. A largest row total of 0.0005
        /// qualifies; all-zero data leaves maxVal at -1 and the formats unchanged.
        /// </summary>
        public virtual void checkFormat()
        {
            float maxVal = -1;
            float temp = 0;

            for (int i = 0; i < m_RowCnt; i++)
            {
                temp = 0;
                for (int j = 0; j < m_ColCnt; j++)
                {
                    temp += Values[i, j];
                }
                temp = Math.Abs(temp);
                if (temp > maxVal && temp != 0)
                {
                    maxVal = temp;
                }
            }
            if (maxVal > 0 && maxVal <= 0.001)
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    Formats[i] = "0.0####e-0";
                }
            }
        }

        /// <summary>
        /// Averages the per-column means from Statistics over the time window: column means 2 and 4
        /// give 3. A column with no valid samples adds 0 but still counts in the divisor.
        /// </summary>
        public float LayerAverage(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            double[][][] stat = Statistics(time1, time2);
            int n = 0;
            double result = 0;

            for (int k = 0; k < m_ColCnt; k++)
            {
                if (stat[n][k][0] > 0)
                {
                    result += stat[n][k][2] / stat[n][k][0];
                }
            }                  
            return (float)result / m_ColCnt;
        }

        /// <summary>
        /// Sums the per-column means from Statistics rather than the raw values, so column means 2
        /// and 4 give 6.
        /// </summary>
        public float LayerTotal(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            double[][][] stat = Statistics(time1, time2);
            int n = 0;
            double result = 0;

            for (int k = 0; k < m_ColCnt; k++)
            {
                if (stat[n][k][0] > 0)
                {
                    result += stat[n][k][2] / stat[n][k][0];
                }
            }
            return (float)(result);
        }
        
        /// <summary>
        /// Returns one class holding five numbers per column over rows whose time lies in
        /// time1..time2 inclusive: [0] valid count, [1] count of NaN or -999 entries, [2] sum, [3]
        /// minimum and [4] maximum. The first valid value seeds the minimum and maximum, so both
        /// stay 0 for a column with none. A null Values counts every row in the window as invalid.
        /// </summary>
        public virtual double[][][] Statistics(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            //For each layer
            int cnt = 1;

            double[][][] result = new double[cnt][][];
            int n = 0;
            result[n] = new double[m_ColCnt][];

            for (int k = 0; k < m_ColCnt; k++)
            {
                result[n][k] = new double[5];
                Array.Clear(result[n][k], 0, 5);
                for (int i = 0; i < m_RowCnt; i++)
                {
                    if ((Times[i] >= time1) && (Times[i] <= time2))
                    {
                        if (Values == null || float.IsNaN(Values[i, k]) || Values[i, k] == -999f)
                        {
                            result[n][k][1]++;
                            continue;
                        }
                        result[n][k][0]++;
                        result[n][k][2] += Values[i, k];
                        if (result[n][k][0] < 2 || result[n][k][3] > Values[i, k])
                        {
                            result[n][k][3] = Values[i, k];
                        }
                        if (result[n][k][0] < 2 || result[n][k][4] < Values[i, k])
                        {
                            result[n][k][4] = Values[i, k];
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the first time is at or before t1 and the time at row RowCnt - 1 is at or
        /// after t2; fewer than two stored times give false.
        /// </summary>
        public bool IsCovering(double t1, double t2)
        {
            if (Times == null || Times.Length < 2)
            {
                return false;
            }
            return (Times[0] <= t1 && Times[m_RowCnt - 1] >= t2);
        }

        //Linear interpolation Target time into the series for a given ID and layer.
        //Return values for every state variables.
        public virtual double[] Interpolate(double time, int clsId, Model model = null)
        {
            // Times outside Times[0]..Times[RowCnt - 1] give null; inside, the first bracketing
            // pair is used, and at a time shared by two intervals both give the same value.
            if ((Times == null) || (Times.Length == 0))
            {
                return null;
            }

            if (time < Times[0] || time > Times[m_RowCnt - 1])
            {
                return null;
            }

            double[] result = new double[m_ColCnt];

            //Identify the proper rows
            for (int j = 0; j < m_RowCnt - 1; j++)
            {
                if (time >= Times[j] && time <= Times[j + 1])
                {
                    // Two rows whose times differ by under 1E-9 take their midpoint. Times 1 and 3
                    // with values 10 and 20 at time 2.5 give fraction 0.75 and 17.5.
                    double dis = (Times[j + 1] - Times[j]);
                    if (Math.Abs(dis) < 1.0E-9)
                    {
                        dis = 0.5;
                    }
                    else
                    {
                        dis = (time - Times[j]) / dis;
                    }

                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        result[k] = Values[j, k] + dis * (Values[j + 1, k] - Values[j, k]);
                    }
                    return result;
                }
            }

            return null;

        }

        //Linear interploate target time into the series for a for a target ID
        public virtual double InterpolateTotal(double time, int clsId)
        {
            // Sums the interpolated columns, with NaN marking a time outside the series.
            double[] vals = Interpolate(time, clsId);

            if (vals == null)
            {
                return double.NaN;
            }

            double result = 0;
            for (int i = 0; i < m_ColCnt; i++)
            {
                result += vals[i];
            }

            return result;

        }

        /// <summary>
        /// Decides whether every row is one fixed split of its total and, if so, stores that split
        /// in Weights with IsWeighting true. The first row whose nonzero entries sum to at least
        /// tol in magnitude sets each weight to its value over the row sum, or over the mean of the
        /// nonzero entries when isTotal is false; every later row with a nonzero sum must match
        /// within tol or weighting is turned off. Rows 2, 6 and 1, 3 give weights 0.25 and 0.75; a
        /// further row 5, 5 clears them.
        /// </summary>
        public virtual void CheckWeighting(bool isTotal, int clsId = -1, double tol = 0.000001)
        {
            IsWeighting = false;
            Weights = null;            

            //Check for zero flows.  In this case all weights are equal
            bool all0 = true;

            double sumWeight;
            double sumLayer;
            double sumTol;
            double weight;
            bool weightByValue = true;
            for (int i = 0; i < m_RowCnt; i++)
            {
                sumWeight = 0;
                sumLayer = 0;
                for (int j = 0; j < m_ColCnt; j++)
                {
                    if (Math.Abs(Values[i, j]) < 1E-9)
                    {
                        continue;
                    }
                    sumWeight += Values[i, j];
                    sumLayer++;
                    all0 = false;
                }

                if (!isTotal && sumLayer > 0)
                {
                    sumWeight /= sumLayer;
                }
                //Save weights.  They must be consistent when comparing values in each timestep
                sumTol = sumWeight == 0 ? 1.0 : 1.0 / sumWeight;

                // weightByValue lets this branch run only once, so weights cleared by a mismatch
                // are never rebuilt from a later row.
                if (weightByValue && !IsWeighting && Math.Abs(sumWeight) >= tol)
                {
                    IsWeighting = true;
                    Weights = new double[m_ColCnt];
                    for (int j = 0; j < m_ColCnt; j++)
                    {
                        Weights[j] = sumTol * Values[i, j];
                    }
                    weightByValue = false;
                }
                else
                {
                    for (int j = 0; j < m_ColCnt; j++)
                    {
                        weight = sumTol * Values[i, j];
                        if (Weights != null && sumWeight != 0 && Math.Abs(Weights[j] - weight) > tol)
                        {
                            IsWeighting = false;
                            Weights = null;
                        }
                    }

                }
            }
            if (!all0)
                return;

            //If all values are 0 then set up equal weights
            IsWeighting = true;
            Weights = new double[m_ColCnt];
            // All-zero data gets an equal split: 1/ColCnt each when values are totals and 1 each
            // otherwise, so four columns give 0.25 or 1.
            weight = isTotal ? 1.0 / m_ColCnt : 1;
            for (int j = 0; j < m_ColCnt; j++)
            {
                Weights[j] = weight;
            }
        }

        //Redistribute this boundary condition data from the old to the new vertical layering.
        //Values each time (and variable) are on different layers: Rows are for Time and Columns are for variables.
        //oldKC, oldDZC: vertical layering in the old layerig. The surface later staarts from the bottom
        public bool RedistributeBCSeries(int oldKC, float[] oldDZC, int newKC, float[] newDZC, int clsId = -1,
                                         double tol = 0.000001)
        {
            //Do not re-allocate memory here
            if (m_layerType == 0)
                return true;

            // RedistributeProfile replaces Values and m_ColCnt; headers, formats and units are
            // rebuilt afterwards, and the result is true on this path.
            RedistributeProfile(oldKC, oldDZC, newKC, newDZC, tol);

            //Change valiable name and units
            string[] Cols = new string[newKC];
            string[] Fmts = new string[newKC];
            string[] Unts = new string[newKC];

            for (int i = 0; i < newKC; i++)
            {
                // Existing entries keep their text and are not renumbered, so with 2 old and 3 new
                // layers layer 3 copies layer 1's header. Columns, Formats and Units need at least
                // min(oldKC, newKC) entries.
                Cols[i] = i < oldKC ? Columns[i] : Columns[0];
                Fmts[i] = i < oldKC ? Formats[i] : Formats[0];
                Unts[i] = i < oldKC ? Units[i] : Units[0];
            }

            Columns = Cols;
            Formats = Fmts;
            Units = Unts;
            m_ColCnt = newKC;
            return true;
        }

        /// <summary>
        /// Maps each row from oldKC to newKC layers using the thicknesses oldDZC and newDZC,
        /// stacked from the bottom. A weighted Flow series gives each new layer newDZC[k] times the
        /// old row sum and sets matching Weights; otherwise the old profile is interpolated at each
        /// new layer midpoint by RedistributeLayers.InterpolateVerticalProfile. Each row is then
        /// scaled so its Flow sum, or for other types its thickness-weighted sum, matches the old
        /// row.
        /// </summary>
        protected virtual void RedistributeProfile(int oldKC, float[] oldDZC, int newKC, float[] newDZC, double tol = 0.000001)
        {
            float[,] val = new float[m_RowCnt, newKC];

            //for each time 
            for (int i = 0; i < m_RowCnt; i++) //row (time)
            {
                //Copy the old profile with new layer layers
                List<float> oldY = new List<float>();
                List<double> oldX = new List<double>();

                float vOld = 0;
                float y = 0;
                float dz;
                float val0;
                float x = 0;
                float flow0 = 0;

                y = 0;
                x = 0;
                // The bottom point at height 0 repeats the first layer's value, and after the loop
                // a top point repeats the last value read, so the profile stays flat beyond the
                // outer midpoints.
                val0 = Values[i, 0];
                oldY.Add(y);
                oldX.Add(val0);
                float val1;
                for (int k = 0; k < oldKC; k++) //col
                {
                    dz = oldDZC[k];
                    // Layers with NaN thickness are skipped; float.Equals, unlike ==, matches NaN.
                    if (dz.Equals(float.NaN))
                    {
                        continue;
                    }
                    // y advances half a layer to the midpoint where the value is placed, then the
                    // other half to the layer top.
                    y += dz / 2; //bottom
                    oldY.Add(y);
                    val0 = Values[i, k];
                    oldX.Add(val0);
                    vOld += val0;
                    flow0 += dz * val0;
                    y += dz / 2; //top
                }
                oldY.Add(y);
                oldX.Add(val0);

                val0 = 0;
                val1 = 0;
                List<float> y1 = new List<float>();
                List<double> x1 = new List<double>();

                // Weights are rebuilt on every row, so the values set for the last row remain.
                if (IsWeighting)
                    Weights = new double[newKC];

                y = 0;
                for (int k = 0; k < newKC; k++)
                {
                    if (Type == DataSeriesType.Flow && IsWeighting)
                    {
                        //each layer gets portion of the original flow
                        val[i, k] = newDZC[k] * vOld;
                        Weights[k] = newDZC[k];
                    }
                    else
                    {
                        val[i, k] = (float)RedistributeLayers.InterpolateVerticalProfile(oldY, oldX, y + 0.5f * newDZC[k], tol);
                        if (IsWeighting)
                            Weights[k] = 1;
                    }

                    //Check for the mass conservation
                    val0 += val[i, k];
                    // val0 keeps the plain sum and val1 the thickness-weighted sum of the new row;
                    // they are the bases for the scale factor below.
                    val1 += newDZC[k] * val[i, k];

                    x1.Add(val[i, k]);
                    y1.Add(y);
                    y += newDZC[k];
                }

                float new0 = 0, new1 = 0;
                List<float> newY = new List<float>();
                List<double> newX = new List<double>();

                y = 0;
                if (Type == DataSeriesType.Flow)
                {
                    // The scale factor is the old sum over the new sum for Flow and the old
                    // thickness-weighted sum over the new one for other types. An old 3 against a
                    // new 2.5 multiplies every value by 1.2, and a new sum within tol of zero
                    // gives 0, zeroing the row.
                    x = Math.Abs(val0) > tol ? vOld / val0 : 0;
                }
                else
                {
                    x = Math.Abs(val1) > tol ? flow0 / val1 : 0;
                }

                for (int k = 0; k < newKC; k++)
                {
                    val[i, k] *= x;
                    new0 += val[i, k];
                    new1 += newDZC[k] * val[i, k];
                    newX.Add(val[i, k]);
                    newY.Add(y);
                    y += newDZC[k];
                }

                if (Type == DataSeriesType.Flow)
                {
                    if (Math.Abs(new0 - vOld) > tol * (vOld))
                    {
                        //Flow is wrong
                        int t = 0;
                    }
                }
                else
                {
                    if (Math.Abs(new1 - flow0) > tol * (flow0))
                    {
                        //Mass is wrong
                        int t = 0;
                    }
                }
            }

            // Values is replaced only after all rows are done, because each row reads the old
            // columns.
            Values = val;
            m_ColCnt = newKC;
        }

        /// <summary>
        /// Sums one row over all columns; an index outside 0..RowCnt - 1 gives NaN.
        /// </summary>
        public virtual double TotalValue(int idx)
        {
            if ((idx < 0 || idx >= m_RowCnt))
            {
                return double.NaN;
            }

            double sum = 0;
            for (int i = 0; i < m_ColCnt; i++)
            {
                sum += Values[idx, i];
            }

            return sum;
        }
        /// <summary>
        /// Copies serIn's fields, with arrays copied through DeepClone except MiscData, which is
        /// shared. Type, UpdateFormat and the protected layer type are not copied, and BaseUnits
        /// takes serIn's units only when this series already has one. Counts are assigned to the
        /// fields directly, so no setter resize runs; a null serIn changes nothing.
        /// </summary>
        public virtual void CloneSeries(EFDC_DataSeries serIn)
        {
            if (serIn == null)
                return;

            ID = serIn.ID;
            Name = serIn.Name;

            Longitude = serIn.Longitude;
            Latitude = serIn.Latitude;
            X = serIn.X;
            Y = serIn.Y;

            m_ClsCnt = serIn.ClassCnt;
            m_RowCnt = serIn.RowCnt;
            m_ColCnt = serIn.ColCnt;

            InType = serIn.InType;
            IsWeighting = serIn.IsWeighting;

            TimeTitle = serIn.TimeTitle;
            TimeFormat = serIn.TimeFormat;
            TimePrec = serIn.TimePrec;
            Columns = serIn.Columns?.DeepClone();
            Formats = serIn.Formats?.DeepClone();

            m_ClsCnt = serIn.m_ClsCnt;
            m_ColCnt = serIn.ColCnt;
            m_RowCnt = serIn.RowCnt;

            Units = serIn.Units?.DeepClone();
            Weights = serIn.Weights?.DeepClone();

            HeaderCnt = serIn.HeaderCnt;
            TimeScale = serIn.TimeScale;
            Times = serIn.Times?.DeepClone();
            Values = serIn.Values?.DeepClone();
            TimeOffset = serIn.TimeOffset;
            ValueScale = serIn.ValueScale;
            ValueOffset = serIn.ValueOffset;

            TMin = serIn.TMin;
            TMax = serIn.TMax;
            IOpt1 = serIn.IOpt1;

            if (BaseUnits != null)
                BaseUnits.GetUnits(serIn.BaseUnits);

            MiscData = serIn.MiscData;
            InvalidFlag = serIn.InvalidFlag;

        }
        /// <summary>
        /// Series compare equal by ID alone, matching GetHashCode, so two series with different
        /// data but the same ID count as one in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is EFDC_DataSeries))
                return false;
            return ID.Equals((obj as EFDC_DataSeries).ID);
        }
        public override int GetHashCode()
        {
            return (ID.GetHashCode());
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Builds a composite format item right-aligned in 14 characters, such as "{0,14:f4}" for
        /// TimeFormat "f4".
        /// </summary>
        public virtual string JulianTimeFormat()
        {
            return "{0," + "14:" + TimeFormat + "}";
        }

        public virtual string ColumnHeaders(Model model)
        {
            return string.Empty;
        }

        public virtual void WriteToFile(StreamWriter fo)
        {

        }

        public void WriteIniFile(IniFile fi, string Section, string Prefix)
        {
        }

        /// <summary>
        /// Writes TimeFormat, TimePrec and one Value_Format_n line per column, numbered from 1,
        /// which ReadIniFile reads back by the same keys. An exception, such as Formats shorter
        /// than ColCnt, stops the output and only prints a stack trace.
        /// </summary>
        public virtual void WriteIniFile(StreamWriter fo)
        {
            try
            {
                fo.WriteLine("TimeFormat={0}", TimeFormat);
                fo.WriteLine("TimePrec={0}", TimePrec);
                //value precision
                for (int i = 0; i < ColCnt; i++)
                {
                    fo.WriteLine("Value_Format_{0}={1}", i + 1, Formats[i]);
                }
            }
            catch (Exception e)
            {
                Console.Write(e.StackTrace);
            }
        }

        /// <summary>
        /// Missing time keys fall back to Settings and missing value keys to each column's current
        /// format; Formats must already hold ColCnt entries.
        /// </summary>
        public virtual void ReadIniFile(IniFile fi, string Section)
        {
            try
            {
                TimeFormat = fi.ReadString(Section, "TimeFormat", Settings.TimeFormat);
                TimePrec = fi.ReadInteger(Section, "TimePrec", Settings.TimePrec);
                for (int i = 0; i < ColCnt; i++)
                {
                    Formats[i] = fi.ReadString(Section, string.Format("Value_Format_{0}", i + 1), Formats[i]);
                }
            }
            catch (Exception e)
            {
                Console.Write(e.StackTrace);
            }
        }
    }
}
