namespace EVRALIX.Common.Repositories
{
    /// <summary>
    /// A model object that carries its input-data record (e.g. a boundary cell and its
    /// OpenBoundaryCell options).
    /// </summary>
    public interface IOptionsData<T>
    {
        T Options { get; set; }
    }
}
