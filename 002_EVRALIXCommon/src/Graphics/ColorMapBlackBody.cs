/*
 * Builds ColorRamp 9129, "BlackBody", from five fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapBlackBody : ColorRamp
{
	public ColorMapBlackBody() : base(9129, "BlackBody", new int[]
	{
		0x000000, 0xe60000, 0xe6d200, 0xffffff, 0xa0c8ff
	})
	{ }
}
