/*
 * Represents one wind time series with two value columns: speed and direction, or east and north
 * velocity, as chosen by ISWDINT. Setting ISWDINT relabels the columns and units. GetSpeed,
 * GetDirection and GetComponents linearly interpolate between the first pair of rows whose times
 * bracket the requested time; they return NaN or null when no pair does, and Interpolate exposes
 * the components. WriteToFile emits the series control line and rows for wser.inp, including the
 * height column unless IsEFDC_GVC is set, and the ini methods persist the station coordinates.
 */
using System;
using System.IO;
using System.Text;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WindDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// time series scale factor
        /// </summary>
        public double WINDSCT = 1.0;

        /// <summary>
        /// The backing field is read directly by the interpolators. CloneWindDataSeries copies it
        /// without going through the setter's relabeling.
        /// </summary>
        private int m_ISWDINT = 1;
        /// <summary>
        /// The height is written as the WINDH column when IsEFDC_GVC is false; the reader mirrors
        /// it in MiscData[0].
        /// </summary>
        public double WIND_HEIGHT = 10.0;

        //Ice Cover
        public double ICE_START;
        public double ICE_END;
        /// <summary>
        /// WindData.WriteToFile sets this flag from the model just before each write.
        /// </summary>
        public bool IsEFDC_GVC;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="idx"></param>
        public WindDataSeries(int idx)
            : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.Wind;

            ColCnt = 2;
            Columns = new[] { "Speed", "Direction" };
            Units = new[] { "m/s", "deg." };
            Formats = new[] { "F3", "F1" };

            // Going through the setter replaces the "Direction" label above with "Direction from".
            ISWDINT = 1;
            MiscData = new float[1];
        }

        /// <summary>
        ///     Direction convention: 0 towards, 1 from, 2 east/north components
        /// </summary>
        public int ISWDINT
        {
            get => m_ISWDINT;
            set
            {
                m_ISWDINT = value;
                // Values other than 0, 1 and 2 are stored but leave the labels unchanged.
                switch (m_ISWDINT)
                {
                    case 0:
                        Columns = new[] { "Speed", "Direction to" };
                        Units = new[] { "m/s", "deg." };
                        break;
                    case 1:
                        Columns = new[] { "Speed", "Direction from" };
                        Units = new[] { "m/s", "deg." };
                        break;
                    case 2:
                        Columns = new[] { "East velocity", "North velocity" };
                        Units = new[] { "m/s", "m/s" };
                        break;
                }
            }
        }

        public float GetSpeed(double timeValue)
        {
            // With fewer than two rows the loop does not run and NaN is returned. The first
            // bracketing interval wins. For example, times 0 and 10 with speeds 2 and 6 at t = 2.5
            // give lambda 0.25 and speed 3.
            for (var i = 0; i < m_RowCnt - 1; i++)
            {
                if (!(timeValue >= Times[i])) continue;
                if (!(timeValue <= Times[i + 1])) continue;

                var lambda = (timeValue - Times[i]) / (Times[i + 1] - Times[i]);
                switch (m_ISWDINT)
                {
                    case 0:
                    case 1:
                        return (float)(Values[i, 0] + ((Values[i + 1, 0] - Values[i, 0]) * lambda));
                    // For components, each one is interpolated first and the magnitude of the
                    // result is returned. Any other convention matches no case, so the scan
                    // continues and ends with NaN.
                    case 2:
                        {
                            double val;
                            double sum = 0;
                            for (var j = 0; j < 2; j++)
                            {
                                val = Values[i, j] + ((Values[i + 1, j] - Values[i, j]) * lambda);
                                sum += val * val;
                            }
                            return (float)Math.Sqrt(sum);
                        }
                }
            }
            return float.NaN;
        }

        public float GetDirection(double timeValue)
        {
            var d2R = Math.PI / 180.0;
            for (var i = 0; i < m_RowCnt - 1; i++)
            {
                if (!(timeValue >= Times[i])) continue;
                if (!(timeValue <= Times[i + 1])) continue;

                var lambda = (timeValue - Times[i]) / (Times[i + 1] - Times[i]);
                double newUX = 0;
                double newUY = 0;
                switch (m_ISWDINT)
                {
                    case 0: //Towards
                    case 1: //From
                        // Each end is turned into a vector before interpolating, so directions
                        // across north average correctly. Equal speeds at 350° and 10° meet
                        // halfway at 0°, not 180°.
                        var ux = Values[i, 0] *  Math.Cos(d2R * (90f - Values[i, 1]));
                        var uy = Values[i, 0] *  Math.Sin(d2R * (90f - Values[i, 1]));
                        var zx = Values[i + 1, 0] *  Math.Cos(d2R  * (90f - Values[i + 1, 1]));
                        var zy = Values[i + 1, 0] *  Math.Sin(d2R  * (90f - Values[i + 1, 1]));

                        newUX = ux + ((zx - ux) * lambda);
                        newUY = uy + ((zy - uy) * lambda);

                        break;
                    case 2:
                        newUX = Values[i, 0] + ((Values[i + 1, 0] - Values[i, 0]) * lambda);
                        newUY = Values[i, 1] + ((Values[i + 1, 1] - Values[i, 1]) * lambda);
                        break;
                }

                // The vector is turned back into a compass bearing in the same towards/from sense
                // as the stored data.
                var val = (float)(90f - (Math.Atan2(newUY, newUX) * 180 / Math.PI));

                // A negative bearing is raised by 360, so −45 becomes 315.
                for (; val < 0.0f; val += 360f) { }

                for (; val > 360f; val -= 360f) { }
            
                return val;
            }
            return float.NaN;
        }

        //GET THE XY COMPONENT OF THE WINDS, Relative to EAST
        public float[] GetComponents(double timeValue)
        {
            var d2R = Math.PI / 180.0;
            try
            {
                for (var i = 0; i < m_RowCnt - 1; i++)
                {
                    if (!(timeValue >= Times[i])) continue;
                    if (!(timeValue <= Times[i + 1])) continue;
                    var lambda = (timeValue - Times[i]) / (Times[i + 1] - Times[i]);
                    float resX = 0;
                    float resY = 0;
                    double val;
                    double newUX;
                    double newUY;
                    double ux;
                    double uy;
                    double zx;
                    double zy;
                    switch (m_ISWDINT)
                    {
                        case 0:
                        case 1:
                            val = Values[i, 1];
                            newUX = Values[i + 1, 1];
                            // Subtracting 180 turns a "from" bearing into the direction the wind
                            // blows towards. From 270 at 5 m/s gives 90 − 90 = 0, so east 5 and
                            // north 0.
                            if (m_ISWDINT == 1)
                            {
                                val -= 180;
                                newUX -= 180;
                            }

                            val = d2R * (90.0 - val);
                            newUX = d2R * (90.0 - newUX);
                            ux = Values[i, 0] * Math.Cos(val);
                            uy = Values[i, 0] * Math.Sin(val);
                            zx = Values[i + 1, 0] * Math.Cos(newUX);
                            zy = Values[i + 1, 0] * Math.Sin(newUX);                            

                            resX = (float) (ux + (zx - ux)*lambda);
                            resY = (float) (uy + (zy - uy)*lambda);
                            break;
                        case 2:
                            resX = (float) (Values[i, 0] + (Values[i + 1, 0] - Values[i, 0])*lambda);
                            resY = (float) (Values[i, 1] + (Values[i + 1, 1] - Values[i, 1])*lambda);
                            break;
                    }
                    // The result is {east, north}. A convention outside 0 to 2 yields {0, 0}.
                    return new [] { resX, resY };
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed, and the method returns null just as when no interval
                // brackets the time.
                var str = ex.Message;
            }
            return null;
        }

        /// <summary>
        ///     returns an array of u and v components
        /// </summary>
        /// <param name="time"></param>
        /// <param name="clsId"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override double[] Interpolate(double time, int clsId, Model mode = null)
        {
            // clsId and mode are ignored. The float components are widened to doubles, and null
            // passes through.
            var res = GetComponents(time);
            return res == null ? null : new double[] {res[0], res[1]};
        }

        //CLONE
        //////////////////////////////////////////////////////////////////////////////
        //override  cloned the details
        public void CloneWindDataSeries(WindDataSeries serIn)
        {
            //clone base stuff
            CloneSeries(serIn);

            //now clone the extended stuff
            WINDSCT = serIn.WINDSCT;
            m_ISWDINT = serIn.m_ISWDINT;
            WIND_HEIGHT = serIn.WIND_HEIGHT;
            ICE_START = serIn.ICE_START;
            ICE_END = serIn.ICE_END;
        }
        public override string ColumnHeaders(Model model)
        {
            var w = new StringBuilder();
            // The text ignores the model and always shows the five-column control line.
            w.Append("*        MWSER    TCASER    TAASER   WINDSCT   ISWDINT\r\n");
            w.Append("*  \r\n");
            w.Append("         TWSER     SPEED DIRECTION");
            return w.ToString();
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // A near-zero TimeScale becomes 86400 (seconds per day) and a near-zero WINDSCT
            // becomes 1. These replacements stay on the object after writing.
            if (TimeScale < Constants.EPSILON9)
                TimeScale = 86400.0;

            if (WINDSCT < Constants.EPSILON9)
                WINDSCT = 1.0;

            var str = JulianTimeFormat();
            if (IsEFDC_GVC)
                fo.WriteLine("{0,14:F0} {1,9:F3} {2,9:F0} {3,9:F3} {4,9:F0} ! {5}", m_RowCnt, TimeScale, TimeOffset, WINDSCT, ISWDINT, Name);
            else
                fo.WriteLine("{0,14:F0} {1,9:F3} {2,9:F0} {3,9:F3} {4,9:F0} {5,9:F2} ! {6}", m_RowCnt, TimeScale, TimeOffset, WINDSCT, ISWDINT, WIND_HEIGHT, Name);
            for (var j = 0; j < RowCnt; j++)
            {
                fo.Write(str, Times[j]);
                for (var k = 0; k < ColCnt; k++)
                    fo.Write(" {0,9:" + Formats[k] + "}", Values[j,k]);
                fo.WriteLine();
            }
        }

        public override void WriteIniFile(StreamWriter fo)
        {
            // The "Longtitude" key text is shared with ReadIniFile; both must keep the same
            // spelling to round-trip.
            fo.WriteLine("X_UTM={0}", X);
            fo.WriteLine("Y_UTM={0}", Y);
            fo.WriteLine("Latitude={0}", Latitude);
            fo.WriteLine("Longtitude={0}", Longitude);
            base.WriteIniFile(fo);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            // The current coordinates are passed as the fallback for keys absent from the section.
            X = fi.ReadDouble(Section, "X_UTM", X);
            Y = fi.ReadDouble(Section, "Y_UTM", Y);
            Latitude = fi.ReadDouble(Section, "Latitude", Latitude);
            Longitude = fi.ReadDouble(Section, "Longtitude", Longitude);
            base.ReadIniFile(fi, Section);
        }
    }
}
