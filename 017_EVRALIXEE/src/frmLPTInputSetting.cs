using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The Lagrangian particle tracking module's settings.</summary>
    public class frmLPTInputSetting : frmFieldEditor
    {
        public frmLPTInputSetting(Model model, EventHandler refresh) : base("Lagrangian Particle Tracking", model, refresh)
        {
            AddFields("LPT", model.LPTModule, false);
        }
    }
}
