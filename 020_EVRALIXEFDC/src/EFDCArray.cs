namespace EVRALIX.EFDC
{
    /// <summary>
    /// Describes one named model array by id, description, type code and time dependence; no values
    /// are held here.
    /// </summary>
    public class EFDCArray
    {
        protected string m_id;
        protected string m_desc;

        /*
         *  0 NO VALUE
         *  1 REAL SCALAR
         *  2 INTEGER SCALAR
         *  3 LOGICAL SCALAR
         *  4 CHARACTER SCALAR
         *  5 REAL 1D ARRAY
         *  6 INTEGER 1D ARRAY
         *  7 LOGICAL 1D ARRAY
         *  8 CHARACTER 1D ARRAY
         *  
         *  10 REAL 2D ARRAY
         *  11 INTEGER 2D ARRAY
         *  12 LOGICAL 2D ARRAY
         *  13 CHARACTER 2D ARRAY
         *  
         *  15 REAL 3D ARRAY
         *  16 INTEGER 3D ARRAY
         *  17 LOGICAL 3D ARRAY
         *  18 CHARACTER 3D ARRAY
         */
        protected int m_type;

        /*
         *  0 is static (model input)
         *  1 is time-varying model output & time input
         */
        protected int m_timevar;


        public string ID { get { return m_id; } }
        public int Type { get { return m_type; } }
        public int TimeVar { get { return m_timevar; } }


        /// <summary>
        /// The type and time codes are stored as given, without checking them against the listed
        /// codes.
        /// </summary>
        public EFDCArray(string id, string desc, int type, int timevar)
        {
            m_id = id;
            m_desc = desc;
            m_type = type;
            m_timevar = timevar;
        }

        /// <summary>
        /// The id alone is the display text.
        /// </summary>
        public override string ToString()
        {
            return m_id;
        }
    }
}
