using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The advanced options of the original (Mellor-Yamada) vertical turbulence closure, as the
    /// vertical turbulence dialog opens them: the closure's settings and its constants.
    /// </summary>
    public class frmHydroTurbAdvancedEFDCOrg : frmFieldEditor
    {
        public frmHydroTurbAdvancedEFDCOrg(Model model) : base("Advanced Turbulence Options", model, null)
        {
            var mellorYamada = model.HydroModule.ControlData.Turbulence.Vertical.Closure.MellorYamada;
            AddFields("Mellor-Yamada", mellorYamada, false);
            AddFields("Constants", mellorYamada.Constants, false);
        }
    }
}
