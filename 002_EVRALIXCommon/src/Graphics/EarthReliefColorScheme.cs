/*
 * Builds ColorRamp 7001, "Earth Relief", from eighteen colors whose first eight entries are
 * identical to the first eight of OceanColorScheme.
 */
namespace EVRALIX.Common.Graphics;

public class EarthReliefColorScheme : ColorRamp
{
	public EarthReliefColorScheme() : base(7001, "Earth Relief", new int[]
	{
		0x000000, 0x000519, 0x000A32, 0x00507D, 0x0096C8, 0x56C5B8, 0xACF5A8, 0xD3FAD3,
		0x467832, 0x786432, 0x927E3C, 0xC6B250, 0xFAE664, 0xFAEA7E, 0xFCEE98, 0xFCF3B1, 0xFDF9D8, 0xFFFFFF
	})
	{ }
}
