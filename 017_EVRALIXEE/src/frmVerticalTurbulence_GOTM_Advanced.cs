using System.Linq;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The advanced GOTM options, as the vertical turbulence dialog opens them: the minimum surface
    /// roughness (the GOTM file holds no background viscosities, so none are offered) and a bottom
    /// roughness for every cell, handed back in Bot_Roughness (null unless it was changed) for the
    /// dialog to apply on its own OK.
    /// </summary>
    public class frmVerticalTurbulence_GOTM_Advanced : frmFieldEditor
    {
        private readonly float m_roughness;

        /// <summary>The bottom roughness (m) given to every cell; shown as the cells' average.</summary>
        public float BottomRoughness { get; set; }

        /// <summary>Per-cell bottom roughness; null unless OK changed the bottom roughness.</summary>
        public float[] Bot_Roughness { get; private set; }

        public frmVerticalTurbulence_GOTM_Advanced(Model model, HydrodynamicModule hyd) : base("Advanced GOTM Options", model, null)
        {
            var cells = model.Grid.Cells;
            m_roughness = BottomRoughness = cells.Count > 0 ? cells.Average(c => c.Rough) : 0.0f;
            AddFields("GOTM", hyd.GOTM, false, "minimum_surface_roughness");
            AddFields("Bottom", this, false, nameof(BottomRoughness));
        }

        protected override void OnApplied()
        {
            if (BottomRoughness != m_roughness)
                Bot_Roughness = Enumerable.Repeat(BottomRoughness, m_model.Grid.Cells.Count).ToArray();
        }
    }
}
