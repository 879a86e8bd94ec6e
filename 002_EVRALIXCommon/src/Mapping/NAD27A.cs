/*
 * Defines three regional datums that all use the Clarke 1866 ellipsoid and zero scale, and differ
 * only in their name and shift values.
 */
namespace EVRALIX.Common.Mapping
{
	public class NAD27A : CoordSys
	{
		public NAD27A()
		{
			m_name = "NAD27-A: Eastern United States";
			m_ellipsoid = new Clarke1866();
			m_shift = new double[] { -9.0, 161.0, 179.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}


	/// <summary>
	/// Keeps NAD27's x shift of −8 but lowers y and z by one each.
	/// </summary>
	public class NAD27B : CoordSys
	{
		public NAD27B()
		{
			m_name = "NAD27-B: Western United States";
			m_ellipsoid = new Clarke1866();
			m_shift = new double[] { -8.0, 159.0, 175.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}



	public class NAD27D : CoordSys
	{
		public NAD27D()
		{
			m_name = "NAD27-D: Alaska";
			m_ellipsoid = new Clarke1866();
			m_shift = new double[] { -5.0, 135.0, 172.0 };
			m_scale = 0.0;
			m_wgs84 = false;
		}
	}
}
