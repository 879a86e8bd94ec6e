/*
 * Builds ColorRamp 9118, "Cold", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapCold : ColorRamp
{
	public ColorMapCold() : base(9118, "Cold", new int[] { 0x00ffff, 0xff00ff }) { }
}
