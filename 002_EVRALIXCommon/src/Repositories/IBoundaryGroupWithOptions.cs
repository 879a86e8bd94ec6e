namespace EVRALIX.Common.Repositories
{
    /// <summary>
    /// A boundary group of the model that carries its input-data group record.
    /// </summary>
    public interface IBoundaryGroupWithOptions<T> : IOptionsData<T>
    {
    }
}
