using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The boundary conditions of the GOTM turbulence equations (1 = Dirichlet, 2 = Neumann), as the
    /// vertical turbulence dialog opens them with its chosen TKE and length scale methods: only the
    /// equations those methods solve are listed.
    /// </summary>
    public class frmVerticalTrubulence_GOTM_BCs : frmFieldEditor
    {
        public frmVerticalTrubulence_GOTM_BCs(Model model, int tkeMethod, int lengthScaleMethod) : base("GOTM Boundary Conditions", model, null)
        {
            GOTM gotm = model.HydroModule.GOTM;
            // TKE method 1 is algebraic; 2 and 3 solve a transport equation.
            if (tkeMethod > 1)
                AddFields("TKE equation", gotm, false, "upper_for_k_equation", "lower_for_k_equation");
            // Length scale methods 8 and above are the dynamic ones (the dialog's model parameters too).
            if (lengthScaleMethod >= 8)
                AddFields("Length scale equation", gotm, false, "upper_for_length_scale_equation", "lower_for_length_scale_equation");
            AddFields("Boundary layers", gotm, false, "upper_boundary_layer", "lower_boundary_layer");
        }
    }
}
