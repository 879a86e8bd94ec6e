/*
 * Handles the parameter rows of the habitat form: the criteria combo boxes (cbxCParam), the
 * suitability combo boxes (cbxHParam), the curve text boxes, the tab switch, and the load and save
 * buttons for .hsc and .hcl criteria files. Loading reads a file into the habitat module, and then
 * HSCControls or HCLControls copies up to five entries into the numbered rows and fills the shared
 * run fields. Saving first gathers the form into m_hab through SaveHabitatSCriteria or
 * SaveHabitatCriteria and then writes it with a StreamWriter. Each file dialog opens in the
 * "#habitat" folder under the model folder, which is created first. UpdateTypeParam recodes a
 * habitat entry's parameter code and class.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// The criteria boxes form a chain: choosing the first entry (index 0) disables the next
        /// box, and the layer box is enabled only when EnableCLayer allows it (index 5 or more, or
        /// no selection). The Focused check means selection changes made while the box lacks focus
        /// skip all of this.
        /// </summary>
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

        private void cbxCParam5_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCParam5.Focused)
            {
                VisiableControls(5);
                // This is the last box in the chain, so there is no following box to enable.
                txtCLayer5.Enabled = EnableCLayer(cbxCParam5);
            }
        }

        /// <summary>
        /// The tab decides m_selectedTabItem before SetControls runs, so that call sees the new
        /// mode: the critical-limits page selects CriticalLimitsTimeSeries, and any other page
        /// selects HabitatSuitabilityAnalysis.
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
                    m_selectedTabItem = MainMenuItems.HabitatSuitabilityAnalysis;
                }

                SetControls(m_model);
            }
        }

        /// <summary>
        /// This works like the criteria chain, but every change also calls EnableHSCHabitatFile.
        /// The layer box is enabled only for index 6 or more (or no selection), because
        /// EnableHParamLayer excludes one more index than EnableCLayer.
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
                // This is the last suitability box, so no further box is enabled.
                txtHLayer5.Enabled = EnableHParamLayer(cbxHParam5);
            }
        }

        /// <summary>
        /// Pressing Enter opens frmXYEdit, seeded with the current curve text and the text of the
        /// matching parameter box. The curve text is replaced only when the editor returns OK, so
        /// cancelling keeps the old curve.
        /// </summary>
        private void txtSuitabilityCurve1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve1.Text, cbxHParam1.Text);
                // Centres the editor over this form before it is shown modally.
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve1.Text = frm.Result;
                }
            }
        }

        private void txtSuitabilityCurve2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve2.Text, cbxHParam2.Text);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve2.Text = frm.Result;
                }
            }
        }

        private void txtSuitabilityCurve3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve3.Text, cbxHParam3.Text);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve3.Text = frm.Result;
                }
            }
        }

        private void txtSuitabilityCurve4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve4.Text, cbxHParam4.Text);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve4.Text = frm.Result;
                }
            }
        }

        private void txtSuitabilityCurve5_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var frm = new frmXYEdit(m_model, txtSuitabilityCurve5.Text, cbxHParam5.Text);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtSuitabilityCurve5.Text = frm.Result;
                }
            }
        }


        /// <summary>
        /// Formats a layer value for display. Layer -2 gives a range with a dash and -1 gives a
        /// range with a colon, built from KMin and KMax. For example, Layer -2, KMin 3, KMax 7
        /// gives "3-7", and Layer -1 with the same limits gives "3:7". Any other value is printed
        /// as is, so Layer 5 gives "5".
        /// </summary>
        private string SLayer(int Layer, int KMin, int KMax)
        {
            switch (Layer)
            {
                case -2:
                    return $"{KMin}-{KMax}";
                case -1:
                    return $"{KMin}:{KMax}";
                default:
                    return Layer.ToString();
            }
        }

        private void btnHLoad_Click(object sender, EventArgs e)
        {
            // The folder is created before the dialog so that its InitialDirectory exists.
            CommonLib.CreateDirectory(System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));

            try
            {
                var dlg = new OpenFileDialog();
                dlg.Title = "Load Habitat Suitability Criteria File";
                dlg.Filter = "Habitat Criteria (*.hsc)|*.hsc|All Files (*.*)|*.*";
                dlg.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The secondary-processing group is shown as soon as a file is chosen, even if
                    // the read below fails. Cancelling the dialog hides it.
                    grpHSecondaryProcessing.Visible = true;
                    // If the read fails, a warning is shown and the method returns before
                    // HSCSettings is changed or the controls are refilled.
                    if (!m_hab.ReadHabitatSFile(dlg.FileName))
                    {
                        DialogService.Show(EFDC.Constants.CriteriaDoNotMatch, EE_Config.ApplicationName(),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The settings path is recorded only after a successful read, then the rows
                    // are refreshed from m_hab.
                    m_hab.HSCSettings = dlg.FileName;
                    HSCControls();
                }
                else
                {
                    grpHSecondaryProcessing.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the read or the control filling ends up here as
                // an error box.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies m_hab.HabHSC into the five suitability rows and the shared run fields. A null
        /// array returns at once and leaves every control as it was.
        /// </summary>
        private void HSCControls()
        {
            if (m_hab.HabHSC == null)
            {
                return;
            }

            if (m_hab.HabHSC.Length != 0)
            {
                BindCParamComboBox(cbxHParam1, 0, true);
                cbxHParam1.Enabled = true;
                // The layer goes through SLayer so that range entries show as "KMin-KMax" or
                // "KMin:KMax".
                var hType = m_hab.HabHSC[0];
                txtSuitabilityCurve1.Text = m_hab.Curve(hType.HSC);
                txtHLayer1.Text = SLayer(hType.Layer, hType.KMin, hType.KMax);
                cbxHSeries1.Checked = hType.ShowValues;
                txtHLayer1.Enabled = EnableHParamLayer(cbxHParam1);
            }

            // From here on, box k+1 is bound and enabled once at least k entries exist, but its
            // row is filled only when entry k itself exists. For example, with Length 2, boxes 1
            // to 3 are bound and enabled, rows 1 and 2 get curves and layers, and row 3's text
            // boxes keep whatever they held.
            if (m_hab.HabHSC.Length >= 1)
            {
                BindCParamComboBox(cbxHParam2, 1, true);
                cbxHParam2.Enabled = true;
                if (m_hab.HabHSC.Length > 1)
                {
                    var hType = m_hab.HabHSC[1];
                    txtSuitabilityCurve2.Text = m_hab.Curve(hType.HSC);
                    txtHLayer2.Text = SLayer(hType.Layer, hType.KMin, hType.KMax);
                    cbxHSeries2.Checked = hType.ShowValues;
                    txtHLayer2.Enabled = EnableHParamLayer(cbxHParam2);
                }
            }

            if (m_hab.HabHSC.Length >= 2)
            {
                BindCParamComboBox(cbxHParam3, 2, true);
                cbxHParam3.Enabled = true;
                if (m_hab.HabHSC.Length > 2)
                {
                    var hType = m_hab.HabHSC[2];
                    txtSuitabilityCurve3.Text = m_hab.Curve(hType.HSC);
                    txtHLayer3.Text = SLayer(hType.Layer, hType.KMin, hType.KMax);
                    cbxHSeries3.Checked = hType.ShowValues;
                    txtHLayer3.Enabled = EnableHParamLayer(cbxHParam3);
                }
            }

            if (m_hab.HabHSC.Length >= 3)
            {
                BindCParamComboBox(cbxHParam4, 3, true);
                cbxHParam4.Enabled = true;
                if (m_hab.HabHSC.Length > 3)
                {
                    var hType = m_hab.HabHSC[3];
                    txtSuitabilityCurve4.Text = m_hab.Curve(hType.HSC);
                    txtHLayer4.Text = SLayer(hType.Layer, hType.KMin, hType.KMax);
                    cbxHSeries4.Checked = hType.ShowValues;
                    txtHLayer4.Enabled = EnableHParamLayer(cbxHParam4);
                }
            }

            if (m_hab.HabHSC.Length >= 4)
            {
                BindCParamComboBox(cbxHParam5, 4, true);
                cbxHParam5.Enabled = true;
                if (m_hab.HabHSC.Length > 4)
                {
                    var hType = m_hab.HabHSC[4];
                    txtSuitabilityCurve5.Text = m_hab.Curve(hType.HSC);
                    txtHLayer5.Text = SLayer(hType.Layer, hType.KMin, hType.KMax);
                    cbxHSeries5.Checked = hType.ShowValues;
                    txtHLayer5.Enabled = EnableHParamLayer(cbxHParam5);
                }
            }

            // The shared fields are filled regardless of how many entries exist.
            txtTvsQ.Text = m_hab.Curve(m_hab.TVSQ);
            txtHStartDate.Text = m_hab.HabStart.ToString("F1");
            txtHEndDate.Text = m_hab.HabEnd.ToString("F1");
            txtHCriteriaID.Text = m_hab.HabitatRun;
            txtHabitatFile2.Text = m_hab.HabitatSubDomainFile;
            // The index file is shown as a full path resolved against the model's WorkPath,
            // whereas HCLControls shows the stored value unchanged.
            txtHabitatFile1.Text = EE_Calibration.GetFullPath(m_model.WorkPath, m_hab.HSCIndexFile);
            // The cast means the averaging combo's items must be in the same order as the numeric
            // values of HabRAvg.
            cbxHabAvg.SelectedIndex = (int) m_hab.HabRAvg;
            txtHabSC.Text = m_hab.HSCSettings;
        }

        /// <summary>
        /// Returns true only when SelectedIndex is not 0 to 4, that is, 5 or more, or -1 when
        /// nothing is selected. For example, index 4 gives false and index 5 gives true.
        /// </summary>
        private bool EnableCLayer(ComboBox cbx)
        {
            return cbx.SelectedIndex != 0 && cbx.SelectedIndex != 1 && cbx.SelectedIndex != 2 && cbx.SelectedIndex != 3
                   && cbx.SelectedIndex != 4;
        }

        /// <summary>
        /// The same test with index 5 also excluded, so true needs index 6 or more, or -1.
        /// </summary>
        private bool EnableHParamLayer(ComboBox cbx)
        {
            return cbx.SelectedIndex != 0 && cbx.SelectedIndex != 1 && cbx.SelectedIndex != 2 && cbx.SelectedIndex != 3
                   && cbx.SelectedIndex != 4 && cbx.SelectedIndex != 5;
        }

        /// <summary>
        /// The file is read into Model.HabitatModule, and HCLSettings is set on that object.
        /// HCLControls then fills the rows from m_hab.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            CommonLib.CreateDirectory(System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));
            var hab = Model.HabitatModule;
            try
            {
                var dlg = new OpenFileDialog();
                dlg.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                dlg.Title = "Load Habitat Criteria File:";
                dlg.Filter = "Habitat Criteria (*.hcl)|*.hcl|All Files (*.*)|*.*";
                dlg.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    grpSecondaryProcessing.Visible = true;
                    // A failed read warns and returns before HCLSettings is set or the rows are
                    // refilled. The group made visible just above stays visible.
                    if (!hab.ReadCriteriaFile(dlg.FileName))
                    {
                        DialogService.Show(EFDC.Constants.CriteriaDoNotMatch, EE_Config.ApplicationName(),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    hab.HCLSettings = dlg.FileName;
                    HCLControls();
                }
                else
                {
                    grpSecondaryProcessing.Visible = false;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies m_hab.HabitatCriteria into the five criteria rows. Rows 2 to 5 need both an array
        /// slot and a non-null entry; otherwise their box is disabled and their minimum, maximum,
        /// layer and series controls are hidden. For example, Length 3 with entry 2 null shows rows
        /// 1 and 2 and hides rows 3 to 5.
        /// </summary>
        private void HCLControls()
        {
            if (m_hab.HabitatCriteria == null)
            {
                return;
            }

            // Row 1 has no else branch, so an empty array leaves its controls as they were.
            if (m_hab.HabitatCriteria.Length != 0)
            {
                BindCParamComboBox(cbxCParam1, 0, false);
                cbxCParam1.Enabled = true;
                txtCMinimum1.Text = m_hab.HabitatCriteria[0].vMin.ToString();
                txtCMaximum1.Text = m_hab.HabitatCriteria[0].vMax.ToString();
                // The criteria rows show Layer directly, without the KMin and KMax range form that
                // SLayer gives the suitability rows.
                txtCLayer1.Text = m_hab.HabitatCriteria[0].Layer.ToString();
                cbxCSeries1.Checked = m_hab.HabitatCriteria[0].ShowValues;
                txtCLayer1.Enabled = EnableCLayer(cbxCParam1);
            }

            if (m_hab.HabitatCriteria.Length > 1 && m_hab.HabitatCriteria[1] != null)
            {
                BindCParamComboBox(cbxCParam2, 1, false);
                cbxCParam2.Enabled = true;
                txtCMinimum2.Text = m_hab.HabitatCriteria[1].vMin.ToString();
                txtCMaximum2.Text = m_hab.HabitatCriteria[1].vMax.ToString();
                txtCLayer2.Text = m_hab.HabitatCriteria[1].Layer.ToString();
                cbxCSeries2.Checked = m_hab.HabitatCriteria[1].ShowValues;
                txtCLayer2.Enabled = EnableCLayer(cbxCParam2);
            }
            else
            {
                cbxCParam2.Enabled = false;
                txtCMinimum2.Visible = false;
                txtCMaximum2.Visible = false;
                txtCLayer2.Visible = false;
                cbxCSeries2.Visible = false;
            }

            if (m_hab.HabitatCriteria.Length > 2 && m_hab.HabitatCriteria[2] != null)
            {
                BindCParamComboBox(cbxCParam3, 2, false);
                cbxCParam3.Enabled = true;
                txtCMinimum3.Text = m_hab.HabitatCriteria[2].vMin.ToString();
                txtCMaximum3.Text = m_hab.HabitatCriteria[2].vMax.ToString();
                txtCLayer3.Text = m_hab.HabitatCriteria[2].Layer.ToString();
                cbxCSeries3.Checked = m_hab.HabitatCriteria[2].ShowValues;
                txtCLayer3.Enabled = EnableCLayer(cbxCParam3);
            }
            else
            {
                cbxCParam3.Enabled = false;
                txtCMinimum3.Visible = false;
                txtCMaximum3.Visible = false;
                txtCLayer3.Visible = false;
                cbxCSeries3.Visible = false;
            }

            if (m_hab.HabitatCriteria.Length > 3 && m_hab.HabitatCriteria[3] != null)
            {
                BindCParamComboBox(cbxCParam4, 3, false);
                cbxCParam4.Enabled = true;
                txtCMinimum4.Text = m_hab.HabitatCriteria[3].vMin.ToString();
                txtCMaximum4.Text = m_hab.HabitatCriteria[3].vMax.ToString();
                txtCLayer4.Text = m_hab.HabitatCriteria[3].Layer.ToString();
                cbxCSeries4.Checked = m_hab.HabitatCriteria[3].ShowValues;
                txtCLayer4.Enabled = EnableCLayer(cbxCParam4);
            }
            else
            {
                cbxCParam4.Enabled = false;
                txtCMinimum4.Visible = false;
                txtCMaximum4.Visible = false;
                txtCLayer4.Visible = false;
                cbxCSeries4.Visible = false;
            }

            if (m_hab.HabitatCriteria.Length > 4 && m_hab.HabitatCriteria[4] != null)
            {
                BindCParamComboBox(cbxCParam5, 4, false);
                cbxCParam5.Enabled = true;
                txtCMinimum5.Text = m_hab.HabitatCriteria[4].vMin.ToString();
                txtCMaximum5.Text = m_hab.HabitatCriteria[4].vMax.ToString();
                txtCLayer5.Text = m_hab.HabitatCriteria[4].Layer.ToString();
                cbxCSeries5.Checked = m_hab.HabitatCriteria[4].ShowValues;
                txtCLayer5.Enabled = EnableCLayer(cbxCParam5);
            }
            else
            {
                cbxCParam5.Enabled = false;
                txtCMinimum5.Visible = false;
                txtCMaximum5.Visible = false;
                txtCLayer5.Visible = false;
                cbxCSeries5.Visible = false;
            }

            txtHStartDate.Text = m_hab.HabStart.ToString("F1");
            txtHEndDate.Text = m_hab.HabEnd.ToString("F1");
            txtCriteriaID.Text = m_hab.HabitatRun;
            // The index file is shown exactly as stored, not resolved against WorkPath.
            txtHabitatFile1.Text = m_hab.HSCIndexFile;
            cbxHabAvg.SelectedIndex = (int) m_hab.HabRAvg;
            txtCSubset.Text = m_hab.HabitatSubDomainFile;
            txtHabCLS.Text = m_hab.HCLSettings;
        }

        /// <summary>
        /// The default file name comes from the criteria ID, so ID "RunA" proposes "RunA.hsc" in
        /// the "#habitat" folder.
        /// </summary>
        private void btnHSave_Click(object sender, EventArgs e)
        {
            CommonLib.CreateDirectory(System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));
            try
            {
                var dlg = new SaveFileDialog();
                dlg.Title = "Habitat Suitability Criteria";
                dlg.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                dlg.FileName = $"{txtHCriteriaID.Text}.hsc";
                dlg.Filter = "Habitat Criteria (*.hsc)|*.hsc|All Files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen path is stored in the text box and in m_hab before writing, so it
                    // remains even if the write below fails.
                    txtHabSC.Text = dlg.FileName;
                    m_hab.HSCSettings = dlg.FileName;
                    try
                    {
                        // StreamWriter creates or overwrites the file, and the using block closes
                        // it even when writing throws.
                        using (var sw = new System.IO.StreamWriter(dlg.FileName))
                        {
                            // SaveHabitatSCriteria runs only after the file has opened and just
                            // before the write, so whatever it stores in m_hab is what gets
                            // written. If opening fails, it does not run.
                            SaveHabitatSCriteria();
                            m_hab.WriteHabitatSCriteria(sw);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Write errors are reported here, and the method continues to update the
                        // working folder.
                        CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                    }

                    // The working folder moves to the chosen file's directory even after a failed
                    // write.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            CommonLib.CreateDirectory(System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\"));
            try
            {
                var dlg = new SaveFileDialog();
                dlg.InitialDirectory = System.IO.Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                dlg.Title = "Habitat Criteria";
                dlg.FileName = $"{txtCriteriaID.Text}.hcl";
                dlg.Filter = "Habitat Criteria (*.hcl)|*.hcl|All Files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtHabCLS.Text = dlg.FileName;
                    m_hab.HCLSettings = dlg.FileName;
                    // Unlike the .hsc save, the form is gathered into m_hab before the file is
                    // opened, so m_hab is updated even if the file cannot be created.
                    SaveHabitatCriteria();
                    try
                    {
                        using (var sw = new System.IO.StreamWriter(dlg.FileName))
                        {
                            m_hab.WriteHabitatCriteria(sw);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                    }

                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Recodes a habitat entry by setting its iParam, Class and Other fields. Codes 1 to 6 map
        /// to fixed values; otherwise a "TSS" description wins; otherwise codes above 6 are recoded
        /// from the description. Any other code, such as 0 or a negative value without "TSS", is
        /// left unchanged.
        /// </summary>
        private void UpdateTypeParam(EVRALIX.EFDC.HabitatType hType)
        {
            if (hType.iParam == 1)
            {
                hType.iParam = 1000;
            }
            else if (hType.iParam == 2)
            {
                hType.iParam = -3;
            }
            else if (hType.iParam == 3)
            {
                hType.iParam = 0;
            }
            else if (hType.iParam == 4)
            {
                // Code 4 becomes -4 and also forces Class 1. Codes 5 and 6 do the same for their
                // own targets, with code 5 also clearing Other.
                hType.iParam = -4;
                hType.Class = 1;
            }
            else if (hType.iParam == 5)
            {
                hType.iParam = 106;
                hType.Other = 0;
                hType.Class = 1;
            }
            else if (hType.iParam == 6)
            {
                hType.iParam = -10;
                hType.Class = 1;
            }
            else if (hType.Desc == "TSS")
            {
                // This is reached only for codes outside 1 to 6. Because it precedes the "above 6"
                // branch, an entry with code 9 and description "TSS" becomes -6 with Class 0
                // instead of being recoded by name.
                hType.iParam = -6;
                hType.Class = 0;
            }

            else if (hType.iParam > 6)
            {
                // Known descriptions map to codes 1 to 7; for example, code 9 with "Salinity"
                // becomes 2. An unmatched description keeps its code for the water-quality steps
                // below.
                if (hType.Desc == "Discharge")
                {
                    hType.iParam = 1;
                }
                else if (hType.Desc == "Salinity")
                {
                    hType.iParam = 2;
                }
                else if (hType.Desc == "Temperature")
                {
                    hType.iParam = 3;
                }
                else if (hType.Desc == "Dye")
                {
                    hType.iParam = 4;
                }
                else if (hType.Desc == "Chemical Fate and Transport")
                {
                    hType.iParam = 5;
                }
                else if (hType.Desc == "Cohesives")
                {
                    hType.iParam = 6;
                }
                else if (hType.Desc == "Non-Cohes")
                {
                    hType.iParam = 7;
                }

                // This tests the code after recoding, so "Cohesives" (6) and "Non-Cohes" (7) get
                // Class 1.
                if (hType.iParam == 6 || hType.iParam == 7)
                {
                    hType.Class = 1;
                }

                // The group list is fetched even when water quality is off. The loop reads its
                // first NWQV entries and sets Class to the index whose "WQ: " name matches the
                // description; if several match, the last one wins.
                var quantGroupsWQ = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    for (var i = 0; i < m_model.WQModule.NWQV; i++)
                    {
                        if (hType.Desc == "WQ: " + quantGroupsWQ[i])
                        {
                            hType.Class = i;
                        }
                    }
                }

                // Any description beginning with "WQ" ends with code 8, whatever the steps above
                // set. For example, code 12 with a description equal to "WQ: " plus group 2's name
                // ends with Class 2 and code 8.
                if (hType.Desc.IndexOf("WQ") == 0)
                {
                    hType.iParam = 8;
                }
            }
        }
    }
}
