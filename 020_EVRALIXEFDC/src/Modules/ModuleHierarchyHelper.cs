using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVRALIX.Data.InputDataModels;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// Provides static helpers to discover and operate on a hierarchy of <see cref="IEfdcModule"/> instances.
    /// </summary>
    public static class ModuleHierarchyHelper
    {
        /// <summary>
        /// Gets all nested <see cref="IEfdcModule"/> instances referenced or owned by the specified parent object.
        /// </summary>
        public static IEnumerable<IEfdcModule> GetSubModules(object parent)
        {
            if (parent == null)
                yield break;

            // Every public property getter is invoked, so getters with side effects run too.
            // BaseModule's ControlData, for example, creates U when it is empty.
            var type = parent.GetType();

            // Check properties
            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // A module held by two members is yielded twice.
                var value = prop.GetValue(parent);
                if (value is IEfdcModule module)
                    yield return module;
            }

            // Check fields
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var value = field.GetValue(parent);
                if (value is IEfdcModule module)
                    yield return module;
            }
        }

        /// <summary>
        /// Recursively gets all nested <see cref="IEfdcModule"/> instances beneath the specified parent.
        /// </summary>
        public static IEnumerable<IEfdcModule> GetSubModulesRecursive(object parent)
        {
            if (parent == null)
                yield break;

            // Depth-first pre-order: each submodule is yielded before its descendants. Nothing
            // tracks visited modules, so the public references between modules must not form a
            // cycle.
            foreach (var sub in GetSubModules(parent))
            {
                yield return sub;
                foreach (var deeper in GetSubModulesRecursive(sub))
                    yield return deeper;
            }
        }

        /// <summary>
        /// Executes the specified action for each nested <see cref="IEfdcModule"/>.
        /// </summary>
        public static void ForEachSubModule(object parent, Action<IEfdcModule> action)
        {
            if (parent == null || action == null)
                return;

            foreach (var module in GetSubModules(parent))
                action(module);
        }

        /// <summary>
        /// Executes the specified action recursively for all nested <see cref="IEfdcModule"/> instances.
        /// </summary>
        public static void ForEachSubModuleRecursive(object parent, Action<IEfdcModule> action)
        {
            if (parent == null || action == null)
                return;

            foreach (var module in GetSubModulesRecursive(parent))
                action(module);
        }

        /// <summary>
        /// Gets all nested modules that are currently enabled.
        /// </summary>
        public static IEnumerable<IEfdcModule> GetEnabledSubModules(object parent, bool recursive = false)
        {
            if (parent == null)
                return Enumerable.Empty<IEfdcModule>();

            var all = recursive ? GetSubModulesRecursive(parent) : GetSubModules(parent);
            // Lazy: Enabled is read only when the result is enumerated.
            return all.Where(m => m.Enabled);
        }

        /// <summary>
        /// Enables or disables all nested modules.
        /// </summary>
        public static void SetEnabled(object parent, bool enabled, bool recursive = false)
        {
            if (parent == null)
                return;

            // Only nested modules are set; the caller handles the parent.
            Action<IEfdcModule> setEnabled = m => m.Enabled = enabled;

            if (recursive)
                ForEachSubModuleRecursive(parent, setEnabled);
            else
                ForEachSubModule(parent, setEnabled);
        }

        /// <summary>
        /// Gets all <see cref="BaseConstituentClass"/> instances from the specified object and its nested submodules.
        /// </summary>
        public static IEnumerable<BaseConstituentClass> GetAllClasses(object parent)
        {
            if (parent == null)
                yield break;

            // Check for direct Classes collection on the parent
            var directClassesProp = parent.GetType().GetProperty("Classes");
            if (directClassesProp != null)
            {
                var directValue = directClassesProp.GetValue(parent);
                if (directValue is System.Collections.IEnumerable directEnumerable)
                {
                    foreach (var item in directEnumerable)
                    {
                        if (item is BaseConstituentClass directConstituent)
                            yield return directConstituent;
                    }
                }
            }

            // Recursively check each submodule
            foreach (var module in GetSubModulesRecursive(parent))
            {
                var classesProp = module.GetType().GetProperty("Classes");
                if (classesProp == null)
                    continue;

                var value = classesProp.GetValue(module);
                if (value is System.Collections.IEnumerable enumerable)
                {
                    foreach (var item in enumerable)
                    {
                        if (item is BaseConstituentClass c)
                            yield return c;
                    }
                }
            }
        }
    }
}
