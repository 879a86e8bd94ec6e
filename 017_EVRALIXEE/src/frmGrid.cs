using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The model grid's size (columns, rows, cells, layers), shown; the grid is changed with the grid tools.</summary>
    public class frmGrid : frmFieldEditor
    {
        private readonly int m_kc;

        public frmGrid(Model model, System.EventHandler refresh, MainMenuItems item)
            : base(item == MainMenuItems.Layers ? "Layers" : "Grid", model, refresh)
        {
            m_kc = model.Grid.KC;
            AddFields("Grid", model.Grid, true, "IC", "JC", "LC", "KC");
        }

        /// <summary>True when the number of layers changed.</summary>
        public bool IsKCUpdated => m_model.Grid.KC != m_kc;
    }
}
