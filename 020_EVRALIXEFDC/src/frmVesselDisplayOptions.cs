/*
 * Lets the user edit the display settings of a PropWashMeshLayer in a modal dialog. The layer
 * constructor copies the layer's properties into the controls, and btnOK_Click writes them back.
 * Cancel writes nothing back to those properties. The label and symbol buttons open their own
 * dialogs and assign the result to the layer as soon as that dialog returns OK, even if this form
 * is later cancelled. The number-format button only changes txtFormat, so a new format reaches the
 * layer only through OK.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public partial class frmVesselDisplayOptions : Form
    {
        #region Private Memebers


        /// <summary>
        /// Layer being edited. It stays null when the parameterless constructor is used, and then
        /// OK writes nothing.
        /// </summary>
        private PropWashMeshLayer m_layer;

        #endregion

        public frmVesselDisplayOptions()
        {
            InitializeComponent();
            SetToolTips();
        }
        /// <summary>
        /// Calling this() runs InitializeComponent first, so every control exists before it is
        /// filled from the layer.
        /// </summary>
        public frmVesselDisplayOptions(PropWashMeshLayer layer): this()
        {
            m_layer = layer;
            if (m_layer != null)
            {
                txtName.Text = m_layer.Name;
                chkVisible.Checked = m_layer.IsVisible;
                // The layer's Size must lie within 0 to 10, the range of nudPointSize, or setting
                // Value throws.
                nudPointSize.Value = (decimal)m_layer.Size;
                chkSmooth.Checked = m_layer.IsSmooth; 


                txtFormat.Text = m_layer.Format;

                fillSettings1.ColorRamp = m_layer.ColorRamp;
                fillSettings1.Color = m_layer.ColorPoint;

                fillSettings1.ShadingStyle = m_layer.ShadingStyle;

                chkShowLegend.Checked = m_layer.IsLegendOn;

                chkShowShip.Checked = m_layer.ShowVessel;
                chkShowName.Checked = m_layer.IsLabeled;

                chkInterpolateMesh.Checked = m_layer.IsInterp;
                var labels = m_layer.Labels;
            }
        }

        #region Form Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                // The value comes back as a float with two decimal places, stepping by 0.1.
                m_layer.Size = (float)nudPointSize.Value;
                m_layer.IsSmooth = chkSmooth.Checked;
                m_layer.Format = txtFormat.Text;
                // The parameter gets the same format string as the layer, so both show values the
                // same way.
                m_layer.Parameter.Format = m_layer.Format;

                m_layer.ColorRamp = fillSettings1.ColorRamp;
                m_layer.ColorPoint = fillSettings1.Color;
                m_layer.ShadingStyle = fillSettings1.ShadingStyle;

                m_layer.IsLegendOn = chkShowLegend.Checked;

                m_layer.ShowVessel = chkShowShip.Checked;
                m_layer.IsLabeled = chkShowName.Checked;

                m_layer.IsInterp = chkInterpolateMesh.Checked;

                var labels = m_layer.Labels;
            }
        }

        #endregion

        private void SetToolTips()
        {
            ToolTip toolTip1 = new ToolTip();

            toolTip1.SetToolTip(txtName, "Layer name");
            toolTip1.SetToolTip(chkVisible, "Toggle layer on/off");
            toolTip1.SetToolTip(chkShowLegend, "Show layer in View2DH legend");

            toolTip1.SetToolTip(txtFormat, "Format for displaying min./max. values in the legend. Double click to change the format");
            toolTip1.SetToolTip(btnOK, "Apply the changes and return");
            toolTip1.SetToolTip(btnCancel, "Return and discard the changes");
            toolTip1.SetToolTip(btnNumberFormat, "Number format options");
        }

        private void frmScatterDataOptions_Load(object sender, EventArgs e)
        {

        }

        private void btnLableSettings_Click(object sender, EventArgs e)
        {

            try
            {
                if (m_layer.Labels != null)
                {
                    // The label dialog gets the layer's current labels. Whatever it returns on OK
                    // replaces them immediately.
                    frmLabelOptions dlg = new frmLabelOptions(m_layer.Labels, null, null, 1);

                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        m_layer.Labels = dlg.Labels;
                    }
                }
            }
            catch (Exception ex)
            {
                string szError = ex.Message;
            }
        }

        private void btnSymbolSettings_Click(object sender, EventArgs e)
        {
            if (m_layer == null) return;
            // The dialog works on the clone, and the layer's Symbol is reassigned only when
            // frmSymbolOptions returns OK. btnSymbolSettings starts hidden, so this runs only once
            // the button is made visible.
            SymbolObject pSym = m_layer.Symbol.Clone();

            frmSymbolOptions dlg = new frmSymbolOptions(pSym, false);


            Common.Utilities.SetControlCenter(this, dlg);


            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                m_layer.Symbol = dlg.Symbol;
            }

            dlg = null;
        }

        private void btnNumberFormat_Click(object sender, EventArgs e)
        {
            // The current legend format is the dialog's starting value. The result only goes into
            // txtFormat.
            frmNumFormat dlg = new frmNumFormat(txtFormat.Text, false);


            Common.Utilities.SetControlCenter(this, dlg);


            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtFormat.Text = dlg.Format;
            }

        }

        private void txtFormat_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtFormat_DoubleClick(object sender, EventArgs e)
        {
            // txtFormat is read-only, so double-clicking it opens the same format dialog as the
            // "..." button.
            btnNumberFormat_Click(sender, e);
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void chkShowShip_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
