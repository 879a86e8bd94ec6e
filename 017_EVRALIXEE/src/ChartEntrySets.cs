using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using EVRALIX.EEChart;

namespace EVRALIX.EE
{
    // Kept chart entry sets per model. ConditionalWeakTable references its keys
    // weakly, so a model that is no longer reachable anywhere else is free to be
    // collected, and the kept sets go with it.
    internal sealed class ChartEntrySets
    {
        /// <summary>
        /// Returns a copy so edits to the draft never touch the stored set. An unseen model gets an
        /// empty list.
        /// </summary>
        public List<ChartFieldBinding> Draft(EFDC.Model model)
        {
            return m_sets.TryGetValue(model, out var existing) ? Copy(existing) : new List<ChartFieldBinding>();
        }

        public void Accept(EFDC.Model model, IEnumerable<ChartFieldBinding> accepted)
        {
            // Stored under its own clone so later edits to the editor's working
            // copy can't retroactively rewrite what was accepted.
            m_sets.AddOrUpdate(model, Copy(accepted));
        }

        public static List<ChartFieldBinding> Copy(IEnumerable<ChartFieldBinding> entries)
        {
            return entries.Select(entry => entry.Copy()).ToList();
        }

        /// <summary>
        /// Keys are matched by reference, so a reloaded model object starts with no stored set.
        /// </summary>
        private readonly ConditionalWeakTable<EFDC.Model, List<ChartFieldBinding>> m_sets =
            new ConditionalWeakTable<EFDC.Model, List<ChartFieldBinding>>();
    }
}
