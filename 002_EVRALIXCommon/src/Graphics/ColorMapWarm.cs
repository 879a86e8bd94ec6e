/*
 * Builds ColorRamp 9116, "Warm", from nine colors whose first and last entries match
 * ColorMapCool's.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapWarm : ColorRamp
{
	public ColorMapWarm() : base(9116, "Warm", new int[] 
	{
		0x7d00b3, 0xac00bb, 0xdb00aa, 0xff0082, 0xff3f4a, 0xff7b00,
		0xeab000, 0xbee400, 0x93ff00
	})
	{ }
}
