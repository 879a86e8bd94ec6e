/*
 * Builds ColorRamp 9131, "Alpha", from two identical entries, so both ends carry one value.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapAlpha : ColorRamp
{
	public ColorMapAlpha() : base(9131, "Alpha", new int[] { 0xffffff, 0xffffff }) { }
}
