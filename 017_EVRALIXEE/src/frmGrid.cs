using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The model grid's size (columns, rows, cells, shown; the horizontal grid is changed with the
    /// grid tools) and its vertical layering: the layers' fractions of the depth (GlobalDzc, the C10
    /// card), one row a layer from the bottom one, so the number of rows is KC. For a sigma-zed grid
    /// the layering is only shown (its cells' layers are built by the grid tools).
    /// </summary>
    public class frmGrid : frmFieldEditor
    {
        private readonly int m_kc;

        public frmGrid(Model model, System.EventHandler refresh, MainMenuItems item)
            : base(item == MainMenuItems.Layers ? "Layers" : "Grid", model, refresh)
        {
            m_kc = model.Grid.KC;
            Vertical vertical = model.Grid.ControlData.GridVertical;
            bool sigma = vertical.Option == VerticalGridOption.Standard;
            AddFields("Grid", model.Grid, true, "IC", "JC", "LC");
            AddFields("Layers", model.Grid, true, "KC");
            AddFields("Layers", vertical, true, "Option");
            if (!sigma) AddFields("Sigma-Zed", vertical.SigmaZed, false);
            IEnumerable<object[]> layers = vertical.GlobalDzc.Take(m_kc).Select((dzc, k) => new object[] { k + 1, dzc });
            var list = AddList("Layer fractions of the depth (layer 1 is the bottom one)", new[] { "Layer", "Fraction" }, layers, sigma ? SetLayers : (Action<List<string[]>>)(rows => { }));
            list.Columns[0].ReadOnly = true;
            list.ReadOnly = !sigma;
            list.AllowUserToAddRows = list.AllowUserToDeleteRows = sigma;
        }

        /// <summary>True when the number of layers changed.</summary>
        public bool IsKCUpdated => m_model.Grid.KC != m_kc;

        // One layer a row; a fraction left empty is an equal share. A new number of layers resizes
        // the model's layered arrays (SetUniformDZC); the sigma cells take the grid's fractions.
        private void SetLayers(List<string[]> rows)
        {
            if (rows.Count == 0) return;
            Grid grid = m_model.Grid;
            float[] dzc = rows.Select(r => (float)Number(r.Length > 1 ? r[1] : "", 1.0 / rows.Count)).ToArray();
            if (dzc.Length == grid.KC && dzc.SequenceEqual(grid.ControlData.GridVertical.GlobalDzc.Take(grid.KC))) return;
            if (dzc.Length != grid.KC) grid.SetUniformDZC(dzc.Length);
            grid.ControlData.GridVertical.GlobalDzc = dzc;
            foreach (Cell cell in grid.Cells)
            {
                cell.KL = 1;
                cell.DZC = dzc;
            }
            IsChanged = true;
        }
    }
}
