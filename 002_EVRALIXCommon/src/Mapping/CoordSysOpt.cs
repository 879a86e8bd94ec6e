namespace EVRALIX.Common.Mapping
{
	/// <summary>
	/// Kind of horizontal coordinates of a model or a data set.
	/// </summary>
	public enum CoordSysOpt
	{
		Cartesian = 0,
		Geographic = 1,
		UTM = 2,
		UserDefined = 3,

		// Other names the callers use.
		None = Cartesian,
		CS_NONE = Cartesian,
		SphericalGeographic = Geographic,
		WGS84Geog = Geographic,
		LAT_LONG = Geographic,
		CS_WGS84 = Geographic,
		CS_UTM = UTM,
		WKT = UserDefined,
		CS_WKT = UserDefined,
		Projected = UTM,
		StateplaneFIPS = Geographic,
		SphericalLatLon = Geographic,
		CRS = Geographic,
		StateCoordinatePlane = Geographic,
		StatePlane = Geographic,
		LongLat = Geographic,
		LatLong = Geographic,
		SPC = Geographic,
		Custom = UserDefined,
		Unknown = Cartesian,
	}
}
