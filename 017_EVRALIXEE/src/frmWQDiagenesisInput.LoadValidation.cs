/*
 * Reads, checks and stores the sediment diagenesis inputs entered on this form's tabs. Constant
 * flux values go into SD.WQC47 at the current time block and flux zone, and per-zone diagenesis
 * parameters go into the SD zone arrays. When a selector moves, the text boxes are saved under the
 * old index before the index changes, so each entry is kept for the block or zone it was typed
 * for. The three Validate methods check that non-empty boxes parse as numbers, mark each failure
 * with errorProviderSD and switch to the tab holding the field; ValidateData chains them. The
 * diagenesis zone selector's Tag holds the zone number whose values the boxes show, and the
 * zone-count handlers resize the arrays and the selector's range together.
 */
using EVRALIX.Common;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;


namespace  EVRALIX.EE
{
    public partial class frmWQDiagenesisInput : Form
    {


        /// <summary>
        /// Copies the seven flux text boxes and the block start time into SD for the block and zone
        /// indexed by currentBenTime and currentZone. Callers run it before changing either index,
        /// so the values land under the block and zone they were typed for. A box that does not
        /// parse stores 0, because float.TryParse and double.TryParse set the out value to 0 on
        /// failure.
        /// </summary>
        private void GetConstantSedimentFluxesRates()
        {
            // While m_binding is set, nothing is copied, so box text that is not yet current is
            // not written into SD.
            if (m_binding)
            {
                return;
            }

            if (IsFluxCellValid())
            {
                // First index of WQC47 is the quantity, in this order: phosphate 0, ammonia 1,
                // NO2-NO3 2, silica 3, COD 4, SOD 5, SOD temperature coefficient 6.
                float.TryParse(txtPhosphate.Text, out SD.WQC47[0, currentBenTime, currentZone]);
                float.TryParse(txtAmmoniaNitrogen.Text, out SD.WQC47[1, currentBenTime, currentZone]);
                float.TryParse(txtN02N03.Text, out SD.WQC47[2, currentBenTime, currentZone]);
                float.TryParse(txtSilica.Text, out SD.WQC47[3, currentBenTime, currentZone]);
                float.TryParse(txtCOD.Text, out SD.WQC47[4, currentBenTime, currentZone]);
                float.TryParse(txtSOD.Text, out SD.WQC47[5, currentBenTime, currentZone]);
                float.TryParse(txtSODTC.Text, out SD.WQC47[6, currentBenTime, currentZone]);
            }
            // The block time is stored only when the index lies inside BenTimes. With 3 blocks,
            // indices 0 to 2 are written and any other index is skipped.
            if (SD != null && SD.BenTimes != null && currentBenTime >= 0 && currentBenTime < SD.BenTimes.Length)
            {
                double.TryParse(txtBlockTime.Text, out SD.BenTimes[currentBenTime]);
            }

        }

        /// <summary>
        /// Saves the boxes under the old block index first, then switches. Only when the user has
        /// focus on the selector does the index change and the boxes reload; changes made from code
        /// still run the save but keep the same block.
        /// </summary>
        private void nudCurrentBenTime_ValueChanged(object sender, EventArgs e)
        {
            GetConstantSedimentFluxesRates();
            if (nudCurrentBenTime.Focused)
            {
                // The selector counts blocks from 1 and the arrays from 0, so a selector value of
                // 3 gives index 2.
                currentBenTime = (int)nudCurrentBenTime.Value - 1;
                SetFluxControls();
                // After the switch, the stored start times are checked for ascending order. A
                // warning is shown when they are out of order, but the new block stays selected.
                if (!checkArrSortAscending(SD.BenTimes))
                    DialogService.Show("Bad Block Time!  Block times must increase from block to block.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
            }
        }

        private void frm_WQDiagInput_Load(object sender, EventArgs e)
        {

        }

        private void cbxUseBenthicMH_CheckedChanged(object sender, EventArgs e)
        {
            // The benthic parameters button can be used only while the checkbox is ticked.
            btnBenthicMHP.Enabled = cbxUseBenthicMH.Checked;
        }

        private void txtZoneTotal_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter runs the same logic as leaving the box, so the total is applied
            // without moving focus.
            if (e.KeyCode == Keys.Enter)
            {
                txtZoneTotal_Leave(sender, e);
            }
        }

