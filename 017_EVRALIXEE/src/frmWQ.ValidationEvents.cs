/*
 * Holds the event handlers and checks behind the water quality form, which sit between the
 * controls and the shared water quality data in `wq`, `phyto`, `zooph` and `m_model`. Loading a
 * control file, editing algae, zooplankton or shellfish groups, and importing initial conditions
 * or mass loading series all change that data. They then resize the dependent arrays and rebind
 * the grid so the editor matches the new class counts. Combo box and checkbox handlers only switch
 * related controls on or off and set a few flags. `ValidateData` checks the kinetic and algae text
 * boxes before their values are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EVRALIX.EFDC;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.Data.InputDataModels.WaterQuality;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Visualization;

namespace EVRALIX.EE
{
    using Eutrophication = EVRALIX.Data.InputDataModels.WaterQuality.Eutrophication;
    using WaterQualityClass = EVRALIX.Data.InputDataModels.WaterQuality.WaterQualityClass;
    using static EVRALIX.EE_General;

    public partial class frmWQ : frmBase
    {
        

        /// <summary>
        /// Asks for confirmation first; choosing No leaves every setting untouched and no file
        /// dialog opens.
        /// </summary>
        private void btnInitWQParamFromFile_Click(object sender, EventArgs e)
        {
            bool blnLoadWQParameters = true;
            if (DialogService.Show("Are you sure you want to overwrite existing WQ settings with new data?", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                try
                {
                    // Any exception from the dialog, the readers or the reset below goes to the
                    // catch block, which shows its message. In that case the working folder is not
                    // updated.
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = "Load WQ3DWC.INP File. Select Source File:";
                    ofd.Filter = "3D Water Quality Control File (wq3dwc.*)|wq3dwc.inp;wq_3dwc.jnp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                    ofd.InitialDirectory = FolderSettings.GetWorkingFolder();
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        // The extension test is lowercased, so both ".jnp" and ".JNP" go to the
                        // JSON reader. Every other file goes to the text reader, which takes the
                        // folder and file name separately.
                        if (Path.GetExtension(ofd.FileName).ToLower() == ".jnp")
                        {
                            EFDC.InputWQ3DWC.ReadFromFileJSON(m_model, ofd.FileName, false);
                        }
                        else
                        {
                            EFDC.InputWQ3DWC.ReadFromFile(m_model, Path.GetDirectoryName(ofd.FileName), Path.GetFileName(ofd.FileName), true);
                        }

                        // After a successful read, the module is forced active and the counters
                        // below are reset. This applies whatever the file contained.
                        m_model.WQModule.ControlData.IsActive = true;
                        // WQ Activate
                        wq.NWQPS = 0;
                        wq.NWQTS = 0;

                        wq.IWQTS = 0;
                        wq.NSMZ = 1;

                        wq.NWQZ = 1;
                        wq.IWQZONES = 1;
                        wq.IWQNC = 0;

                        wq.IWQRST = 0;
                        wq.NDMWQ = 1;

                        // Clears the JSON boundary condition groups together with the time series
                        // count, so no old groups stay paired with a zero count.
                        m_model.JsonInputData.boundary_conditions.jpbc.Groups.Clear();
                        m_model.WQModule.ControlData.NumberOfTimeSeries = 0;

                        // % Reset Point Source / Sinks
                        wq.NPSTMSR = 0;

                        wq.IWQAGR = 0;
                        wq.IWQSTL = 0;

                        // Zeroes the per-variable count for each of the NWQV water quality
                        // variables.
                        for (int c = 0; c < wq.NWQV; c++)
                        {
                            wq.NWQCSR[c] = 0;
                        }

                        // Reset Interpolated DataSeries
                        m_model.WQModule.ControlData.NumberOfTimeSeries = 0;

                        // Resize chlA Group, zoop group.
                        if (blnLoadWQParameters)
                        {
                            // Counts default to zero when the phytoplankton or zooplankton model
                            // is null, so the resize below still gets three values.
                            int NAC = 0;
                            int NZOOC = 0;
                            if (this.phyto != null)
                                NAC = this.phyto.Classes.Count;
                            if (this.zooph != null)
                                NZOOC = this.zooph.Classes.Count;

                            wq.Resize(ResizeKind.WQVariablesAlgaeZooplankton, new int[] { wq.NWQV, NAC, NZOOC });
                            
                        }

                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                    }
                }
                catch (Exception exp)
                {
                    DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Index 0 turns off the initial condition buttons and the import button. Index 1 relabels
        /// the import button for ICIFN.INP and index 2 for WQWCRST.INP.
        /// </summary>
        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnInitialConditions_Varying.Enabled = (cboInitialConditions.SelectedIndex != 0);
            btnInitialConditions_Init.Enabled = (cboInitialConditions.SelectedIndex != 0);

            btnImportICFiles.Enabled = cboInitialConditions.SelectedIndex != 0;
            if (cboInitialConditions.SelectedIndex != 0)
            {
                if (cboInitialConditions.SelectedIndex == 1)
                {
                    btnImportICFiles.Text = "Import ICIFN.INP";
                    toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing ICIFN.INP file");
                }
                else if (cboInitialConditions.SelectedIndex == 2)
                {
                    btnImportICFiles.Text = "Import WQWCRST.INP";
                    toolTipWQ.SetToolTip(btnImportICFiles, "Import Existing WQWCRST.INP file");
                }
            }

            // Rebinds on every change so the grid always matches the selected initial condition
            // mode.
            BindGridIC();
        }

        /// <summary>
        /// Index 0 shows the main grid and indexes 1 and 2 show the averaged view. Any other index
        /// leaves the grid as it is.
        /// </summary>
        private void BindGridIC()
        {
            if (this.cboInitialConditions.SelectedIndex == 0)
            {
                BindGrid();
            }
            else if (cboInitialConditions.SelectedIndex == 1 || cboInitialConditions.SelectedIndex == 2)
            {
                BindWQAVG();
            }
        }

        /// <summary>
        /// The order of assignments matters: the conditional lines near the end override the
        /// blanket assignments above them.
        /// </summary>
        private void WQ_On_Off(bool isEnable)
        {
            this.cboKineticOption.Enabled = isEnable;
            this.cboInitialConditions.Enabled = isEnable;
            this.cboSource.Enabled = isEnable;
            this.cboBoundaryCondition.Enabled = isEnable;
            this.btnKineticOption_Param.Enabled = isEnable;
            this.btnInitWQParamFromFile.Enabled = isEnable;

            this.btnKineticZoneModify.Enabled = isEnable;
            this.btnDefineZone.Enabled = isEnable;
            this.btnModifyParam.Enabled = isEnable;
            this.btnModifyData.Enabled = isEnable;

            this.btnNutrients_ModifyParameters.Enabled = isEnable;
            this.btnNutrients_Carbon.Enabled = isEnable;
            this.btnFecalColiformDecay.Enabled = isEnable;
            this.btnNutrients_Nitrogen.Enabled = isEnable;
            this.btnNutrients_Phosphorus.Enabled = isEnable;
            this.btnNutrients_COD.Enabled = isEnable;

            this.btnBoundaryConditions_West.Enabled = isEnable;
            this.btnBoundaryConditions_Dry.Enabled = isEnable;
            this.btnOverrideSeries.Enabled = isEnable;
            this.btnAppendSeries.Enabled = isEnable;
            
            this.btnModify.Enabled = isEnable;

            rdNutrients_None.Enabled = isEnable;
            rdNutrients_Total.Enabled = isEnable;
            rdNutrients_Conhensive.Enabled = isEnable;

            //ICs
            btnInitialConditions_Varying.Enabled = isEnable;
            btnInitialConditions_Init.Enabled = isEnable;

            txtKineticOption_TimeStep.Enabled = isEnable;
            txtKineticNumZones.Enabled = isEnable;
            // Turns the zero-negative option off whenever negative concentration output is
            // unchecked. When output is checked, the option keeps its current state.
            if (!cbxOutputNegativeConc.Checked)
            {
                cbxZeroNegativeConcenstration.Enabled = false;
            }
            // The RPEM checkbox stays enabled even when isEnable is false.
            chkRPEM.Enabled = true;
            // Override and append stay enabled only when IWQPSL equals 2, and only if isEnable
            // already turned them on.
            if (wq.IWQPSL != 2)
            {
                btnOverrideSeries.Enabled = false;
                btnAppendSeries.Enabled = false;
            }
            // The final state of btnModify comes from the RPEM checkbox, replacing the isEnable
            // value set earlier.
            this.btnModify.Enabled = this.chkRPEM.Checked;
        }


        /// <summary>
        /// Resizes every withdrawal/return series in the model so its arrays match the current
        /// number of water quality variables.
        /// </summary>
        private void ResizeWithdrawalReturn()
        {
            // Adjust arrays for additional WQ variables 
            foreach (EFDC.BoundaryConditions.WithdrawlReturnDataSeries pq in m_model.QWRSR)
            {
                pq.ResizeArrays(m_model, false);
            }
        }

        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The same label serves both solar source modes; its text shows whether the value is a
            // constant or a daily average initial condition.
            if (this.cboSource.SelectedIndex == 0)
            {
                this.label15.Text = "Constant Solar Radiation (Langleys/day):";
            }
            else
            {
                this.label15.Text = "Intial Condition Daily Average (Langleys/day):";
            }
        }

        private void cbxOutputRestartFile_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Turning nutrients off disables parameter editing; the total and comprehensive options
        /// both re-enable it.
        /// </summary>
        private void rdNutrients_None_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = false;
        }

        private void rdNutrients_Total_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        private void rdNutrients_Conhensive_CheckedChanged(object sender, EventArgs e)
        {
            btnNutrients_ModifyParameters.Enabled = true;
        }

        /// <summary>
        /// A blank box passes; only non-empty text that fails to parse counts as an error. On
        /// failure the first tab opens, the error is marked and the box gets focus. A valid box has
        /// its old error mark cleared.
        /// </summary>
        private bool ValidateKinetics()
        {
            bool isvalid = true;

            #region Kinetic

            double dValue;
            int intTmp;
           
            // For example, "  " passes as blank, while "0.5x" fails the double parse and flags the
            // box.
            if (txtKineticOption_TimeStep.Text.Trim() != "" &&
                !double.TryParse(txtKineticOption_TimeStep.Text, out dValue))
            {
                tabControlWQ.SelectedIndex = 0;
                errorProviderWQ.SetError(txtKineticOption_TimeStep, "Kinetic Update Time Step is invalid.");
                txtKineticOption_TimeStep.Focus();
                isvalid = false;
            }
            else
            {
                errorProviderWQ.SetError(txtKineticOption_TimeStep, "");
            }

            // The zone count must be an integer, so "2.0" is rejected here even though it would
            // parse as a double.
            if (txtKineticNumZones.Text.Trim() != "" &&
                !int.TryParse(txtKineticNumZones.Text, out intTmp))
            {
                tabControlWQ.SelectedIndex = 0;
                errorProviderWQ.SetError(txtKineticNumZones, "Number of Kinetic Zones is invalid.");
                txtKineticNumZones.Focus();
                isvalid = false;
            }
            else
            {
                errorProviderWQ.SetError(txtKineticNumZones, "");
            }
            #endregion

            return isvalid;
        }

        /// <summary>
        /// Uses the same rules as the kinetic check, except that a failure opens tab index 2.
        /// </summary>
        private bool ValidateAlgae()
        {
            bool isvalid = true;

            #region Algae

            double dValue;
            if (txtDailyAvg.Text.Trim() != "" &&
                !double.TryParse(txtDailyAvg.Text, out dValue))
            {
                tabControlWQ.SelectedIndex = 2;
                errorProviderWQ.SetError(txtDailyAvg, "Daily Avg is invalid.");
                txtDailyAvg.Focus();
                isvalid = false;
            }
            else
            {
                errorProviderWQ.SetError(txtDailyAvg, "");
            }

            if (txtFracSR.Text.Trim() != "" &&
                !double.TryParse(txtFracSR.Text, out dValue))
            {
                tabControlWQ.SelectedIndex = 2;
                errorProviderWQ.SetError(txtFracSR, "Frac. of SR is PAR for algae growth is invalid.");
                txtFracSR.Focus();
                isvalid = false;
            }
            else
            {
                errorProviderWQ.SetError(txtFracSR, "");
            }


            #endregion

            return isvalid;
        }

        /// <summary>
        /// `&amp;&amp;` short-circuits, so when the kinetic check fails the algae boxes are not
        /// checked and their error marks stay as they were.
        /// </summary>
        private bool ValidateData()
        {
            return ValidateKinetics() && ValidateAlgae();
        }
        
        /// <summary>
        /// Passes grid key presses to the shared data grid helper.
        /// </summary>
        private void dgvWQ_KeyDown(object sender, KeyEventArgs e)
        {
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvWQ);
        }

        /// <summary>
        /// Stores a fixed help identifier in Tag. Both help handlers set it just before calling
        /// ShowHelp.
        /// </summary>
        private void SetHelpTag()
        {
            this.Tag = "1034387457";
        }

        private void CloneData()
        {
        }
        private void frmWQ_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmWQ_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();
            Control ctrl = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marks the request handled so the help event does not go any further.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Row header painting is handled by the shared helper, using the form's font.
        /// </summary>
        private void dgvWQ_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            Common.SystemHelpers.DataGrid.DataGridView_RowPostPaint(sender as DataGridView, e, this.Font);
        }

        
        private void tabControlWQ_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (tabControlWQ.SelectedIndex)
            {
                case 0:
                    break; 
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
        }

        
        /// <summary>
        /// Skipped while the form is loading, so filling the combo box does not start
        /// reinitialization. Otherwise the selected index becomes IWQLVL. The data is then
        /// reinitialized before the grid and control groups are refreshed against it.
        /// </summary>
        private void cboKineticOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading)
                return;
            wq.IWQLVL = this.cboKineticOption.SelectedIndex;
            
            InititizeData(false);

            BindGridIC();
            KineticSetControls();
            NutrientSetControls();
            AlgaeSetControls();
            
        }

        /// <summary>
        /// Opens the algal group editor on the shared wq, phyto and zooph objects. The work below
        /// runs only after OK.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            
            frmAlgalGroup frmAlgalGroup = new frmAlgalGroup(wq, phyto, zooph);
            Utilities.SetControlCenter(this, frmAlgalGroup);
            if (frmAlgalGroup.ShowDialog() == DialogResult.OK)
            {
                // Points the local list at the edited class list. The resizes below then use its
                // new count NAC for the water quality arrays, the zooplankton links to algae and,
                // if it exists, the shellfish module.
                this.MPhytoEntities = this.phyto.Classes;
                int NAC = this.MPhytoEntities.Count;
                int NWQV = wq.NWQV;    
                wq.Resize(ResizeKind.WQVariablesAlgaeZooplankton,  new int[] { wq.NWQV, NAC, zooph.Classes.Count, NWQV });
                zooph.Resize(ResizeKind.AlgaeLinkedZooplankton, new int[] { NAC });

                if(m_model.SFLModule != null)
                    m_model.SFLModule.ResizeArraysAlgaes(NAC);
                BindGrid();
                
                txtKineticNumZones.Text = wq.NWQZ.ToString();

                // Update WQ Control Settings for these variables
                cboKineticOption_SelectedValueChanged(sender, e);
            }
            // Runs even when the dialog is cancelled, so the count box always shows the current
            // list size.
            txtNC.Text = this.MPhytoEntities.Count.ToString();
        }

        private void chkZooplankton_CheckedChanged(object sender, EventArgs e)
        {
            btnZooplankton.Enabled = chkZooplankton.Checked;
            this.refreshMainMenu = true;
        }

        private void chkShellfish_CheckedChanged(object sender, EventArgs e)
        {
            btnShellfish.Enabled = chkShellfish.Checked;
            this.refreshMainMenu = true;
        }


        /// <summary>
        /// The zooplankton editor gets the current algae count along with the shared objects.
        /// </summary>
        private void btnZooplankton_Click(object sender, EventArgs e)
        {
            frmZooplanktonGroup frmZooplanktonGroup = new frmZooplanktonGroup(wq, zooph, phyto.Classes.Count);
            Utilities.SetControlCenter(this, frmZooplanktonGroup);
            if (frmZooplanktonGroup.ShowDialog() == DialogResult.OK)
            {
                this.MZooEntities = this.zooph.Classes;
                // Zooplankton is enabled only when at least one class remains after editing.
                m_model.WQModule.SubModules.Zoop.Enabled = this.MZooEntities.Count > 0;

                //  Keeps the Data Editor populated
                if (wq.IsWQ102)
                {
                    // Clears the flag before updating the data series, so this update runs once
                    // per flagged state.
                    wq.IsWQ102 = false;
                    wq.UpdateDataSeries(m_model);
                }

                // The new zooplankton count is used with the current variable and algae counts to
                // resize the water quality arrays.
                int NZOOC = this.MZooEntities.Count;
                
                 // Do not Involve BFORGC
                wq.Resize(ResizeKind.WQVariablesAlgaeZooplankton,  new int[] { wq.NWQV, phyto.Classes.Count, NZOOC });

                // Update the data editor
                BindGridIC();

                // Update the number of zones
                txtKineticNumZones.Text = wq.NWQZ.ToString();

                // Update WQ Control Settings for these variables
                cboKineticOption_SelectedValueChanged(sender, e);
            }

            // Updated whether or not the dialog returned OK.
            txtNCZoo.Text = this.MZooEntities.Count.ToString();
            
        }

        /// <summary>
        /// Opens the shellfish farm form with the parent form and a refresh callback. The class
        /// count is read back once the dialog closes, whatever its result.
        /// </summary>
        private void btnShellfish_Click(object sender, EventArgs e)
        {
            frmShellfishFarm frmShellfishFarm = new frmShellfishFarm(m_parent, this.OnRefreshData, m_model, MainMenuItems.ShellfishFarm);
            Utilities.SetControlCenter(m_parent, frmShellfishFarm);
            frmShellfishFarm.ShowDialog();

            txtNCShf.Text = m_model.SFLModule.Classes.Count.ToString();
        }

        /// <summary>
        /// Acts only on Enter with a non-negative integer; negative values and text that fails to
        /// parse are ignored.
        /// </summary>
        private void txtNC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int n = 0;
               
                if (int.TryParse(txtNC.Text, out n))
                {
                    if (n >= 0)
                    {
                        // MPhytoEntities is the enitity list shared with the model class. 
                        // Updating modifies the local copy not the model copy.

                        if(MPhytoEntities == null)
                        {
                            MPhytoEntities = new Common.Repositories.EntityRepository<PhytoplanktonClass>();
                        }
                        // Trims from the end or appends until the list holds n entries. For
                        // example, with 3 classes, entering 1 removes entries 3 and 2. Entering 5
                        // adds "Algae 4" and "Algae 5", each sized to the current NWQZ zones.
                        int nCur = MPhytoEntities.Count;
                        for (; nCur > n; nCur--) MPhytoEntities.RemoveAt(nCur - 1);

                        while (nCur < n)
                        {
                            nCur += 1;
                            MPhytoEntities.Add(new PhytoplanktonClass(nCur, wq.NWQZ) { Name = $"Algae {nCur}" });
                        }

                        // Resizes the water quality arrays to the new algae count n, keeping the
                        // current variable and zooplankton counts.
                        wq.Resize(ResizeKind.WQVariablesAlgaeZooplankton , 
                            new int[] {wq.NWQV, n , zooph.Classes.Count });
                        
                        BindGridIC();
                    }
                }
            }
        }

        private void txtNC_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The prompt appears only when the checkbox has focus, so a change made in code while it
        /// lacks focus does not reload RPEM defaults.
        /// </summary>
        private void chkRPEM_CheckedChanged(object sender, EventArgs e)
        {
            if(chkRPEM.Focused)
            {
                if (chkRPEM.Checked)
                {
                    if (DialogService.Show("Do you want to initialize default values for the RPEM variables?", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Prefers the JSON file wq_rpem.jnp in the work folder and falls back to
                        // wqrpem.inp. Initial conditions are then read from wqrpemsic.inp using
                        // the RPEM INITRPEM setting.
                        string jnpFile = Path.Combine(m_model.WorkPath, "wq_rpem.jnp");
                        if (File.Exists(jnpFile))
                            InputWQRPEM.ReadFromFileJSON(m_model, jnpFile);
                        else
                            InputWQRPEM.ReadFromFile(m_model, m_model.WorkPath, "wqrpem.inp");
                        // Initialize WQ_RPEM.InTINITRPEM = 1; must use ICs before loading burial values
                        var WQ_RPEM = wq.SubModules.RPEM;
                        InputWQRPEM.ReadFromICFile(m_model, m_model.WQModule.SubModules.RPEM, m_model.WorkPath, "wqrpemsic.inp", WQ_RPEM.INITRPEM);
                    }
                }
            }
                

            // Runs on every change, whether or not there was a prompt, so ISRPEM always follows
            // the checkbox (1 checked, 0 unchecked).
            wq.ISRPEM = chkRPEM.Checked ? 1 : 0;
            this.btnModify.Enabled = chkRPEM.Checked || wq.ISRPEM > 0;
        }

        #region Import/Export ICs

        /// <summary>
        /// Index 1 imports an ICI file and index 2 imports a restart file. Any other selection does
        /// nothing.
        /// </summary>
        private void btnImportICFiles_Click(object sender, EventArgs e)
        {
            if (cboInitialConditions.SelectedIndex == 1)
            {
                try
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = "Load Water Column WQ IC's";
                    // WQICIFN is set before the dialog opens, so it changes even if the user
                    // cancels. The filter is built from it, so it offers that one file name plus
                    // all files.
                    wq.WQICIFN = "WQICI.INP";  //  Use EE Based File for IC File
                    string strIC = "WQ Initial Conditions File (" + wq.WQICIFN.ToString() + ")|" + wq.WQICIFN + "|All Files (*.*)|*.*";
                    ofd.Filter = strIC;
                    ofd.InitialDirectory = FolderSettings.GetModelFileFolder("WQ");

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        string path = Path.GetDirectoryName(ofd.FileName);
                        string filename = Path.GetFileName(ofd.FileName);
                        // On a failed read the user is told the initial conditions were not
                        // changed. The folder is still remembered.
                        if (!wq.Read_WQ_ICI(path, filename, ref wq.IC))
                        {
                            DialogService.Show("Failed to import " + filename +
                                    ". The initial conditions have not been changed.",
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                        }

                        FolderSettings.SetModelFileFolder("WQ", Path.GetDirectoryName(ofd.FileName));
                    }
                    // Rebinds the averaged view after the dialog, including when it was cancelled.
                    BindWQAVG();
                }
                catch (Exception exp)
                {
                    DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (cboInitialConditions.SelectedIndex == 2)
            {
                try
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = "Load Water Column WQ IC's";
                    wq.WQICIFN = "WQ_WCRST.INP";
                    string strIC = "WQ Initial Conditions File (" + wq.WQICIFN.ToString() + ")|" + wq.WQICIFN + "|All Files (*.*)|*.*";
                    ofd.Filter = strIC;
                    ofd.InitialDirectory = FolderSettings.GetModelFileFolder("WQ");

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        string path = Path.GetDirectoryName(ofd.FileName);
                        string filename = Path.GetFileName(ofd.FileName);
                        // Unlike the ICI import, no success result is checked here; a failure
                        // appears only if it throws.
                        wq.Read_WQWCRST(path, filename, wq.IC);
                        FolderSettings.SetModelFileFolder("WQ", Path.GetDirectoryName(ofd.FileName));
                    }
                    BindWQAVG();
                }
                catch (Exception exp)
                {
                    DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        private void chkKineticZone_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the shared GenOpts prompt and default arrays with four labels and the current
        /// values before opening the option dialog. The values are read back from GenOpts.Def only
        /// on OK.
        /// </summary>
        private void btnTemperature_Click(object sender, EventArgs e)
        {
            GenOpts.Caption = "Temperature Effects";
            GenOpts.nOpts = 4;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            int i = 0;
            GenOpts.Prompt[i] = "Reference Temperature for Hydrolysis (°C):";
            GenOpts.Prompt[i + 1] = "Reference Temperature for Mineralization (°C):";
            GenOpts.Prompt[i + 2] = "Temperature Effect Coefficient for Hydrolysis:";
            GenOpts.Prompt[i + 3] = "Temperature Effect Coefficient for Mineralization:";

            GenOpts.Def[i] = wq.TRHDR.ToString();
            GenOpts.Def[i + 1] = wq.TRMNL.ToString();
            GenOpts.Def[i + 2] = wq.KTHDR.ToString();
            GenOpts.Def[i + 3] = wq.KTMNL.ToString();

            // Launch Dialog
            frmOptionView fOpt = new frmOptionView(null, false);

            Utilities.SetControlCenter(this, fOpt);
            if (fOpt.ShowDialog(this) == DialogResult.OK)
            {
                i = 0;
                // float.TryParse writes 0 on failure, so an entry such as "abc" sets the matching
                // coefficient to 0 rather than keeping its old value.
                float.TryParse(GenOpts.Def[i], out wq.TRHDR);
                float.TryParse(GenOpts.Def[i + 1], out wq.TRMNL);
                float.TryParse(GenOpts.Def[i + 2], out wq.KTHDR);
                float.TryParse(GenOpts.Def[i + 3], out wq.KTMNL);
            }
        }

        /// <summary>
        /// Picks the coefficient shown in txtKRO from the reaeration option. Indexes below 2,
        /// including -1 when nothing is selected, give 1.0. Index 2 gives 3.933, indexes 3 and 4
        /// give 5.32, and any higher index gives 0.
        /// </summary>
        private void cboKRO_SelectedIndexChanged(object sender, EventArgs e)
        {
            int iSel = this.cbxReaerationOpt.SelectedIndex;
            float kCur = 0f;

            //Weir models
            if (iSel < 2)
            {
                kCur = 1.0f;
            }
            else if (iSel == 2)
            {
                kCur = 3.933f;
            }
            else if (iSel == 3 || iSel == 4)
            {
                kCur = 5.32f;
            }

            this.txtKRO.Text = kCur.ToString();
        }

        /// <summary>
        /// The elevation offset can be edited for any option except the first.
        /// </summary>
        private void cbxDOSelev_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtElevOffset.Enabled = cbxDOSelev.SelectedIndex != 0;
        }

        /// <summary>
        /// Opens in the model folder and accepts a point source loading file.
        /// </summary>
        private void btnImportMLFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
            ofd.Title = "WQ Mass Loading Time Series Files";
            ofd.InitialDirectory = FolderSettings.ModelFolder;
            
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                string path = global::System.IO.Path.GetDirectoryName(ofd.FileName);
                
                // Answering No discards the existing series before the import, and Yes keeps them.
                // Either way the new series are appended afterward.
                if (DialogService.Show("Import Mass Loading Time Series from file. Append (Yes), Override (No)?",
                    EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    wq.PSLSR = new List<EFDC.BoundaryConditions.ConcentrationDataSeries>();
                }

                List<EFDC.BoundaryConditions.ConcentrationDataSeries> psl = new List<EFDC.BoundaryConditions.ConcentrationDataSeries>();
                float psltms = 0.0f;
                
                WqPslFile psl_file = new WqPslFile(m_model);
                // Reads the file into a fresh list, across variables 1 through NWQV, before adding
                // it, so the existing series are only changed by the AddRange.
                psl_file.ReadWqPsl(psl, wq, DataSeriesType.WQPSL, 1, wq.NWQV,
                    ofd.FileName, 1, out psltms);
                wq.PSLSR.AddRange(psl);
                // Shows the total series count after the import, including any series that were
                // kept.
                txtWQTimeSerieNumML.Text = wq.PSLSR.Count.ToString();
            }
        }

    }
}
