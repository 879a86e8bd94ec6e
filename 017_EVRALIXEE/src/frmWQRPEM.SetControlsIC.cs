/*
 * Moves RPEM settings between this form's text boxes and the RPEM fields, and manages the per-cell
 * initial-condition arrays. The Get methods parse text into fields and the Set methods write
 * fields back as text. The polygon browse handler builds the list of RPEM cells (RPEM.IRPEM and
 * RPEM.nRPEMCells). Each interpolation handler replaces one of four per-cell arrays, then
 * CheckRPEMIC sets every cell outside that list to -999. The approach combo box switches between
 * constant inputs and interpolation, and OK validates, runs the QA check, copies the controls and
 * raises OnRefreshData.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Water Quality>>RPEM
    /// </summary>
    public partial class frmWQRPEM : EVRALIX.Common.frmBase
    {
        #region RPEM fuctions
        /// <summary>
        /// Copies the epiphyte ratio boxes into RPEM. float.TryParse always assigns its out target,
        /// so blank or unparsable text such as "abc" sets the field to 0 rather than leaving its
        /// old value. Parsing uses the current culture, which matches the ToString calls in
        /// SetEpiphyteFactorsControls, so values written by that method read back unchanged.
        /// </summary>
        private void GetEpiphyteFactorsControls()
        {
            float.TryParse(this.txtFCRrpe.Text, out RPEM.FCRrpe);
            float.TryParse(this.txtFCLrpe.Text, out RPEM.FCLrpe);
            float.TryParse(this.txtFCDrpe.Text, out RPEM.FCDrpe);
            float.TryParse(this.txtFCRLrpe.Text, out RPEM.FCRLrpe);
            float.TryParse(this.txtFCLLrpe.Text, out RPEM.FCLLrpe);
            float.TryParse(this.txtFCDLrpe.Text, out RPEM.FCDLrpe);

            float.TryParse(this.txtFPRrpe.Text, out RPEM.FPRrpe);
            float.TryParse(this.txtFPLrpe.Text, out RPEM.FPLrpe);
            float.TryParse(this.txtFPDrpe.Text, out RPEM.FPDrpe);
            float.TryParse(this.txtFPIrpe.Text, out RPEM.FPIrpe);
            float.TryParse(this.txtFPRLrpe.Text, out RPEM.FPRLrpe);
            float.TryParse(this.txtFPLLrpe.Text, out RPEM.FPLLrpe);
            float.TryParse(this.txtFPDLrpe.Text, out RPEM.FPDLrpe);
            float.TryParse(this.txtFPILrpe.Text, out RPEM.FPILrpe);

            float.TryParse(this.txtFNRrpe.Text, out RPEM.FNRrpe);
            float.TryParse(this.txtFNLrpe.Text, out RPEM.FNLrpe);
            float.TryParse(this.txtFNDrpe.Text, out RPEM.FNDrpe);
            float.TryParse(this.txtFNIrpe.Text, out RPEM.FNIrpe);
            float.TryParse(this.txtFNRLrpe.Text, out RPEM.FNRLrpe);
            float.TryParse(this.txtFNLLrpe.Text, out RPEM.FNLLrpe);
            float.TryParse(this.txtFNDLrpe.Text, out RPEM.FNDLrpe);
            float.TryParse(this.txtFNILrpe.Text, out RPEM.FNILrpe);
        }

        /// <summary>
        /// Reads only the eleven L-suffixed detritus ratios. As with the epiphyte method, any box
        /// that fails to parse sets its field to 0.
        /// </summary>
        private void GetDetritusControls()
        {
            float.TryParse(this.txtFCRLrpd.Text, out RPEM.FCRLrpd);
            float.TryParse(this.txtFCLLrpd.Text, out RPEM.FCLLrpd);
            float.TryParse(this.txtFCDLrpd.Text, out RPEM.FCDLrpd);

            float.TryParse(this.txtFPRLrpd.Text, out RPEM.FPRLrpd);
            float.TryParse(this.txtFPLLrpd.Text, out RPEM.FPLLrpd);
            float.TryParse(this.txtFPDLrpd.Text, out RPEM.FPDLrpd);
            float.TryParse(this.txtFPILrpd.Text, out RPEM.FPILrpd);

            float.TryParse(this.txtFNRLrpd.Text, out RPEM.FNRLrpd);
            float.TryParse(this.txtFNLLrpd.Text, out RPEM.FNLLrpd);
            float.TryParse(this.txtFNDLrpd.Text, out RPEM.FNDLrpd);
            float.TryParse(this.txtFNILrpd.Text, out RPEM.FNILrpd);
        }

        /// <summary>
        /// Shows the shoot ratios with float.ToString in the current culture. In a culture that
        /// uses a comma decimal separator, 0.5 appears as "0,5", and float.TryParse in that same
        /// culture reads it back as 0.5.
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
        /// Fills the root ratio boxes in the same layout and culture as the shoot boxes.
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
        /// Reverse of GetEpiphyteFactorsControls over the same 22 boxes, so a value shown here and
        /// read back unchanged keeps its float value.
        /// </summary>
        private void SetEpiphyteFactorsControls()
        {
            this.txtFCRrpe.Text = RPEM.FCRrpe.ToString();
            this.txtFCLrpe.Text = RPEM.FCLrpe.ToString();
            this.txtFCDrpe.Text = RPEM.FCDrpe.ToString();
            this.txtFCRLrpe.Text = RPEM.FCRLrpe.ToString();
            this.txtFCLLrpe.Text = RPEM.FCLLrpe.ToString();
            this.txtFCDLrpe.Text = RPEM.FCDLrpe.ToString();

            this.txtFPRrpe.Text = RPEM.FPRrpe.ToString();
            this.txtFPLrpe.Text = RPEM.FPLrpe.ToString();
            this.txtFPDrpe.Text = RPEM.FPDrpe.ToString();
            this.txtFPIrpe.Text = RPEM.FPIrpe.ToString();
            this.txtFPRLrpe.Text = RPEM.FPRLrpe.ToString();
            this.txtFPLLrpe.Text = RPEM.FPLLrpe.ToString();
            this.txtFPDLrpe.Text = RPEM.FPDLrpe.ToString();
            this.txtFPILrpe.Text = RPEM.FPILrpe.ToString();

            this.txtFNRrpe.Text = RPEM.FNRrpe.ToString();
            this.txtFNLrpe.Text = RPEM.FNLrpe.ToString();
            this.txtFNDrpe.Text = RPEM.FNDrpe.ToString();
            this.txtFNIrpe.Text = RPEM.FNIrpe.ToString();
            this.txtFNRLrpe.Text = RPEM.FNRLrpe.ToString();
            this.txtFNLLrpe.Text = RPEM.FNLLrpe.ToString();
            this.txtFNDLrpe.Text = RPEM.FNDLrpe.ToString();
            this.txtFNILrpe.Text = RPEM.FNILrpe.ToString();
        }

        /// <summary>
        /// Writes the eleven detritus ratios read by GetDetritusControls.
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
        #endregion

        /// <summary>
        /// Validation comes first, so QA_Check, getControls and the refresh event run only on input
        /// that passed. QA_Check is given m_model before getControls copies the control values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ValidateData()) {
                InputWQRPEM.QA_Check(this.m_model);
                getControls(); //update the WAS and the control
                this.OnRefreshData?.Invoke(sender, null);
                this.DialogResult = DialogResult.OK;
            } else {
                // Setting DialogResult to None keeps the modal form open so the user can correct
                // the flagged fields.
                this.DialogResult = DialogResult.None;
                DialogService.Show("Invalid input data!", "Validation RPEM Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps initial-condition values only for cells in the RPEM list. Grid IDs are 1-based and
        /// the arrays are 0-based, so a cell with ID 5 uses index 4. If IRPEM does not contain 4,
        /// all four arrays get -999 at index 4. Cells in the list are left untouched. Contains is a
        /// linear search, so the cost grows with LC times the length of IRPEM.
        /// </summary>
        private void CheckRPEMIC()
        {
            //Check RP_Shoot in case that RP_Shoot for RPEM cells is overwritted
            int cellIndex;
            for (int n = 0; n < this.m_model.Grid.LC; n++)
            {
                cellIndex = this.m_model.Grid.Cells[n].ID - 1;
                // Unused IRPEM slots hold -1 after the browse handler runs, and -1 never equals a
                // cell index, so those slots never keep a cell.
                if (RPEM.IRPEM.Contains(cellIndex) == false)
                {
                    RPEM.RP_Shoot[cellIndex] = -999;
                    RPEM.RP_Root[cellIndex] = -999;
                    RPEM.RP_Epiphyte[cellIndex] = -999;
                    RPEM.RP_Detritus[cellIndex] = -999;
                }
            }
        }

        /// <summary>
        /// The interpolation dialog starts from the current RP_Shoot values. Its title joins the
        /// shared title constant, the quantity name and the unit label text.
        /// </summary>
        private void btnSetSCIC_Click(object sender, EventArgs e)
        {
            frmInterp2D frm = new frmInterp2D(this.m_model.Grid, RPEM.RP_Shoot);
            frm.Text = $"{Constants.InterpolationFormTitle}: {"Shoot Carbon"} {this.lblShootCarbonICUnit.Text}";
            Utilities.SetControlCenter(this, frm);
            DialogResult dr = frm.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // The whole array is replaced by the dialog's results. CheckRPEMIC then resets any
                // value the interpolation placed outside the RPEM cells back to -999.
                RPEM.RP_Shoot = frm.Results;
                CheckRPEMIC();
            }
        }

        /// <summary>
        /// Same flow as the shoot handler, applied to RP_Root.
        /// </summary>
        private void btnSRCI_Click(object sender, EventArgs e)
        {
            frmInterp2D frm = new frmInterp2D(this.m_model.Grid, RPEM.RP_Root);
            frm.Text = $"{Constants.InterpolationFormTitle}: {"Root Carbon"} {this.lblRootCarbonICUnit.Text}";
            Utilities.SetControlCenter(this, frm);
            DialogResult dr = frm.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                RPEM.RP_Root = frm.Results;
                CheckRPEMIC();
            }
        }

        /// <summary>
        /// Same flow for RP_Epiphyte, except that the dialog is shown without an owner and is not
        /// centred on this form.
        /// </summary>
        private void btnSDCI_Click(object sender, EventArgs e)
        {
            frmInterp2D frm = new frmInterp2D(this.m_model.Grid, RPEM.RP_Epiphyte);
            frm.Text = $"{Constants.InterpolationFormTitle}: {"Epiphyte Carbon"} {this.lblEpiphyteCarbonICUnit.Text}";
            if (frm.ShowDialog() == DialogResult.OK)
            {
                RPEM.RP_Epiphyte = frm.Results;
                CheckRPEMIC();
            }
        }

        /// <summary>
        /// Same flow for RP_Detritus. The unit in the title is taken from the btnDetritisICUnit
        /// control's text.
        /// </summary>
        private void btnSDeCI_Click(object sender, EventArgs e)
        {
            frmInterp2D frm = new frmInterp2D(this.m_model.Grid, RPEM.RP_Detritus);
            frm.Text = $"{Constants.InterpolationFormTitle}: {"Detritis Carbon"} {this.btnDetritisICUnit.Text}";
            Utilities.SetControlCenter(this, frm);
            DialogResult dr = frm.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                RPEM.RP_Detritus = frm.Results;
                CheckRPEMIC();
            }
        }

        /// <summary>
        /// Does nothing unless the subset box is checked. Selected polygon files are appended to
        /// m_polygons, which is not cleared, so layers build up over repeated clicks.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (this.cbxUseSubset.Checked == false)
                return;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Polygon File";
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                dlg.FilterIndex = 1;
                dlg.Multiselect = true;
                dlg.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                // When the user confirms, every chosen file is read into its own OverlayLayer. The
                // working folder is then set to the directory of dlg.FileName, the first selected
                // file.
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    foreach (var item in dlg.FileNames)
                    {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(item, true);
                        this.m_polygons.Add(layer);
                    }

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }

                // This rebuild runs whenever m_polygons holds layers, even if the dialog was
                // cancelled. A cancel therefore rebuilds the cell list from the layers loaded
                // earlier.
                if (this.m_polygons != null && this.m_polygons.Count > 0)
                {
                    int count = 0;
                    // isStored has one flag per grid cell, so a cell that lies inside several
                    // polygons is added only once. For example, with two overlapping polygons that
                    // both contain cell n, the second match is skipped.
                    bool[] isStored = new bool[m_model.Grid.LC];
                    for (int n = 0; n < m_model.Grid.LC; n++)
                    {
                        // Clears the first LC entries of IRPEM to -1, so IRPEM must hold at least
                        // LC elements. Entries from count onward remain -1 and match no cell in
                        // CheckRPEMIC.
                        RPEM.IRPEM[n] = -1;
                    }
                    foreach (var layer in m_polygons)
                    {
                        foreach (var item in layer.Objects)
                        {
                            //Only support 3D polygons so far
                            if (item is Polyline3D polyline3D)
                            {
                                for (int n = 0; n < m_model.Grid.LC; n++)
                                {
                                    // Tests the cell centre (Xc, Yc) at z = 0 against the
                                    // polygon's points with a crossings test. Entries are stored
                                    // in order of layer, then object, then cell number, each as a
                                    // 0-based ID - 1.
                                    if (PointInPolygon.CrossingsTest(new Point3D(m_model.Grid.Cells[n].Xc, m_model.Grid.Cells[n].Yc, 0), polyline3D.Points, false)
                                        && !isStored[n])
                                    {
                                        isStored[n] = true;
                                        RPEM.IRPEM[count] = m_model.Grid.Cells[n].ID - 1;
                                        // Each cell is counted once, even when it lies inside
                                        // more than one polygon.
                                        count++;
                                    }
                                }
                            }
                        }
                    }

                    // nRPEMCells records how many leading entries of IRPEM are valid.
                    // enableICControls and the approach handler depend on it being above 0.
                    RPEM.nRPEMCells = count;
                    txtRPEMCellNum.Text = count.ToString();
                    DialogService.Show($"Found {count} EFDC+ cells inside {m_polygons.Count} polygons contained in the cell selection file", EE_Config.ApplicationName());
                    CheckRPEMIC();
                    // The text box shows the first file from the current selection, when the
                    // dialog returned any.
                    if (dlg.FileNames.Length > 0)
                        txtChooseFile.Text = dlg.FileNames[0];
                }
            }
            catch (Exception ex)
            {
                // Read or test errors are only reported. Layers added before the failure stay in
                // m_polygons, and IRPEM may be only partly rebuilt.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Index 0 enables the constant-value boxes and the subset selection. Any other index
        /// enables the interpolation buttons. The SelectedIndexChanged handler also sets several of
        /// these controls, so for controls set differently by the two handlers, the final state
        /// depends on which handler ran last.
        /// </summary>
        private void cbxICApproach_SelectedValueChanged(object sender, EventArgs e)
        {
            this.btnSetSCIC.Enabled = this.cbxICApproach.SelectedIndex != 0;
            this.btnSRCI.Enabled = this.cbxICApproach.SelectedIndex != 0;
            this.btnSDCI.Enabled = this.cbxICApproach.SelectedIndex != 0;
            this.btnDetritisICUnit.Enabled = this.cbxICApproach.SelectedIndex != 0;

            this.lblISCB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.lblIRCB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.lblIECB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.lblIDCB.Enabled = this.cbxICApproach.SelectedIndex == 0;

            this.txtISCB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.txtIRCB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.txtIECB.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.txtIDCB.Enabled = this.cbxICApproach.SelectedIndex == 0;

            this.cbxUseSubset.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.txtChooseFile.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.btnBrowse.Enabled = this.cbxICApproach.SelectedIndex == 0;
            this.lblRootPlants.Enabled = this.cbxICApproach.SelectedIndex == 0;

            this.txtDepthBelow.Enabled = this.cbxICApproach.SelectedIndex == 0;
            // This warning depends only on the subset box and the cell count, so it appears on
            // every value change, whichever approach is selected.
            if (this.cbxUseSubset.Checked && RPEM.nRPEMCells < 1)
                DialogService.Show("You must set the RPEM cells before you can assign initial conditions.", EE_Config.ApplicationName());
        }

        /// <summary>
        /// enable is true for the constant approach. The interpolation buttons turn on only when
        /// enable is false and at least one RPEM cell exists. The other three buttons copy
        /// btnSetSCIC's state, so they always match it.
        /// </summary>
        private void enableICControls(bool enable)
        {
            this.txtISCB.Enabled = enable;
            this.txtIRCB.Enabled = enable;
            this.txtIECB.Enabled = enable;
            this.txtIDCB.Enabled = enable;

            this.btnLoadRPEM.Enabled = !enable;
            this.btnSetSCIC.Enabled = !enable && RPEM.nRPEMCells > 0;
            this.btnSRCI.Enabled = this.btnSetSCIC.Enabled;
            this.btnSDCI.Enabled = this.btnSetSCIC.Enabled;
            this.btnDetritisICUnit.Enabled = this.btnSetSCIC.Enabled;

            this.cbxUseSubset.Enabled = enable;
            this.txtChooseFile.Enabled = enable;
            this.btnBrowse.Enabled = enable;
        }

        /// <summary>
        /// Runs only while the combo box has focus, so index changes made from code while focus is
        /// elsewhere do not call enableICControls.
        /// </summary>
        private void cbxICApproach_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxICApproach.Focused)
            {
                this.enableICControls(this.cbxICApproach.SelectedIndex == 0);
            }
        }

        /// <summary>
        /// Blank fields, after trimming, are accepted. A non-blank field must parse as a float, or
        /// as an int for the depth box, so "2.5" fails for depth. Every check runs, and a failure
        /// marks the error provider, switches to tab 1 and focuses the box, so focus ends on the
        /// last failing field. A passing field clears any error set on an earlier run. The parsed
        /// values are discarded.
        /// </summary>
        private bool ValidateRPEMIC()
        {
            bool result = true;
            int iParam;
            float fParam;

            if (txtISCB.Text.Trim() != "" && !float.TryParse(txtISCB.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblShootCarbonICUnit, "Initial Shoot Carbon Biomass is invalid.");
                this.txtISCB.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblShootCarbonICUnit, "");
            }

            if (txtIRCB.Text.Trim() != "" && !float.TryParse(txtIRCB.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblRootCarbonICUnit, "Initial Root Carbon Biomass is invalid.");
                this.txtIRCB.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblRootCarbonICUnit, "");
            }

            if (txtIECB.Text.Trim() != "" && !float.TryParse(txtIECB.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblEpiphyteCarbonICUnit, "Initial Epiphyte Carbon Biomass is invalid.");
                this.txtIECB.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblEpiphyteCarbonICUnit, "");
            }

            if (txtIDCB.Text.Trim() != "" && !float.TryParse(txtIDCB.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblInitialDCB, "Initial Detritus Carbon Biomass is invalid.");
                this.txtIDCB.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblInitialDCB, "");
            }

            if (txtNH4.Text.Trim() != "" && !float.TryParse(txtNH4.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblAmmonia, "Ammonia (NH4) is invalid.");
                this.txtNH4.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblAmmonia, "");
            }

            if (txtN03.Text.Trim() != "" && !float.TryParse(txtN03.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblNitrate, "Nitrate (NO3) is invalid.");
                this.txtN03.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblNitrate, "");
            }

            if (txtP04.Text.Trim() != "" && !float.TryParse(txtP04.Text, out fParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.lblPhophate, "Phosphate (PO4) is invalid.");
                this.txtP04.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.lblPhophate, "");
            }

            // Unlike the other checks, the depth error is attached to the text box itself rather
            // than to a label.
            if (txtDepthBelow.Text.Trim() != "" && !int.TryParse(txtDepthBelow.Text, out iParam))
            {
                this.tabControlRPEM.SelectedIndex = 1;
                this.errorProviderRPEM.SetError(this.txtDepthBelow, "Depth Below Which Rooted Plants Cannot Grow is invalid.");
                this.txtDepthBelow.Focus();
                result = false;
            }
            else
            {
                this.errorProviderRPEM.SetError(this.txtDepthBelow, "");
            }

            return result;
        }
    }
}