        private void txtBenTimeTotal_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter applies the time block count in the same way as leaving the box.
            if (e.KeyCode == Keys.Enter)
            {
                txtBenTimeTotal_Leave(sender, e);
            }
        }

        /// <summary>
        /// Works like the time block selector. The boxes are saved under the old zone, then
        /// currentZone and the controls change, but only when the user moved the selector.
        /// </summary>
        private void nudCurrentZone_ValueChanged(object sender, EventArgs e)
        {
            GetConstantSedimentFluxesRates();
            if (nudCurrentZone.Focused)
            {
                currentZone = (int)nudCurrentZone.Value - 1;
                SetFluxControls();
            }
        }

        /// <summary>
        /// Switches the zone shown in the diagenesis zone boxes. The previous zone number comes
        /// from Tag, not from Value, because Value already holds the new zone when this runs. If
        /// the boxes fail validation, the selector is put back on the previous zone.
        /// </summary>
        private void nudDiagenesisZone_ValueChanged(object sender, EventArgs e)
        {
            if (nudDiagenesisZone.Focused)
            {
                // Tag holds the 1-based zone shown before the change. If it does not parse, the
                // default 0 gives index -1.
                int previousIndex = EVRALIX.Common.Utilities.ParseInt(nudDiagenesisZone.Tag.ToString(), 0, "") - 1;
                int currentIndex = (int)nudDiagenesisZone.Value - 1;

                // Only ValidateDiagenesisZone is checked here; errors on other tabs do not block a
                // zone switch.
                if (ValidateDiagenesisZone())
                {

                    // Parameters are saved to the previous zone's slot, in the same field-to-array
                    // pairing that getZone uses. Example: moving from zone 2 to zone 3 writes
                    // index 1 and then reads index 2.
                    float.TryParse(txtDST.Text, out SD.Hsed[previousIndex]);
                    float.TryParse(txtSBR.Text, out SD.W2[previousIndex]);
                    float.TryParse(txtDCP.Text, out SD.Dd[previousIndex]);
                    float.TryParse(txtPMADC.Text, out SD.Dp[previousIndex]);
                    float.TryParse(txtONV.Text, out SD.KNH4[previousIndex]);
                    float.TryParse(txtDVL1.Text, out SD.KNO31[previousIndex]);
                    float.TryParse(txtDVL2.Text, out SD.KNO32[previousIndex]);
                    float.TryParse(txtPO4.Text, out SD.DP1PO4[previousIndex]);
                    float.TryParse(txtSODScalingFactor.Text, out SD.SODmult[previousIndex]);

                    // Tag moves to the new zone before the boxes reload, so the next change saves
                    // into the zone now displayed.
                    nudDiagenesisZone.Tag = nudDiagenesisZone.Value;

                    // Each array is read only if it exists and holds the new index; otherwise that
                    // box keeps its old text.
                    if (SD.Hsed != null && currentIndex < SD.Hsed.Length)
                    {
                        txtDST.Text = SD.Hsed[currentIndex].ToString();
                    }
                    if (SD.W2 != null && currentIndex < SD.W2.Length)
                    {
                        txtSBR.Text = SD.W2[currentIndex].ToString();
                    }
                    if (SD.Dd != null && currentIndex < SD.Dd.Length)
                    {
                        txtDCP.Text = SD.Dd[currentIndex].ToString();
                    }
                    if (SD.Dp != null && currentIndex < SD.Dp.Length)
                    {
                        txtPMADC.Text = SD.Dp[currentIndex].ToString();
                    }
                    if (SD.KNH4 != null && currentIndex < SD.KNH4.Length)
                    {
                        txtONV.Text = SD.KNH4[currentIndex].ToString();
                    }
                    if (SD.KNO31 != null && currentIndex < SD.KNO31.Length)
                    {
                        txtDVL1.Text = SD.KNO31[currentIndex].ToString();
                    }
                    if (SD.KNO32 != null && currentIndex < SD.KNO32.Length)
                    {
                        txtDVL2.Text = SD.KNO32[currentIndex].ToString();
                    }
                    if (SD.DP1PO4 != null && currentIndex < SD.DP1PO4.Length)
                    {
                        txtPO4.Text = SD.DP1PO4[currentIndex].ToString();
                    }
                    if (SD.SODmult != null && currentIndex < SD.SODmult.Length)
                    {
                        txtSODScalingFactor.Text = SD.SODmult[currentIndex].ToString();
                    }
                }
                else {
                    // The handler is detached while Value is reset, so putting the old zone back
                    // does not run this method again and save the invalid boxes.
                    nudDiagenesisZone.ValueChanged -= nudDiagenesisZone_ValueChanged;

                    // previousIndex is 0-based, so adding 1 gives the selector value. Example: Tag
                    // 2 restores Value 2.
                    nudDiagenesisZone.Value = previousIndex + 1; //revert 

                    nudDiagenesisZone.Tag = nudDiagenesisZone.Value;

                    nudDiagenesisZone.ValueChanged += nudDiagenesisZone_ValueChanged;

                }
            }
        }

