/*
 * Builds ColorRamp 9128, "Portland", from five fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapPortland : ColorRamp
{
	public ColorMapPortland() : base(9128, "Portland", new int[]
	{
		0x0c3383, 0x0a88ba, 0xf2d338, 0xf28f38, 0xd91e1e
	})
	{ }
}
