using EVRALIX.Common.Interfaces;

namespace EVRALIX.Data.Components
{
    /// <summary>
    /// One class of a constituent (a tracer, a sediment class, an algal group…), kept in its
    /// module's class repository.
    /// </summary>
    public interface IConstituentClass : IIdentifiable
    {
    }
}
