using System;
using System.Runtime.CompilerServices;
using EVRALIX.Common.Model;
using MapPoint = System.Tuple<System.Single, System.Single>;
using MapLine = System.Collections.Generic.List<System.Tuple<System.Single, System.Single>>;
using MapPolygon = System.Collections.Generic.List<System.Collections.Generic.List<System.Tuple<System.Single, System.Single>>>;

namespace EVRALIX.Common.Mapping
{
    /// <summary>
    /// VN-2000 coordinate system.
    /// Vietnamese national coordinate system.
    /// </summary>
    public class VN2000 : CoordSys
    {
        public VN2000() :
            base()
        {
            m_name = "VN-2000: Vietnam";
            // Three datum shift components, written into the CoordSys string in this same order.
            m_shift = new double[] { -191.90441429, -39.30318279, -111.45032835 };
            m_rotation = new double[] { -0.00928836, 0.01975479, -0.00427372 };
            m_scale = 0.252906278;
            m_wgs84 = false;
        }

        /// <summary>
        /// User-defined CoordSys object for use with MapInfo-based products.
        /// Includes datum defintion with shift.
        /// </summary>
        /// <param name="meridian"></param>
        /// <param name="scale"></param>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <returns></returns>
        public override string MiCoordSys(double meridian, double scale, double x0, double y0)
        {
            // Shift and rotation are written with 8 decimals and the scale with 9, so extra digits
            // here are lost. Meridian, scale, x0 and y0 use default formatting. All numbers use
            // a decimal point, whatever the current culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "CoordSys Earth Projection 8, 9999, 28, {0:F8}, {1:F8}, {2:F8}, {3:F8}, {4:F8}, {5:F8}, {6:F9}, 0, \"m\", {7}, 0, {8}, {9}, {10} ",
                             m_shift[0], m_shift[1], m_shift[2], m_rotation[0], m_rotation[1], m_rotation[2], m_scale, meridian, scale, x0, y0);
        }
    }
}
