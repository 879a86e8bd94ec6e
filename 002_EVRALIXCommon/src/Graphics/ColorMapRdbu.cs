/*
 * Builds ColorRamp 9126, "Rdbu", from six fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapRdbu : ColorRamp
{
	public ColorMapRdbu() : base(9126, "Rdbu", new int[]
	{
		0x050aac, 0x6a89f7, 0xbebebe, 0xdcaa84, 0xe6915a, 0xb20a1c
	})
	{ }
}
