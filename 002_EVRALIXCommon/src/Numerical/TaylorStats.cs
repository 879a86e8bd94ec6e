/*
 * Holds parallel per-entry statistics for a set of series: name, mean, standard deviation, centred
 * RMS difference, correlation and plot symbol. All arrays are sized together by SetSize.
 */
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Numerical
{
    public class TaylorStats
    {
        protected int m_count;
 
        public string[] Name { get; set; }
        public double[] Mean { get; set; }
        public double[] Stdev { get; set; }
        public double[] CRMSD { get; set; }
        public double[] Correl { get; set; }
        public SymbolObject[] Symbols { get; set; }
        public int Count
        {
            get { return m_count; }
            // Setting Count reallocates every array, discarding existing contents.
            set { SetSize(value); }
        }

        #region Constructors

        public TaylorStats()
        {}

        public TaylorStats(int size)
        {
            SetSize(size);
        }

        #endregion

            #region Methods
        public void SetSize(int size)
        {
            // A size of zero or less is ignored, leaving the old arrays and count in place.
            if (size <= 0) return;
            m_count = size;
            Name = new string[size];
            Mean = new double[size];
            Stdev = new double[size];
            CRMSD = new double[size];
            Correl = new double[size];
            Symbols = new SymbolObject[size];
        }

        /// <summary>
        /// Returns the lowest correlation, never above 1.0, so an empty set yields 1.0.
        /// </summary>
        public double GetMinR()
        {
            double val = 1.0;
            for (int n = 0; n < m_count; n++)
            {
                if (val > Correl[n])
                    val = Correl[n];
            }
            return val;
        }

        #endregion
    }
}
