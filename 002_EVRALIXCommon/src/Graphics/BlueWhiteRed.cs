/*
 * Fixes ThreeColorScheme to id 3002 and three colors through its id-and-name constructor.
 */
namespace EVRALIX.Common.Graphics;

public class BlueWhiteRed : ThreeColorScheme
{
	public BlueWhiteRed() : base(3002, "Blue-White-Red", 0xFF, 0xFFFFFF, 0xFF0000) { }
}
