/*
 * Pairs a double time with a float array of values and exposes the first three values as Y, Z and
 * W. Setting Z or W on a shorter array replaces it with a longer one. The earlier values are kept
 * and any gaps are padded with NaN.
 */
using System;

namespace EVRALIX;

[Serializable]
public class DataPoint
{
    protected double m_time;
    public double Time { get => m_time; set => m_time = value; }

    public float[] Values { get => m_values; set => m_values = value; }
    public double X { get => m_time; set => m_time = value; }
    public float Y { get => m_values.Length == 0 ? float.NaN : m_values[0]; set => m_values[0] = value; }
    public float Z
    {
        get => (m_values == null || m_values.Length <= 1) ? float.NaN : m_values[1];
        // Example: values {5} with Z = 7 give {5, 7}. An array of two or more entries is kept,
        // including any extra entries.
        set
        {
            float f1 = (m_values == null || m_values?.Length == 0) ? float.NaN : m_values[0];
            if (m_values == null || m_values.Length < 2)
                m_values = new float[] { f1, value };
            m_values[1] = value;
        }
    }
    public float W
    {
        get => (m_values == null || m_values.Length <= 2) ? float.NaN : m_values[2];
        // Example: values {5} with W = 9 give {5, NaN, 9}.
        set
        {
            float f1 = (m_values == null || m_values?.Length == 0) ? float.NaN : m_values[0];
            float f2 = (m_values != null && m_values.Length > 1) ? m_values[1] : float.NaN;
            if (m_values == null || m_values.Length < 3)
                m_values = new float[] { f1, f2, value };
            m_values[2] = value;
        }
    }
    protected float[] m_values = new float[] { float.NaN };

    /// <summary>
    /// Returns -1 when the array is null, which can happen through Values or the array constructor.
    /// </summary>
    public int Rank { get => m_values is null ? -1 : m_values.Length; }

    public DataPoint()
    {
    }

    /// <summary>
    /// new DataPoint() binds to the parameterless constructor, which keeps the single NaN value.
    /// This constructor runs only when a rank is passed.
    /// </summary>
    public DataPoint(int rank = 1)
    {
        m_values = new float[rank];
        for (int i = 0; i < rank; i++)
            m_values[i] = float.NaN;
    }

    public DataPoint(double x, float y)
    {
        m_time = x;
        m_values[0] = y;
    }

    public DataPoint(double x, double y) : this(x, (float)y) { }

    public DataPoint(double x, float y, float z)
    {
        m_time = x;
        m_values = new float[] { y, z };
    }
    public DataPoint(double x, double y, double z) : this(x, (float)y, (float)z) { }

    /// <summary>
    /// The array is stored as given, not copied, so later changes made by the caller show through.
    /// </summary>
    public DataPoint(double time, float[] values)
    {
        m_time = time;
        m_values = values;
    }
}
