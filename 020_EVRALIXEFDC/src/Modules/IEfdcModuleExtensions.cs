using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// Provides helper methods for working with the hierarchy of interconnected <see cref="IEfdcModule"/> instances.
    /// </summary>
    public static class IEfdcModuleExtensions
    {
        /// <summary>
        /// Gets all nested <see cref="IEfdcModule"/> objects contained within the specified module.
        /// </summary>
        public static IEnumerable<IEfdcModule> GetSubModules(this IEfdcModule module)
        {
            // Only modules held directly in public instance properties or fields are included.
            return ModuleHierarchyHelper.GetSubModules(module);
        }

        /// <summary>
        /// Recursively gets all nested <see cref="IEfdcModule"/> objects beneath the specified module.
        /// </summary>
        public static IEnumerable<IEfdcModule> GetSubModulesRecursive(this IEfdcModule module)
        {
            return ModuleHierarchyHelper.GetSubModulesRecursive(module);
        }

        /// <summary>
        /// Enables or disables this module and all nested submodules recursively.
        /// </summary>
        public static void EnableRecursive(this IEfdcModule module, bool enabled)
        {
            // The root is set here because SetEnabled visits only nested modules, never the parent
            // itself.
            module.Enabled = enabled;
            ModuleHierarchyHelper.SetEnabled(module, enabled, recursive: true);
        }

        /// <summary>
        /// Collects all <see cref="BaseConstituentClass"/> instances from the module and its submodules.
        /// </summary>
        public static IEnumerable<BaseConstituentClass> GetAllClasses(this IEfdcModule module)
        {
            // The module's own Classes come first, then those of every nested module.
            return ModuleHierarchyHelper.GetAllClasses(module);
        }
    }
}
