/*
 * Builds ColorRamp 9121, "Greys", from two fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapGreys : ColorRamp
{
	public ColorMapGreys() : base(9121, "Greys", new int[] { 0x000000, 0xffffff }) { }
}
