/*
 * Sets Everest 1830 axis and inverse flattening, derives f and e², then calls Coefficients.
 */
namespace EVRALIX.Common.Mapping
{
	public class India1830 : Ellipsoid
	{
		public India1830()
		{
			m_name = "Everest 1830";
			m_a = 6377276.345;        //meters
			m_rf = 300.8017;
			m_f = 1 / m_rf;
			m_e2 = (2 - m_f) * m_f;
			Coefficients();
		}
	}
}
