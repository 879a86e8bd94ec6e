/*
 * Builds ColorRamp 9124, "Yiorrd", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapYiorrd : ColorRamp
{
	public ColorMapYiorrd() : base(9124, "Yiorrd", new int[]
	{
		0x800026, 0xbd0026, 0xe31a1c, 0xfc4e2a, 0xfd8d3c, 0xfeb24c,
		0xfed976, 0xffeda0, 0xffffcc
	})
	{ }
}
