/*
 * Builds ColorRamp 9114, "Winter", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapWinter : ColorRamp
{
	public ColorMapWinter() : base(9114, "Winter", new int[] { 0x0000ff, 0x00ff80 }) { }
}
