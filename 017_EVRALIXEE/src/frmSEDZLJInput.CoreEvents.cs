/*
 * Handles the core initial-condition, grid, resize, focus and bed-map events of the SEDZLJ form.
 * Check boxes and radio buttons only switch Visible or Enabled on other controls. The browse
 * button stores a chosen path in tbxDSM and gates btnApply. The txtKB, txtNSXD and
 * deposition-limit handlers call ChangeKB, ChangeNSXD or DataValid.NumericTextValid on Enter or
 * Leave.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        #region  Core Interaction
        #endregion
     
        #region SEDFlume Initial Conditions

        private void chkVarBed_CheckedChanged(object sender, EventArgs e)
        {
            if (chkVarBed.Checked)
                grbCoreIC.Visible = true;
            else
                grbCoreIC.Visible = false;
        }

        private void rbnCoreIC1_CheckedChanged(object sender, EventArgs e)
        {
            bool state = false;
            // Option 1 hides the file selection controls. Any other choice shows them.
            if (this.rbnCoreIC1.Checked)
                state = false;
            else
                state = true;
            lblCore0.Visible = state;
            lblCore1.Visible = state;
            tbxDSM.Visible = state;
            btnBrowse.Visible = state;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileVarBedDialog = new OpenFileDialog();
                openFileVarBedDialog.Filter = "Polygon ID File (*.P2d)|*.p2d|All Files (*.*)|*.*";
                openFileVarBedDialog.Title = "Assigning SEDZLJ Core Numbers";
                openFileVarBedDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                // The dialog's result is not checked; a cancelled dialog leaves FileName empty, so
                // Apply just stays disabled.
                openFileVarBedDialog.ShowDialog(this);

                btnApply.Enabled = false;
                if (openFileVarBedDialog.FileName != "")
                {
                    tbxDSM.Text = openFileVarBedDialog.FileName;
                    // Apply is enabled only when the chosen file exists and the file-based option
                    // is selected.
                    btnApply.Enabled = (File.Exists(openFileVarBedDialog.FileName) && rbnCoreIC2.Checked);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or the file check are shown in a message box instead of
                // propagating.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region DataGrid Events

        private void dgvCore0_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Repaints only a strip half the header height. Its width grows by half of each column
            // from index 4, for m_NSXD columns, so m_NSXD 2 with two 80-wide columns adds 80.
            Rectangle rtheader = dgvCore0.DisplayRectangle;

            rtheader.Height = dgvCore0.ColumnHeadersHeight / 2;
            for (int i = 0; i < m_NSXD; i++)
                rtheader.Width += dgvCore0.Columns[i + 4].Width / 2;
            dgvCore0.Invalidate(rtheader);
        }


        private void dgvCore0_KeyDown(object sender, KeyEventArgs e)
        {
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvCore0, new DataTable());
        }

        #endregion

        private void frmSEDZLJInput_Resize(object sender, EventArgs e)
        {
            // Sizes are the containers minus fixed offsets. A grbSedBed of 800 by 500 gives
            // grbSedbedErosion 563 by 449, and dgvSed1, sized after it, 543 by 396.
            grbSedbedErosion.Size = new System.Drawing.Size(grbSedBed.Width - 237, grbSedBed.Height - 51);
            dgvSed1.Size = new System.Drawing.Size(grbSedbedErosion.Width - 20, grbSedbedErosion.Height - 53);

            grbSedCoreDef.Size = new System.Drawing.Size(tabSEDZLJ.Width - 14, tabSEDZLJ.Height - 62);

            grbCoreIC.Size = new System.Drawing.Size(tabSEDZLJ.Width - 33, tabSEDZLJ.Height - 50);
        }

        private void txtKB_KeyDown(object sender, KeyEventArgs e)
        {
            // txtKB_TextChanged sends null, so typing alone never calls ChangeKB; only Enter or
            // leaving the box does.
            if (e == null || e.KeyCode != Keys.Enter)
                return;
            ChangeKB();
        }

        private void tbxGenSed2_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike txtKB_KeyDown, this handler uses e without a null check, so only real key
            // events may reach it.
            if (e.KeyCode == Keys.Enter)
            {
                if (!DataValid.NumericTextValid(errSed, this.txtDepWCLimit, "Deposition Limit of Water Column Sediments is invalid.", null, -1, 0f, 1))
                    return;
                return;
            }
        }

        private void tbxGenSed2_Leave(object sender, EventArgs e)
        {
            if (!DataValid.NumericTextValid(errSed, this.txtDepWCLimit, "Deposition Limit of Water Column Sediments is invalid.", null, -1, 0f, 1))
                return;
        }

        private void txtNSXD_Leave(object sender, EventArgs e)
        {
            ChangeNSXD();
        }
        /// <summary>
        /// ChangeKB runs on every Leave, so the value is applied even without Enter.
        /// </summary>
        private void txtKB_Leave(object sender, EventArgs e)
        {
            ChangeKB();
        }

        #region BedArmoring
        private void chkBedMap_CheckedChanged(object sender, EventArgs e)
        {
            btnBedMap.Enabled = chkBedMap.Checked;
        }
        #endregion
    }

}
