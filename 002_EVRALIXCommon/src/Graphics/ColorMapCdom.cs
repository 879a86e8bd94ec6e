/*
 * Builds ColorRamp 9132, "Cdom", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapCdom : ColorRamp
{
	public ColorMapCdom() : base(9132, "Cdom", new int[]
	{
		0x2f0f3e, 0x571756, 0x821c63, 0xab2960, 0xce4356, 0xe66a54,
		0xf29567, 0xf9c187, 0xfeedb0
	})
	{ }
}
