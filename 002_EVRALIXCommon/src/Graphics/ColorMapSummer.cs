/*
 * Builds ColorRamp 9112, "Summer", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapSummer : ColorRamp
{
	public ColorMapSummer() : base(9112, "Summer", new int[] { 0x008066, 0xffff66 }) { }
}
