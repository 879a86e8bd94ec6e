using System.Globalization;

namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// A station's coordinates as the series editors show them in their parameter grids
	/// (longitude/latitude in degrees, X/Y in metres), and the station that the edited text gives.
	/// </summary>
	public static class GeoreferencedCoordinateText
	{
		/// <summary>Degrees with six decimals (about 0.1 m); empty when unknown.</summary>
		public static string FormatGeographic(double? degrees)
		{
			return degrees.HasValue ? degrees.Value.ToString("F6") : "";
		}

		/// <summary>X/Y in metres in the given length format, an unknown value as 0.</summary>
		public static string FormatUtm(double? value, string lengthFormat)
		{
			return FormatLength(value, lengthFormat);
		}

		/// <summary>
		/// The station after an edit of its four cells. The pair whose text changed gives the new
		/// location and the other pair is computed from it in the UTM zone (geographic wins when
		/// both changed); unchanged text keeps the station. A blank or unreadable pair counts as
		/// not known.
		/// </summary>
		public static GeoreferencedCoordinate ApplyEdits(GeoreferencedCoordinate station, string longitude, string latitude,
			string x, string y, string lengthFormat, int utmZone)
		{
			station = station ?? GeoreferencedCoordinate.Empty;
			bool geoEdited = Trim(longitude) != FormatGeographic(station.Longitude) || Trim(latitude) != FormatGeographic(station.Latitude);
			bool utmEdited = Trim(x) != FormatLength(station.X, lengthFormat) || Trim(y) != FormatLength(station.Y, lengthFormat);
			if (!geoEdited && !utmEdited)
				return station;

			double? lon = Read(longitude), lat = Read(latitude), east = Read(x), north = Read(y);
			if (geoEdited && lon.HasValue && lat.HasValue)
				return GeoreferencedCoordinate.FromGeographic(lon.Value, lat.Value, utmZone);
			if (east.HasValue && north.HasValue)
				return GeoreferencedCoordinate.FromFile(0, 0, east.Value, north.Value, utmZone);
			return new GeoreferencedCoordinate(lon, lat, east, north, utmZone);
		}

		// The editors show an unknown X/Y as 0.
		private static string FormatLength(double? value, string lengthFormat)
		{
			return value.GetValueOrDefault().ToString(lengthFormat);
		}

		private static string Trim(string text) => (text ?? "").Trim();

		private static double? Read(string text)
		{
			return double.TryParse(Trim(text), NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : (double?)null;
		}
	}
}
