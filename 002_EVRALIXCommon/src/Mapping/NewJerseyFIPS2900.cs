/*
 * Sets up a projection on NAD83 with central meridian −74.5°, scale 0.9999, x origin 492125 and y
 * origin zero.
 */
namespace EVRALIX.Common.Mapping
{
    public class NewJerseyFIPS2900 : Projection
    {
        public NewJerseyFIPS2900()
        {
			m_id = "4701";
			m_name = "New Jersey State Plane";
            m_coordsys = new NAD83();

            m_central = -74.5;
            m_scale = 0.9999;
			m_x0 = 492125;
            m_y0 = 0.0;
        }
    }

}
