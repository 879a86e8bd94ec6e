/*
 * Copies the rooted-plant (RPEM) settings between an RPEM object and this form's controls, in both
 * directions. SetControls stores the model, its WQ module and the RPEM object in fields, then
 * fills the radio buttons, the initial-condition combo box and the text boxes. getControls reads
 * the same controls back into those objects. The three transfer-mode radio handlers reuse one
 * label and text-box pair, so which RPEM field txtCCT shows depends on the checked mode.
 * btnLoadRPEM_Click reads initial conditions from a chosen file. The handlers and getControls rely
 * on the fields that SetControls assigns, so SetControls runs first.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Common;
using EVRALIX.EFDC;
using EVRALIX.Common;

namespace EVRALIX.EE
{
	/// <summary>
	/// frmWQRPEM is for editing the WQ RPEM.
	/// </summary>
	public partial class frmWQRPEM : frmBase
	{

		/// <summary>
		/// Method to set the control values.
		/// </summary>
		/// <param name="model">The active model.</param>
		/// <param name="rpem">A copy of the RPEM object.</param>
		public void SetControls(EFDC.Model model, EVRALIX.EFDC.RPEMModule rpem)
		{
			// A null model or WQ module returns before any field is stored, so the form keeps its
			// earlier state. rpem itself is read without a check, so callers pass a non-null
			// object.
			if (model == null || model.WQModule == null)
				return;
			// These three fields are what getControls and the event handlers later read and write.
			// Edits therefore land in the very RPEM object passed here.
			m_model = model;
			m_WQ = model.WQModule;
			RPEM = rpem;
			txtCellNum.Text = m_model.Grid.LC.ToString();
			txtRPEMCellNum.Text = RPEM.nRPEMCells.ToString();
			// Each flag checks a button only for the values 0 or 1. Any other value leaves both
			// buttons unchecked, and getControls then reads that back as 1. For example, ISRPEM =
			// 2 clears both buttons and is saved as 1.
			rbDoNotSimulateRootedPlant.Checked = m_WQ.ISRPEM == 0;
			rbSimulateRootedPlant.Checked = m_WQ.ISRPEM == 1;
			rbUseRPEMNutrient.Checked = RPEM.IRPEMWC == 0;
			rbDisableRPEMNutrient.Checked = RPEM.IRPEMWC == 1;
			rbEpiNotSimulate.Checked = RPEM.IRPEME == 0;
			rbEpGrow.Checked = RPEM.IRPEME == 1;
			rbUseRPEMSediment.Checked = RPEM.IRPEMSD == 0;
			rbDisableRPEMSediment.Checked = RPEM.IRPEMSD == 1;

			//Initial Conditions

			cbxICApproach.Items.Clear();
			// The item order must match INITRPEM: 0 means constant, 1 means the SIC file and 2
			// means the RST file. Setting SelectedIndex to a value outside -1..2 throws.
			cbxICApproach.Items.Add("Constant Initial Conditions");
			cbxICApproach.Items.Add("Spatially varying IC's - WQRPEMSIC.INP");
			cbxICApproach.Items.Add("Spatially varying IC's - WQRPEMRST.INP");
			cbxICApproach.SelectedIndex = RPEM.INITRPEM;
			txtDepthBelow.Text = RPEM.HRPEMIC.ToString();
			txtISCB.Text = RPEM.RPSO.ToString();
			txtIRCB.Text = RPEM.RPRO.ToString();
			txtIECB.Text = RPEM.RPEO.ToString();
			txtIDCB.Text = RPEM.RPDO.ToString();
			txtNH4.Text = RPEM.SMNH4.ToString();
			txtN03.Text = RPEM.SMNO3.ToString();
			txtP04.Text = RPEM.SMPO4.ToString();
			// The PolyFile path shown here matters later: getControls upgrades a constant IC
			// choice to 1 when this path names an existing file.
			txtChooseFile.Text = RPEM.PolyFile;

			// Shoot Grow Parameters
			txtMaxGrowthRate.Text = RPEM.PMRPS.ToString();
			txtFracPT2Root.Text = RPEM.FPRPR.ToString();
			txtMaxRRate.Text = RPEM.RMRPS.ToString();
			txtNonRLostRate.Text = RPEM.rLRPS.ToString();
			txtFractionNonRL2D.Text = RPEM.FRPSD.ToString();
			txtNPHS.Text = RPEM.rKHNPRPS.ToString();
			txtSSS.Text = RPEM.rKSH.ToString();
			txtConstantIrradiance.Text = RPEM.rKHI.ToString();
			txtMaxLightOSG.Text = RPEM.rISSOM.ToString();

			// Shoot Remin Parameters
			txtMaxRRateForPR.Text = RPEM.RMRPR.ToString();
			txtNonRLossRateForPR.Text = RPEM.rLRPR.ToString();
			txtLossRRateForPR.Text = RPEM.rLRPD.ToString();

			// Shoot Transer Rate
			switch (RPEM.iJRPRS)
			{
				// Checking a button raises its CheckedChanged handler, which relabels and fills
				// txtCCT. No handler runs if the button was already checked. An iJRPRS outside 0–2
				// matches no case and leaves the buttons as they were.
				case 0:
					rbxConstantRDLP.Checked = true;
					break;
				case 1:
					rbxObserved.Checked = true;
					break;
				case 2:
					rbLightDependent.Checked = true;
					break;
			}

			// Functions for Shoot Growth Rate
			txtNHSUFW.Text = RPEM.rKHNRPS.ToString();
			txtNHSUFB.Text = RPEM.rKHNRPR.ToString();
			txtPHSUFW.Text = RPEM.rKHPRPS.ToString();
			txtPHSUFB.Text = RPEM.rKHPRPR.ToString();
			txtNHSUW.Text = RPEM.rKHNRPE.ToString();
			txtPHSUW.Text = RPEM.rKHPRPE.ToString();

			// Shoot Carbon to Nutrient ratios
			txtPSOTCR.Text = RPEM.RPSOC.ToString();
			txtPSNTCR.Text = RPEM.RPSNC.ToString();
			txtPSPTCR.Text = RPEM.RPSPC.ToString();
			txtPRNTCR.Text = RPEM.RPRNC.ToString();
			txtPRPTCR.Text = RPEM.RPRPC.ToString();
			txtEOTCR.Text = RPEM.RPEOC.ToString();
			txtENTCR.Text = RPEM.RPENC.ToString();
			txtEPTCR.Text = RPEM.RPEPC.ToString();

			// Epiphytes Parameters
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

			// Load Shoot Factors
			SetShootFactorsControls();

			// Load Root Factors
			SetRootFactorsControls();


			// Load Epiphyte Factors
			SetEpiphyteFactorsControls();

			SetDetritusControls();

			// Shoot Fraction of NPP via Rapid Regeneration
			txtFRPRRPG1.Text = RPEM.FRPRRPG1.ToString();
			txtFRPRRPG2.Text = RPEM.FRPRRPG2.ToString();
			txtFRPRRPG3.Text = RPEM.FRPRRPG3.ToString();
			// The RPEM tab control is reset to its first page on every load.
			tabControlRPEM.SelectedIndex = 0;

			// && stops at the first false, so any later validations are skipped. tabControl1
			// returns to its first page only when all three return true.
			if (ValidateFactorDecay() && ValidateDataFactorRespiration() && ValidateG_Class())
			{
				tabControl1.SelectedIndex = 0;
			}
		}

		private void rbxConstantRDLP_CheckedChanged(object sender, EventArgs e)
		{
			// The label's width is read before and after the text change. The label is then moved
			// left by the difference, so its right edge stays beside the text box. For example,
			// with width 150 at X = 300 and a new width of 210, diff is 60 and X becomes 240; the
			// right edge stays at 450. If the width does not change with the text, diff is 0 and
			// the label stays put.
			int oldSize = lblCCT.Size.Width;
			lblCCT.Text = "Constant Carbon Transport:";
			int newSize = lblCCT.Size.Width;
			int diff = newSize - oldSize;
			lblCCT.Location = new System.Drawing.Point((lblCCT.Location.X - diff), lblCCT.Location.Y);
			// In constant mode, txtCCT holds rJRPRSC and the ratio row is hidden. getControls
			// reads only txtCCT back for this mode. None of the three handlers tests the sender's
			// Checked state, so each also runs when its button is unchecked.
			txtCCT.Text = RPEM.rJRPRSC.ToString();
			lblCCTUnit.Text = "(gC m²/d)";
			lblHSRSS.Visible = false;
			txtHSSolarRatio.Visible = false;
			lblHSRSSUnit.Visible = false;
		}

		private void rbxObserved_CheckedChanged(object sender, EventArgs e)
		{
			int oldSize = lblCCT.Size.Width;
			lblCCT.Text = "Carbon Transport Rate fn(observed):";
			int newSize = lblCCT.Size.Width;
			int diff = newSize - oldSize;
			lblCCT.Location = new System.Drawing.Point((lblCCT.Location.X - diff), lblCCT.Location.Y);
			// In observed mode, the same txtCCT / txtHSSolarRatio pair holds rKRPORS and ROSR
			// instead of the constant-mode field.
			txtCCT.Text = RPEM.rKRPORS.ToString();
			lblCCTUnit.Text = "(1/day)";
			lblHSRSS.Text = "Observed Carbon Ratio of Shoot to Root:";
			txtHSSolarRatio.Text = RPEM.ROSR.ToString();
			lblHSRSSUnit.Text = "";
			lblHSRSS.Visible = true;
			txtHSSolarRatio.Visible = true;
			lblHSRSSUnit.Visible = true;
		}

		private void rbLightDependent_CheckedChanged(object sender, EventArgs e)
		{
			int oldSize = lblCCT.Size.Width;
			lblCCT.Text = "Root to Shoot Transfer Rate for Light Dependence:";
			int newSize = lblCCT.Size.Width;
			int diff = newSize - oldSize;
			lblCCT.Location = new System.Drawing.Point((lblCCT.Location.X - diff), lblCCT.Location.Y);
			// In light-dependent mode, the shared pair holds rKRPRS and rISSS. Switching modes
			// overwrites the box text, so unsaved edits made under the previous mode are lost from
			// the boxes.
			txtCCT.Text = RPEM.rKRPRS.ToString();
			lblCCTUnit.Text = "";
			lblHSRSS.Text = "Half-Saturation Solar Ratio at Shoot Surface:";
			txtHSSolarRatio.Text = RPEM.rISSS.ToString();
			lblHSRSSUnit.Text = "";
			lblHSRSS.Visible = true;
			txtHSSolarRatio.Visible = true;
			lblHSRSSUnit.Visible = true;
		}

		private void btnLoadRPEM_Click(object sender, System.EventArgs e)
		{
			String				Path = "";
			// Index 0, constant initial conditions, skips the prompt and loads nothing. Indexes 1
			// and 2 differ only in the dialog's title and filter, and each passes its index on to
			// ReadFromICFile.
			if (cbxICApproach.SelectedIndex > 0)
			{
				// Warn the user before overwriting the existing fields with data from the loaded file
				DialogResult DialogResult = SystemHelpers.DialogService.Show("Are you sure you want to override existing RPEM IC Fields with new data?", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
				if (DialogResult == DialogResult.Yes)
				{
					if (cbxICApproach.SelectedIndex == 1)
					{
						// IC's selected from WQRPEMSIC.INP
						try
						{
							OpenFileDialog OpenFileDialog = new OpenFileDialog();
							OpenFileDialog.Title = "Load WQRPEMSIC.INP File. Select Source File:";
							OpenFileDialog.Filter = "WQ RPEM Initial Conditions File (wqrpemsic.inp)|wqrpemsic.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
							OpenFileDialog.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder(String.Empty);
							if (OpenFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								Path = OpenFileDialog.FileName;
								// The folder is taken up to the last backslash and the file name
								// is passed separately. For example, C:\run\wqrpemsic.inp gives
								// C:\run and wqrpemsic.inp. The working folder is saved only after
								// the read returns without throwing.
								EFDC.InputWQRPEM.ReadFromICFile(m_model, RPEM, Path.Substring(0, Path.LastIndexOf('\\')), System.IO.Path.GetFileName(OpenFileDialog.FileName), cbxICApproach.SelectedIndex);
								SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(OpenFileDialog.FileName));
							}
						}
						catch (Exception ex)
						{
							// Any exception, from the dialog or from the read, is shown in a stop
							// dialog and goes no further. Fields that the reader set before it
							// failed keep those values.
							SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
					}
					else
					{
						// IC's selected from WQRPEMRST.INP
						try
						{
							OpenFileDialog OpenFileDialog = new OpenFileDialog();
							OpenFileDialog.Title = "Load WQRPEMRST.INP File. Select Source File:";
							OpenFileDialog.Filter = "WQ RPEM Initial Conditions File (wqrpemrst.inp)|wqrpemrst.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
							OpenFileDialog.InitialDirectory = SystemHelpers.FolderSettings.GetWorkingFolder(String.Empty);
							if (OpenFileDialog.ShowDialog(this) == DialogResult.OK)
							{
								Path = OpenFileDialog.FileName;
								// This is the same read as the SIC branch, with index 2. The
								// reader receives the index, so the file name alone does not
								// choose the format.
								EFDC.InputWQRPEM.ReadFromICFile(m_model, RPEM, Path.Substring(0, Path.LastIndexOf('\\')), System.IO.Path.GetFileName(OpenFileDialog.FileName), cbxICApproach.SelectedIndex);
								SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(OpenFileDialog.FileName));
							}
						}
						catch (Exception ex)
						{
							SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
					}
				}
			}
		}


		private void getControls()
		{
			// Only the checked "do not simulate" button gives 0. Any other state gives 1,
			// including both buttons unchecked.
			m_WQ.ISRPEM = rbDoNotSimulateRootedPlant.Checked == true ? 0 : 1;
			RPEM.IRPEMWC = rbUseRPEMNutrient.Checked == true ? 0 : 1;
			RPEM.IRPEME = rbEpiNotSimulate.Checked == true ? 0 : 1;
			RPEM.IRPEMSD = rbUseRPEMSediment.Checked == true ? 0 : 1;

			// Initial Conditions
			RPEM.INITRPEM = cbxICApproach.SelectedIndex;
			// A constant IC choice is changed to 1 when txtChooseFile names an existing file. The
			// call at the end of this method still tests the combo box, not INITRPEM, so it runs
			// in that case too.
			if (RPEM.INITRPEM == 0)
			{
				if (System.IO.File.Exists(txtChooseFile.Text) == true)
					RPEM.INITRPEM = 1;
			}
			// float.TryParse writes 0 to its out field when parsing fails, so a blank or
			// unparsable box sets the field to 0 instead of keeping the old value. Parsing follows
			// the current culture's decimal separator.
			float.TryParse(txtDepthBelow.Text, out RPEM.HRPEMIC);
			float.TryParse(txtISCB.Text, out RPEM.RPSO);
			float.TryParse(txtIRCB.Text, out RPEM.RPRO);
			float.TryParse(txtIECB.Text, out RPEM.RPEO);
			float.TryParse(txtIDCB.Text, out RPEM.RPDO);
			float.TryParse(txtNH4.Text, out RPEM.SMNH4);
			float.TryParse(txtN03.Text, out RPEM.SMNO3);
			float.TryParse(txtP04.Text, out RPEM.SMPO4);
			RPEM.PolyFile = txtChooseFile.Text;

			// Shoot Grow Parameters
			float.TryParse(txtMaxGrowthRate.Text, out RPEM.PMRPS);
			float.TryParse(txtFracPT2Root.Text, out RPEM.FPRPR);
			float.TryParse(txtMaxRRate.Text, out RPEM.RMRPS);
			float.TryParse(txtNonRLostRate.Text, out RPEM.rLRPS);
			float.TryParse(txtFractionNonRL2D.Text, out RPEM.FRPSD);
			float.TryParse(txtNPHS.Text, out RPEM.rKHNPRPS);
			float.TryParse(txtSSS.Text, out RPEM.rKSH);
			float.TryParse(txtConstantIrradiance.Text, out RPEM.rKHI);
			float.TryParse(txtMaxLightOSG.Text, out RPEM.rISSOM);


			// Shoot Remin Parameters
			float.TryParse(txtMaxRRateForPR.Text, out RPEM.RMRPR);
			float.TryParse(txtNonRLossRateForPR.Text, out RPEM.rLRPR);
			float.TryParse(txtLossRRateForPR.Text, out RPEM.rLRPD);
			// Shoot Transfer Rate

			if (rbxConstantRDLP.Checked == true)
			{
				RPEM.iJRPRS = 0;
				float.TryParse(txtCCT.Text, out RPEM.rJRPRSC);
			}
			if (rbxObserved.Checked == true)
			{
				RPEM.iJRPRS = 1;
				float.TryParse(txtCCT.Text, out RPEM.rKRPORS);
				float.TryParse(txtHSSolarRatio.Text, out RPEM.ROSR);
			}
			if (rbLightDependent.Checked == true)
			{
				RPEM.iJRPRS = 2;
				float.TryParse(txtCCT.Text, out RPEM.rKRPRS);
				float.TryParse(txtHSSolarRatio.Text, out RPEM.rISSS);
			}

			// Functions for Shoot Growth Rate
			float.TryParse(txtNHSUFW.Text, out RPEM.rKHNRPS);
			float.TryParse(txtNHSUFB.Text, out RPEM.rKHNRPR);
			float.TryParse(txtPHSUFW.Text, out RPEM.rKHPRPS);
			float.TryParse(txtPHSUFB.Text, out RPEM.rKHPRPR);
			float.TryParse(txtNHSUW.Text, out RPEM.rKHNRPE);
			float.TryParse(txtPHSUW.Text, out RPEM.rKHPRPE);

			// Shoot Carbon to Nutrient ratios
			float.TryParse(txtPSOTCR.Text, out RPEM.RPSOC);
			float.TryParse(txtPSNTCR.Text, out RPEM.RPSNC);
			float.TryParse(txtPSPTCR.Text, out RPEM.RPSPC);
			float.TryParse(txtPRNTCR.Text, out RPEM.RPRNC);
			float.TryParse(txtPRPTCR.Text, out RPEM.RPRPC);
			float.TryParse(txtEOTCR.Text, out RPEM.RPEOC);
			float.TryParse(txtENTCR.Text, out RPEM.RPENC);
			float.TryParse(txtEPTCR.Text, out RPEM.RPEPC);

			// Epiphytes Parameters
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

			// Get Shoot Factors
			GetShootFactorsControls();

			// Get Root Factors
			GetRootFactorsControls();


			// Get Epiphyte Factors
			GetEpiphyteFactorsControls();

			GetDetritusControls();

			// Shoot Fraction of NPP via Rapid Regeneration
			float.TryParse(txtFRPRRPG1.Text, out RPEM.FRPRRPG1);
			float.TryParse(txtFRPRRPG2.Text, out RPEM.FRPRRPG2);
			float.TryParse(txtFRPRRPG3.Text, out RPEM.FRPRRPG3);

			// ReadFromICFile runs last, with an empty folder and file name and index 0. By this
			// point every field above has already been parsed into RPEM.
			if (cbxICApproach.SelectedIndex == 0)
				EFDC.InputWQRPEM.ReadFromICFile(m_model, RPEM, String.Empty, String.Empty, cbxICApproach.SelectedIndex);
		}


		/// <summary>
		/// Shoot fractions are read into RPEM; getControls calls this after the epiphyte
		/// parameters. As above, an unparsable box writes 0 over the stored fraction.
		/// </summary>
		private void GetShootFactorsControls()
		{
			// Fraction of Carbon via Rapid Refreactory
			float.TryParse(txtFCRrps.Text, out RPEM.FCRrps);
			float.TryParse(txtFCLrps.Text, out RPEM.FCLrps);
			float.TryParse(txtFCDrps.Text, out RPEM.FCDrps);

			// Fraction of Phosphorus
			float.TryParse(txtFPRrps.Text, out RPEM.FPRrps);
			float.TryParse(txtFPLrps.Text, out RPEM.FPLrps);
			float.TryParse(txtFPDrps.Text, out RPEM.FPDrps);
			float.TryParse(txtFPIrps.Text, out RPEM.FPIrps);

			// Fraction of Nitrogen
			float.TryParse(txtFNRrps.Text, out RPEM.FNRrps);
			float.TryParse(txtFNLrps.Text, out RPEM.FNLrps);
			float.TryParse(txtFNDrps.Text, out RPEM.FNDrps);
			float.TryParse(txtFNIrps.Text, out RPEM.FNIrps);

			// Fraction of Non-liable Carbon
			float.TryParse(txtFCRLrps.Text, out RPEM.FCRLrps);
			float.TryParse(txtFCLLrps.Text, out RPEM.FCLLrps);
			float.TryParse(txtFCDLrps.Text, out RPEM.FCDLrps);

			// Fraction of Non-liable Phosphorus
			float.TryParse(txtFPRLrps.Text, out RPEM.FPRLrps);
			float.TryParse(txtFPLLrps.Text, out RPEM.FPLLrps);
			float.TryParse(txtFPDLrps.Text, out RPEM.FPDLrps);
			float.TryParse(txtFPILrps.Text, out RPEM.FPILrps);

			// Fraction of Non-liable Nitrogen
			float.TryParse(txtFNRLrps.Text, out RPEM.FNRLrps);
			float.TryParse(txtFNLLrps.Text, out RPEM.FNLLrps);
			float.TryParse(txtFNDLrps.Text, out RPEM.FNDLrps);
			float.TryParse(txtFNILrps.Text, out RPEM.FNILrps);
		}

		/// <summary>
		/// Root fractions are read with the same parsing rule as the shoot set. Each box writes
		/// only its own same-named field, so the order of the groups here has no effect on the
		/// result.
		/// </summary>
		private void GetRootFactorsControls()
		{
			// Fraction of Carbon via Rapid Refreactory
			float.TryParse(txtFCRrpr.Text, out RPEM.FCRrpr);
			float.TryParse(txtFCLrpr.Text, out RPEM.FCLrpr);
			float.TryParse(txtFCDrpr.Text, out RPEM.FCDrpr);

			float.TryParse(txtFCRLrpr.Text, out RPEM.FCRLrpr);
			float.TryParse(txtFCLLrpr.Text, out RPEM.FCLLrpr);
			float.TryParse(txtFCDLrpr.Text, out RPEM.FCDLrpr);
			// Fraction of Phosphorus via Rapid Refreactory
			float.TryParse(txtFPRrpr.Text, out RPEM.FPRrpr);
			float.TryParse(txtFPLrpr.Text, out RPEM.FPLrpr);
			float.TryParse(txtFPDrpr.Text, out RPEM.FPDrpr);
			float.TryParse(txtFPIrpr.Text, out RPEM.FPIrpr);

			float.TryParse(txtFPRLrpr.Text, out RPEM.FPRLrpr);
			float.TryParse(txtFPLLrpr.Text, out RPEM.FPLLrpr);
			float.TryParse(txtFPDLrpr.Text, out RPEM.FPDLrpr);
			float.TryParse(txtFPILrpr.Text, out RPEM.FPILrpr);
			// Fraction of Nitrogen via Rapid Refreactory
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
