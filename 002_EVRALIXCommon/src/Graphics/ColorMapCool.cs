/*
 * Builds ColorRamp 9117, "Cool", from nine colors whose first and last entries match
 * ColorMapWarm's.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapCool : ColorRamp
{
	public ColorMapCool() : base(9117, "Cool", new int[] 
	{
		0x7d00b3, 0x7400da, 0x624aed, 0x4492e7, 0x00ccc5, 0x00f792, 0x00ff58,
		0x28ff08, 0x93ff00
	})
	{ }
}
