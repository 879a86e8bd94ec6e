/*
 * Builds ColorRamp 9125, "BlueRed", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapBlueRed : ColorRamp
{
	public ColorMapBlueRed() : base(9125, "BlueRed", new int[] { 0x0000ff, 0xff0000 }) { }
}
