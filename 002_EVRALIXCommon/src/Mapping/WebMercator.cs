using System;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// WebMercator projection helper functions.
	/// </summary>
	public class WebMercator
	{
		public const double RADIUS = 6378137.0;
		public static double deg2rad = Math.PI / 180;
		public static double rad2deg = 180 / Math.PI;
		/// <summary>
		/// At ±85.05112878° the projected Y equals π·RADIUS ≈ 20037508.34, which matches X at
		/// ±180°. This makes the projected extent square.
		/// </summary>
		public const double MinLat = -85.05112878;
		public const double MaxLat = 85.05112878;
		public const double MinLon = -180.0;
		public const double MaxLon = 180.0;

		bool m_active = false;
		public bool Active
		{
			get { return m_active; }
			set { m_active = value; }
		}

		/// <summary>
		/// Get the spatial bounds of the projection.
		/// </summary>
		/// <returns>The spatial bounds of the projection.</returns>
		public Bounds GetBounds()
		{
			Bounds bounds = new Bounds();

			// Bounds span full longitude but only −52 to 73 latitude. When inactive they are in
			// degrees.
			EVRALIX.Common.Geometry.Point3D minXY = LonLat2XY(MinLon, -52);
			EVRALIX.Common.Geometry.Point3D maxXY = LonLat2XY(MaxLon, 73);

			bounds.SetLimX(minXY.X, maxXY.X);
			bounds.SetLimY(minXY.Y, maxXY.Y);

			return bounds;
		}

		/// <summary>
		/// Convert projected to geographic.
		/// </summary>
		/// <param name="x">The projected X.</param>
		/// <param name="y">The projected Y.</param>
		/// <returns>The corresponding geographic coordinates.</returns>
		public EVRALIX.Common.Geometry.Point3D XY2LonLat(double x, double y)
		{
			double lon = x;
			double lat = y;

			if (Active)
			{
				lon = rad2deg * (x / RADIUS);
				// Inverse of LonLat2XY: y = 0 gives latitude 0. When inactive, x and y are
				// returned unchanged.
				lat = rad2deg * (2 * Math.Atan(Math.Exp(y / RADIUS)) - Math.PI / 2);
			}

			return new EVRALIX.Common.Geometry.Point3D(lon, lat, 0.0);
		}
	
		/// <summary>
		/// Convert geographic to projected.
		/// </summary>
		/// <param name="lon">The geographic longitude in decimal degrees.</param>
		/// <param name="lat">The geographic latitude in decimal degrees.</param>
		/// <returns>The corresponding projected coordinates.</returns>
		public EVRALIX.Common.Geometry.Point3D LonLat2XY(double lon, double lat)
		{
			// These copies are taken before clamping, so when inactive the latitude is returned
			// unclamped. Longitude is never clamped; 180 maps to x ≈ 20037508.34.
			double x = lon;
			double y = lat;

			if(lat < MinLat) lat = MinLat;
			if(lat > MaxLat) lat = MaxLat;	

			if (Active)
			{
				x = RADIUS * deg2rad * lon;
				y = RADIUS * Math.Log(Math.Tan(Math.PI / 4 + deg2rad * lat / 2));
			}

			return new EVRALIX.Common.Geometry.Point3D(x, y, 0.0);
		}	}
}
