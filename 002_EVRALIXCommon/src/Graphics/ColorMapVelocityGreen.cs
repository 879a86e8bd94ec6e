/*
 * Builds ColorRamp 9136, "Velocity-Green", from nine fixed colors, keeping whatever limits
 * ColorRamp starts with.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapVelocityGreen : ColorRamp
{
	public ColorMapVelocityGreen() : base(9136, "Velocity-Green", new int[]
	{
		0x172313, 0x184026, 0x0b5f2d, 0x277b23, 0x5f920c,
		0x98a512, 0xc9ba45, 0xe9d889, 0xfffdcd
	})
	{ }
}
