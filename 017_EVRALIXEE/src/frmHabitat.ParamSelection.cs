/*
 * Drives the parameter-selection rows of the habitat form, which has two sets of five rows:
 * habitat-suitability rows (cbxHParam1–5) and critical-limit rows (cbxCParam1–5). Choosing a
 * parameter in a row shows that row's detail controls, enables the next row's combo box and
 * enables the layer box only for some parameter indexes. The shared field m_selectedTabItem is set
 * from the active tab and decides which set of rows VisiableControls updates. The two Load buttons
 * read a criteria file into the habitat module and then refill the rows from what was read.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Visualization;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Shows or hides the detail controls of row idx (1–5) in the set chosen by
        /// m_selectedTabItem. Index 0 of a parameter combo means no parameter, so its controls are
        /// hidden; any other index shows them, including -1 when nothing is selected. An idx
        /// outside 1–5 changes nothing.
        /// </summary>
        private void VisiableControls(int idx)
        {
            switch(idx)
            {
                case 1:
                    if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
                    {
                        txtSuitabilityCurve1.Visible = cbxHParam1.SelectedIndex != 0;
                        txtHLayer1.Visible = cbxHParam1.SelectedIndex != 0;
                        cbxHSeries1.Visible = cbxHParam1.SelectedIndex != 0;
                    }
                    else
                    {
                        txtCMinimum1.Visible = cbxCParam1.SelectedIndex != 0;
                        txtCMaximum1.Visible = cbxCParam1.SelectedIndex != 0;
                        txtCLayer1.Visible = cbxCParam1.SelectedIndex != 0;
                        cbxCSeries1.Visible = cbxCParam1.SelectedIndex != 0;
                    }
                    break;
                case 2:
                    if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
                    {
                        txtSuitabilityCurve2.Visible = cbxHParam2.SelectedIndex != 0;
                        txtHLayer2.Visible = cbxHParam2.SelectedIndex != 0;
                        cbxHSeries2.Visible = cbxHParam2.SelectedIndex != 0;
                    }
                    else
                    {
                        txtCMinimum2.Visible = cbxCParam2.SelectedIndex != 0;
                        txtCMaximum2.Visible = cbxCParam2.SelectedIndex != 0;
                        txtCLayer2.Visible = cbxCParam2.SelectedIndex != 0;
                        cbxCSeries2.Visible = cbxCParam2.SelectedIndex != 0;
                    }
                    break;
                case 3:
                    if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
                    {
                        txtSuitabilityCurve3.Visible = cbxHParam3.SelectedIndex != 0;
                        txtHLayer3.Visible = cbxHParam3.SelectedIndex != 0;
                        cbxHSeries3.Visible = cbxHParam3.SelectedIndex != 0;
                    }
                    else
                    {
                        txtCMinimum3.Visible = cbxCParam3.SelectedIndex != 0;
                        txtCMaximum3.Visible = cbxCParam3.SelectedIndex != 0;
                        txtCLayer3.Visible = cbxCParam3.SelectedIndex != 0;
                        cbxCSeries3.Visible = cbxCParam3.SelectedIndex != 0;
                    }
                    break;
                case 4:
                    if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
                    {
                        txtSuitabilityCurve4.Visible = cbxHParam4.SelectedIndex != 0;
                        txtHLayer4.Visible = cbxHParam4.SelectedIndex != 0;
                        cbxHSeries4.Visible = cbxHParam4.SelectedIndex != 0;
                    }
                    else
                    {
                        txtCMinimum4.Visible = cbxCParam4.SelectedIndex != 0;
                        txtCMaximum4.Visible = cbxCParam4.SelectedIndex != 0;
                        txtCLayer4.Visible = cbxCParam4.SelectedIndex != 0;
                        cbxCSeries4.Visible = cbxCParam4.SelectedIndex != 0;
                    }
                    break;
                case 5:
                    if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
                    {
                        txtSuitabilityCurve5.Visible = cbxHParam5.SelectedIndex != 0;
                        txtHLayer5.Visible = cbxHParam5.SelectedIndex != 0;
                        cbxHSeries5.Visible = cbxHParam5.SelectedIndex != 0;
                    }
                    else
                    {
                        txtCMinimum5.Visible = cbxCParam5.SelectedIndex != 0;
                        txtCMaximum5.Visible = cbxCParam5.SelectedIndex != 0;
                        txtCLayer5.Visible = cbxCParam5.SelectedIndex != 0;
                        cbxCSeries5.Visible = cbxCParam5.SelectedIndex != 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// The Focused check limits this to changes the user makes in the combo box; selections set
        /// from code while focus is elsewhere, such as during binding, leave the row states alone.
        /// </summary>
        private void cbxCParam1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam1.Focused)
            {
                VisiableControls(1);
                // Rows form a chain: row 2 can be chosen only once row 1 holds a parameter. Going
                // back to index 0 disables row 2 but leaves its selection as it was.
                cbxCParam2.Enabled = cbxCParam1.SelectedIndex != 0;
                txtCLayer1.Enabled = EnableCLayer(cbxCParam1);
            }
        }

        private void cbxCParam2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam2.Focused)
            {
                VisiableControls(2);
                cbxCParam3.Enabled = cbxCParam2.SelectedIndex != 0;
                txtCLayer2.Enabled = EnableCLayer(cbxCParam2);
            }
        }

        private void cbxCParam3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam3.Focused)
            {
                VisiableControls(3);
                cbxCParam4.Enabled = cbxCParam3.SelectedIndex != 0;
                txtCLayer3.Enabled = EnableCLayer(cbxCParam3);
            }
        }

        private void cbxCParam4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam4.Focused)
            {
                VisiableControls(4);
                cbxCParam5.Enabled = cbxCParam4.SelectedIndex != 0;
                txtCLayer4.Enabled = EnableCLayer(cbxCParam4);
            }
        }

        /// <summary>
        /// Row 5 is the last in the chain, so unlike rows 1–4 there is no next combo box to enable.
        /// </summary>
        private void cbxCParam5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam5.Focused)
            {
                VisiableControls(5);
                txtCLayer5.Enabled = EnableCLayer(cbxCParam5);
            }
        }

        /// <summary>
        /// Runs only for user-driven tab changes, then rebuilds the controls through SetControls so
        /// they match the tab just chosen. Any tab other than tabPageCLS counts as habitat
        /// suitability analysis.
        /// </summary>
        private void tabControlHabitat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlHabitat.Focused)
            {
                if (tabControlHabitat.SelectedTab == tabPageCLS)
                {
                    m_selectedTabItem = MainMenuItems.CriticalLimitsTimeSeries;
                }
                else
                {
                    // Must be set before SetControls and before any later VisiableControls call,
                    // since both read m_selectedTabItem to choose a set of rows.
                    m_selectedTabItem = MainMenuItems.HabitatSuitabilityAnalysis;
                }
                SetControls(m_model);
            }
        }

        /// <summary>
        /// Same chain logic as the critical-limit rows, plus a call to EnableHSCHabitatFile on each
        /// change, since that state can depend on which habitat parameters are selected.
        /// </summary>
        private void cbxHParam1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam1.Focused)
            {
                VisiableControls(1);
                EnableHSCHabitatFile();
                cbxHParam2.Enabled = cbxHParam1.SelectedIndex != 0;
                txtHLayer1.Enabled = EnableHParamLayer(cbxHParam1);
            }
        }

        private void cbxHParam2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam2.Focused)
            {
                VisiableControls(2);
                EnableHSCHabitatFile();
                cbxHParam3.Enabled = cbxHParam2.SelectedIndex != 0;
                txtHLayer2.Enabled = EnableHParamLayer(cbxHParam2);
            }
        }

        private void cbxHParam3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam3.Focused)
            {
                VisiableControls(3);
                EnableHSCHabitatFile();
                cbxHParam4.Enabled = cbxHParam3.SelectedIndex != 0;
                txtHLayer3.Enabled = EnableHParamLayer(cbxHParam3);
            }
        }

        private void cbxHParam4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam4.Focused)
            {
                VisiableControls(4);
                EnableHSCHabitatFile();
                cbxHParam5.Enabled = cbxHParam4.SelectedIndex != 0;
                txtHLayer4.Enabled = EnableHParamLayer(cbxHParam4);
            }
        }

        private void cbxHParam5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxHParam5.Focused)
            {
                VisiableControls(5);
                EnableHSCHabitatFile();
                txtHLayer5.Enabled = EnableHParamLayer(cbxHParam5);
            }
        }

        /// <summary>
        /// Pressing Enter in the curve box opens the XY editor with the current curve text and the
        /// row's parameter name. The box is changed only when the editor returns OK, so cancelling
        /// keeps the old curve text.
        /// </summary>
        private void txtSuitabilityCurve1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit frm = new frmXYEdit(m_model, txtSuitabilityCurve1.Text, cbxHParam1.Text);
                Utilities.SetControlCenter(this, frm);
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve1.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Same Enter-to-edit behaviour as row 1, for row 2's curve and parameter.
        /// </summary>
        private void txtSuitabilityCurve2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit frm = new frmXYEdit(m_model, txtSuitabilityCurve2.Text, cbxHParam2.Text);
                Utilities.SetControlCenter(this, frm);
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve2.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Same Enter-to-edit behaviour as row 1, for row 3.
        /// </summary>
        private void txtSuitabilityCurve3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit frm = new frmXYEdit(m_model, txtSuitabilityCurve3.Text, cbxHParam3.Text);
                Utilities.SetControlCenter(this, frm);
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve3.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Same Enter-to-edit behaviour as row 1, for row 4.
        /// </summary>
        private void txtSuitabilityCurve4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit frm = new frmXYEdit(m_model, txtSuitabilityCurve4.Text, cbxHParam4.Text);
                Utilities.SetControlCenter(this, frm);
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve4.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Same Enter-to-edit behaviour as row 1, for row 5.
        /// </summary>
        private void txtSuitabilityCurve5_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmXYEdit frm = new frmXYEdit(m_model, txtSuitabilityCurve5.Text, cbxHParam5.Text);
                Utilities.SetControlCenter(this, frm);
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve5.Text = frm.Result;
                }
            }
        }

        /// <summary>
        /// Formats a layer setting for display. Layer -2 gives a dash range, -1 a colon range, and
        /// any other value is shown as is. For example, Layer -2 with KMin 1 and KMax 3 gives
        /// "1-3", Layer -1 with the same bounds gives "1:3", and Layer 4 gives "4" with the K
        /// bounds ignored.
        /// </summary>
        string SLayer(int Layer, int KMin, int KMax)
        {
            switch(Layer)
            {
                case -2:
                    return String.Format("{0}-{1}", KMin, KMax);
                case -1:
                    return String.Format("{0}:{1}", KMin, KMax);
                default:
                    return Layer.ToString();
            }
        }

        private void btnHLoad_Click(object sender, EventArgs e)
        {
            // Creates the #habitat folder under the model folder before the dialog opens, so the
            // dialog's InitialDirectory exists.
            CommonLib.CreateDirectory(Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Load Habitat Suitability Criteria File";
                dlg.Filter = "Habitat Criteria (*.hsc)|*.hsc|All Files (*.*)|*.*";
                dlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The secondary-processing group is shown as soon as a file is picked, before
                    // the read result is known.
                    grpHSecondaryProcessing.Visible = true;
                    // On a failed read the method warns and returns early, so HSCSettings keeps
                    // its old value and the controls are not refilled.
                    if (!m_hab.ReadHabitatSFile(dlg.FileName))
                    {
                        DialogService.Show(EFDC.Constants.CriteriaDoNotMatch, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The path is stored only after a good read, and HSCControls runs after it
                    // because it copies HSCSettings into txtHabSC.
                    m_hab.HSCSettings = dlg.FileName;
                    HSCControls();
                }
                else
                {
                    // Cancelling the dialog hides the secondary-processing group.
                    grpHSecondaryProcessing.Visible = false;
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the habitat-suitability rows from m_hab.HabHSC. Each row up to one past the number
        /// of entries is bound and enabled, but only rows with an entry get curve, layer and series
        /// values. For example, with 2 entries rows 1–3 are bound and enabled, rows 1 and 2 are
        /// filled, and row 3 keeps its text as an empty slot for the next criterion. Entries past
        /// the fifth are not shown. A null array returns at once, leaving even the shared fields
        /// below unset.
        /// </summary>
        private void HSCControls()
        {
            if (m_hab.HabHSC == null) return;
            if (m_hab.HabHSC.Length > 0)
            {
                // The second argument is the zero-based row index, which matches the HabHSC entry
                // read for that row.
                BindCParamComboBox(cbxHParam1, 0, true);
                cbxHParam1.Enabled = true;
                HSCType h = m_hab.HabHSC[0];
                txtSuitabilityCurve1.Text = m_hab.Curve(h.HSC);
                txtHLayer1.Text = SLayer(h.Layer, h.KMin, h.KMax);
                cbxHSeries1.Checked = h.ShowValues;
                // The layer box's enabled state depends on the index BindCParamComboBox just
                // selected, so it must be computed after binding.
                txtHLayer1.Enabled = EnableHParamLayer(cbxHParam1);
            }
            // Length >= 1 is already true whenever row 1 was filled, so row 2 is bound and enabled
            // whenever at least one entry exists.
            if (m_hab.HabHSC.Length >= 1)
            {
                BindCParamComboBox(cbxHParam2, 1, true);
                cbxHParam2.Enabled = true;
                if (m_hab.HabHSC.Length > 1)
                {
                    HSCType h = m_hab.HabHSC[1];
                    txtSuitabilityCurve2.Text = m_hab.Curve(h.HSC);
                    txtHLayer2.Text = SLayer(h.Layer, h.KMin, h.KMax);
                    cbxHSeries2.Checked = h.ShowValues;
                    txtHLayer2.Enabled = EnableHParamLayer(cbxHParam2);
                }
            }
            if (m_hab.HabHSC.Length >= 2)
            {
                BindCParamComboBox(cbxHParam3, 2, true);
                cbxHParam3.Enabled = true;
                if (m_hab.HabHSC.Length > 2)
                {
                    HSCType h = m_hab.HabHSC[2];
                    txtSuitabilityCurve3.Text = m_hab.Curve(h.HSC);
                    txtHLayer3.Text = SLayer(h.Layer, h.KMin, h.KMax);
                    cbxHSeries3.Checked = h.ShowValues;
                    txtHLayer3.Enabled = EnableHParamLayer(cbxHParam3);
                }
            }
            if (m_hab.HabHSC.Length >= 3)
            {
                BindCParamComboBox(cbxHParam4, 3, true);
                cbxHParam4.Enabled = true;
                if (m_hab.HabHSC.Length > 3)
                {
                    HSCType h = m_hab.HabHSC[3];
                    txtSuitabilityCurve4.Text = m_hab.Curve(h.HSC);
                    txtHLayer4.Text = SLayer(h.Layer, h.KMin, h.KMax);
                    cbxHSeries4.Checked = h.ShowValues;
                    txtHLayer4.Enabled = EnableHParamLayer(cbxHParam4);
                }
            }
            if (m_hab.HabHSC.Length >= 4)
            {
                BindCParamComboBox(cbxHParam5, 4, true);
                cbxHParam5.Enabled = true;
                if (m_hab.HabHSC.Length > 4)
                {
                    HSCType h = m_hab.HabHSC[4];
                    txtSuitabilityCurve5.Text = m_hab.Curve(h.HSC);
                    txtHLayer5.Text = SLayer(h.Layer, h.KMin, h.KMax);
                    cbxHSeries5.Checked = h.ShowValues;
                    txtHLayer5.Enabled = EnableHParamLayer(cbxHParam5);
                }
            }
            // These fields are filled whenever HabHSC is not null, even when it has no entries.
            txtTvsQ.Text = m_hab.Curve(m_hab.TVSQ);
            // The start and end values are shown with one decimal place, so 100 appears as
            // "100.0".
            txtHStartDate.Text = m_hab.HabStart.ToString("F1");
            txtHEndDate.Text = m_hab.HabEnd.ToString("F1");
            txtHCriteriaID.Text = m_hab.HabitatRun;
            txtHabitatFile2.Text = m_hab.HabitatSubDomainFile;
            // The index file is shown as a full path resolved against the model's work path.
            txtHabitatFile1.Text = EE_Calibration.GetFullPath(m_model.WorkPath, m_hab.HSCIndexFile);
            // Casts the averaging setting straight to a combo index, so the order of the enum
            // values must match the order of cbxHabAvg's items.
            cbxHabAvg.SelectedIndex = (int)m_hab.HabRAvg;
            txtHabSC.Text = m_hab.HSCSettings;
        }

        /// <summary>
        /// Allows a layer choice for critical-limit parameters only at combo index 5 or above, or
        /// at -1 when nothing is selected. For example, index 3 gives false and index 7 gives true.
        /// </summary>
        private bool EnableCLayer(ComboBox cbx)
        {
            return cbx.SelectedIndex != 0 &&
                   cbx.SelectedIndex != 1 &&
                   cbx.SelectedIndex != 2 &&
                   cbx.SelectedIndex != 3 &&
                   cbx.SelectedIndex != 4;
        }

        /// <summary>
        /// Same rule as EnableCLayer, but for the habitat parameter list indexes 0 to 5 are
        /// excluded, so layers become editable from index 6.
        /// </summary>
        private bool EnableHParamLayer(ComboBox cbx)
        {
            return cbx.SelectedIndex != 0 &&
                   cbx.SelectedIndex != 1 &&
                   cbx.SelectedIndex != 2 &&
                   cbx.SelectedIndex != 3 &&
                   cbx.SelectedIndex != 4 &&
                   cbx.SelectedIndex != 5;
        }

        /// <summary>
        /// Loads a critical-limits file (.hcl) into Model.HabitatModule and refreshes the
        /// critical-limit rows. It follows the same steps as btnHLoad_Click: create the folder,
        /// show the group on pick, warn and return on a failed read, and hide the group on cancel.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            CommonLib.CreateDirectory(Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));
            EFDC.HabitatModule hab = Model.HabitatModule;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                dlg.Title = "Load Habitat Criteria File:";
                dlg.Filter = "Habitat Criteria (*.hcl)|*.hcl|All Files (*.*)|*.*";
                dlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    grpSecondaryProcessing.Visible = true;
                    // On a failed read, HCLSettings and the critical-limit controls keep their
                    // previous state.
                    if (!hab.ReadCriteriaFile(dlg.FileName))
                    {
                        DialogService.Show(EFDC.Constants.CriteriaDoNotMatch, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The chosen path is stored before HCLControls runs, so the refresh sees the
                    // new file name.
                    hab.HCLSettings = dlg.FileName;
                    HCLControls();
                }
                else
                {
                    grpSecondaryProcessing.Visible = false;
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
