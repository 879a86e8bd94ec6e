/*
 * Builds ColorRamp 6001, "Ocean", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class OceanColorScheme : ColorRamp
{
	public OceanColorScheme() : base(6001, "Ocean", new int[]
	{
		0x000000, 0x000519, 0x000A32, 0x00507D, 0x0096C8, 0x56C5B8, 0xACF5A8, 0xD3FAD3, 0xFAFFFF
	})
	{ }
}
