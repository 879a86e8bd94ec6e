/*
 * Moves rooted-plant (RPEM) coefficients between the form's text boxes and the RPEM object, checks
 * the initial-condition inputs, and lets the user set per-cell initial conditions and a cell
 * subset. The Get methods parse box text into RPEM fields and the Set methods write those fields
 * back as text, one field per box. The interpolation buttons replace a whole per-cell array with
 * the dialog's results, then CheckRPEMIC marks every cell outside RPEM.IRPEM with -999. Browsing
 * polygon files rebuilds IRPEM and nRPEMCells from the grid cells whose centres fall inside any
 * Polyline3D, then reruns that masking so existing arrays match the new subset.
 */
#pragma warning disable CS8632
using System;
using System.Linq;
using System.Windows.Forms;


using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.IO;
using EVRALIX.Utilities;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC;
using SD = System.Drawing;

namespace EVRALIX.EE
{
	public partial class frmWQRPEM : frmBase
	{
		/// <summary>
		/// Each TryParse writes straight into an RPEM field through its out parameter, so a blank
		/// or unparsable box stores 0 rather than keeping the old value. Parsing uses the current
		/// culture, which matches the ToString calls in SetEpiphyteFactorsControls, so unedited
		/// boxes read back as the values they showed.
		/// </summary>
		private void GetEpiphyteFactorsControls()
		{
			_ = float.TryParse(txtFCRrpe.Text, out RPEM.FCRrpe);
			_ = float.TryParse(txtFCLrpe.Text, out RPEM.FCLrpe);
			_ = float.TryParse(txtFCDrpe.Text, out RPEM.FCDrpe);
			_ = float.TryParse(txtFCRLrpe.Text, out RPEM.FCRLrpe);
			_ = float.TryParse(txtFCLLrpe.Text, out RPEM.FCLLrpe);
			_ = float.TryParse(txtFCDLrpe.Text, out RPEM.FCDLrpe);
			_ = float.TryParse(txtFPRrpe.Text, out RPEM.FPRrpe);
			_ = float.TryParse(txtFPLrpe.Text, out RPEM.FPLrpe);
			_ = float.TryParse(txtFPDrpe.Text, out RPEM.FPDrpe);
			_ = float.TryParse(txtFPIrpe.Text, out RPEM.FPIrpe);
			_ = float.TryParse(txtFPRLrpe.Text, out RPEM.FPRLrpe);
			_ = float.TryParse(txtFPLLrpe.Text, out RPEM.FPLLrpe);
			_ = float.TryParse(txtFPDLrpe.Text, out RPEM.FPDLrpe);
			_ = float.TryParse(txtFPILrpe.Text, out RPEM.FPILrpe);
			_ = float.TryParse(txtFNRrpe.Text, out RPEM.FNRrpe);
			_ = float.TryParse(txtFNLrpe.Text, out RPEM.FNLrpe);
			_ = float.TryParse(txtFNDrpe.Text, out RPEM.FNDrpe);
			_ = float.TryParse(txtFNIrpe.Text, out RPEM.FNIrpe);
			_ = float.TryParse(txtFNRLrpe.Text, out RPEM.FNRLrpe);
			_ = float.TryParse(txtFNLLrpe.Text, out RPEM.FNLLrpe);
			_ = float.TryParse(txtFNDLrpe.Text, out RPEM.FNDLrpe);
			_ = float.TryParse(txtFNILrpe.Text, out RPEM.FNILrpe);
		}

