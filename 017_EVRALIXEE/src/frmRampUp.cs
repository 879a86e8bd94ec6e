using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The ramp-up periods of the hydrodynamic solution.</summary>
    public class frmRampUp : frmFieldEditor
    {
        public frmRampUp(Model model) : base("Ramp Up", model, null)
        {
            AddFields("Ramp Up", model.HydroModule.ControlData.SolutionMethod.RampUp, false);
        }
    }
}
