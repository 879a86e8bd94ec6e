using System.Collections.Generic;
using EVRALIX.Data.Components;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// Shared contract for modules attached to a GridMediator.
    /// </summary>
    public interface IEfdcModule
    {
        GridMediator Mediator { get; set; }
        // set the Enabled flag for the module
        bool Enabled { get; set; }

        // flat collection of all concentration series in this module
        List<ConcentrationDataSeries> DataSeries { get; set; }


        // register this module with specified mediator allowing it to work with the data and have access to
        // all other mediated data models
        void RegisterWithMediator(GridMediator mediator);

        // register this module with specified mediator along
        // with all mediated sub components
        // allowing them to work with the data and have access to
        // all other mediated data models
        void RegisterWithMediatorRecursive(GridMediator mediator);
        
        // unregister module from mediator
        void ReleaseFromMediator();

        void ResizeArrays();

        
        /// <summary>
        /// Exposed as IReadOnlyList, so callers can enumerate the files but this type offers no add
        /// or remove.
        /// </summary>
        IReadOnlyList<IModuleFile> Files { get; }


    }
}
