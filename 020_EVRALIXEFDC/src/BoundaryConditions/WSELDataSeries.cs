/*
 * Holds an open-boundary water-surface-elevation series and reads and writes its header and rows
 * in the input file's text layout. ReadSeriesHeader accepts a newer header that begins with
 * InType, which may pull a second scaling line when InType is 1, or an older five-field header.
 * WriteToFile always emits the newer layout, so a series read in the old form is written back in
 * the new one. MiscData[0] and INTPSER travel in the header alongside the base-class fields.
 * MiscData[1] holds the base value that BcHarmonicService.Get_CurSeriesHead adds to interpolated
 * heads.
 */
using System;
using System.Linq;
using System.Text;
using EVRALIX.Common;
using static EVRALIX.Common.Parse;
using System.IO;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Globalization;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class WSELDataSeries : DataSeries
    {
        /// <summary>
        /// Read from the eighth header token, kept to 0 or 1, and written back as the eighth field.
        /// </summary>
        public int INTPSER;
        public WSELDataSeries(int idx) : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.WSEL;
            ColCnt = 1;
            Columns = new string[] { "WSEL" };
            Formats = new string[] { "F3" };
            Units = new string[] { "m" };
        }

        /// <summary>
        /// values must be at least as long as times. Each value is narrowed to float.
        /// </summary>
        public void SetData(double[] times, double[] values)
        {
            RowCnt = times.Length;

            for (int i = 0; i < RowCnt; i++)
            {
                Times[i] = times[i];
                Values[i, 0] = (float)values[i];
            }
        }

        public override object Clone()
        {
            WSELDataSeries ds = new WSELDataSeries(this.ID);
            // CopyBaseTo covers the base-class data, so INTPSER, which lives only on this class,
            // is copied separately.
            this.CopyBaseTo(ds);
            ds.INTPSER = this.INTPSER;
            return ds;
        }

        public void ReadSeriesHeader(StreamReader fi,string strData, bool PSerNew)
        {
            string[] sa;
            string tmpName;

            int length = InputUtilities.ParseDataLine(strData, out sa, out tmpName);

            // Any non-empty trailing name replaces Name; otherwise the current name is kept.
            if (!string.IsNullOrWhiteSpace(tmpName) || !string.IsNullOrEmpty(tmpName))
            {
                Name = tmpName;
            }

            if (length >= 5)
            {
                IsWeighting = false;

                // The newer layout needs more than five tokens and PSerNew. Each Parse call keeps
                // the current value when a token fails to parse.
                if (length > 5 & PSerNew)
                {
                    InType = Parse.ParseInt(sa[0], InType);
                    RowCnt = Parse.ParseInt(sa[1], RowCnt);
                    TimeScale = Parse.ParseDblSafe(sa[2], TimeScale);
                    TimeOffset = Parse.ParseDblSafe(sa[3], TimeOffset);
                    ValueScale = Parse.ParseFltSafe(sa[4], ValueScale);
                    ValueOffset = Parse.ParseFltSafe(sa[5], ValueOffset);
                    if (length > 6)
                    {
                        float.TryParse(sa[6], NumberStyles.Float, CultureInfo.InvariantCulture, out this.MiscData[0]);
                        if (length > 7)
                        {
                            int.TryParse(sa[7], out INTPSER); ;
                        }
                    }
                    if (InType == 1)
                    {
                        // InType 1 consumes one more line from fi. Its scale and offset replace
                        // those from the header, and its third value goes to MiscData[1].
                        strData = fi.ReadLine();
                        length = InputUtilities.ParseDataLine(strData, out sa, out tmpName);
                        ValueScale = Parse.ParseFltSafe(sa[0], ValueScale);
                        ValueOffset = Parse.ParseFltSafe(sa[1], ValueOffset);
                        float.TryParse(sa[2], NumberStyles.Float, CultureInfo.InvariantCulture, out this.MiscData[1]);
                        ColCnt = 2;
                        Columns[0] = "Press(hi)";
                        Columns[1] = "Press(lo)";
                    }
                    if (INTPSER < 0 || INTPSER > 1)
                    {
                        INTPSER = 0;
                    }
                }
                else if (sa.Length > 4)
                {
                    // The older layout has no InType, so each field sits one token earlier than in
                    // the newer one.
                    RowCnt = Parse.ParseInt(sa[0], RowCnt);
                    TimeScale = Parse.ParseDblSafe(sa[1], TimeScale);
                    TimeOffset = Parse.ParseDblSafe(sa[2], TimeOffset);
                    ValueScale = Parse.ParseFltSafe(sa[3], ValueScale);
                    ValueOffset = Parse.ParseFltSafe(sa[4], ValueOffset);
                }
            }
            else
            {
                LimitedLogger.Log("Error parsing series header: {0}", strData);
            }
        }

        public string ColumnHeaders()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("*        TPSER      PSER    [PSER]");

            return sb.ToString();
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // Scales below EPSILON9 are replaced here and stored back on the series, not only in
            // the output.
            if (TimeScale < Constants.EPSILON9 ) TimeScale = 86400.0;
            if (ValueScale < Constants.EPSILON9 ) ValueScale = 1.0f;

            string tfmt = JulianTimeFormat();

            // This is the newer header layout, which ReadSeriesHeader reads back when PSerNew is
            // true.
            fo.WriteLine(string.Format(CultureInfo.InvariantCulture,"{0,6:D} {1,9:D} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} {6,9:F4} {7,8}   ! {8}", InType, RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, MiscData[0], INTPSER, Name));

            if (InType == 1)
            {
                fo.WriteLine("{0,9:F3} {1,9:F3} {2,9:F3}", ValueScale, ValueOffset, MiscData[1]);
            }

            for (int i = 0; i < RowCnt; i++)
            {
                fo.Write(tfmt, Times[i]);

                for (int j = 0; j < ColCnt; j++)
                {
                    fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                }
                fo.WriteLine();
            }
        }
    }
}