		/// <summary>
		/// Reads the eleven detritus fields; unlike the other groups only the L-suffixed fields
		/// exist here. As above, a failed parse sets the field to 0.
		/// </summary>
		private void GetDetritusControls()
		{
			_ = float.TryParse(this.txtFCRLrpd.Text, out RPEM.FCRLrpd);
			_ = float.TryParse(this.txtFCLLrpd.Text, out RPEM.FCLLrpd);
			_ = float.TryParse(this.txtFCDLrpd.Text, out RPEM.FCDLrpd);
			_ = float.TryParse(this.txtFPRLrpd.Text, out RPEM.FPRLrpd);
			_ = float.TryParse(this.txtFPLLrpd.Text, out RPEM.FPLLrpd);
			_ = float.TryParse(this.txtFPDLrpd.Text, out RPEM.FPDLrpd);
			_ = float.TryParse(this.txtFPILrpd.Text, out RPEM.FPILrpd);
			_ = float.TryParse(this.txtFNRLrpd.Text, out RPEM.FNRLrpd);
			_ = float.TryParse(this.txtFNLLrpd.Text, out RPEM.FNLLrpd);
			_ = float.TryParse(this.txtFNDLrpd.Text, out RPEM.FNDLrpd);
			_ = float.TryParse(this.txtFNILrpd.Text, out RPEM.FNILrpd);
		}

		/// <summary>
		/// Fills the shoot boxes from RPEM in three groups of six, eight and eight fields. ToString
		/// uses the current culture, the same culture the parse side reads with.
		/// </summary>
		private void SetShootFactorsControls()
		{
			this.txtFCRrps.Text = RPEM.FCRrps.ToString();
			this.txtFCLrps.Text = RPEM.FCLrps.ToString();
			this.txtFCDrps.Text = RPEM.FCDrps.ToString();
			this.txtFCRLrps.Text = RPEM.FCRLrps.ToString();
			this.txtFCLLrps.Text = RPEM.FCLLrps.ToString();
			this.txtFCDLrps.Text = RPEM.FCDLrps.ToString();

			this.txtFPRrps.Text = RPEM.FPRrps.ToString();
			this.txtFPLrps.Text = RPEM.FPLrps.ToString();
			this.txtFPDrps.Text = RPEM.FPDrps.ToString();
			this.txtFPIrps.Text = RPEM.FPIrps.ToString();
			this.txtFPRLrps.Text = RPEM.FPRLrps.ToString();
			this.txtFPLLrps.Text = RPEM.FPLLrps.ToString();
			this.txtFPDLrps.Text = RPEM.FPDLrps.ToString();
			this.txtFPILrps.Text = RPEM.FPILrps.ToString();

			this.txtFNRrps.Text = RPEM.FNRrps.ToString();
			this.txtFNLrps.Text = RPEM.FNLrps.ToString();
			this.txtFNDrps.Text = RPEM.FNDrps.ToString();
			this.txtFNIrps.Text = RPEM.FNIrps.ToString();
			this.txtFNRLrps.Text = RPEM.FNRLrps.ToString();
			this.txtFNLLrps.Text = RPEM.FNLLrps.ToString();
			this.txtFNDLrps.Text = RPEM.FNDLrps.ToString();
			this.txtFNILrps.Text = RPEM.FNILrps.ToString();
		}

		/// <summary>
		/// Same layout as the shoot group, for the root fields.
		/// </summary>
		private void SetRootFactorsControls()
		{
			this.txtFCRrpr.Text = RPEM.FCRrpr.ToString();
			this.txtFCLrpr.Text = RPEM.FCLrpr.ToString();
			this.txtFCDrpr.Text = RPEM.FCDrpr.ToString();
			this.txtFCRLrpr.Text = RPEM.FCRLrpr.ToString();
			this.txtFCLLrpr.Text = RPEM.FCLLrpr.ToString();
			this.txtFCDLrpr.Text = RPEM.FCDLrpr.ToString();

			this.txtFPRrpr.Text = RPEM.FPRrpr.ToString();
			this.txtFPLrpr.Text = RPEM.FPLrpr.ToString();
			this.txtFPDrpr.Text = RPEM.FPDrpr.ToString();
			this.txtFPIrpr.Text = RPEM.FPIrpr.ToString();
			this.txtFPRLrpr.Text = RPEM.FPRLrpr.ToString();
			this.txtFPLLrpr.Text = RPEM.FPLLrpr.ToString();
			this.txtFPDLrpr.Text = RPEM.FPDLrpr.ToString();
			this.txtFPILrpr.Text = RPEM.FPILrpr.ToString();

			this.txtFNRrpr.Text = RPEM.FNRrpr.ToString();
			this.txtFNLrpr.Text = RPEM.FNLrpr.ToString();
			this.txtFNDrpr.Text = RPEM.FNDrpr.ToString();
			this.txtFNIrpr.Text = RPEM.FNIrpr.ToString();
			this.txtFNRLrpr.Text = RPEM.FNRLrpr.ToString();
			this.txtFNLLrpr.Text = RPEM.FNLLrpr.ToString();
			this.txtFNDLrpr.Text = RPEM.FNDLrpr.ToString();
			this.txtFNILrpr.Text = RPEM.FNILrpr.ToString();
		}

