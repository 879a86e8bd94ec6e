/*
 * Carries a model together with level, volume and area arrays to event handlers. The constructor
 * keeps the array references it is given, so handlers see the sender's arrays, not copies.
 */
using System;

namespace EVRALIX.EFDC
{
    public class VolumeElevationEventArgs : EventArgs
    {

        protected Model m_model;
        protected float[] m_level;
        protected double[] m_volume;
        protected double[] m_area;

        public Model Model => m_model;
        public float[] Level => m_level;

        public double[] Volume => m_volume;

        public double[] Area => m_area;


        public VolumeElevationEventArgs(Model model, float[] levels, double[] volume, double[] area)
        {
            m_model = model;
            m_level = levels;
            m_volume = volume;
            m_area = area;
        }
    }
}
