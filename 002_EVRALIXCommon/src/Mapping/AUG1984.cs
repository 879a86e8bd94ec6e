/*
 * Defines a datum on the Australian ellipsoid with its own three-value shift and zero scale.
 */
namespace EVRALIX.Common.Mapping
{
	public class AUG1984 : CoordSys
	{
		public AUG1984()
		{
			m_name = "AUG 1984: Australia";
			m_ellipsoid = new Australian();
			m_shift = new double[] { -134.0, -48.0, 149.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}
}