        private void txtZoneTotal_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns true when the general constants tab is not in the tab control. Otherwise every
        /// visible box is checked in turn. Empty text is accepted, except for the time block count.
        /// Each failure selects tab 0, sets an error mark and moves focus, and checking goes on, so
        /// all bad fields are marked and focus ends on the last one.
        /// </summary>
        private bool ValidateConstantGeneral()
        {
            if (!tabControlDiagOpt.Controls.Contains(tabPageConstantGeneral))
            {
                return true;
            }
            bool retVal = true;
            float ifloat = 0;
            int iint = 0;
            // The count is parsed as a float and must be at least 2. Empty text leaves ifloat at
            // 0, so it fails with the "greater than 1" message; "1.5" parses but also fails, and
            // "2" passes.
            if (txtBenTimeTotal.Visible)
            {
                if (txtBenTimeTotal.Text.Trim() != "" && !float.TryParse(txtBenTimeTotal.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(txtBenTimeTotal, "# of Times is invalid.");
                    txtBenTimeTotal.Focus();
                    retVal = false;
                }
                else if (ifloat < 2)
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(txtBenTimeTotal, "# of Times should be greater than 1");
                    txtBenTimeTotal.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(txtBenTimeTotal, "");
                }
            }
            if (txtPhosphate.Visible)
            {
                if (txtPhosphate.Text.Trim() != "" && !float.TryParse(txtPhosphate.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblPhophate, "Phosphate is invalid.");
                    txtPhosphate.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblPhophate, "");
                }
            }
            if (txtAmmoniaNitrogen.Visible)
            {
                if (txtAmmoniaNitrogen.Text.Trim() != "" && !float.TryParse(txtAmmoniaNitrogen.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblAmmoniaNitrogen, "Ammonia-Nitrogen is invalid.");
                    txtAmmoniaNitrogen.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblAmmoniaNitrogen, "");
                }
            }
            // This check depends on the ammonia box's visibility and puts its mark on the ammonia
            // label, so this message and the ammonia message share one error mark.
            if (txtAmmoniaNitrogen.Visible)
            {
                if (txtN02N03.Text.Trim() != "" && !float.TryParse(txtN02N03.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblAmmoniaNitrogen, "NO2-NO3 Nitrogen is invalid.");
                    txtN02N03.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblAmmoniaNitrogen, "");
                }
            }
            if (txtSilica.Visible)
            {
                if (txtSilica.Text.Trim() != "" && !float.TryParse(txtSilica.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblSilica, "Silica is invalid.");
                    txtSilica.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblSilica, "");
                }
            }
            if (txtCOD.Visible)
            {
                if (txtCOD.Text.Trim() != "" && !float.TryParse(txtCOD.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblCOD, "Chemical Oxygen Demand is invalid.");
                    txtCOD.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblCOD, "");
                }
            }
            if (txtSOD.Visible)
            {
                if (txtSOD.Text.Trim() != "" && !float.TryParse(txtSOD.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(lblSOD, "Oxygen is invalid.");
                    txtSOD.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblSOD, "");
                }
            }
            if (txtSODTC.Visible)
            {
                if (txtSODTC.Text.Trim() != "" && !float.TryParse(txtSODTC.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(txtSODTC, "Oxygen Temperature Coefficient is invalid.");
                    txtSODTC.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(txtSODTC, "");
                }
            }
            // The zone count must be a whole number: "3" passes and "3.0" fails.
            if (txtZoneTotal.Visible)
            {
                if (txtZoneTotal.Text.Trim() != "" && !int.TryParse(txtZoneTotal.Text, out iint))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(txtZoneTotal, "Number of Zone is invalid.");
                    txtZoneTotal.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(txtZoneTotal, "");
                }
            }
            // Block start time is checked as a whole number here, although
            // GetConstantSedimentFluxesRates reads it as a double. A value such as "1.5" is stored
            // there but fails this check.
            if (txtBlockTime.Visible)
            {
                if (txtBlockTime.Text.Trim() != "" && !int.TryParse(txtBlockTime.Text, out iint))
                {
                    tabControlDiagOpt.SelectedIndex = 0;
                    errorProviderSD.SetError(txtBlockTime, "Start time of the current TIME BLOCK is invalid.");
                    txtBlockTime.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(txtBlockTime, "");
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when the diagenesis rate tab is absent. Otherwise it checks each visible
        /// rate box the same way as the general tab. Failures select tab index 2 and mark the
        /// field's label.
        /// </summary>
        private bool ValidateDiagenesisRate()
        {
            if (!tabControlDiagOpt.Controls.Contains(tabPageDiagRate))
            {
                return true;
            }
            bool retVal = true;
            float ifloat = 0;
            if (txtPMHSCO.Visible)
            {
                if (txtPMHSCO.Text.Trim() != "" && !float.TryParse(txtPMHSCO.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblPMHSCO, "Particle Mixing Half-Saturation Constant For Oxygen is invalid.");
                    txtPMHSCO.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblPMHSCO, "");
                }
            }
            if (txtODABS.Visible)
            {
                if (txtODABS.Text.Trim() != "" && !float.TryParse(txtODABS.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblODABS, "1st Order Decay of Accumulated Benthic Stress is invalid.");
                    txtODABS.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblODABS, "");
                }
            }
            if (txtIABS.Visible)
            {
                if (txtIABS.Text.Trim() != "" && !float.TryParse(txtIABS.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblIABS, "Initial Accumulated Benthic Stress is invalid.");
                    txtIABS.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblIABS, "");
                }
            }
            if (txtIST.Visible)
            {
                if (txtIST.Text.Trim() != "" && !float.TryParse(txtIST.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblIST, "Initial Sediment Temperature is invalid.");
                    txtIST.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblIST, "");
                }
            }
            if (txtDCST.Visible)
            {
                if (txtDCST.Text.Trim() != "" && !float.TryParse(txtDCST.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblDCST, "Diffusion Coefficient for Sediment Temperature is invalid.");
                    txtDCST.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblDCST, "");
                }
            }
            if (txtRVDSO.Visible)
            {
                if (txtRVDSO.Text.Trim() != "" && !float.TryParse(txtRVDSO.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblRVDSO, "Reaction Velocity of Dis. Sulfide Oxidation in Layer 1 at 20 °C is invalid.");
                    txtRVDSO.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblRVDSO, "");
                }
            }
            if (txtRVPSO.Visible)
            {
                if (txtRVPSO.Text.Trim() != "" && !float.TryParse(txtRVPSO.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblRVPSO, "Reaction Velocity of Part. Sulfide Oxidation in Layer 1 at 20 °C is invalid.");
                    txtRVPSO.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblRVPSO, "");
                }
            }
            if (txtRVCH4.Visible)
            {
                if (txtRVCH4.Text.Trim() != "" && !float.TryParse(txtRVCH4.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblRVCH4, "Reaction Velocity for CH₄ Oxidation in Layer 1 at 20 °C is invalid.");
                    txtRVCH4.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblRVCH4, "");
                }
            }
            if (txtCDOPO4.Visible)
            {
                if (txtCDOPO4.Text.Trim() != "" && !float.TryParse(txtCDOPO4.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblCDOPO4, "Critical Dissolved Oxygen for PO₄ Sorption is invalid.");
                    txtCDOPO4.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblCDOPO4, "");
                }
            }
            if (txtPCPO4AC.Visible)
            {
                if (txtPCPO4AC.Text.Trim() != "" && !float.TryParse(txtPCPO4AC.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 2;
                    errorProviderSD.SetError(lblPCPO4AC, "Partition Coefficient for PO₄ in Anaerobic Conditions is invalid.");
                    txtPCPO4AC.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblPCPO4AC, "");
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when the diagenesis zone tab is absent. Otherwise it checks each visible
        /// zone box and the zone count, and failures select tab index 3.
        /// nudDiagenesisZone_ValueChanged relies on this result to decide whether to save the boxes
        /// or put the selector back.
        /// </summary>
        private bool ValidateDiagenesisZone()
        {
            if (!tabControlDiagOpt.Controls.Contains(tabPageDiagZone))
            {
                return true;
            }
            bool retVal = true;
            float ifloat = 0;
            if (txtDST.Visible)
            {
                if (txtDST.Text.Trim() != "" && !float.TryParse(txtDST.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblDST, "Diagensis Sediment Thickness is invalid.");
                    txtDST.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblDST, "");
                }
            }
            if (txtSBR.Visible)
            {
                if (txtSBR.Text.Trim() != "" && !float.TryParse(txtSBR.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblSBR, "Sediment Burial Rate is invalid.");
                    txtSBR.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblSBR, "");
                }
            }
            if (txtDCP.Visible)
            {
                if (txtDCP.Text.Trim() != "" && !float.TryParse(txtDCP.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblDCP, "Diffusion Coefficient in Porewater is invalid.");
                    txtDCP.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblDCP, "");
                }
            }
            if (txtPMADC.Visible)
            {
                if (txtPMADC.Text.Trim() != "" && !float.TryParse(txtPMADC.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblPMADC, "Particle Mixing Apparent Diffusion Coefficient is invalid.");
                    txtPMADC.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblPMADC, "");
                }
            }
            if (txtONV.Visible)
            {
                if (txtONV.Text.Trim() != "" && !float.TryParse(txtONV.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblONV, "Optimal Nitrification Velocity (20 °C) is invalid.");
                    txtONV.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblONV, "");
                }
            }
            if (txtDVL1.Visible)
            {
                if (txtDVL1.Text.Trim() != "" && !float.TryParse(txtDVL1.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblDVL1, "Denitrification Velocity, Layer 1 (20 °C) is invalid.");
                    txtDVL1.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblDVL1, "");
                }
            }
            if (txtDVL2.Visible)
            {
                if (txtDVL2.Text.Trim() != "" && !float.TryParse(txtDVL2.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(lblDVL2, "Denitrification Velocity, Layer 2 (20 °C) is invalid.");
                    txtDVL2.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(lblDVL2, "");
                }
            }
            if (txtPO4.Visible)
            {
                if (txtPO4.Text.Trim() != "" && !float.TryParse(txtPO4.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    // The phosphate sorption error is shown beside btnSVNF, not beside a label.
                    errorProviderSD.SetError(btnSVNF, "PO₄ Sorption Enhancement Factor is invalid.");
                    txtPO4.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(btnSVNF, "");
                }
            }
            if (txtSODScalingFactor.Visible)
            {
                if (txtSODScalingFactor.Text.Trim() != "" && !float.TryParse(txtSODScalingFactor.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(txtSODScalingFactor, "Oxygen Scaling Factor is invalid.");
                    txtSODScalingFactor.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(txtSODScalingFactor, "");
                }
            }

            // The zone count is checked as a float here, while txtDiagensisZoneTotal_KeyDown
            // applies it only when it parses as an int.
            if (txtDiagensisZoneTotal.Visible)
            {
                if (txtDiagensisZoneTotal.Text.Trim() != "" && !float.TryParse(txtDiagensisZoneTotal.Text, out ifloat))
                {
                    tabControlDiagOpt.SelectedIndex = 3;
                    errorProviderSD.SetError(btnDiaSetZone, "Number of Zones is invalid.");
                    txtDiagensisZoneTotal.Focus();
                    retVal = false;
                }
                else
                {
                    errorProviderSD.SetError(btnDiaSetZone, "");
                }
            }

            return retVal;
        }
        /// <summary>
        /// The &amp;&amp; operator stops at the first failing tab. Its error marks and tab
        /// selection stay, and later tabs are not checked, so their old error marks are not
        /// cleared.
        /// </summary>
        bool ValidateData()
        {
            return ValidateConstantGeneral() && ValidateDiagenesisRate() && ValidateDiagenesisZone();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void frmWQDiagInput_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both help paths show the same help for the whole form, whichever control was active.
            CommonLib.ShowHelp(this);
        }

        private void frmWQDiagInput_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;

            CommonLib.ShowHelp(this);

            // Marking the request handled keeps it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Pressing Enter applies the typed zone count. It sets WQ.NSMZ, resizes the SD zone arrays
        /// and sets the selector range to match.
        /// </summary>
        private void txtDiagensisZoneTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int total = 0;
                // When the text does not parse as a whole number, nothing is changed and the zone
                // arrays keep their size.
                if (!int.TryParse(txtDiagensisZoneTotal.Text, out total))
                {
                    return;
                }
                // NSMZ is set before the selector range because Maximum is read from it.
                WQ.NSMZ = total;
                SD.ResizeNSMZArrays(total);
                // A positive count gives a range of 1 to count. Example: 3 gives 1 to 3. A count
                // of zero or less gives 0 to 0, which getZone treats as no zone.
                if (total > 0)
                {
                    nudDiagenesisZone.Minimum = 1; nudDiagenesisZone.Maximum = WQ.NSMZ;
                }
                else
                {
                    nudDiagenesisZone.Minimum = 0; nudDiagenesisZone.Maximum = 0;
                }
                // The new range may have moved Value off the zone shown (Tag); the boxes then show
                // the zone now selected, and Tag follows it and stays inside the arrays.
                if (!nudDiagenesisZone.Value.Equals(nudDiagenesisZone.Tag)) setZone();
                nudDiagenesisZone.Tag = nudDiagenesisZone.Value;

            }
        }

        private void label39_Click(object sender, EventArgs e)
        {

        }

        private void label61_Click(object sender, EventArgs e)
        {

        }

        private void label40_Click(object sender, EventArgs e)
        {

        }

        private void label54_Click(object sender, EventArgs e)
        {

        }

        private void label55_Click(object sender, EventArgs e)
        {

        }

        private void label56_Click(object sender, EventArgs e)
        {

        }

        private void label57_Click(object sender, EventArgs e)
        {

        }

        private void label58_Click(object sender, EventArgs e)
        {

        }

        private void label59_Click(object sender, EventArgs e)
        {

        }

        private void label60_Click(object sender, EventArgs e)
        {

        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            // The zone now shown is saved first, so its edits are kept before the arrays grow and
            // the selection moves.
            getZone();
            int iTotal = WQ.NSMZ;
            // Example: 4 zones become 5, the count box shows "5", and the arrays are resized to 5.
            iTotal++;
            txtDiagensisZoneTotal.Text = iTotal.ToString();
            WQ.NSMZ = iTotal;
            SD.ResizeNSMZArrays(iTotal);
            if (iTotal > 0)
            {
                nudDiagenesisZone.Minimum = 1; nudDiagenesisZone.Maximum = WQ.NSMZ;
            }
            else
            {
                nudDiagenesisZone.Minimum = 0; nudDiagenesisZone.Maximum = 0;
            }

            // The new last zone is selected; value 5 is array index 4. Tag is set right after, so
            // later selector changes treat this zone as the previous one.
            nudDiagenesisZone.Value = iTotal;
            nudDiagenesisZone.Tag = nudDiagenesisZone.Value;

            // setZone then fills the boxes for the newly selected zone.
            setZone();
        }

        /// <summary>
        /// Writes the zone parameter boxes into the SD zone arrays at the index selected by
        /// nudDiagenesisZone.Value, in the same field-to-array pairing as
        /// nudDiagenesisZone_ValueChanged.
        /// </summary>
        private void getZone()
        {
            // The index comes straight from the selector; a selector value of 0 (when there are
            // no zones) gives index -1, and then there is nothing to save.
            int pos = (int)nudDiagenesisZone.Value - 1;
            if (pos < 0)
            {
                return;
            }
            // A box that does not parse stores 0 in that zone's slot, because float.TryParse sets
            // its out value to 0 on failure.
            float.TryParse(txtDST.Text, out SD.Hsed[pos]);
            float.TryParse(txtSBR.Text, out SD.W2[pos]);
            float.TryParse(txtDCP.Text, out SD.Dd[pos]);
            float.TryParse(txtPMADC.Text, out SD.Dp[pos]);
            float.TryParse(txtONV.Text, out SD.KNH4[pos]);
            float.TryParse(txtDVL1.Text, out SD.KNO31[pos]);
            float.TryParse(txtDVL2.Text, out SD.KNO32[pos]);
            float.TryParse(txtPO4.Text, out SD.DP1PO4[pos]);
            float.TryParse(txtSODScalingFactor.Text, out SD.SODmult[pos]);
        }
    }
}
