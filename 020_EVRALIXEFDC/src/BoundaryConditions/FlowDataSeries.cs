/*
 * Holds an inflow time series with one value column per model layer, read from and written to a
 * text format whose header line carries the weighting flag, row count, time and value scale and
 * offset, ICHGQS and a name. ReadSeriesHeader parses that header and, when weighting is on, a
 * following line of per-layer split fractions, which it checks and scales so they sum to about
 * one. WriteToFile writes the header, then either the layer splits plus one summed value per row,
 * or every layer's value per row. WeightedValue supplies that summed value by adding a row across
 * its layers.
 */
using System;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC.BoundaryConditions;

                            
[Serializable]
public class FlowDataSeries : DataSeries
{
    /// <summary>
    /// Read from the seventh header field and written back in the same position.
    /// </summary>
    public double ICHGQS;
    public float Factor;
    public float Volume;
    public float Inflow;


    public FlowDataSeries(int LayerCount, int idx) : base(idx)
    {
        ID = idx;
        Type = DataSeriesType.INFLOW;
        ColCnt = LayerCount;
        m_layerType = 1;
        Columns = new string[ColCnt];
        Formats = new string[ColCnt];
        Units = new string[ColCnt];
        for (int i = 0; i < ColCnt; i++)
        {
            Columns[i] = string.Format("Layer {0}", i + 1);
            // Values default to scientific notation with two to five decimals.
            Formats[i] = "0.00###e-0";
            Units[i] = "m³/s";
        }
    }

    public override double WeightedValue(int row)
    {
        // Missing Values or an out-of-range row give 0.
        if (Values == null || row < 0 || row >= Values.GetLength(0)) return 0;
        double value = 0;
        // Adds the row across layers without applying Weights, bounded by both the column count
        // and the array width; e.g. a row {1.0, 2.0, 0.5} gives 3.5.
        for (int col = 0; (col < m_ColCnt) && (col < Values.GetLength(1)); col++)
        {
            value += Values[row, col];
        }
        return value;
    }

    public override object Clone()
    {
        var newSeries = new FlowDataSeries(ColCnt, ID);
        // CopyBaseTo carries over the base series state; the four flow fields are copied after it.
        CopyBaseTo(newSeries);
        newSeries.ICHGQS = ICHGQS;
        newSeries.Factor = Factor;
        newSeries.Volume = Volume;
        newSeries.Inflow = Inflow;
        return newSeries;
    }

    /// <summary>
    /// format is not used; this behaves like the two-argument constructor.
    /// </summary>
    public FlowDataSeries(int LayerCount, int idx, string format) : this(LayerCount, idx)
    {
    }

