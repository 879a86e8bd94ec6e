/*
 * Builds ColorRamp 9123, "Yignbu", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapYignbu : ColorRamp
{
	public ColorMapYignbu() : base(9123, "Yignbu", new int[]
	{
		0x081d58, 0x253494, 0x225ea8, 0x1d91c0, 0x41b6c4, 0x7fcdbb,
		0xc7e9b4, 0xedf8d9, 0xffffd9
	})
	{ }
}
