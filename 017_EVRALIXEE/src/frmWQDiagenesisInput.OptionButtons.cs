/*
 * Event handlers on the sediment diagenesis input form let the user edit groups of SD parameters,
 * load diagenesis settings or initial conditions from files, and switch between flux modes. Each
 * parameter button follows one pattern. It resizes the shared GenOpts arrays, fills Prompt with
 * labels and Def with the current SD values as strings, and shows a modal frmOptionView. On OK it
 * parses GenOpts.Def back into the same SD fields in the same index order, so the dialog exchanges
 * edits only through GenOpts. The flux-mode handlers call EnableControls, and choosing spatial
 * fluxes loads a benthic flux table at most once per form instance, guarded by m_fluxTableChecked.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;

#endregion

namespace EVRALIX.EE
{
    public partial class frmWQDiagenesisInput : Form
    {
        private void btnNPSCP_Click(object sender, EventArgs e)
        {
            // GenOpts is shared by every dialog on this form, so Caption, nOpts and all three
            // arrays are reset on each click; otherwise prompts or values from the previous dialog
            // would leak in. DefToolTips is allocated but never filled, so its entries stay null.
            GenOpts.Caption = "N & P Spatially Constant Parameters";
            GenOpts.nOpts = 8;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Partition Coefficient for NH₄ in Aerobic Conditions (L/kg):";
            GenOpts.Prompt[1] = "Partition Coefficient for NH₄ in Anaerobic Conditions (L/kg):";
            GenOpts.Prompt[2] = "Nitrification Half-Sat. Constant for Ammonium (gN/m³):";
            GenOpts.Prompt[3] = "Nitrification Half-Sat. Constant for Dissolved Oxygen (gO₂/m³):";
            GenOpts.Prompt[4] = "Constant for Temperature Adjustment for KNH₄ (dimensionless):";
            GenOpts.Prompt[5] = "Constant for Temperature Adjustment for KNO₃ (dimensionless):";
            GenOpts.Prompt[6] = "Partition Coefficient for PO₄ in Anaerobic Conditions (L/kg):";
            GenOpts.Prompt[7] = "Critical Dissolved Oxygen for PO₄ Sorption (mg/L):";

            // Prompt[i] and Def[i] must describe the same quantity, and the parse-back block below
            // must use the same index order. Swapping one line here without the matching line
            // there would write a value into the wrong SD field.
            GenOpts.Def[0] = SD.P1NH4.ToString();
            GenOpts.Def[1] = SD.P2NH4.ToString();
            GenOpts.Def[2] = SD.KMNH4.ToString();
            GenOpts.Def[3] = SD.KMNH4O2.ToString();
            GenOpts.Def[4] = SD.ThNH4.ToString();
            GenOpts.Def[5] = SD.ThNO3.ToString();
            GenOpts.Def[6] = SD.P2PO4.ToString();
            GenOpts.Def[7] = SD.DOcPO4.ToString();

            // Utilities.SetControlCenter is called after construction and before ShowDialog, so
            // the option dialog opens centred over this form rather than at its default position.
            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // float.TryParse stores 0 in its out argument when parsing fails. A blank or
                // non-numeric entry therefore sets the SD field to 0 instead of keeping its old
                // value, and no error is shown. ToString and TryParse both use the current
                // culture, so unedited values round-trip unchanged.
                float.TryParse(GenOpts.Def[0], out SD.P1NH4);
                float.TryParse(GenOpts.Def[1], out SD.P2NH4);
                float.TryParse(GenOpts.Def[2], out SD.KMNH4);
                float.TryParse(GenOpts.Def[3], out SD.KMNH4O2);
                float.TryParse(GenOpts.Def[4], out SD.ThNH4);
                float.TryParse(GenOpts.Def[5], out SD.ThNO3);
                float.TryParse(GenOpts.Def[6], out SD.P2PO4);
                float.TryParse(GenOpts.Def[7], out SD.DOcPO4);
                // This refresh keeps the form's rate controls in step with the values just written
                // to SD.
                SetDiagensisRatesControls();
                return;
            }
            // Any result other than OK, including Cancel, leaves SD exactly as it was, because
            // nothing is written before the OK branch.
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

        private void btnSCP_Click(object sender, EventArgs e)
        {
            // Nine entries follow the same prompt/default/parse pattern. Prompt[8] is the salinity
            // threshold that decides whether CH₄ or H₂S is produced, and it is parsed into
            // SD.cSHSCH.
            GenOpts.Caption = "H2S/CH4/SOD Spatially Constant Parameters";
            GenOpts.nOpts = 9;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Partition Coefficient for H₂S in Layer 1 (L/kg):";
            GenOpts.Prompt[1] = "Partition Coefficient for H₂S in Layer 2 (L/kg):";
            GenOpts.Prompt[2] = "Reaction Velocity for Dissolved Sulfide Oxidation in Layer 1 at 20 °C (m/day):";
            GenOpts.Prompt[3] = "Reaction Velocity for Particulate Sulfide Oxidation in Layer 1 at 20 °C (m/day):";
            GenOpts.Prompt[4] = "Constant for Temperature Adjustment for Kh2Sd1 and Kh2Sp1 (dimensionless):";
            GenOpts.Prompt[5] =
                "Constant to Normalize The Sulfide Oxidation Rate for Oxygen (mgO₂/L):";
            GenOpts.Prompt[6] = "Reaction Velocity for Methane Oxidation in Layer 1 at 20 °C (m/day):";
            GenOpts.Prompt[7] = "Constant for Temperature Adjustment for KCH₄ (dimensionless):";
            GenOpts.Prompt[8] =
                "Critical Salinity; < then CH₄ is Produced, > then H₂S is Produced (g/L):";

            GenOpts.Def[0] = SD.P1H2S.ToString();
            GenOpts.Def[1] = SD.P2H2S.ToString();
            GenOpts.Def[2] = SD.KH2Sd1.ToString();
            GenOpts.Def[3] = SD.KH2Sp1.ToString();
            GenOpts.Def[4] = SD.ThH2S.ToString();
            GenOpts.Def[5] = SD.KMH2S.ToString();
            GenOpts.Def[6] = SD.KCH4.ToString();
            GenOpts.Def[7] = SD.ThCH4.ToString();
            GenOpts.Def[8] = SD.cSHSCH.ToString();

            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // All nine fields are written back in the same order as the defaults above, and
                // each failed parse becomes 0.
                float.TryParse(GenOpts.Def[0], out SD.P1H2S);
                float.TryParse(GenOpts.Def[1], out SD.P2H2S);
                float.TryParse(GenOpts.Def[2], out SD.KH2Sd1);
                float.TryParse(GenOpts.Def[3], out SD.KH2Sp1);
                float.TryParse(GenOpts.Def[4], out SD.ThH2S);
                float.TryParse(GenOpts.Def[5], out SD.KMH2S);
                float.TryParse(GenOpts.Def[6], out SD.KCH4);
                float.TryParse(GenOpts.Def[7], out SD.ThCH4);
                float.TryParse(GenOpts.Def[8], out SD.cSHSCH);
                SetDiagensisRatesControls();
                return;
            }
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

        private void btnDS_Click(object sender, EventArgs e)
        {
            // Three stoichiometric oxygen coefficients are edited here. The OK branch parses them
            // back but makes no control refresh call.
            GenOpts.Caption = "Diagenesis Stoichiometry";
            GenOpts.nOpts = 3;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Coefficient for Oxygen Consumed by H₂S Oxidation (gO₂/gC):";
            GenOpts.Prompt[1] = "Coefficient for Oxygen Consumed by Denitritrification (gO₂/gN):";
            GenOpts.Prompt[2] = "Coefficient for Oxygen Consumed by Nitrification (gO₂/gN):";

            GenOpts.Def[0] = SD.aO2C.ToString();
            GenOpts.Def[1] = SD.aO2NO3.ToString();
            GenOpts.Def[2] = SD.aO2NH4.ToString();

            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // Each coefficient falls back to 0 when its text cannot be parsed, as in the other
                // option handlers.
                float.TryParse(GenOpts.Def[0], out SD.aO2C);
                float.TryParse(GenOpts.Def[1], out SD.aO2NO3);
                float.TryParse(GenOpts.Def[2], out SD.aO2NH4);
                return;
            }
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

        private void btnSCSP_Click(object sender, EventArgs e)
        {
            // Eight silica parameters are edited here. As with the stoichiometry dialog, the OK
            // branch only updates SD and does not call SetDiagensisRatesControls.
            GenOpts.Caption = "Spatially Constant SILICA Parameters";
            GenOpts.nOpts = 8;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] =
                "First Order Dissolution Rate for Particulate Biogenic Silica(PSi) @ 20 °C in Layer 2 (1/day):";
            GenOpts.Prompt[1] = "Constant for Temperature Adjustment of KSi (dimensionless):";
            GenOpts.Prompt[2] = "Silica Dissolution Half-Saturation Constant for PSi (g Si/m³):";
            GenOpts.Prompt[3] = "Saturation Concentration of Silica in Pore Water (g Si/m³):";
            GenOpts.Prompt[4] =
                "Partition Coefficient for Si in Layer 2, Controls Sorption of Dissolved Silica to Solids (L/kg):";
            GenOpts.Prompt[5] =
                "Factor That Enhances Sorption of Silica in Layer 1 When DO Exceeds Docsi (dimensionless):";
            GenOpts.Prompt[6] = "Critical Dissolved Oxygen for Silica Sorption in Layer 1 (mg/L):";
            GenOpts.Prompt[7] =
                "Detrital Flux Of Particulate Biogenic Silica from Sources Other Than Diatom Algae (gSi/m²/d):";

            GenOpts.Def[0] = SD.KSi.ToString();
            GenOpts.Def[1] = SD.ThSi.ToString();
            GenOpts.Def[2] = SD.KMPSi.ToString();
            GenOpts.Def[3] = SD.SiSat.ToString();
            GenOpts.Def[4] = SD.P2Si.ToString();
            GenOpts.Def[5] = SD.DP1Si.ToString();
            GenOpts.Def[6] = SD.DOcSi.ToString();
            GenOpts.Def[7] = SD.DetFPSi.ToString();

            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // The parse order mirrors Def[0]..Def[7], from KSi through DetFPSi.
                float.TryParse(GenOpts.Def[0], out SD.KSi);
                float.TryParse(GenOpts.Def[1], out SD.ThSi);
                float.TryParse(GenOpts.Def[2], out SD.KMPSi);
                float.TryParse(GenOpts.Def[3], out SD.SiSat);
                float.TryParse(GenOpts.Def[4], out SD.P2Si);
                float.TryParse(GenOpts.Def[5], out SD.DP1Si);
                float.TryParse(GenOpts.Def[6], out SD.DOcSi);
                float.TryParse(GenOpts.Def[7], out SD.DetFPSi);
                return;
            }
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

        private void btnLoadSetting_Click(object sender, EventArgs e)
        {
            // The user must confirm with Yes before any file dialog opens, because loading
            // replaces the current settings wholesale.
            if (DialogService.Show(@"Are you sure you want to overwrite existing settings with new data? ",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question).Equals(DialogResult.Yes))
            {
                try
                {
                    // The first filter entry matches both the plain-text .inp file and the .jnp
                    // variant, so the extension test below decides which reader runs.
                    var open = new OpenFileDialog();
                    open.Filter = "Sediment Diagenesis Control File (wq3dsd.*)|wq3dsd.inp;wq_3dsd.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    open.Title = @"Load WQ_3DSD.INP File. Select Source File";
                    open.InitialDirectory = FolderSettings.GetWorkingFolder("");
                    if (open.ShowDialog(this) == DialogResult.OK)
                    {
                        string sPathName = Path.GetDirectoryName(open.FileName);
                        // The extension is lowercased before comparing, so ".JNP" and ".jnp" both
                        // take the JSON path. The JSON reader receives the full chosen path and
                        // m_model.
                        if (( Path.GetExtension(open.FileName)!).ToLower() == ".jnp")
                        {
                            InputWQ3DSD.ReadFromFileJSON(m_model, open.FileName);
                        }
                        else
                        {
                            // For non-JSON files only the folder of the chosen file is passed,
                            // together with the fixed name "wq3dsd.inp". The reader therefore
                            // opens that name in the selected folder, whatever file name the user
                            // picked.
                            InputWQ3DSD.ReadFromFile(WQ, sPathName, "wq3dsd.inp");
                        }

                        // The working folder is only remembered after the read succeeds. If either
                        // reader throws, control jumps to the catch and this line is skipped.
                        FolderSettings.SetWorkingFolder(sPathName);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the dialog or either reader is shown as a message box
                    // instead of propagating out of the click handler.
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// SD.iICI must be a valid index for cbxIC, or WinForms throws ArgumentOutOfRangeException.
        /// Setting the index programmatically also raises cbxIC_SelectedIndexChanged, but that
        /// handler exits early because the combo is not focused.
        /// </summary>
        private void setDiagensisOptionsControl()
        {
            cbxIC.SelectedIndex = SD.iICI;
        }

        /// <summary>
        /// Three hysteresis thresholds are edited here: critical oxygen, retention time and
        /// critical hypoxia duration. They are parsed back without a control refresh.
        /// </summary>
        private void btnBenthicMHP_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Benthic Hysterysis Parameters";
            GenOpts.nOpts = 3;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] =
                "Critical Overlying Oxygen Concentration Below Which Benthic Hysteresis Occurs (mg/L):";
            GenOpts.Prompt[1] =
                "Time Duration for Which The Maximum or Minimum Stress is Retained (Days):";
            GenOpts.Prompt[2] =
                "Critical Hypoxia Duration; If Less Than This Value, No Hysteresis Occurs (Days):";

            GenOpts.Def[0] = SD.O2BSc.ToString();
            GenOpts.Def[1] = SD.TDMBS.ToString();
            GenOpts.Def[2] = SD.TCMBS.ToString();

            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // Failed parses write 0, which sets a zero oxygen threshold or zero-day duration.
                float.TryParse(GenOpts.Def[0], out SD.O2BSc);
                float.TryParse(GenOpts.Def[1], out SD.TDMBS);
                float.TryParse(GenOpts.Def[2], out SD.TCMBS);
                return;
            }
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

        /// <summary>
        /// CheckedChanged fires both when the button becomes checked and when it becomes unchecked.
        /// EnableControls and the group caption therefore run in both cases, and the caption is set
        /// without testing Checked.
        /// </summary>
        private void rdbSpacialConst_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            gbConstantFluxRate.Text = "Constant Sediment Fluxes Rates";
            return;
        }

        private void rdbSpacialFluxes_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            // Unlike the other two radio handlers, this one acts only on the checked transition,
            // so unchecking spatial fluxes never triggers a file load.
            if (rdbSpacialFluxes.Checked)
            {
                EnsureFluxTableLoaded();
            }
            return;
        }

        private void EnsureFluxTableLoaded()
        {
            // The method returns without setting the flag when m_model or SD is null, so a later
            // check can still attempt the load once both exist.
            if (m_fluxTableChecked || m_model == null || SD == null)
            {
                return;
            }

            // The flag is set before the table and file checks. The file lookup is therefore
            // attempted at most once per form, even if the file is missing or a table already
            // exists.
            m_fluxTableChecked = true;
            // A table with more than one time block counts as already loaded, and the file is not
            // read. With nBenTimes equal to 1, or BenTimes null, loading continues.
            if (SD.BenTimes != null && SD.nBenTimes > 1)
            {
                return;
            }

            // A null WorkPath becomes an empty string. Path.Combine then yields just
            // "wqbenflx.inp", which File.Exists resolves against the process's current directory.
            string workPath = m_model.WorkPath ?? string.Empty;
            string fileName = "wqbenflx.inp";
            if (!File.Exists(Path.Combine(workPath, fileName)))
            {
                return;
            }

            LoadFluxFile(workPath, fileName);
            // In the format string, {0} is a line break (used twice for a blank line), {1} is
            // SD.nBenTimes after loading and {2} is the file name. For example, 4 blocks gives
            // "Loaded 4 time block(s) from wqbenflx.inp." followed by the overwrite warning.
            DialogService.Show(this,
                string.Format("Loaded {1} time block(s) from {2}.{0}{0}Saving the model overwrites that file with what is shown here.",
                    Environment.NewLine, SD.nBenTimes, fileName),
                EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Like the spatially constant handler, this runs on both check and uncheck and sets the
        /// caption unconditionally.
        /// </summary>
        private void rdbFullDiagModel_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            gbConstantFluxRate.Text = "Spatial/Temporal Varying Sediment Fluxes Rates";
            return;
        }

        private void cbxIC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only user-driven changes proceed, because the combo has focus only when the user
            // interacts with it. This keeps programmatic SelectedIndex assignments, such as in
            // setDiagensisOptionsControl, from opening file dialogs.
            if (cbxIC.Focused == false) return;
            // Index 0 means spatially constant initial conditions and enables the constant-IC
            // button. Any other index, including -1, enables the spatially varying button instead.
            btnSpacialConstIC.Enabled = cbxIC.SelectedIndex == 0;
            btnSpacialVaryingIC.Enabled = cbxIC.SelectedIndex != 0;

            if (cbxIC.SelectedIndex == 1)
            {
                try
                {
                    var open = new OpenFileDialog();
                    open.Filter = "Sediment Diagenesis IC's (wqsdici.inp)|wqsdici.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    open.Title = @"Load Sediment Diagenesis IC's";
                    open.InitialDirectory = FolderSettings.GetWorkingFolder("");
                    // If the user cancels the file dialog, the combo keeps its new index but
                    // txtICFile and SD are left unchanged.
                    if (open.ShowDialog(this) == DialogResult.OK)
                    {
                        // The second argument selects the read mode: 1 for the wqsdici-style IC
                        // file here, and 2 for the wqsdrst-style restart file in the next branch.
                        // txtICFile and the working folder change only after a successful read.
                        SD.Read_WQ_DiagenICI(open.FileName, 1);
                        txtICFile.Text = open.FileName;
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(open.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (cbxIC.SelectedIndex == 2)
            {
                try
                {
                    var open = new OpenFileDialog();
                    open.Filter = "Sediment Diagenesis IC's (wqsdrst.inp)|wqsdrst.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    open.Title = @"Load Sediment Diagenesis IC's";
                    open.InitialDirectory = FolderSettings.GetWorkingFolder("");
                    if (open.ShowDialog(this) == DialogResult.OK)
                    {
                        SD.Read_WQ_DiagenICI(open.FileName, 2);
                        txtICFile.Text = open.FileName;
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(open.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // This branch covers index 0 as well as any index other than 1 or 2, so choosing
                // constant ICs also marks the IC file as not used.
                txtICFile.Text = "Not Used";
            }
            return;
        }

        private void btnSpacialConstIC_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Spatially Constant Initial Conditions";
            // Eighteen initial conditions are edited: nine particulate G-class concentrations,
            // seven dissolved or particulate layer concentrations, accumulated benthic stress and
            // sediment temperature.
            GenOpts.nOpts = 18;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Concentration PON in G-Class 1 (g/m³):";
            GenOpts.Prompt[1] = "Concentration PON in G-Class 2 (g/m³):";
            GenOpts.Prompt[2] = "Concentration PON in G-Class 3 (g/m³):";
            GenOpts.Prompt[3] = "Concentration POP in G-Class 1 (g/m³):";
            GenOpts.Prompt[4] = "Concentration POP in G-Class 2 (g/m³):";
            GenOpts.Prompt[5] = "Concentration POP in G-Class 3 (g/m³):";
            GenOpts.Prompt[6] = "Concentration POC in G-Class 1 (g/m³):";
            GenOpts.Prompt[7] = "Concentration POC in G-Class 2 (g/m³):";
            GenOpts.Prompt[8] = "Concentration POC in G-Class 3 (g/m³):";
            GenOpts.Prompt[9] = "Concentration NH₄-N in Layer 1 (g/m³):";
            GenOpts.Prompt[10] = "Concentration NH₄-N in Layer 2 (g/m³):";
            GenOpts.Prompt[11] = "Concentration NO₃-N in Layer 2 (g/m³):";
            GenOpts.Prompt[12] = "Concentration PO₄-P in Layer 2 (g/m³):";
            GenOpts.Prompt[13] = "Concentration Sulfide (H₂S) in Layer 2 (g/m³):";
            GenOpts.Prompt[14] = "Concentration Particulate Biogenic Silica in Layer 2 (g/m³):";
            GenOpts.Prompt[15] = "Concentration Dissolved Available Silica in Layer 2 (g/m³):";
            GenOpts.Prompt[16] = "Initial Accumulated Benthic Stress (days):";
            GenOpts.Prompt[17] = "Initial Sediment Temperature (°C):";

            GenOpts.Def[0] = SD.CPON1.ToString();
            GenOpts.Def[1] = SD.CPON2.ToString();
            GenOpts.Def[2] = SD.CPON3.ToString();
            GenOpts.Def[3] = SD.CPOP1.ToString();
            GenOpts.Def[4] = SD.CPOP2.ToString();
            GenOpts.Def[5] = SD.CPOP3.ToString();
            GenOpts.Def[6] = SD.CPOC1.ToString();
            GenOpts.Def[7] = SD.CPOC2.ToString();
            GenOpts.Def[8] = SD.CPOC3.ToString();
            GenOpts.Def[9] = SD.C1NH4.ToString();
            GenOpts.Def[10] = SD.C2NH4.ToString();
            GenOpts.Def[11] = SD.C2NO3.ToString();
            GenOpts.Def[12] = SD.C2PO4.ToString();
            GenOpts.Def[13] = SD.C2H2S.ToString();
            GenOpts.Def[14] = SD.CPSi.ToString();
            GenOpts.Def[15] = SD.C2Si.ToString();
            GenOpts.Def[16] = SD.CBSt.ToString();
            GenOpts.Def[17] = SD.GT.ToString();

            frmOptionView optview = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, optview);
            if (optview.ShowDialog(this) == DialogResult.OK)
            {
                // The scalar SD fields are updated first, then SetDiagensisRatesControls refreshes
                // the form, and only then are the per-cell arrays seeded from the same strings.
                float.TryParse(GenOpts.Def[0], out SD.CPON1);
                float.TryParse(GenOpts.Def[1], out SD.CPON2);
                float.TryParse(GenOpts.Def[2], out SD.CPON3);
                float.TryParse(GenOpts.Def[3], out SD.CPOP1);
                float.TryParse(GenOpts.Def[4], out SD.CPOP2);
                float.TryParse(GenOpts.Def[5], out SD.CPOP3);
                float.TryParse(GenOpts.Def[6], out SD.CPOC1);
                float.TryParse(GenOpts.Def[7], out SD.CPOC2);
                float.TryParse(GenOpts.Def[8], out SD.CPOC3);
                float.TryParse(GenOpts.Def[9], out SD.C1NH4);
                float.TryParse(GenOpts.Def[10], out SD.C2NH4);
                float.TryParse(GenOpts.Def[11], out SD.C2NO3);
                float.TryParse(GenOpts.Def[12], out SD.C2PO4);
                float.TryParse(GenOpts.Def[13], out SD.C2H2S);
                float.TryParse(GenOpts.Def[14], out SD.CPSi);
                float.TryParse(GenOpts.Def[15], out SD.C2Si);
                float.TryParse(GenOpts.Def[16], out SD.CBSt);
                float.TryParse(GenOpts.Def[17], out SD.GT);
                SetDiagensisRatesControls();

                // Each grid slot from 0 to LC-1 is visited, and null entries are skipped. cell.ID
                // is 1-based, so lid - 1 indexes the cell's slot in the SD.SD arrays, and only
                // element [0] of each cell's innermost array is set.
                for (int icell = 0; icell < m_model.Grid.LC; icell++)
                {
                    var cell = m_model.Grid.Cells[icell];
                    if (cell != null)
                    {
                        int lid = cell.ID;
                        // Def[0]..Def[8] (PON, POP and POC in G-classes 1–3) map one-to-one onto
                        // SD.SD[0]..SD.SD[8].
                        for (int n = 0; n < 9; n++)
                        {
                            float.TryParse(GenOpts.Def[n], out SD.SD[n][lid - 1][0]);
                        }

                        // The remaining entries map to non-contiguous array indices. For example,
                        // Def[14] (particulate silica) goes to SD.SD[28] and Def[15] (dissolved
                        // silica) goes to SD.SD[26]. Indices 20, 22, 24 and 27 are not touched
                        // here, and each failed parse again stores 0 per cell.
                        float.TryParse(GenOpts.Def[9], out SD.SD[18][lid - 1][0]);
                        float.TryParse(GenOpts.Def[10], out SD.SD[19][lid - 1][0]);
                        float.TryParse(GenOpts.Def[11], out SD.SD[21][lid - 1][0]);
                        float.TryParse(GenOpts.Def[12], out SD.SD[23][lid - 1][0]);
                        float.TryParse(GenOpts.Def[13], out SD.SD[25][lid - 1][0]);
                        float.TryParse(GenOpts.Def[14], out SD.SD[28][lid - 1][0]);
                        float.TryParse(GenOpts.Def[15], out SD.SD[26][lid - 1][0]);
                        float.TryParse(GenOpts.Def[16], out SD.SD[29][lid - 1][0]);
                        float.TryParse(GenOpts.Def[17], out SD.SD[30][lid - 1][0]);
                    }
                }

                return;
            }
            if (optview.DialogResult == DialogResult.Cancel)
            {
                return;
            }
        }

    }
}
