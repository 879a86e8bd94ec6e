/*
 * Builds ColorRamp 9122, "Greens", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapGreens : ColorRamp
{
	public ColorMapGreens() : base(9122, "Greens", new int[]
	{
		0x00441b, 0x006d2c, 0x238b45, 0x41ab5d, 0x74c476, 0xa1d99b,
		0xc7e9c0, 0xe5f5e0, 0xf7fcf5
	})
	{ }
}
