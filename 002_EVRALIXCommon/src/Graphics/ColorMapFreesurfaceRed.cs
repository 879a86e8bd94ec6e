/*
 * Builds ColorRamp 9110, "Free Surface-Red", from nine colors ending in 0xf1edec, the same last
 * entry as Free Surface-Blue.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapFreesurfaceRed : ColorRamp
{
	public ColorMapFreesurfaceRed() : base(9110, "Free Surface-Red", new int[]
	{
		0x3c0912, 0x64111b, 0x8e141d, 0xb12b1b, 0xc0573f, 0xcd7d69, 0xd8a294, 0xe3c7c1, 0xf1edec
	})
	{ }
}
