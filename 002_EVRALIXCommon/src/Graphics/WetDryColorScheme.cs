/*
 * Builds ColorRamp 8001 from four values at positions 0, 0.5, 0.5 and 1, then sets m_opacity to
 * 127 and limits of 0 to 1.
 */
namespace EVRALIX.Common.Graphics;

public class WetDryColorScheme : ColorRamp
{
	public WetDryColorScheme() : base(8001, "Wet/Dry", new[] { 0x00FFFF, 0x00FFFF, 0xC0C0C0, 0xC0C0C0 }, new[] { 0.0f, 0.5f, 0.5f, 1.0f })
	{
		m_opacity = 127;
		SetLimits(0, 1);
	}
}
