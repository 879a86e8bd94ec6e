/*
 * Collects the active zooplankton classes of a model's water quality submodule into groups and
 * sets number_of_groups to their count. With a null model, groups stays empty and number_of_groups
 * keeps its default of 1.
 */
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels.Zooplankton;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// Simulation data of the zooplankton object
    /// </summary>
    public class ZooplanktonData
    {
        public float version = 1.0f;
        public int number_of_groups = 1;
        public int number_of_time_series;
        protected int m_DPClass;
        public int number_point_sources;
        public List<ZooplanktonClass> groups;
        public List<PointSource> point_sources;

        #region Constructors
        public ZooplanktonData(Model model)
        {
            groups ??= new List<ZooplanktonClass>();

            // implicit initialization
            if (model != null && groups != null)
            {
                var data   = model.WQModule.SubModules.Zoop;
                // A null class list yields an empty sequence, which sets number_of_groups to 0.
                var active = data.Classes?.Where(cls => cls.IsActive) ?? Enumerable.Empty<ZooplanktonClass>();

                groups.AddRange(active);
                number_of_groups = groups.Count;
            }
        }
        #endregion
    }
}
