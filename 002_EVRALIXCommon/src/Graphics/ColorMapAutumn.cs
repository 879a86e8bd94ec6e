/*
 * Builds ColorRamp 9113, "Autumn", from two fixed colors and leaves the limits untouched.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapAutumn : ColorRamp
{
	public ColorMapAutumn() : base(9113, "Autumn", new int[] { 0xff0000, 0xffff00 }) { }
}
