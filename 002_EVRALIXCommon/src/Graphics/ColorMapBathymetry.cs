/*
 * Builds ColorRamp 9108, "Bathymetry", from nine colors, each at most 0xFFFFFF, so no alpha byte
 * is set.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapBathymetry : ColorRamp
{
	public ColorMapBathymetry() : base(9108, "Bathymetry", new int[]
	{
		0x281a2c, 0x3b315a, 0x404c8b, 0x3f6e97, 0x488e9e, 0x55aea3, 0x78cea3,
		0xbbe6ac, 0xfdfecc
	})
	{ }
}
