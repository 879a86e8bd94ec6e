/*
 * Builds ColorRamp 9109, "Free Surface-Blue", from nine colors ending in 0xf1edec, the same last
 * entry as Free Surface-Red.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapFreesurfaceBlue : ColorRamp
{
	public ColorMapFreesurfaceBlue() : base(9109, "Free Surface-Blue", new int[]
	{
		0x1e046e, 0x2f0eb0, 0x292dec, 0x1963d4, 0x4483c8, 0x729cc5, 0x9db5cb, 0xc8d0d8, 0xf1edec
	})
	{ }
}
