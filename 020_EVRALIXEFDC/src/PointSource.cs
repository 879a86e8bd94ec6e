using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Contains information needed to run mass source as a profile
    /// </summary>
    public class PointSource
    {
        public string name;
        public int I;
        public int J;
        public int K;
        public int NSR; //number of vertial layers for release
        public float PSQ; //default 1.0, portion of momentum, can be negative for withdrawal
        public List<float> concentrations;
        /// <summary>
        /// Only the concentration list is created here. The numeric fields start at zero and name
        /// at null.
        /// </summary>
        public PointSource()
        {
            concentrations = new List<float>();
        }
    }
}
