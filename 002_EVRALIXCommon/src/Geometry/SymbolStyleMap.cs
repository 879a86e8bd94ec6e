using System;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Maps legacy <see cref="SymbolStyle"/> enum members to the EVRALIX.Visualization
    /// <see cref="EVRALIX.Visualization.Styles.SymbolShape"/> enum.
    /// </summary>
    public static class SymbolStyleMap
    {
        /// <summary>
        /// Converts a legacy <see cref="SymbolStyle"/> to its equivalent
        /// <see cref="EVRALIX.Visualization.Styles.SymbolShape"/>.
        /// </summary>
        /// <param name="style">The legacy enum value.</param>
        /// <returns>The matching library shape.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If the style is a defined member that has no library shape.</exception>
        public static EVRALIX.Visualization.Styles.SymbolShape ToLibrary(this SymbolStyle style) => style switch
        {
            SymbolStyle.None             => EVRALIX.Visualization.Styles.SymbolShape.None,
            SymbolStyle.Circle           => EVRALIX.Visualization.Styles.SymbolShape.Circle,
            SymbolStyle.Triangle         => EVRALIX.Visualization.Styles.SymbolShape.Triangle,
            SymbolStyle.InvertedTriangle => EVRALIX.Visualization.Styles.SymbolShape.InvertedTriangle,
            SymbolStyle.Square           => EVRALIX.Visualization.Styles.SymbolShape.Square,
            SymbolStyle.RotatedSquare    => EVRALIX.Visualization.Styles.SymbolShape.RotatedSquare,
            SymbolStyle.Trapezoidal      => EVRALIX.Visualization.Styles.SymbolShape.Trapezoidal,
            SymbolStyle.Pentagon         => EVRALIX.Visualization.Styles.SymbolShape.Pentagon,
            SymbolStyle.Hexagon          => EVRALIX.Visualization.Styles.SymbolShape.Hexagon,
            SymbolStyle.Hexagram         => EVRALIX.Visualization.Styles.SymbolShape.Hexagram,
            SymbolStyle.Pentagram        => EVRALIX.Visualization.Styles.SymbolShape.Pentagram,
            SymbolStyle.FourStar         => EVRALIX.Visualization.Styles.SymbolShape.FourStar,
            SymbolStyle.TriStar          => EVRALIX.Visualization.Styles.SymbolShape.TriStar,
            SymbolStyle.Asterisk2        => EVRALIX.Visualization.Styles.SymbolShape.Asterisk2,
            SymbolStyle.PentaRadial2     => EVRALIX.Visualization.Styles.SymbolShape.PentaRadial2,
            SymbolStyle.XCross2          => EVRALIX.Visualization.Styles.SymbolShape.XCross2,
            SymbolStyle.Cross2           => EVRALIX.Visualization.Styles.SymbolShape.Cross2,
            SymbolStyle.TriRadial2       => EVRALIX.Visualization.Styles.SymbolShape.TriRadial2,
            SymbolStyle.BackSlash2       => EVRALIX.Visualization.Styles.SymbolShape.BackSlash2,
            SymbolStyle.Slash2           => EVRALIX.Visualization.Styles.SymbolShape.Slash2,
            SymbolStyle.HorzBar2         => EVRALIX.Visualization.Styles.SymbolShape.HorzBar2,
            SymbolStyle.VertBar2         => EVRALIX.Visualization.Styles.SymbolShape.VertBar2,
            SymbolStyle.Asterisk         => EVRALIX.Visualization.Styles.SymbolShape.Asterisk,
            SymbolStyle.PentaRadial      => EVRALIX.Visualization.Styles.SymbolShape.PentaRadial,
            SymbolStyle.XCross           => EVRALIX.Visualization.Styles.SymbolShape.XCross,
            SymbolStyle.Cross            => EVRALIX.Visualization.Styles.SymbolShape.Cross,
            SymbolStyle.TriRadial        => EVRALIX.Visualization.Styles.SymbolShape.TriRadial,
            SymbolStyle.BackSlash        => EVRALIX.Visualization.Styles.SymbolShape.BackSlash,
            SymbolStyle.Slash            => EVRALIX.Visualization.Styles.SymbolShape.Slash,
            SymbolStyle.HorzBar          => EVRALIX.Visualization.Styles.SymbolShape.HorzBar,
            SymbolStyle.VertBar          => EVRALIX.Visualization.Styles.SymbolShape.VertBar,
            SymbolStyle.North            => EVRALIX.Visualization.Styles.SymbolShape.North,
            SymbolStyle.East             => EVRALIX.Visualization.Styles.SymbolShape.East,
            SymbolStyle.West             => EVRALIX.Visualization.Styles.SymbolShape.West,
            SymbolStyle.South            => EVRALIX.Visualization.Styles.SymbolShape.South,
            SymbolStyle.Flow             => EVRALIX.Visualization.Styles.SymbolShape.Flow,
            SymbolStyle.WithdrawalReturn => EVRALIX.Visualization.Styles.SymbolShape.WithdrawalReturn,
            SymbolStyle.Structure        => EVRALIX.Visualization.Styles.SymbolShape.Structure,
            SymbolStyle.JetPlume         => EVRALIX.Visualization.Styles.SymbolShape.JetPlume,
            SymbolStyle.WithdrawalW      => EVRALIX.Visualization.Styles.SymbolShape.WithdrawalW,
            SymbolStyle.ReturnR          => EVRALIX.Visualization.Styles.SymbolShape.ReturnR,
            _ => !Enum.IsDefined(typeof(SymbolStyle), style)
                    ? EVRALIX.Visualization.Styles.SymbolShape.None
                    : throw new ArgumentOutOfRangeException(nameof(style), style,
                        "This SymbolStyle has no library SymbolShape. Add the member to " +
                        "EVRALIX.Visualization.Styles.SymbolShape and to SymbolStyleMap.ToLibrary.")
        };
    }
}
