/*
 * Sets GRS-80 axis and inverse flattening, derives f and e², then calls Coefficients.
 */
namespace EVRALIX.Common.Mapping
{
	public class GRS80 : Ellipsoid
	{
		public GRS80()
		{
			m_name = "GRS-80";
			m_a = 6378137.0;        //meters
			m_rf = 298.257222101;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}
	}
}
