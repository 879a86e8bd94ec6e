/*
 * Describes a gate-control time series with six fixed value columns and writes it as a text block:
 * a header line, then one row per time. The constructor fixes the column layout, and Clone and
 * WriteToFile rely on it.
 */
using System;
using System.IO;
using System.Text;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions;

[Serializable]
public class ControlDataSeries : DataSeries
{
    public ControlDataSeries(int idx) : base(idx)
    {
        ID = idx;
        Type = DataSeriesType.GateControlData;
        ColCnt = 6;
        Columns = new[] { "Opening Height", "Opening Width", "Sill Level Change", "Units", "Flow", "Curve" };
        Units = new[] { "m", "m", "m", "", "m³/s", "" };
        Formats = new[] { "F3", "F3", "F3", "F0", "F3", "F0" };
    }

    #region Overrides

    public override object Clone()
    {
        var ds = new ControlDataSeries(ID);
        // The new instance's constructor sets only the ID and the fixed layout, so the base state
        // must be copied separately.
        CopyBaseTo(ds);
        return ds;
    }

    #endregion


    #region Functions

    /// <summary>
    ///     Gets the column header text used in the EFDC.INP file
    /// </summary>
    public override string ColumnHeaders()
    {
        var str = new StringBuilder();
        str.Append("*     TQCTL(D) HEIGHT(M)  WIDTH(M)   SILL(M)     UNITS      FLOW     CURVE");
        return str.ToString();
    }

    public override void WriteToFile(StreamWriter fo)
    {
        // A near-zero time scale is replaced by 86400 and stored back on the object, not only used
        // for this write.
        if (TimeScale < Constants.EPSILON9) TimeScale = 86400.0;
        var fmtStr = JulianTimeFormat();

        fo.Write("{0,4:D} {1,9:D} {2,9:F3} {3,9:F4}", InType, RowCnt, TimeScale, TimeOffset);
        // MiscData must hold at least six entries, each written at width 5 with no decimals.
        for (int j = 0; j < 6; j++) fo.Write("{0,5:F0}", MiscData![j]);
        fo.WriteLine(" ! {0}", Name);

        // Write the data
        for (int ix = 0; ix < m_RowCnt; ++ix)
        {
            fo.Write(fmtStr, Times[ix]);
            // Each column uses its own format, so 1.25 in an F3 column prints as "     1.250".
            for (int j = 0; j < m_ColCnt; ++j) fo.Write(" {0,9:" + Formats[j] + "}", Values[ix, j]);

            fo.WriteLine();
        }
    }

    #endregion
}
