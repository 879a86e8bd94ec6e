using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The initial conditions of the dyes (tracer module settings).</summary>
    public class frmIC_Dye : frmFieldEditor
    {
        public frmIC_Dye(Model model, EventHandler refresh) : base("Dye Initial Conditions", model, refresh)
        {
            AddFields("Tracers", model.TracerModule, false);
        }
    }
}
