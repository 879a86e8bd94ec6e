/*
 * Holds a time series of wind records and gives speed, direction or east/north components at any
 * time by linear interpolation between the two rows that bracket it. The ISWDINT setting chooses
 * how the two value columns are read (speed with direction to, speed with direction from, or
 * east/north velocity), relabels columns and units when set, and every lookup method switches on
 * it. Interpolate hands the component lookup to the shared DataSeries export path. WriteToFile
 * writes a header line and the rows, and the ini methods save and load the station position around
 * the base class's own ini handling.
 */
using System;
using System.Text;
using EVRALIX.Common.Enums;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Mapping;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WindDataSeries : DataSeries
    {
        public double ICE_START;
        public double ICE_END;

        /// <summary>
        /// WriteToFile replaces a value below EPSILON9 with 1.0 and stores it back, so a zero or
        /// negative scale is never written.
        /// </summary>
        public double WINDSCT = 1.0;
        /// <summary>
        /// Clone assigns this field directly, bypassing the setter's relabelling.
        /// </summary>
        private int m_ISWDINT = 1;
        /// <summary>
        /// Written with F2 as the sixth field of the header line.
        /// </summary>
        public double WIND_HEIGHT = 10.0;

        public WindDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = Common.Enums.DataSeriesType.Wind;
            ColCnt = 2;
            Columns = new string[] { "Speed", "Direction" };
            Units = new string[] { "m/s", "deg." };
            Formats = new string[] { "F3", "F1" };
            // Runs the setter, so the labels become "Speed" and "Direction from", replacing the
            // generic "Direction" set above.
            ISWDINT = 1;
            MiscData = new float[1];
        }

        public override object Clone()
        {
            // The new instance starts from the constructor's ISWDINT = 1 defaults before the base
            // data and wind fields are copied over.
            WindDataSeries r_ds = new WindDataSeries(ID);
            CopyBaseTo(r_ds);
            r_ds.WINDSCT = WINDSCT;
            r_ds.m_ISWDINT = m_ISWDINT;
            r_ds.WIND_HEIGHT = WIND_HEIGHT;
            r_ds.ICE_START = ICE_START;
            r_ds.ICE_END = ICE_END;
            return r_ds;
        }

        public int ISWDINT
        {
            get { return m_ISWDINT; }
            set
            {
                m_ISWDINT = value;
                // A value other than 0, 1 or 2 is stored but leaves the labels unchanged. GetSpeed
                // then returns NaN, GetDirection returns 90 because the vector stays zero, and
                // GetComponents returns {0, 0}.
                switch (m_ISWDINT)
                {
                    case 0:
                        Columns = new string[] { "Speed", "Direction to" };
                        Units = new string[] { "m/s", "deg." };
                        break;

                    case 1:
                        Columns = new string[] { "Speed", "Direction from" };
                        Units = new string[] { "m/s", "deg." };
                        break;

                    case 2:
                        Columns = new string[] { "East velocity", "North velocity" };
                        Units = new string[] { "m/s", "m/s" };
                        break;
                }
            }
        }
        /// <summary>
        /// wind speed at time from direction and magnitude data
        /// returns m/s
        /// </summary>
        /// <param name="timeValue"></param>
        /// <returns></returns>
        public float GetSpeed(Double timeValue)
        {
            // Linear scan for the first interval [Times[k], Times[k+1]] that contains the time. A
            // time before the first row or after the last, or a series with fewer than two rows,
            // returns NaN. Example: times 0 and 1 with speeds 4 and 8, queried at 0.25, gives frac
            // 0.25 and speed 5.
            for (int k = 0; k < m_RowCnt - 1; k++)
            {
                if (timeValue >= Times[k] && timeValue <= Times[k + 1])
                {
                    double frac = (timeValue - Times[k]) / (Times[k + 1] - Times[k]);
                    double value0, value1, value2;

                    switch (m_ISWDINT)
                    {
                        case 0:
                            //"Speed", "Direction to"
                            return (float)(Values[k, 0] + (Values[k + 1, 0] - Values[k, 0]) * frac);
                        case 1:
                            //"Speed", "Direction from"
                            return (float)(Values[k, 0] + (Values[k + 1, 0] - Values[k, 0]) * frac);
                        // Interpolates each component first and then takes the magnitude, e.g.
                        // east 3 and north 4 give 5. Between opposing vectors this can be lower
                        // than either endpoint speed.
                        case 2:
                            //East,North velocity
                            value0 = 0.0;
                            for (int i = 0; i < 2; i++)
                            {
                                value1 = Values[k, i] + (Values[k + 1, i] - Values[k, i]) * frac;
                                value0 = value0 + value1 * value1;
                            }
                            return (float)Math.Sqrt(value0);
                    }
                }
            }
            return float.NaN;
        }

        /// <summary>
        /// Wind direction at time in degrees
        /// </summary>
        /// <param name="timeValue"></param>
        /// <returns></returns>
        public float GetDirection(Double timeValue)
        {
            double fac = Math.PI / 180.0;
            for (int k = 0; k < m_RowCnt - 1; k++)
            {
                if (timeValue >= Times[k] && timeValue <= Times[k + 1])
                {
                    Double frac = (timeValue - Times[k]) / (Times[k + 1] - Times[k]);
                    Double x0, y0, x1, y1;
                    x0 = 0.0; y0 = 0.0;
                    float value;

                    switch (m_ISWDINT)
                    {
                        case 0: //"Speed", "Direction to"
                            // 90 − bearing turns a clockwise-from-north compass angle into a
                            // counterclockwise-from-east math angle. Blending x/y vectors instead
                            // of angles makes 350° and 10° at equal speed and frac 0.5 give 0°,
                            // not 180°.
                            x0 = Values[k, 0] * Math.Cos(fac * (90.0 - Values[k, 1]));
                            y0 = Values[k, 0] * Math.Sin(fac * (90.0 - Values[k, 1]));
                            x1 = Values[k + 1, 0] * Math.Cos(fac * (90.0 - Values[k + 1, 1]));
                            y1 = Values[k + 1, 0] * Math.Sin(fac * (90.0 - Values[k + 1, 1]));
                            x0 = x0 + (x1 - x0) * frac;
                            y0 = y0 + (y1 - y0) * frac;
                            break;

                        // Same handling as case 0, so the bearing returned keeps the stored
                        // convention (a "from" bearing stays a "from" bearing). Unlike
                        // GetComponents, no 180° flip is applied.
                        case 1: //"Speed", "Direction from..."
                            x0 = Values[k, 0] * Math.Cos(fac * (90.0 - Values[k, 1]));
                            y0 = Values[k, 0] * Math.Sin(fac * (90.0 - Values[k, 1]));
                            x1 = Values[k + 1, 0] * Math.Cos(fac * (90.0 - Values[k + 1, 1]));
                            y1 = Values[k + 1, 0] * Math.Sin(fac * (90.0 - Values[k + 1, 1]));
                            x0 = x0 + (x1 - x0) * frac;
                            y0 = y0 + (y1 - y0) * frac;
                            break;


                        case 2: //East,North velocity
                            x0 = Values[k, 0] + (Values[k + 1, 0] - Values[k, 0]) * frac;
                            y0 = Values[k, 1] + (Values[k + 1, 1] - Values[k, 1]) * frac;
                            break;
                    }
                    // Converts back with 90 − atan2 in degrees, which lies between −90 and 270.
                    // The loops wrap it into 0–360, e.g. atan2 of 135° gives −45 and then 315.
                    value = (float)(90.0 - Math.Atan2(y0, x0) * 180.0 / Math.PI);
                    while (value < 0.0) value += 360.0f;
                    while (value > 360.0) value -= 360.0f;
                    return value;
                }
            }
            return float.NaN;
        }

        /// <summary>
        /// Calculate the east-north components between two time values
        /// </summary>
        /// <param name="timeValue"></param>
        /// <returns></returns>
        public float[] GetComponents(Double timeValue)
        {
            double fac = Math.PI / 180.0;
            // Any exception inside the loop is caught and the method returns null, the same result
            // as when no interval contains the time.
            try
            {
                for (int k = 0; k < m_RowCnt - 1; k++)
                {
                    if (timeValue >= Times[k] && timeValue <= Times[k + 1])
                    {
                        Double frac = (timeValue - Times[k]) / (Times[k + 1] - Times[k]);
                        float value0 = 0.0f;
                        float value1 = 0.0f;
                        Double dir1, dir2, x1, x2, y1, y2;

                        switch (m_ISWDINT)
                        {
                            case 0: //"Speed", "Direction to.."
                            case 1: //"Speed", "Direction from..."
                                dir1 = Values[k, 1];
                                dir2 = Values[k + 1, 1];
                                // Subtracting 180 turns a "from" bearing into the direction the
                                // wind blows toward, so the components point downwind. From 270°
                                // at speed 10 becomes 90°, giving angle 0, so x = 10 east and y =
                                // 0.
                                if (m_ISWDINT == 1)
                                {
                                    dir1 -= 180.0;
                                    dir2 -= 180.0;
                                }
                                dir1 = fac * (90.0 - dir1);
                                dir2 = fac * (90.0 - dir2);
                                x1 = Values[k, 0] * Math.Cos(dir1);
                                x2 = Values[k + 1, 0] * Math.Cos(dir2);
                                y1 = Values[k, 0] * Math.Sin(dir1);
                                y2 = Values[k + 1, 0] * Math.Sin(dir2);
                                value0 = (float)(x1 + (x2 - x1) * frac);
                                value1 = (float)(y1 + (y2 - y1) * frac);
                                break;

                            case 2: //East,North velocity
                                value0 = (float)(Values[k, 0] + (Values[k + 1, 0] - Values[k, 0]) * frac);
                                value1 = (float)(Values[k, 1] + (Values[k + 1, 1] - Values[k, 1]) * frac);
                                break;
                        }
                        // Element 0 is the east component and element 1 the north component, in
                        // the units of the speed column.
                        return (new float[] { value0, value1 });
                    }
                }
            }
            catch (Exception e)
            {
                var s = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Returns data variables as if it were 2 columns, even though there is not neccessarily 2 columns of data
        /// Used to map the different interpretations of direction to a common interpolation
        /// in order to support export file output generalization
        /// </summary>
        /// <param name="time">Julian Time in current TimeScaleFormat</param>
        /// <returns>double array</returns>
        public override double[] Interpolate(double time, int clsId)
        {
            // clsId is not used. The float components are widened to double, and a null from
            // GetComponents is passed through when the time is outside the series.
            var components = GetComponents(time);
            if (components == null)
                return null;
            return new double[] { components[0], components[1] };
        }

        public override string ColumnHeaders()
        {
            StringBuilder line = new StringBuilder();
            // Comment lines starting with '*' that label the header fields and the data columns
            // written by WriteToFile.
            line.Append("*        MWSER    TCASER    TAASER   WINDSCT   ISWDINT" + "\r\n");
            line.Append("*  " + "\r\n");
            line.Append("         TWSER     SPEED DIRECTION");
            return line.ToString();
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // A time scale below EPSILON9 is replaced by 86400 seconds per day and kept on the
            // object.
            if (TimeScale < Constants.EPSILON9) TimeScale = 86400.0;
            if (WINDSCT < Constants.EPSILON9) WINDSCT = 1.0;
            string time_format = JulianTimeFormat();
            // The header gives row count, time scale, offset, WINDSCT, ISWDINT and WIND_HEIGHT,
            // followed by the name after '!'.
            fo.WriteLine("{0,14:F0} {1,9:F3} {2,9:F0} {3,9:F3} {4,9:F0} {5,9:F2} ! {6}", m_RowCnt, TimeScale, TimeOffset, WINDSCT, ISWDINT, WIND_HEIGHT, Name);
            for (int k = 0; k < RowCnt; k++)
            {
                // Each row is the time in the Julian format, then ColCnt values nine characters
                // wide using the per-column formats (F3 and F1 by default).
                fo.Write(time_format, Times[k]);
                for (int i = 0; i < ColCnt; i++)
                    fo.Write(" {0,9:" + Formats[i] + "}", Values[k, i]);
                fo.WriteLine();
            }
        }

        public override void WriteIniFile(StreamWriter fo)
        {
            // Null coordinates are written as 0.0. The "Longtitude" key spelling must match the
            // one ReadIniFile looks up.
            fo.WriteLine("X_UTM={0}", Station.X ?? 0.0);
            fo.WriteLine("Y_UTM={0}", Station.Y ?? 0.0);
            fo.WriteLine("Latitude={0}", Station.Latitude ?? 0.0);
            fo.WriteLine("Longtitude={0}", Station.Longitude ?? 0.0);
            base.WriteIniFile(fo);
        }

        public override void ReadIniFile(IniFile fi, string Section, string TimeFormat = "F4", int TimePrec = 4)
        {
            // Each missing key falls back to the current station value, or 0. Arguments go
            // longitude, latitude, X, Y, and the UTM zone is kept from the existing Station.
            Station = GeoreferencedCoordinate.FromFile(fi.ReadDouble(Section, "Longtitude", Station.Longitude ?? 0.0f),
                fi.ReadDouble(Section, "Latitude", Station.Latitude ?? 0.0f),
                fi.ReadDouble(Section, "X_UTM", Station.X ?? 0.0f),
                fi.ReadDouble(Section, "Y_UTM", Station.Y ?? 0.0f), Station.UtmZone);
            base.ReadIniFile(fi, Section, TimeFormat, TimePrec);
        }
    }

}
