using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The wave settings of the hydrodynamics (waves of efdcplus.jnp, the C14A/C14B cards: option,
    /// fluid mud viscosity, the wave-current parameters, radiation stresses and SSG factors).
    /// </summary>
    public class frmWaves : frmFieldEditor
    {
        public frmWaves(Model model, EventHandler refresh) : base("Waves", model, refresh)
        {
            var waves = model.HydroModule.ControlData.Waves;
            AddFields("Waves", waves, false);
            AddFields("Parameters", waves.Parameters, false);
            AddFields("Radiation Stresses", waves.Parameters.RadiationStresses, false);
            AddFields("SSG Weighting", waves.Parameters.SsgWeightingFactors, false);
        }
    }
}
