/*
 * Builds ColorRamp 9134, "Phase", from nine colors whose first and last entries are equal, with no
 * SetLimits call.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapPhase : ColorRamp
{
	public ColorMapPhase() : base(9134, "Phase", new int[]
	{
		0x916912, 0xb84726, 0xba3a73, 0xa047b9, 0x6e61da, 0x327ba4,
		0x1f836e, 0x4d8122, 0x916912
	})
	{ }
}
