namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Legacy symbol shapes of SymbolObject. Stored as integers (ini files, binary files) and used
    /// as the index of the symbol textures, so the order is that of
    /// EVRALIX.Visualization.Styles.SymbolShape, which SymbolStyleMap maps them to.
    /// </summary>
    public enum SymbolStyle
    {
        None,
        Circle,
        Triangle,
        InvertedTriangle,
        Square,
        RotatedSquare,
        Trapezoidal,
        Pentagon,
        Hexagon,
        Hexagram,
        Pentagram,

        FourStar,
        TriStar,
        Asterisk2,
        PentaRadial2,
        XCross2,
        Cross2,
        TriRadial2,
        BackSlash2,
        Slash2,
        HorzBar2,
        VertBar2,

        Asterisk,
        PentaRadial,
        XCross,
        Cross,
        TriRadial,
        BackSlash,
        Slash,
        HorzBar,
        VertBar,

        North,
        East,
        West,
        South,

        Flow,
        WithdrawalReturn,
        Structure,
        JetPlume,
        WithdrawalW,
        ReturnR,
        // The names the charts (016) give the styles above: the cross that marks a picked point,
        // and the plain symbol of observed profile data.
        Death = XCross,
        PropertyStyle = Circle
    }
}
