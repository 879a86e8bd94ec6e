using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The model's description: its title.</summary>
    public class frmDesc : frmFieldEditor
    {
        public frmDesc(Model model) : base("Description", model, null)
        {
            AddFields("Model", model, false, "Title");
        }
    }
}
