/*
 * Sets Clarke 1866 axis and inverse flattening; e² = 2f − f² ≈ 0.0067686 here.
 */
namespace EVRALIX.Common.Mapping
{
	public class Clarke1866 : Ellipsoid
	{
		public Clarke1866()
		{
			m_name = "Clarke 1866";
			m_a = 6378206.4;        //meters
			m_rf = 294.9786982;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}
	}
}
