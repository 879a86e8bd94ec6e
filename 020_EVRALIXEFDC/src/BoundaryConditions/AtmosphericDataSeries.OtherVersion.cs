/*
 * Holds one atmospheric forcing time series of seven columns (pressure, dry-bulb temperature,
 * humidity, rainfall, evaporation, solar radiation, cloud cover) and keeps the column labels,
 * units and display formats in step with the humidity flag. GetComponents turns a time into an
 * interpolated, unit-converted value for one parameter, using the conversion factors stored beside
 * the data. WriteToFile emits a header line with the row count, time scaling, humidity flag and
 * those factors, then an optional line of settings from the model's atmospheric module, then one
 * formatted line per row. The INI methods add location keys around the base class's own settings.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Spatial;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    #region Atmospheric Data Series BC Conditions

    ///<summary>
    /// Atmospheric Boundary Condition Series
    ///</summary>
    [Serializable]
    public class AtmosphericDataSeries : EFDC_DataSeries
    {
        protected int m_IRELH = 1; //* 1 - relative humidity; 0 - wet bulb temperature
        public int IEvap;
        /// <summary>
        /// 1.1574e-5 is 1/86400, the same value WriteToFile falls back on when a factor is near
        /// zero.
        /// </summary>
        public double RAINCVT = 1.1574e-5;
        public double EVAPCVT = 1.1574e-5;
        public double SOLRCVT = 1;
        public double CLDCVT = 1;

        #region Properties

        /// <summary>
        /// Copies the base series first, then the humidity flag and the four conversion factors; it
        /// assigns the field rather than IRELH, so Columns, Units and Formats are not rebuilt here.
        /// </summary>
        public void CloneAtmosphericDataSeries(AtmosphericDataSeries serIn)
        {
            CloneSeries(serIn);
            this.m_IRELH = serIn.m_IRELH;
            this.RAINCVT = serIn.RAINCVT;
            this.EVAPCVT = serIn.EVAPCVT;
            this.SOLRCVT = serIn.SOLRCVT;
            this.CLDCVT = serIn.CLDCVT;
        }

        ///<summary>
        /// 1  - Relative Humidity; 0 - Wet Bulb Temperature
        ///</summary>
        public int IRELH
        {
            get { return m_IRELH; }
            // Any nonzero value selects relative humidity. Both layouts differ only in the
            // humidity column: wet-bulb is in °C shown with F2, while relative humidity is
            // dimensionless and shown with F4.
            set
            {
                m_IRELH = value;
                string humidity = (m_IRELH == 0) ? "Wet Bulb Temperature" : "Relative Humidity";

                if (m_IRELH == 0)
                {
                    Columns = new string[] { "Atmospheric Pressure", "Dry Bulb Temperature", humidity,
                                         "Rainfall", "Evaporation", "Solar Radiation", "Cloud Cover" };
                    Units = new string[] { "mbar", "°C", "°C", "m/day", "m/day", "W/m²", "-" };
                    Formats = new string[] { "F1", "F2", "F2", "0.0####E0", "0.0####E0", "F2", "F3" };
                }
                else
                {
                    Columns = new string[] { "Atmospheric Pressure", "Dry Bulb Temperature", humidity,
                                         "Rainfall", "Evaporation", "Solar Radiation", "Cloud Cover" };
                    Units = new string[] { "mbar", "°C", "-", "m/day", "m/day", "W/m²", "-" };
                    Formats = new string[] { "F1", "F2", "F4", "0.0####E0", "0.0####E0", "F2", "F3" };
                }
            }
        }

        #endregion

        #region Class Constructors

        ///<summary>
        /// Atmospheric Boundary Condition Series
        ///</summary>
        ///<param name="idx">Group Index</param>
        public AtmosphericDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.Atmospheric;

            // With m_IRELH at its initial value of 1, the relative-humidity layout is the one
            // built here; setting IRELH later rebuilds the arrays.
            ColCnt = 7;
            string humidity = (m_IRELH == 0) ? "Wet Bulb Temperature" : "Relative Humidity";

            if (m_IRELH == 0)
            {
                Columns = new string[] { "Atmospheric Pressure", "Dry Bulb Temperature", humidity,
                                         "Rainfall", "Evaporation", "Solar Radiation", "Cloud Cover" };
                Units = new string[] { "mbar", "°C", "°C", "m/day", "m/day", "W/m²", "-" };
                Formats = new string[] { "F1", "F2", "F2", "0.0####E0", "0.0####E0", "F2", "F3" };
            }
            else
            {
                Columns = new string[] { "Atmospheric Pressure", "Dry Bulb Temperature", humidity,
                                         "Rainfall", "Evaporation", "Solar Radiation", "Cloud Cover" };
                Units = new string[] { "mbar", "°C", "-", "m/day", "m/day", "W/m²", "-" };
                Formats = new string[] { "F1", "F2", "F4", "0.0####E0", "0.0####E0", "F2", "F3" };
            }

            MiscData = new float[13];
        }

        #endregion

        /// <summary>
        /// Maps the parameter to its column and conversion factor, finds the first row pair whose
        /// times bracket timeValue (both ends inclusive) and interpolates linearly. Example: times
        /// 0 and 1 with values 10 and 20, at time 0.25, give dt 0.25 and 12.5, which is then
        /// multiplied by the factor. Unlisted parameters, times outside the series, or fewer than
        /// two rows give NaN.
        /// </summary>
        public float GetComponents(Parameters parId, double timeValue)
        {
            int column = 0;
            float cvt = 1;
            double value = 0.0;

            switch (parId)
            {
                case Parameters.AtmPressure:    // Atmospheric Pressure
                    column = 0; break;
                case Parameters.AtmTemp:          // Temperature
                    column = 1; break;
                case Parameters.AtmHumidity:     // Humidity
                    column = 2; break;
                case Parameters.AtmRainfall:     // Rainfall
                    // 86400 * 1000 is integer arithmetic (86,400,000) and fits in an int; with
                    // RAINCVT at 1/86400 the factor is about 1000, so a stored 0.002 returns about
                    // 2.0.
                    column = 3; cvt = (float)RAINCVT * (86400 * 1000); break;
                case Parameters.AtmEvaporation:    // Evaporation
                    column = 4; cvt = (float)EVAPCVT * (86400 * 1000); break;
                case Parameters.AtmSolarRadiation:     // Solar Radiation
                    column = 5; cvt = (float)SOLRCVT; break;
                case Parameters.AtmCloudCover:     // Cloud Cover
                    column = 6; cvt = (float)CLDCVT; break;
                default: return float.NaN;
            }

            for (int i = 0; i < m_RowCnt - 1; i++)
            {
                if (timeValue >= Times[i] && timeValue <= Times[i + 1])
                {

                    double dt = (timeValue - Times[i]) / (Times[i + 1] - Times[i]);
                    value = Values[i, column] + (Values[i + 1, column] - Values[i, column]) * dt;
                    return (float)(value * cvt);
                }
            }

            return float.NaN;
        }

        /// <summary>
        /// Overwrites column 2 of every row in place, reading pressure from column 0 and dry-bulb
        /// temperature from column 1; afterwards that column holds relative humidity, not wet-bulb
        /// temperature.
        /// </summary>
        private void ConvertTWET2RELH()
        {
            for (int i = 0; i < m_RowCnt; i++)
                Values[i, 2] = (float)TWET2RELH(Values[i, 0], Values[i, 1], Values[i, 2]);
        }

        /// <summary>
        /// Evaluates the same power-of-ten expression at the dry-bulb temperature (phsv) and at the
        /// wet-bulb temperature (vpeb), subtracts A * patm * (tatm - twet) from the wet-bulb value
        /// and returns the ratio. When tatm equals twet the subtraction is zero and both powers
        /// match, giving 1; results are never below 0.01.
        /// </summary>
        private float TWET2RELH(float patm, float tatm, float twet)
        {
            float phsv = (float)System.Math.Pow(10.0, ((0.7859f + 0.03477f * tatm) / (1.0f + 0.00412f * tatm)));
            float A = 0.00066f * (1.0f + 0.00115f * twet); //* !psychrometric constant a*p
            float vpeb = (float)System.Math.Pow(10.0, ((0.7859f + 0.03477f * twet) / (1.0f + 0.00412f * twet)));
            float fq = vpeb - A * patm * (tatm - twet);
            return System.Math.Max(fq / phsv, 0.01f);
        }

        ///<summary>
        /// Get the column headers for the atmospheric series
        ///</summary>
        public override string ColumnHeaders(Model model)
        {
            // The fourth label follows IRELH so it matches the humidity column that WriteToFile
            // writes.
            if (IRELH == 0)
                return "*        TASER      PATM      TDRY      TWET      RAIN      EVAP    SOLSWR     CLOUD";
            else
                return "*        TASER      PATM      TDRY      RELH      RAIN      EVAP    SOLSWR     CLOUD";
        }

        public void WriteToFile(StreamWriter fo, Model model, InputFormat format = InputFormat.EEMS10)
        {
            AtmosphericModule atm = model.AtmModule;
            string timeFmt = JulianTimeFormat();
            // Factors below Constants.EPSILON9, including zero or negative ones, are replaced by
            // defaults and kept on the object, so later GetComponents calls see the values that
            // were written.
            if (TimeScale < Constants.EPSILON9) TimeScale = 86400.0;
            if (RAINCVT < Constants.EPSILON9) RAINCVT = 1.0 / 86400.0;
            if (EVAPCVT < Constants.EPSILON9) EVAPCVT = 1.0 / 86400.0;
            if (SOLRCVT < Constants.EPSILON9) SOLRCVT = 1.0;
            if (CLDCVT < Constants.EPSILON9) CLDCVT = 1.0;


            // Header line: row count, time scale, time offset, humidity flag, the four conversion
            // factors, and the series name after '!'.
            fo.WriteLine("{0,14:D} {1,9:F3} {2,9:F3} {3,9:D} {4,13:0.00000e0} {5,15:0.00000e0} {6,9:F3} {7,9:F3} ! {8}", m_RowCnt, TimeScale, TimeOffset, IRELH, RAINCVT, EVAPCVT, SOLRCVT, CLDCVT, Name);

            // Only for GVC models is a second line written, carrying atmospheric module settings;
            // TEMTHKO is written as its absolute value and HTBED2 is scaled before writing.
            if (model.IsEFDC_GVC)
            {
                fo.WriteLine("{0,14:D} {1,9:F3} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} {6,9:F3} {7,9:F3} {8,9:F3} {9,9:E5}",
                    atm.IASWRAD, atm.REVC0, atm.RCHC0, atm.SWRATNF, atm.SWRATNS, atm.FSWRATF, System.Math.Abs(atm.TEMTHKO), atm.TEMBO, atm.HTBED1, atm.HTBED2 * 2.393E-7f);
            }

            // Each data line is the time in Julian format followed by every column in its own
            // format, so Formats must hold at least ColCnt entries.
            for (int i = 0; i < RowCnt; i++)
            {
                fo.Write(timeFmt, Times[i]);
                for (int j = 0; j < ColCnt; j++)
                    fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                fo.WriteLine();
            }
        }

        public override void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("X_UTM={0}", X);
            fo.WriteLine("Y_UTM={0}", Y);
            fo.WriteLine("Latitude={0}", Latitude);
            // The key is spelled "Longtitude" here and in ReadIniFile; the two must match for the
            // value to round-trip.
            fo.WriteLine("Longtitude={0}", Longitude);

            base.WriteIniFile(fo);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Each read passes the current value as its fallback; the base class then reads its
            // own keys from the same section.
            X = fi.ReadDouble(Section, "X_UTM", X);
            Y = fi.ReadDouble(Section, "Y_UTM", Y);
            Latitude = fi.ReadDouble(Section, "Latitude", Latitude);
            Longitude = fi.ReadDouble(Section, "Longtitude", Longitude);

            base.ReadIniFile(fi, Section);
        }
    }
    #endregion
}
