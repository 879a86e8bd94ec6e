/*
 * Defines ColorRamp subclasses for one, two or three colors, each with a fixed default id and
 * name, plus constructors taking either packed ints or System.Drawing.Color values.
 * ThreeColorScheme's id-and-name constructor is the one BlueWhiteRed chains to, so subclasses can
 * supply their own id and name.
 */
namespace EVRALIX.Common.Graphics;

public class OneColorScheme : ColorRamp
{
	public OneColorScheme(int color) : base(1000, "Solid Color", new[] { color }) { }
	public OneColorScheme() : base(1001, "Gray Color", new[] { 0x777777 }) { }
	/// <summary>
	/// Color.ToArgb keeps the alpha byte, so an opaque color arrives as, for example, 0xFF777777
	/// rather than the 0x777777 of the parameterless default.
	/// </summary>
	public OneColorScheme(System.Drawing.Color color) : this(color.ToArgb()) { }
}

public class TwoColorScheme : ColorRamp
{
	public TwoColorScheme(int color1, int color2) : base(2000, "Two Colors", new[] { color1, color2 }) { }
	public TwoColorScheme(int id, string name, int color1, int color2) : base(id, name, new[] { color1, color2 }) { }
	public TwoColorScheme() : this(2001, "Black-White", 0x000000, 0xFFFFFF) { }
	public TwoColorScheme(int id, string name, System.Drawing.Color color1, System.Drawing.Color color2)
		: this(id, name, color1.ToArgb(), color2.ToArgb()) { }
}

public class ThreeColorScheme : ColorRamp
{
	public ThreeColorScheme(int color1, int color2, int color3) : base(3000, "Three Colors", new[] { color1, color2, color3 }) { }
	public ThreeColorScheme() : this(3001, "Black-Gray-White", 0x000000, 0x777777, 0xFFFFFF) { }
	public ThreeColorScheme(int id, string name, int color1, int color2, int color3)
		: base(id, name, new[] { color1, color2, color3 }) { m_name = name; }
	public ThreeColorScheme(int id, string name, System.Drawing.Color color1, System.Drawing.Color color2, System.Drawing.Color color3)
		: this(id, name, color1.ToArgb(), color2.ToArgb(), color3.ToArgb()) { }
}
