namespace EVRALIX.Common.Griding
{
    /// <summary>Cell codes of the regular grids (RegularGrid.Code): 5 a cell inside the domain, 0 outside.</summary>
    public static class Boundary
    {
        public enum BOUNDCODE : byte
        {
            OUTSIDE = 0,
            DOMAIN = 5
        }
    }
}
