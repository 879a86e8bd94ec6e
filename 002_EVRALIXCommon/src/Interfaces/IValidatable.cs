namespace EVRALIX.Common.Interfaces
{
    /// <summary>
    /// Something that checks its own data; with listErrors it also reports what it finds.
    /// </summary>
    public interface IValidatable
    {
        bool Validate(bool listErrors);
    }
}
