/*
 * Builds ColorRamp 9103, "Oxygen", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapOxygen : ColorRamp
{
	public ColorMapOxygen() : base(9103, "Oxygen", new int[]
	{
		0x400505, 0x6a060f, 0x901a07, 0xa84003, 0xbc6404, 0xce880b, 0xdcae19, 0xe7d72c, 0xf8fe69
	})
	{ }
}
