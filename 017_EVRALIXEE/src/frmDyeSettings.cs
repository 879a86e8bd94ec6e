using System;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
    /// <summary>The settings of the dye (tracer) module.</summary>
    public class frmDyeSettings : frmFieldEditor
    {
        public frmDyeSettings(Form parent, EventHandler refresh, Model model, TracerModule tracers) : base("Dye", model, refresh)
        {
            AddFields("Tracers", tracers, false);
        }

        public bool IsDataSeriesChanged => IsChanged;
    }
}
