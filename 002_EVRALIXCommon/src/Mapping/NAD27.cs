/*
 * Defines a datum on the Clarke 1866 ellipsoid with a three-value shift and zero scale.
 */
namespace EVRALIX.Common.Mapping
{
	public class NAD27 : CoordSys
	{
		public NAD27()
		{
			m_name = "NAD27: North American 1927";
			m_ellipsoid = new Clarke1866();
			m_shift = new double[] { -8.0, 160.0, 176.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}
}
