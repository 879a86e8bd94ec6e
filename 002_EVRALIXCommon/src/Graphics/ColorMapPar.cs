/*
 * Builds ColorRamp 9133, "Par", from nine fixed colors without calling SetLimits.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapPar : ColorRamp
{
	public ColorMapPar() : base(9133, "Par", new int[]
	{
		0x331418, 0x5a2023, 0x812c22, 0x9f4419, 0xb66313, 0xc78616,
		0xd4ab23, 0xddd236, 0xe1fd4b
	})
	{ }
}
