/*
 * Builds ColorRamp 9115, "Hot", from four colors whose first two entries match
 * ColorMapBlackBody's.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapHot : ColorRamp
{
	public ColorMapHot() : base(9115, "Hot", new int[] { 0x000000, 0xe60000, 0xffd200, 0xffffff }) { }
}
