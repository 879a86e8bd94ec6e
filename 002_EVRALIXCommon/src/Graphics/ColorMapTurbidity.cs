/*
 * Builds ColorRamp 9105, "Turbidity", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapTurbidity : ColorRamp
{
	public ColorMapTurbidity() : base(9105, "Turbidity", new int[]
	{
		0xe9f6ab, 0xd8d17e, 0xcaae58, 0xb98c42, 0xa1703b, 0x835939, 0x624534, 0x413229, 0x221f1b
	})
	{ }
}
