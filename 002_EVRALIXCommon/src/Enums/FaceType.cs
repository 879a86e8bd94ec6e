namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// The cell face an open boundary lies on, in the order of the open boundary cards
    /// (south, west, east, north).
    /// </summary>
    public enum FaceType
    {
        South = 0,
        West = 1,
        East = 2,
        North = 3,

        SOUTH = South,
        WEST = West,
        EAST = East,
        NORTH = North,
    }
}
