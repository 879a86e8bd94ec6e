/*
 * Sets Krassovsky axis and inverse flattening, derives f and e², then calls Coefficients.
 */
namespace EVRALIX.Common.Mapping
{
	public class Krassovsky1940 : Ellipsoid
	{
		public Krassovsky1940()
		{
			m_name = "Krassovsky 1940";
			m_a = 6378245.0;        //meters
			m_rf = 298.3;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}
	}
}
