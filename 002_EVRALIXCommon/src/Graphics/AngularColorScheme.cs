/*
 * Builds ColorRamp 5002, "Angular", from seven values whose first and last entries match, then
 * calls SetLimits(0, 360).
 */
namespace EVRALIX.Common.Graphics;

public class AngularColorScheme : ColorRamp
{
	public AngularColorScheme() : base(5002, "Angular", new int[]
	{
		0xFF, 0xFFFF, 0xFF00, 0xFFFF00, 0xFF0000, 0xFF00FF, 0xFF
	})
	{
		SetLimits(0, 360);
	}
}
