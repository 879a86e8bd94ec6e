namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Closed marker-shape set. Names ending in <c>2</c> are the hollow
/// variants of the matching stroke shapes.
/// </summary>
public enum SymbolShape
{
    /// <summary>
    /// Values follow declaration order. Inserting a member shifts every later value, which breaks
    /// any shape stored as an integer. None is 0.
    /// </summary>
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
}
