using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;

namespace GridPlus
{
    /// <summary>
    /// Picks the layer of the given type that a copied spline or polyline goes to, among the
    /// layers listed, or (with showNewLayerButton) a new one made for the viewer. On OK, Layer
    /// is the choice and IsNewLayer tells whether the caller still has to add it.
    /// </summary>
    public class frmSelectLayer : Form
    {
        private readonly Viewer m_viewer;
        private readonly Type m_type;
        private readonly ListBox lstLayers = new ListBox();
        private readonly Button btnNew = new Button { Text = "New layer" };
        private readonly Button btnOK = new Button { Text = "OK" };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public Layer Layer { get; private set; }
        public bool IsNewLayer { get; private set; }

        public frmSelectLayer(Viewer viewer, List<object> layers, Type type, bool showNewLayerButton)
        {
            m_viewer = viewer;
            m_type = type;
            Text = "Select Layer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            lstLayers.SetBounds(12, 12, 260, 160);
            lstLayers.DisplayMember = "Name";
            if (layers != null)
                lstLayers.Items.AddRange(layers.OfType<Layer>().Where(l => type == null || type.IsInstanceOfType(l)).ToArray());
            if (lstLayers.Items.Count > 0) lstLayers.SelectedIndex = 0;
            btnNew.Visible = showNewLayerButton;
            btnNew.SetBounds(12, 182, 90, 25);
            btnOK.SetBounds(116, 182, 75, 25);
            btnCancel.SetBounds(197, 182, 75, 25);
            ClientSize = new Size(284, 219);
            Controls.AddRange(new Control[] { lstLayers, btnNew, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            lstLayers.DoubleClick += (s, e) => btnOK.PerformClick();
            btnOK.Click += (s, e) =>
            {
                Layer = lstLayers.SelectedItem as Layer;
                IsNewLayer = false;
                if (Layer != null) DialogResult = DialogResult.OK;
            };
            btnNew.Click += (s, e) =>
            {
                // The layer kinds offered here (SplineLayer, OverlayLayer) are made for a viewer.
                Layer = (Layer)Activator.CreateInstance(m_type, m_viewer);
                IsNewLayer = true;
                DialogResult = DialogResult.OK;
            };
        }
    }
}
