/*
 * Defines a datum on the Australian ellipsoid with a three-value shift and zero scale.
 */
namespace EVRALIX.Common.Mapping
{
	public class AUG1966 : CoordSys
	{
		public AUG1966()
		{
			m_name = "AUG 1966: Australia";
			m_ellipsoid = new Australian();
			m_shift = new double[] { -133.0, -48.0, 148.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}
}
