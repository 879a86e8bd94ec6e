/*
 * Holds a six-column control time series in Values[row, column]: opening height, opening width,
 * sill change, units, flow and curve. WriteToFile writes it as one block, a header line with
 * InType, row count, time scale and offset, six MiscData codes and the name, followed by one line
 * per time row.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class ControlDataSeries : EFDC_DataSeries
    {
        public ControlDataSeries(int idx) : base(idx)
        {
            ID = idx;
            this.Type = DataSeriesType.Control;
            this.ColCnt = 6;
            Columns = new string[] { "Opening Height", "Opening Width", "Sill Level Change", "Units", "Flow", "Curve" };
            Units = new string[] { "m", "m", "m", "", "m³/s", "" };
            Formats = new string[] { "F3", "F3", "F3", "F0", "F3", "F0" };
        }

        public override string ColumnHeaders(Model model)
        {
            var sb = new StringBuilder();
            sb.Append("*     TQCTL(D) HEIGHT(M)  WIDTH(M)   SILL(M)     UNITS      FLOW     CURVE");
            return sb.ToString();
        }

        public override void WriteToFile(StreamWriter fo)
        {
            // A near-zero time scale defaults to seconds per day and is stored back on the series.
            if (TimeScale < Constants.EPSILON9) TimeScale = Constants.SECINDAY;
            string dblFormat = JulianTimeFormat();

            fo.Write("{0,4:D} {1,9:D} {2,9:F3} {3,9:F4}", InType, RowCnt, TimeScale, TimeOffset);
            for (int i = 0; i < 6; i++)
            {
                // Exactly six MiscData entries are written, each as a whole number 5 characters
                // wide.
                fo.Write("{0,5:F0}", MiscData[i]);
            }
            fo.WriteLine(" ! {0}", Name);

            for (int j = 0; j < m_RowCnt; j++)
            {
                fo.Write(dblFormat, Times[j]);
                for (int k = 0; k < m_ColCnt; k++)
                {
                    // Values is two-dimensional here, [row, column], and each column has its own
                    // format.
                    fo.Write(" {0,9:" + Formats[k] + "}", Values[j, k]);
                }
                fo.WriteLine();
            }
        }
    }
}
