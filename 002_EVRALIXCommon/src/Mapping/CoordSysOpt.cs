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
	}
}