    public void ReadSeriesHeader(StreamReader fi, string strData, string sername, bool forcelyr = false)
    {
        // Splits the header line into value tokens and a separate name part.
        int cnt = InputUtilities.ParseDataLine(strData, out var vals, out var strname, true);
        Name = sername;
        // Any non-empty name part replaces the series name passed in.
        if (!string.IsNullOrWhiteSpace(strname) || !String.IsNullOrEmpty(strname))
            Name = strname;
        //Handle the case of older code that did not conform to the standard, we should allow two formats for the QSER (EE_QSER) with a quote with no leading quote after ICHGQS
        if ((strname == "") && (vals is { Length: > 7 }))
        {
            
            // With no name part and more than seven tokens, the tokens from the eighth on are
            // joined with spaces, e.g. "... 0 Main Inflow" gives Name "Main Inflow".
            for (int i = 7; i < vals.Length; i++)
            {
                strname += vals[i] + " ";
            }
            Name = strname.Trim();
        }

        // Fields 0 to 6 are InType, row count, time scale, time offset, value scale, value offset
        // and ICHGQS, each read only if present; TryParse leaves the old value when a token is not
        // an integer, and the parse helpers get the current value as their fallback.
        if (cnt > 0 && int.TryParse(vals[0], out var iparse))
            InType = iparse;
        if (cnt > 1 && int.TryParse(vals[1], out var rows))
            RowCnt = rows;
        if (cnt > 2)
            TimeScale = EVRALIX.Common.Parse.ParseDbl(vals[2], TimeScale);
        if (cnt > 3)
            TimeOffset = EVRALIX.Common.Parse.ParseDbl(vals[3], TimeOffset);
        if (cnt > 4)
            ValueScale = EVRALIX.Common.Parse.ParseFlt(vals[4], ValueScale);
        if (cnt > 5)
            ValueOffset = EVRALIX.Common.Parse.ParseFlt(vals[5], ValueOffset);
        if (cnt > 6)
        {
            // If the double parse throws, the token is read as a float and truncated toward zero,
            // e.g. 2.7 becomes 2.
            try
            {
                ICHGQS = EVRALIX.Common.Parse.ParseDbl(vals[6], ICHGQS);
            }
            catch
            {
                float f = EVRALIX.Common.Parse.ParseFlt(vals[6], 0);
                ICHGQS = (int) f;
            }
        }
        if (cnt > 7)
        {
            if (!string.IsNullOrWhiteSpace(strname) || !String.IsNullOrEmpty(strname))
            {
                // Appends the tokens from the eighth up to ColCnt - 1 to the name, with no
                // separator after positions ColCnt - 2 and later.
                for (int i = 7; i < ColCnt; i++)
                {
                    if (i < cnt)
                        strname += vals[i];
                    strname += (i >= (ColCnt - 2)) ? "" : " ";
                }
                Name = strname;
            }
        }
        // Any positive InType turns on weighting; weights start uniform, e.g. 4 layers give 0.25
        // each.
        IsWeighting = (InType > 0);
        Weights = new double[ColCnt];
        if (ValueScale == 0)
        {
            // This is only logged; parsing goes on with the zero scale.
            LimitedLogger.Log("Warning value scale is zero for {0} series '{1}'", EnumHelper.GetDescription(Type), Name);
        }
        for (int i = 0; i < ColCnt; i++)
            Weights[i] = 1.0 / ColCnt;
        if (IsWeighting)
        {
            var ret = InputUtilities.ReadDataLine(fi, out vals, out strname);
            // No values, or an empty first token, keep the uniform weights.
            if (vals == null || (ret >= 1 && vals[0] == "")) return;
            cnt = ColCnt;
            // With forcelyr the layer count becomes the number of tokens on the weights line, and
            // Weights is resized and refilled uniformly for that count.
            if (forcelyr) ColCnt = cnt = ret;
            // Fewer tokens than layers logs an error and keeps the uniform weights.
            if (vals.Length >= cnt)
            {
                if (forcelyr)
                {
                    ArrayResize.Resize1D(ref Weights, cnt);
                    for (int i = 0; i < cnt; i++)
                        Weights[i] = 1.0 / ColCnt;
                }

                if (Weights != null)
                {
                    double sum = 0.0;
                    for (var col = 0; col < cnt; col++)
                    {
                        // Each weight's current uniform value is its fallback when its token does
                        // not parse.
                        Weights[col] = EVRALIX.Common.Parse.ParseDblSafe(vals[col], Weights[col], ""); 
                        sum += Weights[col];
                    }
                    // A sum outside 0.9 to 1.01 is rejected and the weights reset to uniform.
                    if (sum < 0.9 || sum > 1.01)
                    {
                        EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Weighting factors are incorrect for series {0}", Name);
                        for (var col = 0; col < cnt; col++)
                            Weights[col] = 1.0 / ColCnt;
                    }
                    else
                    {
                        // Otherwise each weight is scaled by (2 - sum), which brings the sum close
                        // to one: 0.3, 0.3, 0.35 (sum 0.95) become 0.315, 0.315, 0.3675 (sum
                        // 0.9975).
                        var redistribute = 1.0 - sum;
                        for (var col = 0; col < cnt; col++) 
                            Weights[col] += Weights[col] * redistribute;
                    }
                }
            }
            else
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error parsing weighting factors for series {0}", Name);
            }
        }
    }

    public override string ColumnHeaders()
    {
        using (StringWriter sw = new StringWriter())
        {
            // The header starts with '*' and TIME right-aligned in 13 characters, then LAYER_1
            // onward in 9-character columns.
            sw.Write("*{0,13}", "TIME");
            for (var j = 1; j <= m_ColCnt; j++)
            {
                sw.Write(" {0,9}", "LAYER_" + j);
            }
            return (sw.ToString());
        }
    }

    public override void WriteToFile(StreamWriter fo)
    {
        // Non-positive or near-zero scales are replaced before writing: the time scale with 86400
        // (1440 * 60) and the value scale with 1.
        if (TimeScale < Constants.EPSILON9)
        {
            TimeScale = 1440 * 60;
        }
        if (ValueScale < Constants.EPSILON9)
        {
            ValueScale = 1.0f;
        }
        string fmt = JulianTimeFormat();
		ConfirmWeighting(true);
        // The header fields are written in the order ReadSeriesHeader reads them, with the name
        // after '!'.
        fo.WriteLine("{0,8:D} {1,9:D} {2,9:F3} {3,9:G6} {4,9:G6} {5,9:G6} {6,9:G6}   ! {7}", IsWeighting ? 1 : 0, m_RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, ICHGQS, Name);
        bool sci = false;
        double mMax = -1.0;
        double sum = 0.0;
        // The scan for small values runs only for fewer than 1000 rows; it finds the largest
        // absolute row sum across layers.
        if (RowCnt < 1000)
        {
            for (var i = 0; i < RowCnt; i++)
            {
                sum = 0;
                for (int j = 0; j < ColCnt; j++)
                {
                    sum += Values[i, j];
                }
                sum = Math.Abs(sum);
                if ((sum > mMax) && (sum != 0))
                    mMax = sum;
            }
            // If every non-zero row sum is at most 0.001, e.g. a largest sum of 0.0004, all column
            // formats switch to a one-decimal scientific form, and the change stays on the series.
            if (mMax > 0 && mMax <= 0.001) { sci = true; }
        }
        if (sci)
        {
            for (int j = 0; j < m_ColCnt; j++)
            {
                Formats[j] = "0.0####e-0";
            }
        }
        // Weighted series write the layer splits on one line, then for each row the time and a
        // single summed value in the first column's format.
        if (IsWeighting)
        {
            for (var j = 0; j < m_ColCnt; j++)
            {
                fo.Write(" {0,12}", FormatWeight(Weights[j]));
            }
            fo.WriteLine("  ! Layer Splits");
            for (int i = 0; i < RowCnt; i++)
            {
                fo.Write(fmt, Times[i]);
                fo.WriteLine(" {0,9:" + Formats[0] + "}", WeightedValue(i));
            }
        }
        else
        {
            // Otherwise each row writes the time and every layer value in its own column format.
            for (var r = 0; r < RowCnt; r++)
            {
                fo.Write(fmt, Times[r]);
                for (int j = 0; j < ColCnt; j++)
                {
                    fo.Write(" {0,9:" + Formats[j] + "}", Values[r, j]);
                }
                fo.WriteLine();
            }
        }
    }
}
