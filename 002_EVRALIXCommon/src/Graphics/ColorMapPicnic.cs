/*
 * Builds ColorRamp 9127, "Picnic", from eleven colors, with 0xffffff as the sixth, middle entry.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapPicnic : ColorRamp
{
	public ColorMapPicnic() : base(9127, "Picnic", new int[]
	{
		0x0000ff, 0x3399ff, 0x66ccff, 0x99ccff, 0xccccff, 0xffffff,
		0xffccff, 0xff99ff, 0xff66cc, 0xff6666, 0xff0000
	})
	{ }
}
