using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The model's description: its run title and project (the Titles of its input, as the Description report shows them).</summary>
    public class frmDesc : frmFieldEditor
    {
        public frmDesc(Model model) : base("Description", model, null)
        {
            AddFields("Model", model, false, "RunTitle", "ProjectTitle");
        }
    }
}
