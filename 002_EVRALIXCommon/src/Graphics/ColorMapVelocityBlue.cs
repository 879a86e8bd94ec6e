/*
 * Builds ColorRamp 9135, "Velocity-Blue", from nine fixed colors, keeping whatever limits
 * ColorRamp starts with.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapVelocityBlue : ColorRamp
{
	public ColorMapVelocityBlue() : base(9135, "Velocity-Blue", new int[]
	{
		0x112040, 0x233474, 0x1d519c, 0x1f71a2, 0x3290a9,
		0x57adb0, 0x95c4bd, 0xcbddd3, 0xfefbe6
	})
	{ }
}
