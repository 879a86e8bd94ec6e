using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// The bottom roughness: the drag settings of the hydrodynamics (bottom_drag of efdcplus.jnp:
    /// approach, spatially varying or one constant, implicit resistance) and, for a spatially varying
    /// roughness, the cells' roughness (ZROUGH of dxdy.inp), assigned through the interpolation
    /// dialog as the bathymetry's is; OK writes it to the cells.
    /// </summary>
    public class frmHydroRoughness : frmFieldEditor
    {
        private float[] m_rough;

        public frmHydroRoughness(Model model, EventHandler refresh) : base("Roughness", model, refresh)
        {
            AddFields("Bottom Drag", model.HydroModule.ControlData.BottomDrag, false, "Option", "SpatiallyVary", "Constant", "ImplicitResistance");
            m_rough = model.Grid.Roughness;
            var lblAverage = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Text = Average() };
            var btnAssign = new Button { Name = "btnAssign", Text = "Assign Cells", Dock = DockStyle.Left, Width = 90 };
            btnAssign.Click += (s, e) =>
            {
                var interp = new frmInterp2D(m_model.Grid, m_rough) { Text = $"{EFDC.Constants.InterpolationFormTitle}: Bottom Roughness" };
                EVRALIX.Common.Utilities.SetControlCenter(this, interp);
                if (interp.ShowDialog(this) != DialogResult.OK) return;
                m_rough = interp.Results;
                lblAverage.Text = Average();
            };
            pnlButtons.Controls.Add(btnAssign);
            pnlButtons.Controls.Add(lblAverage);
            pnlButtons.Controls.SetChildIndex(lblAverage, 0); // docked last, in the room the buttons leave
        }

        private string Average() => m_rough.Length == 0 ? "" : string.Format("Cells' average roughness (m): {0:G4}", m_rough.Average());

        protected override void OnApplied()
        {
            for (int i = 0; i < m_rough.Length && i < m_model.Grid.LC; i++)
                m_model.Grid.Cells[i].Rough = m_rough[i];
        }
    }
}
