/*
 * Builds ColorRamp 9106, "Density", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapDensity : ColorRamp
{
	public ColorMapDensity() : base(9106, "Density", new int[]
	{
		0xe6f1f1, 0xb1d6e3, 0x86b9e3, 0x7397e4, 0x7871d5, 0x784db2, 0x6e2d84, 0x591750, 0x360e24
	})
	{ }
}
