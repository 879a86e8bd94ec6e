/*
 * Handlers for the temperature options form that keep its controls in step with the selected
 * evaporation, heat and solar options and with the spatial-variation checkboxes. Most handlers
 * only show, hide, enable or relabel controls. The spatial-variation handlers also change the
 * shared model in m_model: they set initial-condition flags, read input files from the model's
 * work path, and swap the text boxes between saved constants and computed averages. Closing with
 * OK is blocked while IsBedHeatExchangeValid returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EE
{
    /// <summary>
    /// Temperature Module Configuration Form
    /// </summary>
    public partial class frmTemperature : System.Windows.Forms.Form
    {
        #region Operations

        private void cbxEvaporation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // All optional wind-function controls are hidden and the label text is reset first, so
            // each branch below only has to show what it needs. Indices 0 and 1 match no branch
            // and leave everything hidden.
            lblfWinFunc.Visible = false;
            lblX.Visible = false;
            lblA.Visible = false;
            lblB.Visible = false;
            lblC.Visible = false;
            txtA.Visible = false;
            txtB.Visible = false;
            txtC.Visible = false;
            lblfWinFunc.Text = @"Wind Function:  f(W) = A + B*W (A&&B Computed)";

            // MacKay 1982/Harbeck 1946
            if (cbxEvaporation.SelectedIndex == 2)
            {
                // With the atmospheric module disabled, this index leaves every control hidden and
                // still returns.
                if (m_model.AtmModule.Enabled)
                {
                    lblfWinFunc.Visible = true;
                    lblX.Visible = true;
                    if (chkEvapVaryWindSpeed.Checked)
                    {
                        // The wording depends on chkEvapVaryWindSpeed, and the second line shows
                        // the current text of txtEvapHeatTransfer.
                        lblfWinFunc.Text = @"EVAP = CLEVAP*0.7464E-3*WIND*(SVPW - VPAT)/PATMT )";
                        lblX.Text = @"where CLEVAP is the maximum of  0.001*REVC  or  0.8+0.065*WindSpeed.  RECV = " +
                                   txtEvapHeatTransfer.Text;
                    }
                    else
                    {
                        lblfWinFunc.Text = @"CLEVAP is using constant value:  CLEVAP = 0.001 * ABS(REVC)";
                        lblX.Text = @"REVC is the constant evaporative coefficient * 1000:";
                    }
                    lblX.TextAlign = ContentAlignment.MiddleLeft;
                    // Places lblX from the main label's right edge and half its own width. For
                    // example, Left 10, Width 400 and lblX.Width 200 give (10 + 400 - 100) / 2 =
                    // 155.
                    lblX.Left = (lblfWinFunc.Left + lblfWinFunc.Width - lblX.Width / 2) / 2;
                }
                return;
            }

            // CE-QUAL-W2:
            if (cbxEvaporation.SelectedIndex == 11)
            {
                lblfWinFunc.Visible = true;
                lblfWinFunc.Text = @"Wind Function:  f(W) = A + B*W (A&&B Computed)";
                return;
            }

            // Modified Dresnack-Dobbins equation
            if (cbxEvaporation.SelectedIndex == 12)
            {
                lblfWinFunc.Visible = false;
                return;
            }

            // Other Winds functions
            if (cbxEvaporation.SelectedIndex > 2)
            {
                lblfWinFunc.Visible = true;
                lblA.Visible = true;
                lblB.Visible = true;
                lblC.Visible = true;
                txtA.Visible = true;
                txtB.Visible = true;
                txtC.Visible = true;
                lblfWinFunc.Text = @"Wind Function:  f(W) = A + B*W + C*W**2";
                lblX.Visible = false;

                // Each case overwrites whatever the user typed in txtA, txtB and txtC. An index
                // above 10 keeps the controls visible but leaves their text unchanged.
                switch (cbxEvaporation.SelectedIndex)
                {
                    case 3: // Hamon et al. (1954)
                        txtA.Text = @"0";
                        txtB.Text = @"3.534";
                        txtC.Text = @"0";
                        break;
                    case 4: // Kang et al. (1972)
                        txtA.Text = @"0";
                        txtB.Text = @"3.818";
                        txtC.Text = @"0";
                        break;
                    case 5: // Ryan & Harleman (1973)
                        txtA.Text = @"6.442";
                        txtB.Text = @"0";
                        txtC.Text = @"0.322";
                        break;
                    case 6: // Brady et al. (1969)
                        txtA.Text = @"0";
                        txtB.Text = @"2.403";
                        txtC.Text = @"0";
                        break;
                    case 7: // Rimsha & Donchenko (1957)
                        txtA.Text = @"2.717";
                        txtB.Text = @"2.743";
                        txtC.Text = @"0";
                        break;
                    case 8: // Marciano & Harbeck (1954)
                        txtA.Text = @"8.359";
                        txtB.Text = @"2.09";
                        txtC.Text = @"0";
                        break;
                    case 9: //Ryan - Harleman(1973)
                        txtA.Text = @"7.732";
                        txtB.Text = @"1.672";
                        txtC.Text = @"0";
                        break;
                    case 10: //Ryan-Harleman (1973)
                        const float qo = 6.9005866f;
                        const float q1 = 0.34502935f;
                        // These two presets are stored as floats and shown with five decimals
                        // through ToString("F5").
                        txtA.Text = qo.ToString("F5");
                        txtB.Text = @"0";
                        txtC.Text = q1.ToString("F5");
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Writes the bed-heat constant initial temperature and thermal thickness into every active
        /// cell. It does nothing when either atmospheric bed array is missing.
        /// </summary>
        private void ApplyConstantBedFields()
        {
            var solver = m_model.TempModule.ControlData.BedHeat;
            if (m_model.AtmModule?.TBed == null || m_model.AtmModule.TBedThk == null) return;

            // Grid cells are numbered from 1, while the TBed and TBedThk arrays use the zero-based
            // loop index. Null or inactive cells keep their existing values.
            for (int c = 0; c < m_model.Grid.LC; c++)
            {
                Cell cell = m_model.Grid.Cell(c + 1);
                if (cell == null || !cell.IsActive) continue;

                m_model.AtmModule.TBed[0][c] = solver.InitialConditions.IcConstant;
                m_model.AtmModule.TBedThk[c] = solver.ThermalThickness;
            }
        }

        private void chkSpatialBedVarying_CheckedChanged_1(object sender, EventArgs e)
        {
            // The enable states are toggled before the m_ready check, so the controls stay
            // consistent even while the form is still loading.
            txtUniformBedTemp.Enabled = !chkSpatialBedVarying.Checked;
            txtUniformThermalThickness.Enabled = !chkSpatialBedVarying.Checked;
            btnBedTemp.Enabled = chkSpatialBedVarying.Checked;
            btnThemalDepth.Enabled = chkSpatialBedVarying.Checked;

            if (!m_ready || m_model?.AtmModule == null) return;

            if (!chkSpatialBedVarying.Checked)
            {
                // User is unchecking → go back to constants
                txtUniformBedTemp.Text = m_bedTempConstant.ToString("F3");
                txtUniformThermalThickness.Text = m_bedThkConstant.ToString("F3");
                return;
            }

            // User is checking → keep the constants and load the spatial bed fields
            m_bedTempConstant = Math.Abs(txtUniformBedTemp.Text.ParseTo<float>());
            m_bedThkConstant = Math.Abs(txtUniformThermalThickness.Text.ParseTo<float>());
            // The bed temperature file is read only when the backed-up flag was 0. Setting Icflag
            // to 1 first marks the bed initial conditions as spatially varying.
            if (BakThermalIcflag == 0)
            {
                m_model.TempModule.ControlData.BedHeat.InitialConditions.Icflag = 1;
                m_model.AtmModule.Files.Read<EFDC.Modules.IO.Atmospheric.TembFile>(m_model.WorkPath);
            }

            // Display averages
            ShowBedFieldAverages();
        }

        private void chkSpatiallyVarying_CheckedChanged(object sender, System.EventArgs e)
        {
            cbxFactor.Enabled = chkSpatiallyVaryFactors.Checked;
            btnSetFactor.Enabled = chkSpatiallyVaryFactors.Checked;
        }

        /// <summary>
        /// Mirrors the bed handler for the water-column initial temperature: it saves or restores
        /// the constant, and loads spatial initial conditions if they are not already in use.
        /// </summary>
        private void chkSpatiallyVaryTEM_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTEMControls();

            if (!m_ready || m_model?.TempModule == null) return;

            if (!chkSpatiallyVaryTEM.Checked)
            {
                txtTEMO.Text = m_temoConstant.ToString("F3");
                return;
            }

            m_temoConstant = Math.Abs(txtTEMO.Text.ParseTo<float>());

            if (BakTEMOIcflag == 0)
            {
                m_model.TempModule.ControlData.InitialConditions.Icflag = 1;
                // After the files are reloaded, ICStats is cleared so it cannot hold figures from
                // before the reload. m_values then points to the first layer of the new IC data.
                m_model.TempModule.ReadFromFiles(m_model, m_model.WorkPath);
                m_model.TempModule.ICStats = null;
                m_values = m_model.TempModule.IC[0];
            }
            // While spatial variation is on, the disabled text box shows the average, which
            // matches the "Average Value:" label set in UpdateTEMControls.
            txtTEMO.Text = $"{WaterColumnIcAverage():F3}";
        }

        private void UpdateTEMControls()
        {
            txtTEMO.Enabled = !chkSpatiallyVaryTEM.Checked;
            btnAssign.Enabled = chkSpatiallyVaryTEM.Checked;
            label5.Text = chkSpatiallyVaryTEM.Checked ? "Average Value:" : "Constant Value:";
        }

        private void chkUseShade_CheckedChanged(object sender, System.EventArgs e)
        {
            btnShadeFactors.Enabled = chkUseShade.Checked;
        }

        private void chkActiveBedHeatExchange_CheckedChanged(object sender, System.EventArgs e)
        {
            grpBedHeat2.Enabled = chkActiveBedHeatExchange.Checked;
        }

        private void EnableBedSolarToWater()
        {
            // Bed solar input can be enabled only when the heat option is 1 or 2 and the solar
            // option is 2 or 3. Any other combination disables the checkbox.
            bool ChooseBedHeatExchange = cbxHeat.SelectedIndex == 1 || cbxHeat.SelectedIndex == 2;     //Two heat methods have bed heat exchanges
            bool bChooseSolarRadiationOption = cbxSolarOpt.SelectedIndex == 2 || cbxSolarOpt.SelectedIndex == 3;
            chkBedSolarToWater.Enabled = ChooseBedHeatExchange && bChooseSolarRadiationOption; // Have to have shortwave radiation option 2 or 3 selected for Bed Solar Input
        }

        private void frmTemperature_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK result is checked. Setting e.Cancel keeps the form open so the bed heat
            // settings can be corrected, while Cancel and other results close without validation.
            if (DialogResult == DialogResult.OK && !IsBedHeatExchangeValid())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer component container is disposed only on an explicit dispose call, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
