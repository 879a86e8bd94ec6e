/*
 * Shows and edits a calibration layer's display options in a dialog. The constructor loads the
 * layer's values into the controls and arranges the layout, and OK writes them back to the same
 * layer object. The label and symbol buttons open nested dialogs whose accepted results go to the
 * layer at once, so Cancel does not undo them. ShowValues runs after InitializeComponent because
 * it needs the controls to exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public partial class frmCalibrationOptions : Form
    {
        /// <summary>
        /// The layer being edited in place; it may be null, in which case nothing is loaded or
        /// saved.
        /// </summary>
        private CalibrationLayer m_layer;

        public frmCalibrationOptions(CalibrationLayer layer)
        {
            InitializeComponent();
            m_layer = layer;
            ShowValues();
        }

        #region Events

        private void ShowValues()
        {
            if (m_layer == null) { return; }

            txtName.Text = m_layer.Name;
            chkVisible.Checked = m_layer.IsVisible;
            chkShowLegend.Checked = m_layer.IsLegendOn;
            chkLables.Checked = m_layer.IsLabeled;
            chkSymbols.Checked = m_layer.IsMarkerVisible;
            lineSettings.Style = m_layer.LineStyle;

            txtTolerance.Text = m_layer.GrouppingTolerance.ToString();

            // Line settings apply only to the CalibXS and CalibTracks parameters; for other
            // parameters the control is hidden and the grouping box moves up to fill its place.
            bool isCalibXs = ((m_layer.Parameter.ID == Parameters.CalibXS) || (m_layer.Parameter.ID == Parameters.CalibTracks));
            lineSettings.Visible = isCalibXs;
            int margin = 6;

            // Stacks the groups with 6 px gaps. With the designer sizes, grpLabelSymbol at 70+83
            // puts lineSettings at 159, grpGrouping at 159+87+6=252, and the form height at
            // 252+59+6+90=407.
            if (isCalibXs)
            {
                lineSettings.Left = grpLabelSymbol.Left;
                lineSettings.Top = grpLabelSymbol.Top + grpLabelSymbol.Height + margin;
            }


            if (isCalibXs)
            {
                grpGrouping.Top = lineSettings.Top + lineSettings.Height + margin;
            }
            else
            {
                grpGrouping.Top = grpLabelSymbol.Top + grpLabelSymbol.Height + margin;
            }

            this.Height = grpGrouping.Top + grpGrouping.Height + margin + (panel1.Height * 2);


        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_layer != null)
            {
                m_layer.Name = txtName.Text;
                m_layer.IsVisible = chkVisible.Checked;
                m_layer.IsLegendOn = chkShowLegend.Checked;
                m_layer.IsLabeled = chkLables.Checked;
                m_layer.IsMarkerVisible = chkSymbols.Checked;
                m_layer.LineStyle = lineSettings.Style;
                // The current tolerance is passed as the fallback value for the text.
                double tolerance = Utilities.ParseDblSafe(txtTolerance.Text, m_layer.GrouppingTolerance);
                // Regrouping runs only when the tolerance actually changed.
                if (tolerance != m_layer.GrouppingTolerance)
                {
                    m_layer.GrouppingTolerance = tolerance;
                    m_layer.UpdateGroups();
                }
            }

        }

        private void btnLabelFormat_Click(object sender, EventArgs e)
        {
            try
            {
                // When the layer has no labels, the button does nothing.
                if (m_layer.Labels != null)
                {
                    EVRALIX.Common.ViewLayers.Settings.frmLabelOptions frm = new EVRALIX.Common.ViewLayers.Settings.frmLabelOptions(m_layer.Labels, null, null);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        m_layer.Labels = frm.Labels;
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        private void btnSymb_Click(object sender, EventArgs e)
        {
            // The dialog edits a clone, so the layer's symbol changes only when the dialog returns
            // OK.
            SymbolObject symb = m_layer.Symbol.Clone();
            EVRALIX.Common.Graphics.Settings.frmSymbolOptions frm = new EVRALIX.Common.Graphics.Settings.frmSymbolOptions(symb);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_layer.Symbol = frm.Symbol;
            }
        }

        #endregion

        private void chkLables_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void frmCalibrationOptions_Load(object sender, EventArgs e)
        {

        }
    }
}
