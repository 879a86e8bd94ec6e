/*
 * Builds ColorRamp 9119, "Bone", from four fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapBone : ColorRamp
{
	public ColorMapBone() : base(9119, "Bone", new int[] { 0x000000, 0x545474, 0xa9c8c8, 0xffffff }) { }
}
