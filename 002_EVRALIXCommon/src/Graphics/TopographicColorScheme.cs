/*
 * Builds ColorRamp 7002, "Topographic", from twenty-one colors ending in 0xFFFFFF, keeping
 * whatever limits ColorRamp starts with.
 */
namespace EVRALIX.Common.Graphics;

public class TopographicColorScheme : ColorRamp
{
	public TopographicColorScheme() : base(7002, "Topographic", new int[]
	{
		0xC877D8, 0xAF89E5, 0x8989E5, 0x89A8E5, 0x89C8E5, 0x91F2EA, 0x85F2BB, 0x85F28E,
		0xABF285, 0xD6F285, 0xF2E085, 0xF2B285, 0xD8A2A2, 0x74A2B2, 0x6BB29A, 0x62B268,
		0x90CC70, 0xB5CC70, 0xE5D895, 0xFFF7F2, 0xFFFFFF
	})
	{ }
}
