/*
 * Builds ColorRamp 9104, "Chlorophyll", from nine fixed colors, keeping whatever limits ColorRamp
 * starts with.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapChlorophyll : ColorRamp
{
	public ColorMapChlorophyll() : base(9104, "Chlorophyll", new int[]
	{
		0xd7f9d0, 0xafdda2, 0x84c47a, 0x50ad59, 0x129450, 0x0d7748, 0x185b3b, 0x193f29, 0x122414
	})
	{ }
}
