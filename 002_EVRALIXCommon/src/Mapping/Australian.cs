/*
 * Sets the axis and inverse flattening, derives f and e², then calls Coefficients.
 */
namespace EVRALIX.Common.Mapping
{
	public class Australian : Ellipsoid
	{
		public Australian()
		{
			m_name = "Australian National";
			m_a = 6378160.0;        //meters
			m_rf = 298.25;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}
	}
}
