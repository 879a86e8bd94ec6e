using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The uniform sediment bed: its settings (number of uniform layers …) and the class counts.</summary>
    public class frmSedBedUniform : frmFieldEditor
    {
        public frmSedBedUniform(Form parent, Model model) : base("Uniform Sediment Bed", model, null)
        {
            AddFields("Bed", model.SedimentBed, false);
            AddFields("Classes", model, true, "NSED", "NSND");
        }
    }
}
