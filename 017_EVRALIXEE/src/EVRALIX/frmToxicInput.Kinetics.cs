/*
 * Copies contaminant kinetics settings between the group-box text fields of the toxic input form
 * and the current m_toxClass record, and adjusts the sorption-related controls to the chosen
 * partitioning option. The Get and Set helpers walk the direct children of a group box, keep only
 * TextBoxes with a Tag, parse the Tag as an integer and switch on it to pick the model field, so
 * each Tag number stands for one field. GetBulkDecay moves values from the screen into m_toxClass,
 * while SetBulkDecay, SetVolatilization and SetBiodegradation move them back, so m_toxClass must
 * be assigned before any of them runs. Set_SorptionModel takes ISTOC from the checked sorption
 * radio button, rebinds the grids and enables or disables the carbon and initial-condition groups
 * to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;

namespace EVRALIX
{
    public partial class frmToxicInput : frmBase
    {
        void GetBulkDecay()
        {
            // The bulk-decay flag is stored first, and the rates below are copied whatever the
            // checkbox state.
            m_toxClass.UseBulkDecay = chkUseBulk.Checked;
            // Only direct children of the group box are visited, so a field inside a nested panel
            // would be skipped.
            foreach (Control ctrl in grbBulk_Decay.Controls)
            {
                // Labels and other untagged or non-TextBox controls fall through here, so only
                // tagged text fields reach the switch.
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    // A Tag that is not an integer leaves tag at 0, which lands in the default
                    // branch and is ignored.
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        // Tags 12 to 14 are the same numbers SetBulkDecay uses, so each field
                        // round-trips to one property: a box tagged "13" reads and writes
                        // DegradationBed.BulkRate.
                        case 12:
                            m_toxClass.DegradationWater.BulkRate = ctrl.Text.ParseTo<double>(0);
                            break;
                        case 13:
                            m_toxClass.DegradationBed.BulkRate = ctrl.Text.ParseTo<double>(0);
                            break;
                        case 14:
                            // Tag 14 holds a depth limit for bed decay, not a rate, even though it
                            // sits in the same group.
                            m_toxClass.DegradationBed.BulkMaxDepth = ctrl.Text.ParseTo<double>(0);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetBulkDecay()
        {
			// The checkbox is restored from the model, mirroring the first step of GetBulkDecay.
			chkUseBulk.Checked = m_toxClass.UseBulkDecay;
            foreach (Control ctrl in grbBulk_Decay.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case 12:
                            // double.ToString() formats with the current culture, so 0.05 shows as
                            // "0.05" on a dot-decimal system and "0,05" on a comma-decimal one.
                            ctrl.Text = m_toxClass.DegradationWater.BulkRate.ToString();
                            break;
                        case 13:
                            ctrl.Text = m_toxClass.DegradationBed.BulkRate.ToString();
                            break;
                        case 14:
                            ctrl.Text = m_toxClass.DegradationBed.BulkMaxDepth.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetVolatilization()
        {
            // The selection is restored from KL_Opt, the reverse of GetVolatilization's cast.
            cbxVolatile.SelectedIndex = (int)m_toxClass.Volatilization.KL_Opt;
            // Tags 22 to 26 map the volatilization fields; the option index above is set before
            // the text fields and does not depend on them.
            foreach (Control ctrl in grbVolatilization.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case 22:
                            ctrl.Text = m_toxClass.Volatilization.TempCoeff.ToString();
                            break;
                        case 23:
                            ctrl.Text = m_toxClass.Volatilization.MolecularWeight.ToString();
                            break;
                        case 24:
                            ctrl.Text = m_toxClass.Volatilization.HenrysConstant.ToString();
                            break;
                        case 25:
                            ctrl.Text = m_toxClass.Volatilization.AtmosphericCon.ToString();
                            break;
                        case 26:
                            ctrl.Text = m_toxClass.Volatilization.Multiplier.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetBiodegradation()
        {
			// Biodegradation tags run 15 to 21 and alternate between bed and water: 15 is bed max
			// depth, then 16, 18 and 20 are bed rate, temperature coefficient and reference
			// temperature, while 17, 19 and 21 are the matching water values.
			chkUseBio.Checked = m_toxClass.UseBioDecay;
            foreach (Control ctrl in grbBiodegradation.Controls)
            {
                if (ctrl is TextBox && ctrl.Tag != null)
                {
                    int tag = 0;
                    int.TryParse(ctrl.Tag.ToString(), out tag); //tag is just string representation of integer assigned
                    switch (tag)
                    {
                        case 15:
                            ctrl.Text = m_toxClass.DegradationBed.BioMaxDepth.ToString();
                            break;
                        case 16:
                            ctrl.Text = m_toxClass.DegradationBed.BioRate.ToString();
                            break;
                        case 17:
                            ctrl.Text = m_toxClass.DegradationWater.BioRate.ToString();
                            break;
                        case 18:
                            ctrl.Text = m_toxClass.DegradationBed.BioTempCoeff.ToString();
                            break;
                        case 19:
                            ctrl.Text = m_toxClass.DegradationWater.BioTempCoeff.ToString();
                            break;
                        case 20:
                            ctrl.Text = m_toxClass.DegradationBed.BioReferenceTemp.ToString();
                            break;
                        case 21:
                            ctrl.Text = m_toxClass.DegradationWater.BioReferenceTemp.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        void SetToolTips()
        {
            // A new ToolTip instance is created on each call, and the texts below are attached to
            // it rather than to the form's toolTip1 field.
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(rdbKd, "2 Phase partitioning.");
            toolTip1.SetToolTip(rdbfPOC, "2 Phase partitioning. No DOC component. POC is based on fPOC per sediment class.");
            toolTip1.SetToolTip(rdbDOC_POC, "3 Phase partitioning. POC is based on input POC (not fPOC based).");
            toolTip1.SetToolTip(rdbDOCfPOC, "3 Phase partitioning. POC is based on fPOC  per sediment class.");
            toolTip1.SetToolTip(btnAll, "Set all of the contaminants to the same sorption and IC options as currently selected.");
            toolTip1.SetToolTip(tbxBedIC, "A spatially constant sediment bed concentration in ug/L");
            toolTip1.SetToolTip(tbxWCIC, "A spatially constant water column concentration in ug/L");

            toolTip1.SetToolTip(rdbWCDOC_Partialy_Vary, "Use the DOCW.INP file to assign Constant Time - Spatially Varying DOC.");
            toolTip1.SetToolTip(rdbWCDOCB_PartialyVary, "Use the DOCB.INP file to assign Constant Time - Spatially Varying DOC");

            //A constant value or spatially varying values via IPOCB and POCB will be used for POCB.
            //WC POC Partition coefficient will be computed from organic carbon partition coefficients and fPOCW.
            toolTip1.SetToolTip(rdbPOCPVary, "Spatially Varying POC using POCW.INP");
            toolTip1.SetToolTip(rdbPOCPVaryfPOC, "Spatially Varying POC uinsg WC Seds & Constant fPOC by Class");
            toolTip1.SetToolTip(rdbPOCPwVaryfPOC, "Spatially Varying POC uinsg WC Seds & Spatially Varying fPOC from FPOCW.INP");
            toolTip1.SetToolTip(rdbPOCFunc, "You must modify EFDC+ subroutine SETFPOCB to set POC in the water column.");

            //A constant value or spatially varying values via IPOCW and POCW will be used for POCW. 
            //Bed POC Partition coefficient will be computed from organic carbon partition coefficients and fPOCW.
            toolTip1.SetToolTip(rdbPOCPVary, "Spatially Varying POC using POCB.INP");
            // SetToolTip on a control that already has text replaces it, so for rdbPOCPVary and
            // the next three buttons this ToolTip shows the bed-sediment wording set here.
            toolTip1.SetToolTip(rdbPOCPVaryfPOC, "Spatially Varying POC uinsg Bed Sediments & Constant fPOC by Class");
            toolTip1.SetToolTip(rdbPOCPwVaryfPOC, "Spatially Varying POC uinsg Bed Sediments & Spatially Varying fPOC from FPOCB.INP");
            toolTip1.SetToolTip(rdbPOCFunc, "Requires EFDC+ code modifications to subroutine SETFPOCB to set POC in the bed.");
            // The explicit this. reaches the form's toolTip1 field, which the local variable of
            // the same name would otherwise hide.
            this.toolTip1.SetToolTip(cbxToxic, "Type the name then press Enter to update");
        }

        private void tbxnToxics_TextChanged(object sender, EventArgs e)
        {
        }

        void Set_SorptionModel()
        {
            // Without a current contaminant there is nothing to update, so the controls are left
            // as they are.
            if (null == m_toxClass) return;
            foreach (Control ctrl in grbSorption.Controls)
            {
                // The first checked radio button in the sorption group sets ISTOC and stops the
                // loop; if none is checked, ISTOC keeps its previous value.
                if (ctrl is RadioButton && ((RadioButton)ctrl).Checked)
                {
                    m_toxClass.Partitioning.ISTOC = Utilities.ParseInt(ctrl.Tag.ToString(), m_toxClass.Partitioning.ISTOC, "");
                    break;
                }
            }
            // The first grid is rebound for every ISTOC, while the second grid is bound only for
            // the options that show it.
            BindDgvToxic_0();
            // Resulting states: ISTOC 0 hides the second grid, enables the initial-condition
            // groups and disables DOC and POC; 1 hides the grid, disables the initial-condition
            // groups and enables DOC and POC; 2 shows the grid, enables the initial-condition
            // groups and DOC and disables POC; 3 or more shows the grid and enables only the
            // initial-condition groups.
            if (m_toxClass.Partitioning.ISTOC > 1)
            {
                dgvToxic_1.Visible = true;
                BindDgvToxic_1();
                grbParICWC.Enabled = true;
                grbParICB.Enabled = true;
            }
            else if (m_toxClass.Partitioning.ISTOC == 0)
            {
                dgvToxic_1.Visible = false;
                grbParICWC.Enabled = true;
                grbParICB.Enabled = true;
            }
            else
            {
                dgvToxic_1.Visible = false;
                grbParICWC.Enabled = false;
                grbParICB.Enabled = false;
            }
            // DOC inputs for the water column and the bed are enabled only for ISTOC 1 and 2,
            // matching the options whose tooltips describe three-phase partitioning.
            foreach (Control ctrl in grbDOCwc.Controls)
            {
                if (m_toxClass.Partitioning.ISTOC == 1 || m_toxClass.Partitioning.ISTOC == 2)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
            foreach (Control ctrl in grbDOCbed.Controls)
            {
                if (m_toxClass.Partitioning.ISTOC == 1 || m_toxClass.Partitioning.ISTOC == 2)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
            // POC inputs are enabled only for ISTOC 1, so any other option greys out every control
            // in both POC groups.
            foreach (Control ctrl in grbPOCwc.Controls)
            {
                if (m_toxClass.Partitioning.ISTOC == 1)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }

            // The bed POC group follows the same rule as the water-column group so the two always
            // share one enabled state.
            foreach (Control ctrl in grbPOCbed.Controls)
            {
                if (m_toxClass.Partitioning.ISTOC == 1)
                {
                    ctrl.Enabled = true;
                }
                else
                {
                    ctrl.Enabled = false;
                }
            }
        }

    }
}
