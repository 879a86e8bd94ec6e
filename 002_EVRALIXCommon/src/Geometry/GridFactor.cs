using System;
using Newtonsoft.Json.Linq;

namespace EVRALIX.Common.Geometry;

/// <summary>
/// This structure describes a divided line, such as for grid based resizing.
/// The line is divided from the 0 (position can add offset to the begin coordinate) to the length of the line, and subdivided into the factors.
/// The table has 1 more item than the Count, since the 0 start value will always be part of the table.  
/// The Position is only applied when you want to apply the factors to an actual line.  The position does not affect the values table, 
/// position will only add an offset to a line division based on the factors.
/// The factors values will be 0.0 based.
/// </summary>
public class GridFactor
{
    // Values can be an empty array to start with.  Notice that the value table always starts at 0.0.
    public double[] Values;

    // When growth is 0 all intervals will have the same value.
    // Growth is usually a value between 0.0 and 1.0 since it will mean that each interval will grow by the growth factor
    public double Growth;

    // when position is 0 the interpolated value is offset by 0, else it's value will be offset.  This is normally used for roads where shift factor is centered in the road.
    public double Position;

    /// <summary>
    /// Count is the length of Values, which after SetParams is one more than the number of
    /// intervals.
    /// </summary>
    public int Count
    {
        get
        {
            if (Values != null)
                return Values.Length;
            return 0;
        }
    }

    /// <summary>
    /// An index outside the table, or a null table, reads as 0.0 instead of throwing.
    /// </summary>
    public double this[int idx]
    {
        get
        {
            if (Values != null)
            {
                if (Values.Length >= 1)
                {
                    if (idx >= 0 && idx < Values.Length)
                        return Values[idx];
                }
            }
            return 0.0;
        }
    }

    public GridFactor()
    {
    }

    public GridFactor(int count)
    {
        SetParams(count, 0.0, 0.0);
    }

    /// <summary>
    /// Only the parameters are copied; values set through SetValues are regenerated from Count,
    /// Growth and Position, and Count already includes the leading zero.
    /// </summary>
    public GridFactor(GridFactor fac)
    {
        SetParams(fac.Count - 1, fac.Growth, fac.Position);
    }

    public void SetParams(GridFactor prototype)
    {
        SetParams(prototype.Count - 1, prototype.Growth, prototype.Position);
    }

    public void SetParams(int count, double growth = 0.0, double position = 0.0)
    {
        // use the values to mimic the segments from the factor.
        bool negate = growth < 0;
        if (negate)
            growth = -growth;

        // watch out! cannot have 0 factors.  cannot do anything!
        if (count < 1)
            count = 1;

        // The weights (1 + i*growth) summed over i = 1..count give count +
        // growth*count*(count+1)/2, so def normalises the table to end at 1.0. Example: count 2,
        // growth 0.5 gives def = 1/3.5, so Values = {0, 0.4286, 1.0}.
        double def = 1.0 / (count + 0.5 * growth * count * (count + 1));
        Values = new double[count + 1];
        Values[0] = 0.0;
        // I used to start at 0 and get NaN as the first result.  
        // This was because the first time through the loop there would be a division by zero.
        // Now I realize that I start at i = 1 since Values[0] is assumed to be zero as the first number in the factor.
        for (int i = 1; i <= count; i++)
            Values[i] = Values[i - 1] + (1 + i * growth) * def;
        // A negative growth builds the same table with the positive growth and then reverses it,
        // so the values run from 1.0 down to 0.0 instead of upward.
        if (negate)
            Array.Reverse(Values);
        // The sign of the caller's growth is restored, so SetParams(Count - 1, Growth, Position)
        // rebuilds the same table.
        Growth = negate ? -growth : growth;
        Position = position; // this is really of the menu but just in case.
    }

    public void SetValues(double[] values)
    {
        int len = values.Length;
        Values = new double[len];
        Array.Copy(values, Values, len);
    }

    public static int GetSections(double length, double minSize, double growth)
    {
        // length = length in feet or whatever unit
        // min = minimum length after adgesting for growth
        // growth = 0.0 - 1.0
        // returns the number of sections 
        if (length < 0)
            length = -length;

        // With no growth every section is minSize long, so the result is length/minSize rounded to
        // the nearest integer; a zero minSize gives an undefined cast.
        if (growth <= 0.0)
            return (int) (length / minSize + 0.5);

        // This solves length = n*minSize*(1 + growth*(n+1)/2) for n, the count of sections growing
        // from minSize, and truncates after adding 0.5 to round.
        double root = (2 + growth) * (2 + growth) * minSize + 8 * length * growth;
        double sroot = Math.Sqrt(root * minSize);
        double dif = sroot - (2 + growth) * minSize;
        double sections = 0.5 + dif / (2 * growth * minSize);
        return (int) sections;
    }

    #region ToJson() and FromJSON(string) methods

    public JObject ToJSON()
    {
        JObject obj = new JObject();
        obj["count"] = Count;
        obj["position"] = Position;
        obj["growth"] = Growth;

        // Values is written as it is; count is stored for reference only and FromJSON never reads
        // it.
        obj["values"] = new JArray(Values);
        return obj;
    }

    public static GridFactor FromJSON(string json)
    {
        GridFactor factor = new GridFactor();

        JObject obj = JObject.Parse(json);
        if (obj.ContainsKey("position"))
        {
            if (double.TryParse(Convert.ToString(obj["position"]), out double dbl))
                factor.Position = dbl;
        }

        if (obj.ContainsKey("growth"))
        {
            if (double.TryParse(Convert.ToString(obj["growth"]), out double dbl))
                factor.Growth = dbl;
        }

        if (obj.ContainsKey("values"))
        {
            // Entries that do not parse as doubles are left at 0.0.
            JArray arr = JArray.Parse(Convert.ToString(obj["values"]));
            int count = arr.Count;
            if (count > 0)
            {
                double[] values = new double[count];
                for (int i = 0; i < count; i++)
                    double.TryParse(Convert.ToString(arr[i]), out values[i]);
                factor.Values = values;
            }
        }

        return factor;
    }

    #endregion
}
