namespace EVRALIX.Common.Graphics
{
	/// <summary>
	/// How a colour ramp fills: not at all, in one colour, graded through its colours, or in
	/// steps by value range. Stored as a number in the settings files.
	/// </summary>
	public enum ColorFillStyle
	{
		None = 0,
		SingleColor = 1,
		Single = SingleColor,
		Gradient = 2,
		Blended = Gradient,
		ColorRamp = Gradient,
		Range = 3,
	}
}
