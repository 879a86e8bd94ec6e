/*
 * Builds ColorRamp 9107, "Earth", from six fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapEarth : ColorRamp
{
	public ColorMapEarth() : base(9107, "Earth", new int[]
	{
		0x000082, 0x00b4b4, 0x28d228, 0xe6e632, 0x784614, 0xffffff
	})
	{ }
}
