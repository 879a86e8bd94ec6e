/*
 * Builds ColorRamp 7003, "NRWC", from eleven fixed colors, keeping whatever limits ColorRamp
 * starts with.
 */
namespace EVRALIX.Common.Graphics;

public class NRWCColorScheme : ColorRamp
{
	public NRWCColorScheme() : base(7003, "NRWC", new int[]
	{
		0x050603, 0x373724, 0x183E29, 0x346945, 0x3E8A59, 0x6CA363,
		0xA5BA6F, 0xE7D57A, 0xC7A75C, 0xB0783A, 0xD77F3F
	})
	{ }
}
