using System;
using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.Data.InputDataModels.Tracers
{
    public partial class TracerClass
    {
        /// <summary>
        /// A field-by-field copy with its own initial conditions and volatilization settings.
        /// The copy has no PropertyChanged subscribers and recomputes its statistics; linked
        /// classes stay linked by ID, and EntityRepository.Clone points Classes at the new
        /// repository.
        /// </summary>
        public virtual object Clone()
        {
            var clone = (TracerClass)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.InitialConditions = (InitialConditionsBase)InitialConditions?.Clone();
            clone._volatil = _volatil?.Clone();
            clone._cachedStatistics = null;
            return clone;
        }
    }
}
