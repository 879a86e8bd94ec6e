using System;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The dye module's settings.</summary>
    public class frmDye : frmFieldEditor
    {
        public frmDye(Form parent, EventHandler refresh, Model model) : base("Dye", model, refresh)
        {
            AddFields("Tracers", model.TracerModule, false);
        }

        public bool IsDataSeriesChanged => IsChanged;
    }
}
