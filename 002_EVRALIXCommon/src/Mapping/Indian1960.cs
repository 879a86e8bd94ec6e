/*
 * Defines a datum on the Everest 1830 ellipsoid with a three-value shift, zero scale and no WGS84
 * flag.
 */
namespace EVRALIX.Common.Mapping
{
	public class Indian1960 : CoordSys
    {
        public Indian1960()
        {
            m_ellipsoid = new India1830();
			m_name = "Indian 1960: Vietnam";
            m_shift = new double[] { 198.0, 881.0, 317.0 };
            m_scale = 0.0;
            m_wgs84 = false;
        }
    }
}
