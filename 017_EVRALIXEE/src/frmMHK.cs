using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The marine hydrokinetic devices module's settings.</summary>
    public class frmMHK : frmFieldEditor
    {
        public frmMHK(Model model, EventHandler refresh) : base("Marine Hydrokinetic Devices", model, refresh)
        {
            AddFields("MHK", model.MHK, false);
        }
    }
}
