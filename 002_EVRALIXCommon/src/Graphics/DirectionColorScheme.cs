/*
 * Builds ColorRamp 5003, "Direction", from AngularColorScheme's six distinct values in reverse
 * cyclic order, then calls SetLimits(0, 360).
 */
namespace EVRALIX.Common.Graphics;

public class DirectionColorScheme : ColorRamp
{
	public DirectionColorScheme() : base(5003, "Direction", new int[]
	{
		0xFFFF, 0xFF, 0xFF00FF, 0xFF0000, 0xFFFF00, 0xFF00, 0xFFFF
	})
	{
		SetLimits(0, 360);
	}
}
