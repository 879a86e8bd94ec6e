/*
 * Copies rooted plant and epiphyte settings between an RPEMModule object and this form's controls,
 * in both directions. SetControls keeps the model, its water quality module and the RPEM module in
 * form fields and fills the text boxes, radio buttons and initial-condition combo box from them.
 * getControls later parses the controls back into the same objects. The three carbon transport
 * handlers share one value text box and one optional ratio row, so which RPEM field those boxes
 * hold depends on the checked mode. btnLoadRPEM_Click reads spatially varying initial conditions
 * from a user-chosen file. SetControls must run before the handlers or getControls, since they
 * dereference RPEM and m_WQ.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;


namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase

    {

        /// <summary>
        /// Loads the form from the given objects. Each numeric field is shown with ToString, so it
        /// appears in the current culture's format, which is what getControls' float.TryParse
        /// expects when reading it back.
        /// </summary>
        public void SetControls(Model model, RPEMModule rpem)
        {
            // A null model or WQ module leaves the form and its stored references as they were.
            // rpem has no such check and is read right after, so callers must pass a real module.
            if (model == null || model.WQModule == null)
                return;
            m_model = model;
            m_WQ = model.WQModule;
            RPEM = rpem;
            txtCellNum.Text = m_model.Grid.LC.ToString();
            txtRPEMCellNum.Text = RPEM.nRPEMCells.ToString();
            // Each 0/1 flag is shown as a pair of radio buttons. A flag holding any other value
            // sets both buttons of its pair to unchecked.
            rbDoNotSimulateRootedPlant.Checked = m_WQ.ISRPEM == 0;
            rbSimulateRootedPlant.Checked = m_WQ.ISRPEM == 1;
            rbUseRPEMNutrient.Checked = RPEM.IRPEMWC == 0;
            rbDisableRPEMNutrient.Checked = RPEM.IRPEMWC == 1;
            rbEpiNotSimulate.Checked = RPEM.IRPEME == 0;
            rbEpGrow.Checked = RPEM.IRPEME == 1;
            rbUseRPEMSediment.Checked = RPEM.IRPEMSD == 0;
            rbDisableRPEMSediment.Checked = RPEM.IRPEMSD == 1;
            // The item order defines the INITRPEM codes: 0 is constant, 1 is the SIC file and 2 is
            // the RST file. btnLoadRPEM_Click and getControls both branch on these same indexes.
            cbxICApproach.Items.Clear();
            cbxICApproach.Items.Add("Constant Initial Conditions");
            cbxICApproach.Items.Add("Spatially varying IC's - WQRPEMSIC.INP");
            cbxICApproach.Items.Add("Spatially varying IC's - WQRPEMRST.INP");
            // ComboBox.SelectedIndex throws ArgumentOutOfRangeException for values below -1 or
            // above 2 here, so INITRPEM must already be a valid code.
            cbxICApproach.SelectedIndex = RPEM.INITRPEM;
            txtDepthBelow.Text = RPEM.HRPEMIC.ToString();
            txtISCB.Text = RPEM.RPSO.ToString();
            txtIRCB.Text = RPEM.RPRO.ToString();
            txtIECB.Text = RPEM.RPEO.ToString();
            txtIDCB.Text = RPEM.RPDO.ToString();
            txtNH4.Text = RPEM.SMNH4.ToString();
            txtN03.Text = RPEM.SMNO3.ToString();
            txtP04.Text = RPEM.SMPO4.ToString();
            txtChooseFile.Text = RPEM.PolyFile;
            txtMaxGrowthRate.Text = RPEM.PMRPS.ToString();
            txtFracPT2Root.Text = RPEM.FPRPR.ToString();
            txtMaxRRate.Text = RPEM.RMRPS.ToString();
            txtNonRLostRate.Text = RPEM.rLRPS.ToString();
            txtFractionNonRL2D.Text = RPEM.FRPSD.ToString();
            txtNPHS.Text = RPEM.rKHNPRPS.ToString();
            txtSSS.Text = RPEM.rKSH.ToString();
            txtConstantIrradiance.Text = RPEM.rKHI.ToString();
            txtMaxLightOSG.Text = RPEM.rISSOM.ToString();
            txtMaxRRateForPR.Text = RPEM.RMRPR.ToString();
            txtNonRLossRateForPR.Text = RPEM.rLRPR.ToString();
            txtLossRRateForPR.Text = RPEM.rLRPD.ToString();
            // Checking a transport button raises its CheckedChanged handler, which fills txtCCT
            // and the ratio box with that mode's fields. An iJRPRS outside 0 to 2 checks no button
            // here.
            switch (RPEM.iJRPRS)
            {
                case 0:
                    { rbxConstantRDLP.Checked = true; break; }
                case 1:
                    { rbxObserved.Checked = true; break; }
                case 2:
                    { rbLightDependent.Checked = true; break; }
            }
            txtNHSUFW.Text = RPEM.rKHNRPS.ToString();
            txtNHSUFB.Text = RPEM.rKHNRPR.ToString();
            txtPHSUFW.Text = RPEM.rKHPRPS.ToString();
            txtPHSUFB.Text = RPEM.rKHPRPR.ToString();
            txtNHSUW.Text = RPEM.rKHNRPE.ToString();
            txtPHSUW.Text = RPEM.rKHPRPE.ToString();
            txtPSOTCR.Text = RPEM.RPSOC.ToString();
            txtPSNTCR.Text = RPEM.RPSNC.ToString();
            txtPSPTCR.Text = RPEM.RPSPC.ToString();
            txtPRNTCR.Text = RPEM.RPRNC.ToString();
            txtPRPTCR.Text = RPEM.RPRPC.ToString();
            txtEOTCR.Text = RPEM.RPEOC.ToString();
            txtENTCR.Text = RPEM.RPENC.ToString();
            txtEPTCR.Text = RPEM.RPEPC.ToString();
            txtMGREpiphytes.Text = RPEM.PMRPE.ToString();
            txtMRREpiphytes.Text = RPEM.RMRPE.ToString();
            txtNRLREpiphytes.Text = RPEM.rLRPE.ToString();
            txtNHSEpiphytes.Text = RPEM.rKHNPRPE.ToString();
            txtUOTRP.Text = RPEM.TR2RPE.ToString();
            txtLOTRPEpiphyte.Text = RPEM.TR1RPE.ToString();
            txtETAULEpiphyte.Text = RPEM.rKTR2RPE.ToString();
            txtETBLLEpiphyte.Text = RPEM.rKTR1RPE.ToString();
            txtUOTRProduction.Text = RPEM.TP2RPE.ToString();
            txtLOTRProduction.Text = RPEM.TP1RPE.ToString();
            txtETAUL.Text = RPEM.rKTP2RPE.ToString();
            txtETBLL.Text = RPEM.rKTP1RPE.ToString();

            txtUOTRP_SR.Text = RPEM.TR2RPS.ToString();
            txtLOTRP_SR.Text = RPEM.TR1RPS.ToString();
            txt_ETAUL_SR.Text = RPEM.rKTR2RPS.ToString();
            txt_ETBLL_SR.Text = RPEM.rKTR1RPS.ToString();
            txtUOTRP_RR.Text = RPEM.TR2RPR.ToString();
            txtLOTRP_RR.Text = RPEM.TR1RPR.ToString();
            txt_ETAUL_RR.Text = RPEM.rKTR2RPR.ToString();
            txt_ETBLL_RR.Text = RPEM.rKTR1RPR.ToString();
            txtUOTRP_Growth.Text = RPEM.TP2RPS.ToString();
            txtLOTRP_Growth.Text = RPEM.TP1RPS.ToString();
            txt_ETAUL_Growth.Text = RPEM.rKTP2RPS.ToString();
            txt_ETBLL_Growth.Text = RPEM.rKTP1RPS.ToString();

            txtLECDEpiphytes.Text = RPEM.rKeRPE.ToString();
            txtCCREpiphytes.Text = RPEM.CChlRPE.ToString();
            txtMaxOSSWEpiphyteGrowth.Text = RPEM.rISSOEM.ToString();


            // The factor tabs are filled by helpers. getControls reads them back through matching
            // Get helpers called in the same order.
            SetShootFactorsControls();
            SetRootFactorsControls();
            SetEpiphyteFactorsControls();
            SetDetritusControls();

            txtFRPRRPG1.Text = RPEM.FRPRRPG1.ToString();
            txtFRPRRPG2.Text = RPEM.FRPRRPG2.ToString();
            txtFRPRRPG3.Text = RPEM.FRPRRPG3.ToString();

            // Opens the RPEM tab control on its first page each time the form is loaded.
            tabControlRPEM.SelectedIndex = 0;

            // The && chain stops at the first check that returns false. tabControl1 goes back to
            // its first page only when all three checks return true.
            if (ValidateFactorDecay() && ValidateDataFactorRespiration() && ValidateG_Class())
            { tabControl1.SelectedIndex = 0; }

        }
        /// <summary>
        /// Sets the shared transport row up for a constant transport value. The constant mode has
        /// no second parameter.
        /// </summary>
        private void rbxConstantRDLP_CheckedChanged(object sender, System.EventArgs e)
        {
            // Width is measured before and after the text change. When the label sizes itself to
            // its text, it is moved left by the growth so its right edge stays next to the text
            // box. For example, a width going from 150 to 210 gives a change of 60, moving X from
            // 300 to 240.
            int iOldSize = lblCCT.Size.Width;

            lblCCT.Text = "Constant Carbon Transport:";
            int iChangeSize = lblCCT.Size.Width - iOldSize;
            lblCCT.Location = new System.Drawing.Point(lblCCT.Location.X - iChangeSize, lblCCT.Location.Y);

            // The shared text box shows the constant value here. getControls reads it back into
            // the field of whichever transport mode is checked.
            txtCCT.Text = RPEM.rJRPRSC.ToString();
            lblCCTUnit.Text = "(gC m²/d)";

            // Hides the ratio row, because a constant rate has no ratio parameter.
            lblHSRSS.Visible = false;
            txtHSSolarRatio.Visible = false;
            lblHSRSSUnit.Visible = false;
        }

        /// <summary>
        /// Sets the shared row up for the observed mode: the rate rKRPORS goes in txtCCT and the
        /// shoot-to-root ratio ROSR goes in the ratio box.
        /// </summary>
        private void rbxObserved_CheckedChanged(object sender, System.EventArgs e)
        {
            int iOldSize = lblCCT.Size.Width;

            lblCCT.Text = "Carbon Transport Rate fn(observed):";
            // Same right-edge alignment as in the constant handler.
            int iChangeSize = lblCCT.Size.Width - iOldSize;
            lblCCT.Location = new System.Drawing.Point(lblCCT.Location.X - iChangeSize, lblCCT.Location.Y);

            txtCCT.Text = RPEM.rKRPORS.ToString();
            lblCCTUnit.Text = "(1/day)";

            lblHSRSS.Text = "Observed Carbon Ratio of Shoot to Root:";
            txtHSSolarRatio.Text = RPEM.ROSR.ToString();
            lblHSRSSUnit.Text = "";
            // Shows the ratio row, which the constant mode hides.
            lblHSRSS.Visible = true;
            txtHSSolarRatio.Visible = true;
            lblHSRSSUnit.Visible = true;

        }

        /// <summary>
        /// Sets the shared row up for the light-dependent mode: rKRPRS goes in txtCCT and the
        /// half-saturation ratio rISSS goes in the ratio box.
        /// </summary>
        private void rbLightDependent_CheckedChanged(object sender, System.EventArgs e)
        {
            int iOldSize = lblCCT.Size.Width;

            lblCCT.Text = "Root to Shoot Transfer Rate for Light Dependence:";
            // Same right-edge alignment as in the other two handlers.
            int iChangeSize = lblCCT.Size.Width - iOldSize;
            lblCCT.Location = new System.Drawing.Point(lblCCT.Location.X - iChangeSize, lblCCT.Location.Y);

            txtCCT.Text = RPEM.rKRPRS.ToString();
            lblCCTUnit.Text = "";

            lblHSRSS.Text = "Half-Saturation Solar Ratio at Shoot Surface:";
            txtHSSolarRatio.Text = RPEM.rISSS.ToString();
            lblHSRSSUnit.Text = "";
            lblHSRSS.Visible = true;
            txtHSSolarRatio.Visible = true;
            lblHSRSSUnit.Visible = true;

        }
        /// <summary>
        /// Acts only when a file-based initial-condition choice (index 1 or 2) is selected and the
        /// user confirms the overwrite. Index 0 or no selection does nothing here; constant
        /// conditions are applied in getControls instead.
        /// </summary>
        private void btnLoadRPEM_Click(object sender, System.EventArgs e)
        {
            string strPath = "";
            // Any index above 0 that is not 1 falls to the else branch and reads the RST file.
            if (cbxICApproach.SelectedIndex > 0)
                if (DialogService.Show("Are you sure you want to override existing RPEM IC Fields with new data?",
                                      EE_Config.ApplicationName(),
                                      MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    //load WQRPEMSIC.INP file
                    if (cbxICApproach.SelectedIndex == 1)
                        try
                        {
                            // The first filter entry matches only the exact SIC file name. The
                            // dialog opens in the stored working folder.
                            OpenFileDialog OpenFile = new OpenFileDialog
                            {
                                Title = "Load WQRPEMSIC.INP File. Select Source File:",
                                Filter = "WQ RPEM Initial Conditions File (wqrpemsic.inp)|wqrpemsic.inp" +
                                         "|EFDC+ Input Files (*.inp,*.sdf)|*.inp" +
                                         "|All Files (*.*)|*.*",
                                InitialDirectory = FolderSettings.GetWorkingFolder("")
                            };

                            // Cancelling the dialog leaves RPEM and the working folder unchanged.
                            if (OpenFile.ShowDialog(this) == DialogResult.OK)
                            {
                                strPath = OpenFile.FileName;
                                // The folder is the text before the last backslash, so
                                // "C:\proj\wqrpemsic.inp" gives "C:\proj" and "wqrpemsic.inp". The
                                // combo index tells the reader which file format to expect.
                                InputWQRPEM.ReadFromICFile(m_model, RPEM, strPath.Substring(0, strPath.LastIndexOf('\\')),
                                                           Path.GetFileName(OpenFile.FileName), cbxICApproach.SelectedIndex);
                                // This line is reached only after the read returns without an
                                // exception, so a failed load keeps the previous working folder.
                                FolderSettings.SetWorkingFolder(
                                    Path.GetDirectoryName(OpenFile.FileName));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from the dialog or the read is shown to the user and
                            // goes no further.
                            DialogService.Show(ex.Message, "Error",
                                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    else
                    {
                        try
                        {
                            // Same flow as the SIC branch, but the filter targets the RST restart
                            // file.
                            OpenFileDialog OpenFile = new OpenFileDialog
                            {
                                Title = "Load WQRPEMRST.INP File. Select Source File:",
                                Filter = "WQ RPEM Initial Conditions File (wqrpemrst.inp)|wqrpemrst.inp" +
                                         "|EFDC+ Input Files (*.inp,*.sdf)|*.inp" +
                                         "|All Files (*.*)|*.*",
                                InitialDirectory = FolderSettings.GetWorkingFolder("")
                            };

                            if (OpenFile.ShowDialog(this) == DialogResult.OK)
                            {
                                strPath = OpenFile.FileName;
                                // Same split of folder and file name as the SIC branch, with index
                                // 2 passed to the reader.
                                InputWQRPEM.ReadFromICFile(m_model, RPEM, strPath.Substring(0, strPath.LastIndexOf('\\')),
                                                           Path.GetFileName(OpenFile.FileName), cbxICApproach.SelectedIndex);
                                FolderSettings.SetWorkingFolder(
                                    Path.GetDirectoryName(OpenFile.FileName));
                            }
                        }
                        catch (Exception ex)
                        {
                            DialogService.Show(ex.Message, "Error",
                                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
        }
        /// <summary>
        /// Writes the controls back into m_WQ and RPEM, reversing SetControls. float.TryParse sets
        /// its out argument to 0 when parsing fails, so a blank or non-numeric box stores 0 rather
        /// than keeping the old value.
        /// </summary>
        private void getControls()
        {
            // Any state other than "do not simulate" is stored as 1. The other flags below follow
            // the same rule.
            m_WQ.ISRPEM = rbDoNotSimulateRootedPlant.Checked ? 0 : 1;
            RPEM.IRPEMWC = rbUseRPEMNutrient.Checked ? 0 : 1;
            RPEM.IRPEME = rbEpiNotSimulate.Checked ? 0 : 1;
            RPEM.IRPEMSD = rbUseRPEMSediment.Checked ? 0 : 1;
            RPEM.INITRPEM = cbxICApproach.SelectedIndex;
            // A constant choice (0) is stored as 1 when txtChooseFile names an existing file. The
            // ReadFromICFile call at the end tests the combo box, not this field, so it still runs
            // in that case.
            if (RPEM.INITRPEM == 0 && File.Exists(txtChooseFile.Text))
                RPEM.INITRPEM = 1;
            float.TryParse(txtDepthBelow.Text, out RPEM.HRPEMIC);
            float.TryParse(txtISCB.Text, out RPEM.RPSO);
            float.TryParse(txtIRCB.Text, out RPEM.RPRO);
            float.TryParse(txtIECB.Text, out RPEM.RPEO);
            float.TryParse(txtIDCB.Text, out RPEM.RPDO);
            float.TryParse(txtNH4.Text, out RPEM.SMNH4);
            float.TryParse(txtN03.Text, out RPEM.SMNO3);
            float.TryParse(txtP04.Text, out RPEM.SMPO4);
            // Stored as typed, whether or not the file exists.
            RPEM.PolyFile = txtChooseFile.Text;
            float.TryParse(txtMaxGrowthRate.Text, out RPEM.PMRPS);
            float.TryParse(txtFracPT2Root.Text, out RPEM.FPRPR);
            float.TryParse(txtMaxRRate.Text, out RPEM.RMRPS);
            float.TryParse(txtNonRLostRate.Text, out RPEM.rLRPS);
            float.TryParse(txtFractionNonRL2D.Text, out RPEM.FRPSD);
            float.TryParse(txtNPHS.Text, out RPEM.rKHNPRPS);
            float.TryParse(txtSSS.Text, out RPEM.rKSH);
            float.TryParse(txtConstantIrradiance.Text, out RPEM.rKHI);
            float.TryParse(txtMaxLightOSG.Text, out RPEM.rISSOM);
            float.TryParse(txtMaxRRateForPR.Text, out RPEM.RMRPR);
            float.TryParse(txtNonRLossRateForPR.Text, out RPEM.rLRPR);
            float.TryParse(txtLossRRateForPR.Text, out RPEM.rLRPD);
            // Only the checked mode's fields are parsed from the shared boxes. The fields of the
            // other two modes keep their earlier values. If no transport button is checked, iJRPRS
            // is left unchanged.
            if (rbxConstantRDLP.Checked)
            {
                RPEM.iJRPRS = 0;
                float.TryParse(txtCCT.Text, out RPEM.rJRPRSC);
            }
            if (rbxObserved.Checked)
            {
                RPEM.iJRPRS = 1;
                float.TryParse(txtCCT.Text, out RPEM.rKRPORS);
                float.TryParse(txtHSSolarRatio.Text, out RPEM.ROSR);
            }
            if (rbLightDependent.Checked)
            {
                RPEM.iJRPRS = 2;
                float.TryParse(txtCCT.Text, out RPEM.rKRPRS);
                float.TryParse(txtHSSolarRatio.Text, out RPEM.rISSS);
            }
            float.TryParse(txtNHSUFW.Text, out RPEM.rKHNRPS);
            float.TryParse(txtNHSUFB.Text, out RPEM.rKHNRPR);
            float.TryParse(txtPHSUFW.Text, out RPEM.rKHPRPS);
            float.TryParse(txtPHSUFB.Text, out RPEM.rKHPRPR);
            float.TryParse(txtNHSUW.Text, out RPEM.rKHNRPE);
            float.TryParse(txtPHSUW.Text, out RPEM.rKHPRPE);
            float.TryParse(txtPSOTCR.Text, out RPEM.RPSOC);
            float.TryParse(txtPSNTCR.Text, out RPEM.RPSNC);
            float.TryParse(txtPSPTCR.Text, out RPEM.RPSPC);
            float.TryParse(txtPRNTCR.Text, out RPEM.RPRNC);
            float.TryParse(txtPRPTCR.Text, out RPEM.RPRPC);
            float.TryParse(txtEOTCR.Text, out RPEM.RPEOC);
            float.TryParse(txtENTCR.Text, out RPEM.RPENC);
            float.TryParse(txtEPTCR.Text, out RPEM.RPEPC);
            float.TryParse(txtMGREpiphytes.Text, out RPEM.PMRPE);
            float.TryParse(txtMRREpiphytes.Text, out RPEM.RMRPE);
            float.TryParse(txtNRLREpiphytes.Text, out RPEM.rLRPE);
            float.TryParse(txtNHSEpiphytes.Text, out RPEM.rKHNPRPE);
            float.TryParse(txtUOTRP.Text, out RPEM.TR2RPE);
            float.TryParse(txtLOTRPEpiphyte.Text, out RPEM.TR1RPE);
            float.TryParse(txtETAULEpiphyte.Text, out RPEM.rKTR2RPE);
            float.TryParse(txtETBLLEpiphyte.Text, out RPEM.rKTR1RPE);
            float.TryParse(txtUOTRProduction.Text, out RPEM.TP2RPE);
            float.TryParse(txtLOTRProduction.Text, out RPEM.TP1RPE);
            float.TryParse(txtETAUL.Text, out RPEM.rKTP2RPE);
            float.TryParse(txtETBLL.Text, out RPEM.rKTP1RPE);

            float.TryParse(txtUOTRP_SR.Text, out RPEM.TR2RPS);
            float.TryParse(txtLOTRP_SR.Text, out RPEM.TR1RPS);
            float.TryParse(txt_ETAUL_SR.Text, out RPEM.rKTR2RPS);
            float.TryParse(txt_ETBLL_SR.Text, out RPEM.rKTR1RPS);
            float.TryParse(txtUOTRP_RR.Text, out RPEM.TR2RPR);
            float.TryParse(txtLOTRP_RR.Text, out RPEM.TR1RPR);
            float.TryParse(txt_ETAUL_RR.Text, out RPEM.rKTR2RPR);
            float.TryParse(txt_ETBLL_RR.Text, out RPEM.rKTR1RPR);
            float.TryParse(txtUOTRP_Growth.Text, out RPEM.TP2RPS);
            float.TryParse(txtLOTRP_Growth.Text, out RPEM.TP1RPS);
            float.TryParse(txt_ETAUL_Growth.Text, out RPEM.rKTP2RPS);
            float.TryParse(txt_ETBLL_Growth.Text, out RPEM.rKTP1RPS);

            float.TryParse(txtLECDEpiphytes.Text, out RPEM.rKeRPE);
            float.TryParse(txtCCREpiphytes.Text, out RPEM.CChlRPE);
            float.TryParse(txtMaxOSSWEpiphyteGrowth.Text, out RPEM.rISSOEM);

            // Reads the factor tabs in the same order SetControls filled them.
            GetShootFactorsControls();
            GetRootFactorsControls();
            GetEpiphyteFactorsControls();
            GetDetritusControls();

            float.TryParse(txtFRPRRPG1.Text, out RPEM.FRPRRPG1);
            float.TryParse(txtFRPRRPG2.Text, out RPEM.FRPRRPG2);
            float.TryParse(txtFRPRRPG3.Text, out RPEM.FRPRRPG3);

            // For constant initial conditions the reader gets empty folder and file names with
            // index 0. It runs last, so any RPEM values it uses already hold the entries parsed
            // above.
            if (cbxICApproach.SelectedIndex == 0)
                InputWQRPEM.ReadFromICFile(m_model, RPEM, string.Empty, string.Empty, cbxICApproach.SelectedIndex);

        }

        /// <summary>
        /// Parses the shoot factor boxes into the RPEM fields that share their names. A failed
        /// parse stores 0, as in getControls.
        /// </summary>
        private void GetShootFactorsControls()
        {
            float.TryParse(txtFCRrps.Text, out RPEM.FCRrps);
            float.TryParse(txtFCLrps.Text, out RPEM.FCLrps);
            float.TryParse(txtFCDrps.Text, out RPEM.FCDrps);
            float.TryParse(txtFPRrps.Text, out RPEM.FPRrps);
            float.TryParse(txtFPLrps.Text, out RPEM.FPLrps);
            float.TryParse(txtFPDrps.Text, out RPEM.FPDrps);
            float.TryParse(txtFPIrps.Text, out RPEM.FPIrps);
            float.TryParse(txtFNRrps.Text, out RPEM.FNRrps);
            float.TryParse(txtFNLrps.Text, out RPEM.FNLrps);
            float.TryParse(txtFNDrps.Text, out RPEM.FNDrps);
            float.TryParse(txtFNIrps.Text, out RPEM.FNIrps);

            // The second group of eleven uses the fields with the extra L in their names, each
            // paired with its same-named box.
            float.TryParse(txtFCRLrps.Text, out RPEM.FCRLrps);
            float.TryParse(txtFCLLrps.Text, out RPEM.FCLLrps);
            float.TryParse(txtFCDLrps.Text, out RPEM.FCDLrps);
            float.TryParse(txtFPRLrps.Text, out RPEM.FPRLrps);
            float.TryParse(txtFPLLrps.Text, out RPEM.FPLLrps);
            float.TryParse(txtFPDLrps.Text, out RPEM.FPDLrps);
            float.TryParse(txtFPILrps.Text, out RPEM.FPILrps);
            float.TryParse(txtFNRLrps.Text, out RPEM.FNRLrps);
            float.TryParse(txtFNLLrps.Text, out RPEM.FNLLrps);
            float.TryParse(txtFNDLrps.Text, out RPEM.FNDLrps);
            float.TryParse(txtFNILrps.Text, out RPEM.FNILrps);
        }

        /// <summary>
        /// Root counterpart of GetShootFactorsControls, with 22 fields. Each assignment is
        /// independent, so the order differing from the shoot method has no effect.
        /// </summary>
        private void GetRootFactorsControls()
        {
            float.TryParse(txtFCRrpr.Text, out RPEM.FCRrpr);
            float.TryParse(txtFCLrpr.Text, out RPEM.FCLrpr);
            float.TryParse(txtFCDrpr.Text, out RPEM.FCDrpr);
            float.TryParse(txtFCRLrpr.Text, out RPEM.FCRLrpr);
            float.TryParse(txtFCLLrpr.Text, out RPEM.FCLLrpr);
            float.TryParse(txtFCDLrpr.Text, out RPEM.FCDLrpr);
            float.TryParse(txtFPRrpr.Text, out RPEM.FPRrpr);
            float.TryParse(txtFPLrpr.Text, out RPEM.FPLrpr);
            float.TryParse(txtFPDrpr.Text, out RPEM.FPDrpr);
            float.TryParse(txtFPIrpr.Text, out RPEM.FPIrpr);
            float.TryParse(txtFPRLrpr.Text, out RPEM.FPRLrpr);
            float.TryParse(txtFPLLrpr.Text, out RPEM.FPLLrpr);
            float.TryParse(txtFPDLrpr.Text, out RPEM.FPDLrpr);
            float.TryParse(txtFPILrpr.Text, out RPEM.FPILrpr);
            float.TryParse(txtFNRrpr.Text, out RPEM.FNRrpr);
            float.TryParse(txtFNLrpr.Text, out RPEM.FNLrpr);
            float.TryParse(txtFNDrpr.Text, out RPEM.FNDrpr);
            float.TryParse(txtFNIrpr.Text, out RPEM.FNIrpr);
            float.TryParse(txtFNRLrpr.Text, out RPEM.FNRLrpr);
            float.TryParse(txtFNLLrpr.Text, out RPEM.FNLLrpr);
            float.TryParse(txtFNDLrpr.Text, out RPEM.FNDLrpr);
            float.TryParse(txtFNILrpr.Text, out RPEM.FNILrpr);
        }

    }
}
