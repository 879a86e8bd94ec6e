/*
 * Holds a seven-column atmospheric time series: pressure, dry bulb temperature, a humidity column,
 * rainfall, evaporation, solar radiation and cloud cover. IRELH decides what the humidity column
 * means, along with its units and format. GetComponents maps a parameter to a column and
 * interpolates linearly in time, scaling some columns by the conversion factors. WriteToFile fills
 * near-zero scale and conversion factors with defaults, then writes a header line and one
 * formatted line per row. The ini methods add station coordinates before handing the section to
 * the base class, and Clone copies base data through CopyBaseTo before the atmospheric fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Grid;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class AtmosphericDataSeries : DataSeries
    {
        /// <summary>
        /// Rebuilds the three parallel seven-entry arrays Columns, Units and Formats. Index 2 is
        /// the humidity column, which IRELH switches between wet bulb temperature in °C and a
        /// unitless relative humidity shown with four decimals. The other columns are identical in
        /// both branches, and their order must match the column indices used by GetComponents and
        /// the labels in ColumnHeaders.
        /// </summary>
        private void InitASer()
        {
            string humidityColumn;

            if (m_IRELH == 0)
            {
                humidityColumn = "Wet Bulb Temperature";
                Columns = new string[] { "Atmospheric Pressure",
                                 "Dry Bulb Temperature",
                                 humidityColumn,
                                 "Rainfall",
                                 "Evaporation",
                                 "Solar Radiation",
                                 "Cloud Cover"
                               };

                Units = new string[] { "mbar",
                                 "°C",
                                 "°C",
                                 "m/day",
                                 "m/day",
                                 "W/m²",
                                 "-"
                               };

                Formats = new string[] { "F1",
                                   "F2",
                                   "F2",
                                   "0.0####E0",
                                   "0.0####E0",
                                   "F2",
                                   "F3"
                                 };
            }
            else
            {
                humidityColumn = "Relative Humidity";
                Columns = new string[] { "Atmospheric Pressure",
                                 "Dry Bulb Temperature",
                                 humidityColumn,
                                 "Rainfall",
                                 "Evaporation",
                                 "Solar Radiation",
                                 "Cloud Cover"
                               };

                Units = new string[] { "mbar",
                                 "°C",
                                 "-",
                                 "m/day",
                                 "m/day",
                                 "W/m²",
                                 "-"
                               };

                Formats = new string[] { "F1",
                                   "F2",
                                   "F4",
                                   "0.0####E0",
                                   "0.0####E0",
                                   "F2",
                                   "F3"
                                 };
            }
        }

        #region public members
        public int IEvap;              // INCLUDES EVAPORATION IN HEAT EXCHANGE
        #endregion

        protected int m_IRELH = 1;
        /// <summary>
        /// RAINCVT and EVAPCVT default to about 1/86400, the same value WriteToFile substitutes
        /// when they are near zero. SOLRCVT and CLDCVT default to 1. All four are written to the
        /// series header and scale the values returned by GetComponents.
        /// </summary>
        public double RAINCVT = 1.1574e-5;
        public double EVAPCVT = 1.1574e-5;
        public double SOLRCVT = 1.0;
        public double CLDCVT = 1.0;

        #region public properties
        /// <summary>
        /// Type of humidity value
        /// Options: 0=WET BULB TEMPERATURE; 1=RELATIVE HUMIDITY. See help for details.
        /// </summary>
        public int IRELH
        {
            get
            {
                return m_IRELH;
            }
            // The setter reruns InitASer so that the column name, units and format follow the new
            // humidity option. It does not convert the values already stored in column 2.
            set
            {
                m_IRELH = value;
                InitASer();
            }
        }
        #endregion

        public AtmosphericDataSeries
                     (int idx)
            : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.ATMOSPHERIC_DATA_SERIES;
            // ColCnt of 7 matches the length of the arrays built by InitASer, and WriteToFile
            // loops over ColCnt when indexing Formats and Values.
            ColCnt = 7;
            InitASer();
            MiscData = new float[13];
        }

        public override object Clone()
        {
            // The new instance's constructor runs InitASer with the default humidity option before
            // base data and the fields below are copied in. m_IRELH is then assigned directly, so
            // the setter and InitASer are not rerun.
            AtmosphericDataSeries cln = new AtmosphericDataSeries(ID);

            CopyBaseTo(cln);

            cln.m_IRELH = m_IRELH;
            cln.RAINCVT = RAINCVT;
            cln.EVAPCVT = EVAPCVT;
            cln.SOLRCVT = SOLRCVT;
            cln.CLDCVT = CLDCVT;
            cln.IEvap = IEvap;

            return cln;
        }

        /// <summary>
        /// Return meteorological values at specified component
        /// </summary>
        /// <param name="parId">Attribute, parameter</param>
        /// <param name="timeValue">Time value</param>
        /// <returns></returns>
        public float GetComponents(Parameters parId, double timeValue)
        {
            int ii = 0;
            float factor = 1.0F;
            double v = 0.0;

            // Maps the parameter to its column. PATM, TAIR and TWET keep a factor of 1, and TWET
            // reads column 2 whatever IRELH says that column holds. Unlisted parameters return NaN
            // before any lookup.
            switch (parId)
            {
                case Parameters.PATM:
                    ii = 0;
                    break;
                case Parameters.TAIR:
                    ii = 1;
                    break;
                case Parameters.TWET:
                    ii = 2;
                    break;
                case Parameters.RAIN:
                    ii = 3;
                    // With the default RAINCVT of about 1/86400, this factor is about 1.1574e-5 ×
                    // 86,400,000 ≈ 1000, so a stored 0.002 comes back as about 2.0.
                    factor = (float)RAINCVT * 86400000.0F;
                    break;
                case Parameters.TEVP:
                    ii = 4;
                    factor = (float)EVAPCVT * 86400000.0F;
                    break;
                case Parameters.SOLSWR:
                    //process irradiance;no settings for IDYNSOLRAD = 1;
                    ii = 5;
                    factor = (float)SOLRCVT;
                    break;
                case Parameters.CloudCover:
                    ii = 6;
                    factor = (float)CLDCVT;
                    break;
                default:
                    return float.NaN;
            }

            // Interpolates between the first pair of rows whose times bracket timeValue, ends
            // included. Example: times 0 and 1 with values 10 and 20, at time 0.25, give k = 0.25
            // and v = 12.5 before scaling. Times outside the series, or fewer than two rows, fall
            // through to NaN. Two equal bracketing times give k = 0/0, so the result is NaN.
            for (int ii1 = 0; ii1 < m_RowCnt - 1; ii1++)
            {
                if (timeValue >= Times[ii1] && timeValue <= Times[ii1 + 1])
                {
                    double k = (timeValue - Times[ii1]) / (Times[ii1 + 1] - Times[ii1]);

                    v = Values[ii1, ii] + (Values[ii1 + 1, ii] - Values[ii1, ii]) * k;
                    return (float)(v * factor);
                }
            }
            return float.NaN;
        }

        /// <summary>
        /// Converts the wet bulb temperature column to relative humidity
        /// </summary>
        private void ConvertTWET2RELH()
        {
            // IRELH = 0 ; RELATIVE HUMIDITY VALUES CALCULATED FROM AIR AND WET BULB TEMPERATURE
            for (int ii = 0; ii < m_RowCnt; ii++)
            {
                // Overwrites column 2 in place from each row's pressure (column 0) and dry bulb
                // temperature (column 1), so the wet bulb values are gone after this loop.
                Values[ii, 2] = (float)TWET2RELH(Values[ii, 0], Values[ii, 1], Values[ii, 2]);
            }
            return;
        }

        /// <summary>
        /// Converts wet bulb temperature to relative humidity (fraction).
        /// </summary>
        /// <param name="patm">atmospheric pressure</param>
        /// <param name="tatm">temperature</param>
        /// <param name="twet">wet bulb temperature</param>
        /// <returns>relative humidity (fraction)</returns>
        private float TWET2RELH(float patm, float tatm, float twet)
        {
            // VA and VA1 evaluate the same expression 10^((0.7859 + 0.03477·t)/(1 + 0.00412·t)) at
            // the dry bulb and the wet bulb temperature. VA2 times pressure times the wet bulb
            // depression is then subtracted from VA1.
            float VA = (float)Math.Pow(10.0, ((0.7859f + 0.03477f * tatm) / (1.00f + 0.00412f * tatm)));
            float VA2 = 0.00066f * (1.0f + 0.00115f * twet);
            float VA1 = (float)Math.Pow(10.0, (0.7859f + 0.03477f * twet) / (1.0f + 0.00412f * twet));
            float CHUMID = VA1 - VA2 * patm * (tatm - twet);

            // The ratio is floored at 0.01, so a large pressure or depression term never yields
            // zero or a negative fraction.
            return Math.Max(CHUMID / VA, 0.01f);
        }

        public override string ColumnHeaders()
        {
            // The fourth label, TWET or RELH, follows the same IRELH switch that InitASer uses for
            // column 2.
            if (IRELH == 0)
            {
                return "*        TASER      PATM      TDRY      TWET      RAIN      EVAP    SOLSWR     CLOUD";
            }
            else
            {
                return "*        TASER      PATM      TDRY      RELH      RAIN      EVAP    SOLSWR     CLOUD";
            }
        }

        public void WriteToFile(StreamWriter fo, Model model, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            AtmosphericModule atmospheric = model.AtmModule;
            EVRALIX.Data.InputDataModels.Temperature.BedHeatExchange bedHeat = model.TempModule.ControlData.BedHeat;

            string FormatedTime = JulianTimeFormat();

            // These guards write defaults back into the object. Calling WriteToFile therefore
            // changes TimeScale and the conversion factors whenever they are below EPSILON9,
            // including zero or negative values.
            if (TimeScale < Constants.EPSILON9)
            {
                TimeScale = 86400.0;
            }
            if (RAINCVT < Constants.EPSILON9)
            {
                RAINCVT = 1.0 / 86400.0;
            }
            if (EVAPCVT < Constants.EPSILON9)
            {
                EVAPCVT = 1.0 / 86400.0;
            }
            if (SOLRCVT < Constants.EPSILON9)
            {
                SOLRCVT = 1.0;
            }
            if (CLDCVT < Constants.EPSILON9)
            {
                CLDCVT = 1.0;
            }

            // The header line holds the row count, time scale, time offset, humidity option and
            // the four conversion factors, with the series name after "!".
            fo.WriteLine("{0,14:D} {1,9:F3} {2,9:F3} {3,9:D} {4,13:0.00000e0} {5,15:0.00000e0} {6,9:F3} {7,9:F3} ! {8}",
                          m_RowCnt, TimeScale, TimeOffset, IRELH, RAINCVT, EVAPCVT, SOLRCVT, CLDCVT, Name);

            for (int jj = 0; jj < RowCnt; jj++)
            {
                // FormatedTime is a composite format string from JulianTimeFormat, applied to each
                // row time. Each value then follows at width 9 with its column's format from
                // Formats.
                fo.Write(FormatedTime, Times[jj]);
                for (int ii = 0; ii < ColCnt; ii++)
                {
                    fo.Write(" {0,9:" + Formats[ii] + "}", Values[jj, ii]);
                }
                fo.WriteLine();
            }
        }

        public override void WriteIniFile(StreamWriter fo)
        {
            // GetValueOrDefault writes 0 for any coordinate the station lacks. The key
            // "Longtitude" is spelled the same way ReadIniFile looks it up, so the two must change
            // together.
            fo.WriteLine("X_UTM={0}", Station.X.GetValueOrDefault());
            fo.WriteLine("Y_UTM={0}", Station.Y.GetValueOrDefault());
            fo.WriteLine("Latitude={0}", Station.Latitude.GetValueOrDefault());
            fo.WriteLine("Longtitude={0}", Station.Longitude.GetValueOrDefault());

            base.WriteIniFile(fo); 
        }
        public override void ReadIniFile(IniFile fi, string Section, string TimeFormat = "F4", int TimePrec = 4)
        {

            // Each coordinate falls back to the station's current value when its key is absent,
            // and the UTM zone is kept from the current station rather than read. The station is
            // replaced before base.ReadIniFile reads the rest of the section.
            this.Station = GeoreferencedCoordinate.FromFile(fi.ReadDouble(Section, "Longtitude", this.Station.Longitude.GetValueOrDefault()), fi.ReadDouble(Section, "Latitude", this.Station.Latitude.GetValueOrDefault()), 
                                                            fi.ReadDouble(Section, "X_UTM", this.Station.X.GetValueOrDefault()), fi.ReadDouble(Section, "Y_UTM", this.Station.Y.GetValueOrDefault()), this.Station.UtmZone);

            base.ReadIniFile(fi, Section, TimeFormat, TimePrec);

        }

    }
}