		/// <summary>
		/// Inverse of GetEpiphyteFactorsControls over the same 22 fields, so a Set followed by a
		/// Get leaves the values unchanged unless the user edits a box.
		/// </summary>
		private void SetEpiphyteFactorsControls()
		{
			txtFCRrpe.Text = RPEM.FCRrpe.ToString();
			txtFCLrpe.Text = RPEM.FCLrpe.ToString();
			txtFCDrpe.Text = RPEM.FCDrpe.ToString();
			txtFCRLrpe.Text = RPEM.FCRLrpe.ToString();
			txtFCLLrpe.Text = RPEM.FCLLrpe.ToString();
			txtFCDLrpe.Text = RPEM.FCDLrpe.ToString();

			txtFPRrpe.Text = RPEM.FPRrpe.ToString();
			txtFPLrpe.Text = RPEM.FPLrpe.ToString();
			txtFPDrpe.Text = RPEM.FPDrpe.ToString();
			txtFPIrpe.Text = RPEM.FPIrpe.ToString();
			txtFPRLrpe.Text = RPEM.FPRLrpe.ToString();
			txtFPLLrpe.Text = RPEM.FPLLrpe.ToString();
			txtFPDLrpe.Text = RPEM.FPDLrpe.ToString();
			txtFPILrpe.Text = RPEM.FPILrpe.ToString();

			txtFNRrpe.Text = RPEM.FNRrpe.ToString();
			txtFNLrpe.Text = RPEM.FNLrpe.ToString();
			txtFNDrpe.Text = RPEM.FNDrpe.ToString();
			txtFNIrpe.Text = RPEM.FNIrpe.ToString();
			txtFNRLrpe.Text = RPEM.FNRLrpe.ToString();
			txtFNLLrpe.Text = RPEM.FNLLrpe.ToString();
			txtFNDLrpe.Text = RPEM.FNDLrpe.ToString();
			txtFNILrpe.Text = RPEM.FNILrpe.ToString();
		}

		/// <summary>
		/// Inverse of GetDetritusControls over the same eleven fields.
		/// </summary>
		private void SetDetritusControls()
		{
			this.txtFCRLrpd.Text = RPEM.FCRLrpd.ToString();
			this.txtFCLLrpd.Text = RPEM.FCLLrpd.ToString();
			this.txtFCDLrpd.Text = RPEM.FCDLrpd.ToString();
			this.txtFPRLrpd.Text = RPEM.FPRLrpd.ToString();
			this.txtFPLLrpd.Text = RPEM.FPLLrpd.ToString();
			this.txtFPDLrpd.Text = RPEM.FPDLrpd.ToString();
			this.txtFPILrpd.Text = RPEM.FPILrpd.ToString();
			this.txtFNRLrpd.Text = RPEM.FNRLrpd.ToString();
			this.txtFNLLrpd.Text = RPEM.FNLLrpd.ToString();
			this.txtFNDLrpd.Text = RPEM.FNDLrpd.ToString();
			this.txtFNILrpd.Text = RPEM.FNILrpd.ToString();
		}

