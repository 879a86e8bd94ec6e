namespace EVRALIX.Common.Graphics
{
	/// <summary>
	/// Symbol Graph2D.DrawPoint draws at a point. Stored as a number in the settings files.
	/// </summary>
	public enum PointStyle
	{
		Hidden = 0,
		Square,
		Circle,
		Cross,
		CrossCircle,
	}
}
