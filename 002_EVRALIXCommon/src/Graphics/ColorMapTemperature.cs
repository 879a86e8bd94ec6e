/*
 * Builds ColorRamp 9102, "Temperature", from nine fixed colors, keeping whatever limits ColorRamp
 * starts with.
 */
namespace EVRALIX.Common.Graphics;

public class ColorMapTemperature : ColorRamp
{
	public ColorMapTemperature() : base(9102, "Temperature", new int[]
	{
		0x042333, 0x17337a, 0x553b9d, 0x814f8f, 0xaf5f82, 0xde7065, 0xf99242, 0xf9c441, 0xe8fa5b
	})
	{ }
}