		/// <summary>
		/// Nothing is copied into RPEM unless ValidateData passes.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (ValidateData())
			{
				// QA_Check runs on the model before getControls, and OnRefreshData is raised only
				// after both, with null event arguments.
				InputWQRPEM.QA_Check(m_model);
				getControls();
				OnRefreshData?.Invoke(sender, null);
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				// Setting None keeps the modal form open so the user can correct the input after
				// the message.
				this.DialogResult = DialogResult.None;
				DialogService.Show("Invalid input data!", "Validation RPEM Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Masks the four initial-condition arrays to the selected subset, using each cell's ID
		/// minus one as the array index. Example: a cell with ID 5 gives index 4; if IRPEM lacks 4,
		/// all four arrays get -999 at index 4. Unused IRPEM slots hold -1 after a browse, and -1
		/// matches no index from an ID of 1 or more. Cells inside the subset keep their values, so
		/// this never restores a cell that was masked earlier.
		/// </summary>
		void CheckRPEMIC()
		{
			int cgn;
			for (int i=0; i < m_model.Grid.LC; i++)
			{
				cgn = m_model.Grid.Cells[i].ID- 1;
				if (!RPEM.IRPEM.Contains(cgn))
				{
					RPEM.RP_Shoot[cgn] = -999f;
					RPEM.RP_Root[cgn] = -999f;
					RPEM.RP_Epiphyte[cgn] = -999f;
					RPEM.RP_Detritus[cgn] = -999f;
				}
			}
		}

		/// <summary>
		/// On OK the whole shoot array is replaced by the dialog's results and then re-masked; any
		/// other result leaves RP_Shoot as it was.
		/// </summary>
		private void btnSetSCIC_Click(object sender, EventArgs e)
		{
			frmInterp2D frm = new frmInterp2D(m_model.Grid, RPEM.RP_Shoot);
			frm.Text = string.Format("{0}: {1} {2}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Shoot Carbon", lblShootCarbonICUnit.Text);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				RPEM.RP_Shoot = frm.Results;
				CheckRPEMIC();
			}
		}

		

		/// <summary>
		/// Same flow as the shoot button, for RP_Root.
		/// </summary>
		private void btnSRCI_Click(object sender, EventArgs e)
		{
			frmInterp2D frm = new frmInterp2D(m_model.Grid, RPEM.RP_Root);
			frm.Text = string.Format("{0}: {1} {2}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Root Carbon", lblRootCarbonICUnit.Text);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				RPEM.RP_Root = frm.Results;
				CheckRPEMIC();
			}
		}

		/// <summary>
		/// Same flow for RP_Epiphyte.
		/// </summary>
		private void btnSDCI_Click(object sender, EventArgs e)
		{
			frmInterp2D frm = new frmInterp2D(m_model.Grid, RPEM.RP_Epiphyte);
			frm.Text = string.Format("{0}: {1} {2}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Epiphyte Carbon", lblEpiphyteCarbonICUnit.Text);

			if (frm.ShowDialog() == DialogResult.OK)
			{
				RPEM.RP_Epiphyte = frm.Results;
				CheckRPEMIC();
			}
		}

		/// <summary>
		/// Same flow for RP_Detritus; the title's unit text comes from btnDetritisICUnit.
		/// </summary>
		private void btnSDeCI_Click(object sender, EventArgs e)
		{
			frmInterp2D frm = new frmInterp2D(m_model.Grid, RPEM.RP_Detritus);
			frm.Text = string.Format("{0}: {1} {2}", EVRALIX.EFDC.Constants.InterpolationFormTitle, "Detritis Carbon", btnDetritisICUnit.Text);
			EVRALIX.Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				RPEM.RP_Detritus = frm.Results;
				CheckRPEMIC();
			}
		}

		/// <summary>
		/// Browsing does nothing unless the subset check box is on.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			if (!cbxUseSubset.Checked)
				return;

			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Title = "Open Polygon File";
				dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
				dlg.FilterIndex = 1;
				dlg.Multiselect = true;
				dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(string.Empty);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// m_polygons is not cleared here, so layers loaded in earlier browses stay in
					// the list and are tested again with the new ones.
					foreach (string fileName in dlg.FileNames)
					{
						OverlayLayer rLayer = new OverlayLayer();
						rLayer.ReadFromFile(fileName, true);
						this.m_polygons.Add(rLayer);
					}

					EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
				}

				// The cell search runs whenever any layers are held, even if this dialog was
				// cancelled.
				if (m_polygons != null && m_polygons.Count > 0)
				{
					// count is both the number of cells found so far and the next free slot in
					// IRPEM.
					int count = 0;
					// Resetting the first LC slots to -1 drops indices left from an earlier
					// selection before the list is rebuilt.
					for (int it = 0; it < m_model.Grid.LC; it++)
					{
						// set default to -1
						RPEM.IRPEM[it] = -1;
					}
					foreach (OverlayLayer theLayer in this.m_polygons)
					{
						foreach (object theObject in theLayer.Objects)
						{
							// Only Polyline3D objects are tested; other overlay objects are
							// skipped.
							if (theObject is Polyline3D)
							{
								Polyline3D thePolyline = theObject as Polyline3D;
								for (int it = 0; it < m_model.Grid.LC; it++)
								{
									// Each cell centre is tested at z 0. Take(count) looks only at
									// filled slots, so a cell inside two overlapping polygons is
									// stored once. Example: cells with IDs 3 and 7 inside both of
									// two overlapping polygons give IRPEM [2, 6, -1, ...] and
									// count 2.
									if (PointInPolygon.CrossingsTest(new Point3D(m_model.Grid.Cells[it].Xc, m_model.Grid.Cells[it].Yc, 0.0),
																	 thePolyline.Points, false) == true
										&& !RPEM.IRPEM.Take(count).Contains(m_model.Grid.Cells[it].ID - 1))
									{
										RPEM.IRPEM[count] = m_model.Grid.Cells[it].ID - 1; // change to 0 based
										count++;
									}
								}
							}
						}
					}

					// The second number in the message is the count of loaded layers, each of
					// which may hold several polylines.
					RPEM.nRPEMCells = count;
					txtRPEMCellNum.Text = count.ToString();
					DialogService.Show(string.Format("Found {0} EFDC+ cells inside {1} polygons contained in the cell selection file", count, m_polygons.Count), EE_Config.ApplicationName());
					// Re-masks the initial-condition arrays so cells that just left the subset get
					// -999.
					CheckRPEMIC();
					txtChooseFile.Text = dlg.FileNames[0];
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Index 0 enables the uniform-value boxes and the subset controls; any other index enables
		/// the interpolation buttons instead. This handler does not check nRPEMCells before
		/// enabling those buttons.
		/// </summary>
		private void cbxICApproach_SelectedValueChanged(object sender, EventArgs e)
		{
			btnSetSCIC.Enabled = cbxICApproach.SelectedIndex != 0;
			btnSRCI.Enabled = cbxICApproach.SelectedIndex != 0;
			btnSDCI.Enabled = cbxICApproach.SelectedIndex != 0;
			btnDetritisICUnit.Enabled = cbxICApproach.SelectedIndex != 0;

			lblISCB.Enabled = cbxICApproach.SelectedIndex == 0;
			lblIRCB.Enabled = cbxICApproach.SelectedIndex == 0;
			lblIECB.Enabled = cbxICApproach.SelectedIndex == 0;	
			lblIDCB.Enabled = cbxICApproach.SelectedIndex == 0;
			
			txtISCB.Enabled = cbxICApproach.SelectedIndex == 0;
			txtIRCB.Enabled = cbxICApproach.SelectedIndex == 0;
			txtIECB.Enabled = cbxICApproach.SelectedIndex == 0;
			txtIDCB.Enabled = cbxICApproach.SelectedIndex == 0;

			cbxUseSubset.Enabled = cbxICApproach.SelectedIndex == 0;
			txtChooseFile.Enabled = cbxICApproach.SelectedIndex == 0;
			btnBrowse.Enabled = cbxICApproach.SelectedIndex == 0;

			lblRootPlants.Enabled =cbxICApproach.SelectedIndex == 0;
			txtDepthBelow.Enabled =cbxICApproach.SelectedIndex == 0;

			// The reminder appears on every value change while the subset is on and no cells are
			// selected.
			if (this.cbxUseSubset.Checked && RPEM.nRPEMCells < 1)
				DialogService.Show("You must set the RPEM cells before you can assign initial conditions.", EE_Config.ApplicationName());
		}

		/// <summary>
		/// With enable true the uniform-value boxes and subset controls turn on and btnLoadRPEM
		/// turns off. With enable false the interpolation buttons turn on only if at least one RPEM
		/// cell is set, so an empty subset cannot be interpolated.
		/// </summary>
		private void enableICControls(bool enable)
		{
			txtISCB.Enabled = enable;
			txtIRCB.Enabled = enable;
			txtIECB.Enabled = enable;
			txtIDCB.Enabled = enable;
			btnLoadRPEM.Enabled = !enable;
			btnSetSCIC.Enabled = !enable && RPEM.nRPEMCells > 0;
			btnSRCI.Enabled = !enable && RPEM.nRPEMCells > 0;
			btnSDCI.Enabled = !enable && RPEM.nRPEMCells > 0;
			btnDetritisICUnit.Enabled = !enable && RPEM.nRPEMCells > 0;
			cbxUseSubset.Enabled = enable;
			txtChooseFile.Enabled = enable;
			btnBrowse.Enabled = enable;
		}

		private void cbxICApproach_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The Focused check limits this to changes the user makes with the combo box focused;
			// a SelectedIndex set from code while another control has focus skips it.
			if(this.cbxICApproach.Focused)
				enableICControls(cbxICApproach.SelectedIndex == 0);
		}

		/// <summary>
		/// Blank boxes are accepted, and every check runs even after a failure, so each invalid box
		/// gets its own error mark and a valid box clears any mark left from an earlier run. Focus
		/// ends on the last invalid box. Example: "abc" in txtISCB and "x" in txtP04 mark both and
		/// leave focus on txtP04. Parsed values are thrown away.
		/// </summary>
		private bool ValidateRPEMIC()
		{
			bool isValid = true;
			int ivalue = 0;
			float svalue = 0f;
			if (this.txtISCB.Text.Trim() != "" && !float.TryParse(this.txtISCB.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblShootCarbonICUnit, "Initial Shoot Carbon Biomass is invalid.");
				this.txtISCB.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblShootCarbonICUnit, "");

			if (this.txtIRCB.Text.Trim() != "" && !float.TryParse(this.txtIRCB.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblRootCarbonICUnit, "Initial Root Carbon Biomass is invalid.");
				this.txtIRCB.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblRootCarbonICUnit, "");

			if (this.txtIECB.Text.Trim() != "" && !float.TryParse(this.txtIECB.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblEpiphyteCarbonICUnit, "Initial Epiphyte Carbon Biomass is invalid.");
				this.txtIECB.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblEpiphyteCarbonICUnit, "");

			if (this.txtIDCB.Text.Trim() != "" && !float.TryParse(this.txtIDCB.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblInitialDCB, "Initial Detritus Carbon Biomass is invalid.");
				this.txtIDCB.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblInitialDCB, "");

			if (this.txtNH4.Text.Trim() != "" && !float.TryParse(this.txtNH4.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblAmmonia, "Ammonia (NH4) is invalid.");
				txtNH4.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblAmmonia, "");

			if (this.txtN03.Text.Trim() != "" && !float.TryParse(this.txtN03.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblNitrate, "Nitrate (NO3) is invalid.");
				this.txtN03.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblNitrate, "");

			if (this.txtP04.Text.Trim() != "" && !float.TryParse(this.txtP04.Text, out svalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.lblPhophate, "Phosphate (PO4) is invalid.");
				this.txtP04.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.lblPhophate, "");

			// This box must be a whole number, so "2.5" is rejected here although the float boxes
			// accept it. Its error mark goes on the text box itself rather than on a label.
			if (this.txtDepthBelow.Text.Trim() != "" && !int.TryParse(txtDepthBelow.Text, out ivalue))
			{
				this.tabControlRPEM.SelectedIndex = 1;
				this.errorProviderRPEM.SetError(this.txtDepthBelow, "Depth Below Which Rooted Plants Cannot Grow is invalid.");
				this.txtDepthBelow.Focus();
				isValid = false;
			}
			else
				this.errorProviderRPEM.SetError(this.txtDepthBelow, "");

			return isValid;
		}
	}
}
