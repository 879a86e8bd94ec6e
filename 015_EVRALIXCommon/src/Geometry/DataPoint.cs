using System;


namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// value carrier for a two- or three-valued representation of a point in time.
    /// </summary>
    [Serializable]
    public class DataPoint
    {
        protected double m_time;
        /// <summary>
        /// Time attribute
        /// </summary>
        public double Time
        { get { return m_time; } set { m_time = value; } }

        /// <summary>
        /// One NaN slot by default so Y can be set without allocating. Each instance gets its own
        /// array.
        /// </summary>
        protected float[] m_values = new[] { float.NaN };
        /// <summary>
        /// Value attribute
        /// </summary>
        public float[] Values
        { get { return m_values; } set { m_values = value; } }

        /// <summary>
        /// X value, same as time.
        /// </summary>
        public double X
        { get { return m_time; } set { m_time = value; } }

        /// <summary>
        /// Y value, first (index 0) value in the values array.
        /// </summary>
        public float Y
        { get { return m_values.Length == 0 ? float.NaN : m_values[0]; } set { m_values[0] = value; } }

        /// <summary>
        /// Third value, second (index 1) value in the values array.
        /// </summary>
        public float Z
        {
            // Null or short arrays read as NaN.
            get { return (m_values == null || m_values.Length <= 1) ? float.NaN : m_values[1]; }
            // Grows the array to two entries, keeping Y (NaN if absent), before storing Z.
            set { float y = (m_values == null || m_values.Length == 0) ? float.NaN : m_values[0];
                if (m_values == null || m_values.Length < 2) m_values = new[] { y, value }; 
                m_values[1] = value; }
        }

        /// <summary>
        /// forth value, third (index 2) value in the values array.
        /// </summary>
        public float W
        {
            get { return (m_values == null || m_values.Length <= 2) ? float.NaN : m_values[2]; }
            // Grows the array to three entries, keeping the first two (NaN if absent), before
            // storing W.
            set { float x = (m_values == null || m_values.Length == 0) ? float.NaN : m_values[0];
                float y = (m_values == null || m_values.Length <= 1) ? float.NaN : m_values[1];
                if (m_values == null || m_values.Length < 3) m_values = new[] { x, y, value }; 
                m_values[2] = value; }
        }

        /// <summary>
        /// length of the values array, for determining two- or three-dimensional.
        /// </summary>
        public int Rank
        { get { return m_values == null ? -1 : m_values.Length; } }

        public DataPoint()
        {
        }

        public DataPoint(double x, float y)
        {
            // Writes into the default one-element array, so Rank is 1.
            m_time = x; m_values[0] = y;
        }

        public DataPoint(double x, double y) : this(x, (float)y)
        {
        }

        public DataPoint(double x, float y, float z)
        {
            m_time = x; m_values = new[] { y, z };
        }

        public DataPoint(double x, double y, double z) : this(x, (float)y, (float)z)
        {
        }

        public DataPoint(double time, float[] values)
        {
            // Keeps the caller's array reference; later changes to that array show through Values.
            m_time = time; m_values = values;
        }
    }
}
