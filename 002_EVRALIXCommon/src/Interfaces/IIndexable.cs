namespace EVRALIX.Common.Interfaces
{
    /// <summary>
    /// Something that knows its place in the list that holds it (a boundary cell, a boundary group).
    /// </summary>
    public interface IIndexable
    {
        int Index { get; set; }
    }
}
