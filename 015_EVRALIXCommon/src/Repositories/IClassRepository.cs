using EVRALIX.Common.Interfaces;
using System;

namespace EVRALIX.Common.Repositories
{
    /// <summary>
    /// An entity that knows the repository holding it; EntityRepository sets Classes when the
    /// entity is added.
    /// </summary>
    public interface IClassRepository<T> where T : IIdentifiable, ICloneable
    {
        EntityRepository<T> Classes { get; set; }
    }
}
