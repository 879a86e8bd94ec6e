namespace EVRALIX.Common.Graphics;

public class HSVScheme : ColorRamp
{
	/// <summary>
	/// The first and last stops are both red, so the ramp wraps around over its 0 to 360 range.
	/// </summary>
	public HSVScheme() : base(5001, "HSV", new int[]
	{
		0xFF0000, 0xFFEF00, 0xF7FF00, 0x08FF00, 0x00FF10, 0x00FFFF, 0x0010FF, 0x0800FF, 0xF700FF, 0xFF00EF, 0xFF0018
	})
	{
		SetLimits(0, 360);
	}
}
