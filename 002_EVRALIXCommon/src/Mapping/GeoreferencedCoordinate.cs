namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Where a station (a data series' location) lies: in geographic coordinates [degrees] and/or
	/// in UTM coordinates [m] of zone UtmZone (negative south of the equator). A part that is not
	/// known is null. When the zone is known, a missing part is computed from the other.
	/// </summary>
	public sealed class GeoreferencedCoordinate
	{
		public static readonly GeoreferencedCoordinate Empty = new GeoreferencedCoordinate(null, null, null, null, 0);

		public double? Longitude { get; }
		public double? Latitude { get; }
		public double? X { get; }
		public double? Y { get; }
		public int UtmZone { get; }

		public GeoreferencedCoordinate(double? longitude, double? latitude, double? x, double? y, int utmZone)
		{
			Longitude = longitude;
			Latitude = latitude;
			X = x;
			Y = y;
			UtmZone = utmZone;
		}

		/// <summary>
		/// From geographic coordinates; the UTM part is computed in the given zone (none when 0).
		/// </summary>
		public static GeoreferencedCoordinate FromGeographic(double longitude, double latitude, int utmZone)
		{
			if (utmZone == 0)
				return new GeoreferencedCoordinate(longitude, latitude, null, null, 0);
			Projection.ForUtmZone(utmZone).Geo_2_UTM(longitude, latitude, out double x, out double y);
			return new GeoreferencedCoordinate(longitude, latitude, x, y, utmZone);
		}

		/// <summary>
		/// From a station as the project files store it (0 where a value was never set): a pair
		/// of zeros counts as missing and is computed from the other pair when the zone is known.
		/// </summary>
		public static GeoreferencedCoordinate FromFile(double longitude, double latitude, double x, double y, int utmZone)
		{
			bool hasGeo = longitude != 0 || latitude != 0;
			bool hasUtm = x != 0 || y != 0;
			if (hasGeo && hasUtm)
				return new GeoreferencedCoordinate(longitude, latitude, x, y, utmZone);
			if (hasGeo)
				return FromGeographic(longitude, latitude, utmZone);
			if (hasUtm)
				return FromUtm(x, y, utmZone);
			return new GeoreferencedCoordinate(null, null, null, null, utmZone);
		}

		/// <summary>
		/// From a point in a model's horizontal coordinates: longitude/latitude for a geographic
		/// model, UTM easting/northing for a UTM model, plain X/Y otherwise.
		/// </summary>
		public static GeoreferencedCoordinate FromModel(double x, double y, CoordSysOpt option, int utmZone)
		{
			switch (option)
			{
				case CoordSysOpt.Geographic:
					return FromGeographic(x, y, utmZone);
				case CoordSysOpt.UTM:
					return FromUtm(x, y, utmZone);
				default:
					return new GeoreferencedCoordinate(null, null, x, y, utmZone);
			}
		}

		/// <summary>
		/// This point in a model's horizontal coordinates, or null when the station lacks what
		/// that needs (e.g. no longitude/latitude and no UTM zone for a geographic model).
		/// </summary>
		public (double X, double Y)? ToModel(CoordSysOpt option, int utmZone)
		{
			switch (option)
			{
				case CoordSysOpt.Geographic:
					if (Longitude.HasValue && Latitude.HasValue)
						return (Longitude.Value, Latitude.Value);
					if (X.HasValue && Y.HasValue && UtmZone != 0)
					{
						Projection.ForUtmZone(UtmZone).UTM_2_Geo(X.Value, Y.Value, out double lon, out double lat);
						return (lon, lat);
					}
					return null;
				case CoordSysOpt.UTM:
					if (X.HasValue && Y.HasValue && (UtmZone == utmZone || !Longitude.HasValue || !Latitude.HasValue))
						return (X.Value, Y.Value);
					if (Longitude.HasValue && Latitude.HasValue && utmZone != 0)
					{
						Projection.ForUtmZone(utmZone).Geo_2_UTM(Longitude.Value, Latitude.Value, out double x, out double y);
						return (x, y);
					}
					return null;
				default:
					return X.HasValue && Y.HasValue ? (X.Value, Y.Value) : ((double, double)?)null;
			}
		}

		/// <summary>
		/// This station with its missing part computed in the model's zone; a station with neither
		/// part stays as it is.
		/// </summary>
		public GeoreferencedCoordinate Complete(int utmZone)
		{
			return Longitude.HasValue && Latitude.HasValue || X.HasValue && Y.HasValue ? CompleteOrFallback(utmZone, 0, 0) : this;
		}

		/// <summary>
		/// This station with its missing part computed in the model's zone; a station with neither
		/// part takes the fallback longitude/latitude (e.g. the model's own).
		/// </summary>
		public GeoreferencedCoordinate CompleteOrFallback(int utmZone, double fallbackLongitude, double fallbackLatitude)
		{
			if (Longitude.HasValue && Latitude.HasValue)
				return X.HasValue && Y.HasValue && UtmZone == utmZone ? this : FromGeographic(Longitude.Value, Latitude.Value, utmZone);
			if (X.HasValue && Y.HasValue)
				return FromUtm(X.Value, Y.Value, UtmZone != 0 ? UtmZone : utmZone);
			return FromGeographic(fallbackLongitude, fallbackLatitude, utmZone);
		}

		/// <summary>
		/// This station in another UTM zone: from its longitude/latitude where known, else from its
		/// easting/northing in the zone zoneBefore they were given in.
		/// </summary>
		public GeoreferencedCoordinate ReprojectToZone(int zoneBefore, int zone)
		{
			if (Longitude.HasValue && Latitude.HasValue)
				return FromGeographic(Longitude.Value, Latitude.Value, zone);
			if (X.HasValue && Y.HasValue && zoneBefore != 0)
			{
				Projection.ForUtmZone(zoneBefore).UTM_2_Geo(X.Value, Y.Value, out double lon, out double lat);
				return FromGeographic(lon, lat, zone);
			}
			return this;
		}

		private static GeoreferencedCoordinate FromUtm(double x, double y, int utmZone)
		{
			if (utmZone == 0)
				return new GeoreferencedCoordinate(null, null, x, y, 0);
			Projection.ForUtmZone(utmZone).UTM_2_Geo(x, y, out double lon, out double lat);
			return new GeoreferencedCoordinate(lon, lat, x, y, utmZone);
		}
	}
}
