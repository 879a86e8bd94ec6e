using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The tropical cyclone settings of the model (option and series of the wind tab).</summary>
    public class frmCyclone : frmFieldEditor
    {
        public frmCyclone(Model model, int option, int seriesNumber = 0)
            : base(string.Format("Tropical Cyclone (option {0}, series {1})", option, seriesNumber), model, null)
        {
            AddFields("Cyclone", model.Cyclone, false);
        }
    }
}
