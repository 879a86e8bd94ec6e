/*
 * A single-column water level time series that adds the INTPSER interpolation flag to the base
 * series. It writes itself in the layout WSELData.ReadSeriesConfig parses: an eight-field header
 * line ending in "! name", an extra scaling line when InType is 1, then one line per row.
 */
using EVRALIX.Common;
using System;
using System.IO;
using System.Text;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WSELDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// Only 0 and 1 survive reading; ReadSeriesConfig replaces other values with 0.
        /// </summary>
        public int INTPSER = 0;			// 0 TIME INTERPOLATION: LINEAR, 1 TIME INTERPOLATION: CATMULL-ROM SPLINE"
        public WSELDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.Level;
            ColCnt = 1;
            Columns = new string[] { "WSEL" };
            Formats = new string[] { "F3" };
            Units = new string[] { "m" };
        }

        public void SetData(double[] times, double[] values)
        {
            // Setting RowCnt before the copy makes times decide the row count; values must hold at
            // least that many entries, and each is narrowed to float.
            RowCnt = times.Length;
            for (int ii = 0; ii < RowCnt; ii++)
            {
                Times[ii] = times[ii];
                Values[ii, 0] = (float)values[ii];
            }
        }

        public void CloneWSELDataSeries(WSELDataSeries serIn)
        {
            // Only INTPSER is copied here; everything else comes from the base clone.
            CloneSeries(serIn);
            INTPSER = serIn.INTPSER;
        }

        public override string ColumnHeaders(Model model)
        {
            var sb = new StringBuilder();
            // The column header text is fixed and does not depend on the model.
            sb.Append("*        TPSER      PSER    [PSER]");

            return sb.ToString();
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // A time multiplier below the tolerance, including a negative one, is replaced by
            // 86400 on the series itself, not just in the output.
            if (TimeScale < Constants.EPSILON9)
            {
                TimeScale = 86400f;
            }

            //Set defaults
            if (ValueScale < Constants.EPSILON9)
            {
                // A value multiplier below the tolerance becomes 1 on the series, so writing
                // changes the object.
                ValueScale = 1;
            }

            string timeFormat = JulianTimeFormat();

            //General information
            double datum = MiscData[0] / 9.8071;

            // The seventh field is MiscData[0] divided by the constant above, not the stored
            // value; the name after "!" is what the reader takes back as the trailer.
            fo.WriteLine("{0,6:D} {1,9:D} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} {6,9:F4} {7,8}   ! {8}", InType, m_RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, datum, INTPSER, Name);
            if (InType == 1)
            {
                // The extra line for InType 1 holds the same scale and offset again plus
                // MiscData[1], matching the line read back when ITYP is 1.
                fo.WriteLine("{0,9:F3} {1,9:F3} {2,9:F3}", ValueScale, ValueOffset, MiscData[1]);
            }

            for (int ii = 0; ii < RowCnt; ii++)
            {
                fo.Write(timeFormat, Times[ii]);
                for (int jj = 0; jj < ColCnt; jj++)
                {
                    // Each column uses its own entry in Formats, so Formats must have at least
                    // ColCnt entries.
                    fo.Write(" {0,9:" + Formats[jj] + "}", Values[ii, jj]);
                }

                fo.WriteLine();
            }
        }
    }
}
