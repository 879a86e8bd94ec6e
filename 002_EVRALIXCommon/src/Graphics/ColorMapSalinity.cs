/*
 * Builds ColorRamp 9101, "Salinity", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapSalinity : ColorRamp
{
	public ColorMapSalinity() : base(9101, "Salinity", new int[]
	{
		0x2a186c, 0x2132a2, 0x0f5a91, 0x287689, 0x3b9287, 0x4faf7e, 0x78cb68, 0xc1dd64, 0xfdef9a
	})
	{ }
}
