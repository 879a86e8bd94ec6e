/*
 * Defines a datum by shift, rotation and scale, and writes a coordinate-system string that holds
 * these parameters followed by the caller's meridian, scale and origin.
 */
using System.Globalization;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.Mapping
{
    /// <summary>
    /// VN2000 coordinate system defined.
    /// </summary>
    public class VN2000 : CoordSys
    {
        public VN2000()
        {
			m_name = "VN-2000: Vietnam";
			m_shift = new double[] { -191.90441429, -39.30318279, -111.45032835 };
			m_rotation = new double[] { -0.00928836, 0.01975479, -0.00427372};
            m_scale = 0.252906278;
            m_wgs84 = false;
        }

        public override string MiCoordSys(double meridian, double scale, double x0, double y0)
        {
			// Invariant culture keeps a dot as the decimal separator in any locale; shift and
			// rotation get eight decimals, scale nine.
			return string.Format(CultureInfo.InvariantCulture, "CoordSys Earth Projection 8, 9999, 28, {0:F8}, {1:F8}, {2:F8}, {3:F8}, {4:F8}, {5:F8}, {6:F9}, 0, \"m\", {7}, 0, {8}, {9}, {10} ",
				m_shift[0], m_shift[1], m_shift[2],
				m_rotation[0], m_rotation[1], m_rotation[2],
				m_scale,
				meridian, scale, x0, y0);
		}
    }
}
