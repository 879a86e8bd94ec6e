/*
 * Builds ColorRamp 9130, "Electric", from six fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapElectric : ColorRamp
{
	public ColorMapElectric() : base(9130, "Electric", new int[]
	{
		0x000000, 0x1e0064, 0x780064, 0xa05a00, 0xe6c800, 0xfffadc
	})
	{ }
}
