/*
 * Handles the event logic of a sediment input form: help requests, bed-mechanics display toggles,
 * bedload exit enabling, grid key handling and a grain-size sorting helper. The assign-IC button
 * drives the main path. It validates each input group, copies control values into the model and
 * sediment objects in a fixed order, and runs a sediment transport check before writing class
 * counts to the model. It then opens the initial-condition dialog and reloads the form's controls
 * only if that dialog changed the model's layer or class counts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmSedORGInput : frmBase
    {

        #region txtKB events
        private void txtKB_Leave(object sender, System.EventArgs e)
        {
            // Running on Leave rather than on each keystroke means the value is applied only once
            // focus moves away, not while a partial entry is being typed.
            ChangeKB();
        }
        #endregion txtKB
        #region DataGridView methods

        #endregion
        #region HardBottom methods
        #endregion HardBottom methods

        #region gridSizes Stuff
        private void gridSizes_KeyDown(object sender, KeyEventArgs e)
        {
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSizes, null);
        }
        #endregion gridSizes Stuff

        private void label3_Click(object sender, EventArgs e)
        {

        }

        #region Help Events
        private void frmSedORGInput_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmSedORGInput_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from bubbling up to parent controls'
            // HelpRequested handlers.
            hlpevent.Handled = true;
        }
        #endregion

        private void chkBedload_CheckedChanged(object sender, EventArgs e)
        {
            // The exit option is usable only while bedload is both enabled and checked.
            chkBLExit.Enabled = chkBedload.Enabled && chkBedload.Checked;
        }

        private void cbBank_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acting only while the combo box has focus restricts this to user selections; index
            // changes made in code while focus is elsewhere are ignored.
            if (cbBank.Focused)
            {
                switch (cbBank.SelectedIndex)
                {
                    case (0):
                        break;
                    case (1)://non uniform bed
                        break;
                    case (2)://multi class
                        break;
                }
            }
        }

        private void btnAssignIC_Click(object sender, EventArgs e)
        {
            // The && chain stops at the first failing group. When any check fails, the copying
            // below is skipped, but the dialog still opens with the model's existing settings.
            if (ValidateGeneral() && ValidateCohesive() && ValidateNonCohesive() && ValidateMorph() && ValidateBedload() && ValidateBedProcess())
            {
                if (m_model == null)
                {
                    return;
                }
                // get setting before checking key dependencies (IC Setup is the first place that gets called with default settings so overwrite the settings here)
                if (GetControls_MajorSetting(true) == false)
                {
                    // A failed major-settings read returns before the dialog opens.
                    return;
                }
                Update_hsbNonConhesive();
                GetControls_General();
                GetControls_Cohesive();
                GetControls_NonCohSusp();
                GetControls_NonCohBedload();
                GetControls_MorphConsol();
                GetControls_BedProcesses();
                GetControls_IC();
                // If the class lists fail the transport check, nothing is written to the model and
                // the dialog is not shown.
                if (!m_sed.CheckSedimentTransport(_mCohesiveClasses.ClassList, _mNonCohesiveClasses.ClassList))
                {
                    return;
                }
                GetValues_Sed();
                m_sed.ClassMax = m_ClassMax;
                m_model.NSED = m_NSED;
                m_model.NSND = m_NSND;
                m_model.Parameters.ActivateQuantities();
            }

            // NOTE unlinke open event, this form should be shown with the current settings of the model - which on IC form open will be all the settings after validation.
            // put up the IC form
            frmIC_SedBed frm = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_ClassMax, null);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
            // The dialog may change the model's layer count or class counts, so comparing them
            // with the form's cached values decides whether the controls must be rebuilt.
            if (this.m_KB != m_model.KB || this.m_NSED != m_model.NSED || this.m_NSND != m_model.NSND)
            {
                SetControls(m_model);
            }
        }

        /// <summary>
        /// Ensures each sample's Passing values ascend. A sample whose first entry exceeds its last
        /// is re-sorted, so 100, 60, 20 becomes 20, 60, 100. Samples with null Data are skipped,
        /// and DoEvents lets the status text repaint before the loops run.
        /// </summary>
        private void SortByGrainsizes(EVRALIX.Common.ViewLayers.ScatterLayer layer)
        {
            tsslDescription.Text = "Arranging the grain size fractions";
            Application.DoEvents();
            for (int i = 0; i < layer.Count; i++)
            {
                BedCore pCore = (BedCore)layer.Objects[i];
                for (int j = 0; j < pCore.Count; j++)
                {
                    BedSample sample = pCore.Layers[j];
                    if (sample.Data != null)
                    {
                        if (sample.Data[0].Passing > sample.Data[sample.Count - 1].Passing)
                        {
                            sample.Data = sample.Data.OrderBy(x => x.Passing).ToList();
                        }
                    }
                }
            }
        }
        #region Bed Mechanics
        /// <summary>
        /// Constant porosity hides the three extra value boxes and their labels, while the other
        /// option shows them and relabels the porosity field.
        /// </summary>
        private void rdbBedMechanics0_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbBedMechanics0.Checked)
            {
                txtBedPorcDesc.Text = "Constant Porosity:";
                txtDepVR.Visible = false;
                txtDepVRDesc.Visible = false;
                txtCC.Visible = false;
                txtCCDesc.Visible = false;
                txtMinVR.Visible = false;
                txtMinVRDesc.Visible = false;
            }
            else
            {
                txtBedPorcDesc.Text = "Porosity of Depositing Non-Cohesives:";
                txtDepVR.Visible = true;
                txtDepVRDesc.Visible = true;
                txtCC.Visible = true;
                txtCCDesc.Visible = true;
                txtMinVR.Visible = true;
                txtMinVRDesc.Visible = true;
            }
        }

        private void rdbBedMechanics1_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share one handler because the layout depends only on whether the
            // first is checked.
            rdbBedMechanics0_CheckedChanged(sender, e);
        }
        #endregion

        /// <summary>
        /// Container components are released only on an explicit Dispose call, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
