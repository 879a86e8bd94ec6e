using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The wave module's settings.</summary>
    public class frmWaves : frmFieldEditor
    {
        public frmWaves(Model model, EventHandler refresh) : base("Waves", model, refresh)
        {
            AddFields("Waves", model.WaveModule, false);
        }
    }
}
