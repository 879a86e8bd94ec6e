/*
 * Builds ColorRamp 9111, "Spring", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapSpring : ColorRamp
{
	public ColorMapSpring() : base(9111, "Spring", new int[] { 0xff00ff, 0xffff00 }) { }
}
