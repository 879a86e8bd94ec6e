/*
 * Opens the shared field editor, titled Salinity, on the model's salinity constituent settings.
 * IsDataSeriesChanged reports whether the base editor recorded an edit.
 */
using System;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The salinity constituent's settings.</summary>
    public class frmSalinity : frmFieldEditor
    {
        public frmSalinity(Form parent, EventHandler refresh, Model model) : base("Salinity", model, refresh)
        {
            AddFields("Salinity", model.JsonInputData.Constituents.Salinity, false);
        }

        public bool IsDataSeriesChanged => IsChanged;
    }
}
