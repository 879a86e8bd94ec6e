/*
 * Moves habitat criteria between the form's five numbered rows of controls and the shared object
 * m_hab, and writes them to files the user picks. HCLControls fills the criteria rows and run
 * settings from m_hab.HabitatCriteria. Each save button first reads the rows back through
 * SaveHabitatCriteria or SaveHabitatSCriteria, then hands a StreamWriter to m_hab for the .hcl or
 * .hsc file. Each reader finds row controls by name plus a row number and keeps only rows whose
 * parameter combo is enabled with a selection other than the first. It packs those rows into a
 * resized array, maps the combo choice to a code through UpdateTypeParam or UpdateHSCTypeParam,
 * and turns the layer text into a KMin..KMax range. Both readers write the same scalar fields of
 * m_hab (time window, run ID, index file, averaging, nHab), so whichever save runs last decides
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using Microsoft.VisualBasic;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    #region " Habitat Form "

    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Fills the five criteria rows, then the run fields, from m_hab. Row 1 is filled whenever
        /// the array has any entry. Rows 2 to 5 are filled only when the array is long enough and
        /// that entry is non-null; otherwise their combo is disabled and their other controls are
        /// hidden. For example, a two-entry array shows rows 1 and 2 and hides rows 3 to 5.
        /// </summary>
        private void HCLControls()
        {
            // With no criteria array the method returns before the dates and file names at the
            // end, so they keep what the form already showed.
            if (m_hab.HabitatCriteria == null)
            {
                return;
            }

            if (m_hab.HabitatCriteria.Length > 0)
            {
                BindCParamComboBox(cbxCParam1, 0, false);
                cbxCParam1.Enabled = true;
                txtCMinimum1.Text = m_hab.HabitatCriteria[0].vMin.ToString();
                txtCMaximum1.Text = m_hab.HabitatCriteria[0].vMax.ToString();
                txtCLayer1.Text = m_hab.HabitatCriteria[0].Layer.ToString();
                cbxCSeries1.Checked = m_hab.HabitatCriteria[0].ShowValues;
                // EnableCLayer reads the combo after it has been bound, so the binding must come
                // before this line.
                txtCLayer1.Enabled = EnableCLayer(cbxCParam1); 
            }

            if (m_hab.HabitatCriteria.Length > 1 && (m_hab.HabitatCriteria[1] != null))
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
                // Only the combo is disabled; the minimum, maximum, layer and series controls of
                // the row are hidden instead.
                cbxCParam2.Enabled = false;
                txtCMinimum2.Visible = false;
                txtCMaximum2.Visible = false;
                txtCLayer2.Visible = false;
                cbxCSeries2.Visible = false;
            }
            if (m_hab.HabitatCriteria.Length > 2 && (m_hab.HabitatCriteria[2] != null))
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
            if (m_hab.HabitatCriteria.Length > 3 && (m_hab.HabitatCriteria[3] != null))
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
            if (m_hab.HabitatCriteria.Length > 4 && (m_hab.HabitatCriteria[4] != null))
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

            // Times are shown with one decimal, so 12.345 appears as 12.3 and is read back at that
            // precision on the next save.
            txtHStartDate.Text = m_hab.HabStart.ToString("F1");
            txtHEndDate.Text = m_hab.HabEnd.ToString("F1");
            txtCriteriaID.Text = m_hab.HabitatRun;
            txtHabitatFile1.Text = m_hab.HSCIndexFile;
            // HabRAvg is used directly as the item index of cbxHabAvg, and both save methods store
            // SelectedIndex back, so the value and the item order must match.
            cbxHabAvg.SelectedIndex = (int)m_hab.HabRAvg;
            txtCSubset.Text = m_hab.HabitatSubDomainFile;
            txtHabCLS.Text = m_hab.HCLSettings;
        }

        /// <summary>
        /// Saves the habitat suitability criteria (.hsc); the form is read inside the inner try, so
        /// an error there is reported as a file error for the chosen path.
        /// </summary>
        private void btnHSave_Click(System.Object sender, EventArgs e)
        {
            // The folder is created before the dialog so InitialDirectory points at an existing
            // folder.
            CommonLib.CreateDirectory(Path.Combine(FolderSettings.ModelFolder, @"#habitat\"));
            try
            {
                SaveFileDialog SaveDlg = new SaveFileDialog();
                SaveDlg.Title = "Habitat Suitability Criteria";
                SaveDlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                SaveDlg.FileName = $"{txtHCriteriaID.Text}.hsc";
                SaveDlg.Filter = "Habitat Criteria (*.hsc)|*.hsc|All Files (*.*)|*.*";
                if (SaveDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen path is recorded on the form and in m_hab before anything is
                    // written, so it stays set even if reading or writing then fails.
                    txtHabSC.Text = SaveDlg.FileName;
                    m_hab.HSCSettings = SaveDlg.FileName;
                    try
                    {
                        // The form is read before the writer is opened, so the existing file is
                        // kept if reading stops early.
                        SaveHabitatSCriteria();
                        // The using declaration disposes the writer when the try block ends, so
                        // the file is closed before the working folder changes.
                        using var writer = new StreamWriter(SaveDlg.FileName);
                        m_hab.WriteHabitatSCriteria(writer);
                    }
                    catch (Exception exp)
                    {
                        CommonLib.ShowReadWriteFileError(SaveDlg.FileName, exp);
                    }

                    // Runs after the inner catch as well, so the working folder moves to the
                    // file's folder even when writing failed.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveDlg.FileName));
                }
            }
            catch (Exception ex)
            {
                // Handles failures outside the inner try, such as creating or showing the dialog.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
        }

        /// <summary>
        /// Saves the habitat criteria (.hcl) in the same way, but SaveHabitatCriteria runs outside
        /// the inner try. An exception from it reaches the outer catch, which skips the write and
        /// leaves the working folder unchanged. Its bool result is not checked, so after a
        /// bad-layer warning the file is still written with the entries filled so far.
        /// </summary>
        private void btnSave_Click(System.Object sender, EventArgs e)
        {
            CommonLib.CreateDirectory(Path.Combine(FolderSettings.ModelFolder, @"#habitat\"));
            try
            {
                SaveFileDialog SaveDlg = new SaveFileDialog();
                SaveDlg.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                SaveDlg.Title = "Habitat Criteria";
                SaveDlg.FileName = $"{txtCriteriaID.Text}.hcl";
                SaveDlg.Filter = "Habitat Criteria (*.hcl)|*.hcl|All Files (*.*)|*.*";
                if (SaveDlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtHabCLS.Text = SaveDlg.FileName;
                    m_hab.HCLSettings = SaveDlg.FileName;
                    SaveHabitatCriteria();
                    try
                    {
                        using var writer = new StreamWriter(SaveDlg.FileName);
                        m_hab.WriteHabitatCriteria(writer);
                    }
                    catch (Exception exp)
                    {
                        CommonLib.ShowReadWriteFileError(SaveDlg.FileName, exp);
                    }

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveDlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
        }

        /// <summary>
        /// Turns the combo-based iParam set by SaveHabitatCriteria into the code and Class that
        /// m_hab.UpdateParam receives. Values 1 to 6 each map to a fixed code and return at once;
        /// for example, 2 becomes -3, and 5 becomes 106 with Other 0 and Class 1. Values above 6
        /// are mapped again by description. Any other value, such as 0 or a negative one, passes
        /// through unchanged unless the description is TSS.
        /// </summary>
        private void UpdateTypeParam(HabitatType hType)
        {
            if (hType.iParam == 1)
            {
                hType.iParam = 1000;
                return;
            }

            if (hType.iParam == 2)
            {
                hType.iParam = -3;
                return;
            }

            if (hType.iParam == 3)
            {
                hType.iParam = 0;
                return;
            }

            if (hType.iParam == 4)
            {
                hType.iParam = -4;
                hType.Class = 1;
                return;
            }

            if (hType.iParam == 5)
            {
                hType.iParam = 106;
                hType.Other = 0.0f;
                hType.Class = 1;
                return;
            }

            if (hType.iParam == 6)
            {
                hType.iParam = -10;
                hType.Class = 1;
                return;
            }

            // This test runs only after values 1 to 6 have returned, so a TSS row whose value is
            // one of those gets the numeric mapping instead.
            if (hType.Desc == "TSS")
            {
                hType.iParam = -6;
                hType.Class = 0;
                return;
            }

            // Above 6, the code comes from the text: the named descriptions map to 1 to 7, and a
            // description matching none of them leaves iParam as it was.
            if (hType.iParam > 6)
            {
                switch (hType.Desc)
                {
                    case "Discharge":
                        {
                            hType.iParam = 1;
                            break;
                        }

                    case "Salinity":
                        {
                            hType.iParam = 2;
                            break;
                        }

                    case "Temperature":
                        {
                            hType.iParam = 3;
                            break;
                        }

                    case "Tracer":
                        {
                            hType.iParam = 4;
                            break;
                        }

                    case "Chemical Fate and Transport":
                        {
                            hType.iParam = 5;
                            break;
                        }

                    case "Cohesives":
                        {
                            hType.iParam = 6;
                            break;
                        }

                    case "Non-Cohes":
                        {
                            hType.iParam = 7;
                            break;
                        }
                }

                // Descriptions mapped to 6 or 7 also get Class 1.
                if (hType.iParam == 6 || hType.iParam == 7)
                {
                    hType.Class = 1;
                }

                // The list is fetched even with water quality off, but it is only indexed inside
                // the loop. Class becomes the index of the matching name, and if several names
                // match, the last one wins.
                var sWQV = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    for (int wq = 0; wq < m_model.WQModule.NWQV; wq++)
                    {
                        if (hType.Desc == "WQ: " + sWQV[wq]) { hType.Class = wq; }
                    }
                }

                // Any description starting with "WQ" ends as 8 and replaces a code set by the
                // switch. For example, "WQ: X" at list index 3, with water quality on, gives
                // iParam 8 and Class 3.
                if (hType.Desc.IndexOf("WQ") == 0)
                {
                    hType.iParam = 8;
                }
            }
        }

        /// <summary>
        /// Same mapping as UpdateTypeParam, applied to HSCType rows. The caller passes
        /// SelectedIndex without adding one, so the same combo position lands one step earlier.
        /// Index 2 gives iParam 2 and so -3 here, while SaveHabitatCriteria turns index 2 into 3
        /// and so 0.
        /// </summary>
        private void UpdateHSCTypeParam(HSCType hscType)
        {
            if (hscType.iParam == 1)
            {
                hscType.iParam = 1000;
                return;
            }

            if (hscType.iParam == 2)
            {
                hscType.iParam = -3;
                return;
            }

            if (hscType.iParam == 3)
            {
                hscType.iParam = 0;
                return;
            }

            if (hscType.iParam == 4)
            {
                hscType.iParam = -4;
                hscType.Class = 1;
                return;
            }

            if (hscType.iParam == 5)
            {
                hscType.iParam = 106;
                hscType.Other = 0.0f;
                hscType.Class = 1;
                return;
            }

            if (hscType.iParam == 6)
            {
                hscType.iParam = -10;
                hscType.Class = 1;
                return;
            }

            // As in UpdateTypeParam, TSS is matched only for values not handled above.
            if (hscType.Desc == "TSS")
            {
                hscType.iParam = -6;
                hscType.Class = 0;
                return;
            }

            if (hscType.iParam > 6)
            {
                switch (hscType.Desc)
                {
                    case "Discharge":
                        {
                            hscType.iParam = 1;
                            break;
                        }

                    case "Salinity":
                        {
                            hscType.iParam = 2;
                            break;
                        }

                    case "Temperature":
                        {
                            hscType.iParam = 3;
                            break;
                        }

                    case "Tracer":
                        {
                            hscType.iParam = 4;
                            break;
                        }

                    case "Chemical Fate and Transport":
                        {
                            hscType.iParam = 5;
                            break;
                        }

                    case "Cohesives":
                        {
                            hscType.iParam = 6;
                            break;
                        }

                    case "Non-Cohes":
                        {
                            hscType.iParam = 7;
                            break;
                        }
                }

                if (hscType.iParam == 6 || hscType.iParam == 7)
                {
                    hscType.Class = 1;
                }

                var sWQV = m_model.Parameters.QuantityGroupsWQ(false);
                if (m_model.IsWaterQualityOn)
                {
                    for (int wq = 0; wq < m_model.WQModule.NWQV; wq++)
                    {
                        if (hscType.Desc == "WQ: " + sWQV[wq]) { hscType.Class = wq; }
                    }
                }

                // Applies after the switch, so "WQ" descriptions always end as 8 whatever the
                // switch set.
                if (hscType.Desc.IndexOf("WQ") == 0)
                {
                    hscType.iParam = 8;
                }
            }
        }

        /// <summary>
        /// Reads the cbxCParam rows into m_hab.HabitatCriteria and the run fields into m_hab. It
        /// returns false after a warning at the first row with a bad layer. It returns true once
        /// every row and the run fields are stored.
        /// </summary>
        private bool SaveHabitatCriteria()
        {
            var habitat = m_hab;
            var type = new HabitatType();
            int siteCount = 0;
            ComboBox ParamCbx;

            // Counts the slots that are enabled and have a non-zero selection. Empty slots are
            // skipped, and the array is sized to that count.
            for (int j = 0; j < 5; j++)
            {
                // The search includes nested containers, so the rows can sit inside panels or
                // tabs.
                ParamCbx = Controls.Find($"cbxCParam{j + 1}", true).FirstOrDefault() as ComboBox;
                if (!ParamCbx.Enabled || ParamCbx.SelectedIndex == 0) { continue; }
                siteCount++;
            }

            // The array is sized to the count from the first pass. The second pass uses the same
            // test, so it fills exactly that many entries.
            ArrayResize.Resize1D(ref habitat.HabitatCriteria, siteCount);
            siteCount = 0;

            for (int j = 0; j < 5; j++)
            {
                ParamCbx = Controls.Find($"cbxCParam{j + 1}", true).FirstOrDefault() as ComboBox;
                if (!ParamCbx.Enabled || ParamCbx.SelectedIndex == 0) { continue; }
                // The array index differs from the row number when rows are skipped: with rows 1
                // and 3 selected, row 3 goes to index 1. An object already at that index is reused
                // and overwritten; otherwise a new one is stored.
                type = habitat.HabitatCriteria[siteCount++];
                if (type == null)
                {
                    type = new HabitatType();
                    habitat.HabitatCriteria[siteCount - 1] = type;
                }

                type.Desc = ParamCbx.Text;
                // The combo index plus one is then remapped; for example, index 1 gives 2, which
                // UpdateTypeParam turns into -3.
                type.iParam = ParamCbx.SelectedIndex + 1;
                UpdateTypeParam(type);
                habitat.UpdateParam(type);
                // Text that does not parse leaves vMin or vMax at 0, since TryParse writes 0 on
                // failure.
                double.TryParse((Controls.Find($"txtCMinimum{j + 1}", true).FirstOrDefault() as TextBox).Text, out type.vMin);
                double.TryParse((Controls.Find($"txtCMaximum{j + 1}", true).FirstOrDefault() as TextBox).Text, out type.vMax);
                CheckBox cbx = Controls.Find($"cbxCSeries{j + 1}", true).FirstOrDefault() as CheckBox;
                type.ShowValues = cbx.Checked;
                TextBox lay = Controls.Find($"txtCLayer{j + 1}", true).FirstOrDefault() as TextBox;
                // A '-' or ':' after the first character marks a range. A leading '-' does not
                // count, so "-3" is read as the single layer -3 and rejected below.
                if (lay.Text.IndexOf('-') > 0 || lay.Text.IndexOf(':') > 0)
                {
                    // range
                    if (lay.Text.IndexOf('-') > 0)
                    {
                        // Chlorophyll layer
                        string[] strVal = lay.Text.Split('-');
                        // Only the first two parts are used, so "2-5" gives KMin 2 and KMax 5; a
                        // part that does not parse becomes 0.
                        int.TryParse(strVal[0], out type.KMin);
                        int.TryParse(strVal[1], out type.KMax);
                        type.Layer = -2;
                    }
                    else
                    {
                        // fisheries layer
                        string[] strVal = lay.Text.Split(':');
                        int.TryParse(strVal[0], out type.KMin);
                        int.TryParse(strVal[1], out type.KMax);
                        type.Layer = -1;
                    }

                    // check the range
                    if (type.KMax < type.KMin)
                    {
                        // The swap puts the smaller bound in KMin, so "5:2" becomes KMin 2 and
                        // KMax 5, and the test below checks KMax against 1..KC.
                        int tmpSwap = type.KMax;
                        type.KMax = type.KMin;
                        type.KMin = tmpSwap;
                    }

                    // check kmin kmax
                    if (type.KMax < 1 || type.KMax >  m_model.Grid.KC)
                    {
                        DialogService.Show("Bad layer number for criteria", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returning here skips the remaining slots and the time window, and leaves
                        // nHab unchanged. Entries already filled in keep their new values; the
                        // caller is told the criteria are bad.
                        return false;
                    }
                }
                else
                {
                    // Text that does not parse gives Layer 0, which selects the whole column
                    // 1..KC, like an explicit 0.
                    int.TryParse((Controls.Find($"txtCLayer{j + 1}", true).FirstOrDefault() as TextBox).Text, out type.Layer);
                    if (type.Layer == 0)
                    {
                        type.KMax = m_model.Grid.KC;
                        type.KMin = 1;
                    }
                    // selectable surface bottom
                    else if (type.Layer >= 0 && type.Layer <= m_model.Grid.KC)
                    {
                        // A value from 1 to KC selects that one layer; for example, 3 gives KMin =
                        // KMax = 3.
                        type.KMin = type.Layer;
                        type.KMax = type.Layer;
                    }
                    else
                    {
                        // Reached for layers below 0 or above KC, and stops the method like the
                        // range branch does.
                        DialogService.Show("Bad layer number for criteria", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }

            // Dates that do not parse are stored as 0.
            double.TryParse(txtHStartDate.Text, out habitat.HabStart);
            double.TryParse(txtHEndDate.Text, out habitat.HabEnd);
            habitat.HabitatRun = txtCriteriaID.Text;
            habitat.HabitatSubDomainFile = txtCSubset.Text;
            habitat.HSCIndexFile = txtHabitatFile1.Text;
            habitat.HabRAvg = cbxHabAvg.SelectedIndex;
            // siteCount now equals the number of entries filled, which matches the array length
            // from the first pass.
            habitat.nHab = siteCount;
            return true;
        }

        /// <summary>
        /// Reads the cbxHParam rows into m_hab.HabHSC, each with its suitability curve, plus the
        /// TVSQ series and the run fields. It returns no result: a bad layer shows a warning and
        /// returns. btnHSave_Click then still writes the file, with the time window, TVSQ and nHab
        /// as they were before.
        /// </summary>
        private void SaveHabitatSCriteria()
        {
            var habitat = m_hab;
            var type = new HSCType();
            int siteCount = 0;
            ComboBox ParamCbx;

            // Set before the rows, so the run ID changes even when a bad layer stops the method;
            // it is set again at the end.
            m_hab.HabitatRun = txtHCriteriaID.Text;


            for (int j = 0; j < 5; j++)
            {
                ParamCbx = Controls.Find($"cbxHParam{j + 1}", true).FirstOrDefault() as ComboBox;
                if (!ParamCbx.Enabled || ParamCbx.SelectedIndex == 0) {continue;}
                siteCount++;
            }

            // Sized and filled by the same two-pass count as SaveHabitatCriteria, so row numbers
            // and array indices can differ.
            ArrayResize.Resize1D(ref habitat.HabHSC,siteCount) ;
            siteCount = 0;

            for (int j = 0; j < 5; j++)
            {
                ParamCbx = Controls.Find($"cbxHParam{j + 1}", true).FirstOrDefault() as ComboBox;
                if (!ParamCbx.Enabled || ParamCbx.SelectedIndex == 0) { continue; }
                type = habitat.HabHSC[siteCount++];
                if (type == null)
                {
                    type = new HSCType();
                    habitat.HabHSC[siteCount - 1] = type;
                }

                type.Desc = ParamCbx.Text;
                // SelectedIndex is passed without adding one, unlike the criteria rows;
                // UpdateHSCTypeParam maps it.
                type.iParam = ParamCbx.SelectedIndex ;
                UpdateHSCTypeParam(type);
                habitat.UpdateParam(type);

                // The curve text is "x,y" pairs separated by ';'.
                var HSCData = (Controls.Find($"txtSuitabilityCurve{j+1}", true).FirstOrDefault() as TextBox).Text.Split(';');
                // A new series replaces any curve the entry held before.
                type.HSC = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
                // x and y are kept across points. Split always returns at least one part, so x is
                // parsed for every point, but y is parsed only when a comma is present and
                // otherwise keeps the previous point's y. For example, "0,0;1,0.5;2" gives (0,0),
                // (1,0.5), (2,0.5); empty text gives the single point (0,0).
                double x = 0.0; double y = 0.0;
                for (int i = 0; i < HSCData.Length; i++)
                {
                    var points = HSCData[i].Split(',');
                    if (points.Length > 0) { double.TryParse(points[0], out x); }
                    if (points.Length > 1) { double.TryParse(points[1], out y);  }
                    type.HSC.AddPoint(x,y);
                }

                // Parsed here and again in the single-layer branch; in the range branch this value
                // is replaced by -2 or -1.
                int.TryParse((Controls.Find($"txtHLayer{j + 1}", true).FirstOrDefault() as TextBox).Text, out type.Layer);
                var cbx = Controls.Find($"cbxHSeries{j + 1}", true).FirstOrDefault() as CheckBox;
                type.ShowValues = cbx.Checked;
                var lay = Controls.Find($"txtHLayer{j + 1}", true).FirstOrDefault() as TextBox;
                // The layer rules match SaveHabitatCriteria: "a-b" sets Layer -2, "a:b" sets Layer
                // -1, 0 means the whole column, and 1..KC means one layer.
                if (lay.Text.IndexOf('-') > 0 || lay.Text.IndexOf(':') > 0)
                {
                    // range
                    if (lay.Text.IndexOf('-') > 0)
                    {
                        // Chlorophyll layer
                        var strVal = lay.Text.Split('-');
                        int.TryParse(strVal[0], out type.KMin);
                        int.TryParse(strVal[1], out type.KMax);
                        type.Layer = -2;
                    }
                    else
                    {
                        // fisheries layer
                        var strVal = lay.Text.Split(':');
                        int.TryParse(strVal[0], out type.KMin);
                        int.TryParse(strVal[1], out type.KMax);
                        type.Layer = -1;
                    }

                    // check the range
                    if (type.KMax < type.KMin)
                    {
                        int tmpSwap = type.KMax;
                        type.KMax = type.KMin;
                        type.KMin = tmpSwap;
                    }

                    // check kmin kmax
                    if (type.KMax < 1 || type.KMax > m_model.Grid.KC)
                    {
                        DialogService.Show("Bad layer number for criteria", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returns without throwing, so the caller goes on to write the file.
                        return;
                    }
                }
                else
                {
                    int.TryParse((Controls.Find($"txtHLayer{j + 1}", true).FirstOrDefault() as TextBox).Text, out type.Layer);
                    if (type.Layer == 0)
                    {
                        type.KMax =  m_model.Grid.KC;
                        type.KMin = 1;
                    }
                    // selectable surface bottom
                    else if (type.Layer >= 0 && type.Layer <=  m_model.Grid.KC)
                    {
                        type.KMin = type.Layer;
                        type.KMax = type.Layer;
                    }
                    else
                    {
                        DialogService.Show("Bad layer number for criteria", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            // TVSQ pairs are parsed like the curve, but a part without a comma is skipped, so
            // "0,10;5,20;" gives two points. With empty text, TVSQ is left as it was.
            var tvsq = txtTvsQ.Text.Split(';');
            if (txtTvsQ.Text != "")
            {
                habitat.TVSQ = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
                double x; double y;
                for (int i = 0; i < tvsq.Length; i++)
                {
                    if (tvsq[i] == null) continue;
                    var points = tvsq[i].Split(',');
                    if (points.Length < 2) continue;
                    double.TryParse(points[0], out x);
                    double.TryParse(points[1], out y);
                    habitat.TVSQ.AddPoint(x,y);
                }
            }

            double.TryParse(txtHStartDate.Text, out habitat.HabStart);
            double.TryParse(txtHEndDate.Text, out habitat.HabEnd);
            habitat.HabitatRun = txtHCriteriaID.Text;
            // The subdomain file comes from txtHabitatFile2 here, while SaveHabitatCriteria takes
            // it from txtCSubset; the index file comes from txtHabitatFile1 in both.
            habitat.HabitatSubDomainFile = txtHabitatFile2.Text;
            habitat.HSCIndexFile = txtHabitatFile1.Text;
            habitat.HabRAvg = cbxHabAvg.SelectedIndex;
            // nHab counts HSC rows here and criteria rows in SaveHabitatCriteria, so the last save
            // decides it.
            habitat.nHab = siteCount;
        }
        #endregion
    }
}
