/*
 * Uses the GRS-80 ellipsoid with zero scale and assigns no shift of its own.
 */
namespace EVRALIX.Common.Mapping
{
	public class NAD83 : CoordSys
    {
        public NAD83()
        {
			m_name = "NAD83: North American 1983";
            m_ellipsoid = new GRS80();
			m_scale = 0.0;
			m_wgs84 = false;
        }
    }
}
