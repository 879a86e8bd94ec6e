/*
 * Builds ColorRamp 9120, "Copper", from three fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapCopper : ColorRamp
{
	public ColorMapCopper() : base(9120, "Copper", new int[] { 0x000000, 0xffa066, 0xffc77f }) { }
}
